/*
 * Unpacks an LZMA file to disk without blocking the frame loop. A worker task reads the whole
 * packed file, hands the bytes to the nested decoder and writes the result. The coroutine waits
 * one frame at a time until the task ends. The decoder reads the 13-byte header for its settings
 * and the unpacked size, sets every probability to one half, and then decodes literals and matches
 * into a single growing output array.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Unpacks the patch's LZMA files (the .lzma layout: 5 property bytes, the 8-byte unpacked size,
/// then the range-coded stream) on a worker thread, so the frames go on meanwhile.
/// </summary>
public class Decompressor : MonoBehaviour
{
    /// <summary>
    /// Run this as a Unity coroutine. It yields null each frame until the task finishes, so the
    /// caller resumes only after the output file is written or the work has failed.
    /// </summary>
    public IEnumerator DecompressFileLZMA(string inFile, string outFile)
    {
        // The read, the decode and the write all run on a thread-pool thread, so no Unity API may
        // be called inside this lambda.
        Task task = Task.Run(() =>
        {
            byte[] packed = File.ReadAllBytes(inFile);
            byte[] unpacked = LzmaDecoder.Decode(packed);
            File.WriteAllBytes(outFile, unpacked);
        });

        while (!task.IsCompleted)
        {
            yield return null;
        }

        // A failure is only logged. The coroutine still ends normally, so callers cannot tell
        // success from failure by completion alone.
        if (task.IsFaulted)
        {
            Debug.Log("[Decompressor] " + inFile + " : " + task.Exception.InnerException.Message);
        }
    }

    /// <summary>
    /// The LZMA decoder: a range decoder over adaptive bit probabilities, literals coded after the
    /// previous byte, matches as length and distance, four recent distances kept for repeats.
    /// </summary>
    class LzmaDecoder
    {
        const int kNumStates = 12;
        const int kNumPosBitsMax = 4;
        const int kNumLenToPosStates = 4;
        const int kNumAlignBits = 4;
        const int kStartPosModelIndex = 4;
        const int kEndPosModelIndex = 14;
        /// <summary>
        /// 1 &lt;&lt; (14 &gt;&gt; 1) = 128. Distances below this are coded through the specPos
        /// trees, and larger ones use direct bits plus the align tree.
        /// </summary>
        const int kNumFullDistances = 1 << (kEndPosModelIndex >> 1);
        const int kMatchMinLen = 2;
        /// <summary>
        /// Probabilities are 11-bit fractions of 2048, so 1024 starts every bit at an even chance.
        /// </summary>
        const int kProbInit = 1024;

        byte[] input;
        int inPos;
        uint range;
        uint code;

        byte[] output;
        int outPos;
        bool unknownSize;

        int lc, lp, pb;

        /// <summary>
        /// Indexed by (state &lt;&lt; 4) + posState, giving 12 * 16 = 192 slots. This covers pb up
        /// to 4.
        /// </summary>
        ushort[] isMatch = new ushort[kNumStates << kNumPosBitsMax];
        ushort[] isRep = new ushort[kNumStates];
        ushort[] isRepG0 = new ushort[kNumStates];
        ushort[] isRepG1 = new ushort[kNumStates];
        ushort[] isRepG2 = new ushort[kNumStates];
        ushort[] isRep0Long = new ushort[kNumStates << kNumPosBitsMax];
        ushort[][] posSlot = new ushort[kNumLenToPosStates][];
        /// <summary>
        /// 128 - 14 = 114 probabilities, shared by the reverse trees of slots 4 through 13.
        /// </summary>
        ushort[] specPos = new ushort[kNumFullDistances - kEndPosModelIndex];
        ushort[] align = new ushort[1 << kNumAlignBits];
        ushort[] literal;
        LenDecoder lenDecoder = new LenDecoder();
        LenDecoder repLenDecoder = new LenDecoder();

        public static byte[] Decode(byte[] packed)
        {
            return new LzmaDecoder().Run(packed);
        }

        byte[] Run(byte[] packed)
        {
            input = packed;

            // The first byte packs (pb * 5 + lp) * 9 + lc. For example, 93 gives lc = 93 % 9 = 3,
            // then 10 % 5 = 0 for lp and 10 / 5 = 2 for pb.
            int properties = input[0];
            lc = properties % 9;
            properties /= 9;
            lp = properties % 5;
            pb = properties / 5;

            // The size sits at bytes 5 to 12. All 0xFF bytes read as -1, which marks an unknown
            // size that ends only at the end marker.
            long outSize = BitConverter.ToInt64(input, 5);
            unknownSize = outSize < 0;
            // With an unknown size, the buffer starts as a guess. PutByte doubles it as needed,
            // and Run trims it to outPos afterwards.
            output = new byte[unknownSize ? Math.Max(packed.Length * 4, 1 << 16) : outSize];
            inPos = 13;

            Init();
            DecodeStream();

            if (unknownSize)
                Array.Resize(ref output, outPos);
            return output;
        }

        void Init()
        {
            Fill(isMatch);
            Fill(isRep);
            Fill(isRepG0);
            Fill(isRepG1);
            Fill(isRepG2);
            Fill(isRep0Long);
            for (int i = 0; i < kNumLenToPosStates; i++)
            {
                posSlot[i] = new ushort[1 << 6];
                Fill(posSlot[i]);
            }
            Fill(specPos);
            Fill(align);
            // Each literal context has 0x300 probabilities, and there are 2^(lc+lp) contexts. With
            // lc = 3 and lp = 0 that makes 6144.
            literal = new ushort[0x300 << (lc + lp)];
            Fill(literal);
            lenDecoder.Init();
            repLenDecoder.Init();

            range = 0xFFFFFFFF;
            code = 0;
            // Five bytes are shifted into a 32-bit code, so the first byte falls off the top and
            // only the next four remain.
            for (int i = 0; i < 5; i++)
                code = (code << 8) | NextByte();
        }

        static void Fill(ushort[] probs)
        {
            for (int i = 0; i < probs.Length; i++)
                probs[i] = kProbInit;
        }

        byte NextByte()
        {
            // Reading past the end yields zeros instead of throwing, so a truncated stream decodes
            // to garbage rather than failing.
            return inPos < input.Length ? input[inPos++] : (byte)0;
        }

        uint DecodeBit(ushort[] probs, int index)
        {
            // The split point is the probability of a 0 bit, scaled to the current range. From
            // range 0xFFFFFFFF with probability 1024, bound is 0x1FFFFF * 1024 = 0x7FFFFC00.
            uint bound = (range >> 11) * probs[index];
            uint bit;
            if (code < bound)
            {
                range = bound;
                // Each adaptation moves the probability 1/32 of the way toward the observed bit.
                probs[index] += (ushort)((2048 - probs[index]) >> 5);
                bit = 0;
            }
            else
            {
                range -= bound;
                code -= bound;
                probs[index] -= (ushort)(probs[index] >> 5);
                bit = 1;
            }
            // Renormalizing keeps range at or above 2^24, so the next bound computation keeps
            // enough precision.
            if (range < (1u << 24))
            {
                range <<= 8;
                code = (code << 8) | NextByte();
            }
            return bit;
        }

        /// <summary>
        /// These bits have a fixed one-half probability: the range is halved each time and no model
        /// is updated.
        /// </summary>
        uint DecodeDirectBits(int numBits)
        {
            uint result = 0;
            for (int i = 0; i < numBits; i++)
            {
                range >>= 1;
                uint bit = 0;
                if (code >= range)
                {
                    code -= range;
                    bit = 1;
                }
                result = (result << 1) | bit;
                if (range < (1u << 24))
                {
                    range <<= 8;
                    code = (code << 8) | NextByte();
                }
            }
            return result;
        }

        /// <summary>
        /// Walks a binary tree rooted at index 1, most significant bit first. Subtracting 2^numBits
        /// removes the leading 1, so 6 bits yield 0 to 63.
        /// </summary>
        uint BitTree(ushort[] probs, int offset, int numBits)
        {
            uint m = 1;
            for (int i = 0; i < numBits; i++)
                m = (m << 1) + DecodeBit(probs, offset + (int)m);
            return m - (1u << numBits);
        }

        /// <summary>
        /// Same tree walk, but the first decoded bit becomes bit 0 of the result.
        /// </summary>
        uint ReverseBitTree(ushort[] probs, int offset, int numBits)
        {
            uint m = 1;
            uint symbol = 0;
            for (int i = 0; i < numBits; i++)
            {
                uint bit = DecodeBit(probs, offset + (int)m);
                m = (m << 1) + bit;
                symbol |= bit << i;
            }
            return symbol;
        }

        void PutByte(byte b)
        {
            if (outPos == output.Length)
                Array.Resize(ref output, output.Length * 2);
            output[outPos++] = b;
        }

        /// <summary>
        /// Distances are stored minus one, so rep0 = 0 copies the byte just written.
        /// </summary>
        byte GetByte(uint distance)
        {
            return output[outPos - (int)distance - 1];
        }

        void DecodeStream()
        {
            int state = 0;
            uint rep0 = 0, rep1 = 0, rep2 = 0, rep3 = 0;
            int posMask = (1 << pb) - 1;
            int literalPosMask = (1 << lp) - 1;

            while (unknownSize || outPos < output.Length)
            {
                int posState = outPos & posMask;

                // Bit 0 means a literal and bit 1 means a match or a repeat.
                if (DecodeBit(isMatch, (state << kNumPosBitsMax) + posState) == 0)
                {
                    byte prevByte = outPos > 0 ? output[outPos - 1] : (byte)0;
                    // The context comes from the low lp bits of the position and the top lc bits
                    // of the previous byte. With lc = 3, lp = 0 and a previous byte of 0x41, this
                    // gives 0x41 >> 5 = 2, so the offset is 1536.
                    int offset = 0x300 * (((outPos & literalPosMask) << lc) + (prevByte >> (8 - lc)));
                    uint symbol = 1;

                    // States 7 and up follow a match. The literal is then decoded against the byte
                    // at rep0, using the 0x100 or 0x200 sub-tables, until the first bit that
                    // differs.
                    if (state >= 7)
                    {
                        uint matchByte = GetByte(rep0);
                        do
                        {
                            uint matchBit = (matchByte >> 7) & 1;
                            matchByte <<= 1;
                            uint bit = DecodeBit(literal, offset + (int)(((1 + matchBit) << 8) + symbol));
                            symbol = (symbol << 1) | bit;
                            if (matchBit != bit)
                                break;
                        }
                        while (symbol < 0x100);
                    }
                    while (symbol < 0x100)
                        symbol = (symbol << 1) | DecodeBit(literal, offset + (int)symbol);

                    PutByte((byte)symbol);
                    // After a literal, states 0 to 3 become 0, states 4 to 9 drop by 3 and states
                    // 10 to 11 drop by 6. For example, state 7 becomes 4.
                    state = state < 4 ? 0 : (state < 10 ? state - 3 : state - 6);
                    continue;
                }

                uint len;
                if (DecodeBit(isRep, state) == 1)
                {
                    if (DecodeBit(isRepG0, state) == 0)
                    {
                        // A "short rep" copies exactly one byte from rep0 and decodes no length.
                        if (DecodeBit(isRep0Long, (state << kNumPosBitsMax) + posState) == 0)
                        {
                            state = state < 7 ? 9 : 11;
                            PutByte(GetByte(rep0));
                            continue;
                        }
                    }
                    else
                    {
                        // The chosen older distance moves to the front, and the ones ahead of it
                        // shift back one place.
                        uint distance;
                        if (DecodeBit(isRepG1, state) == 0)
                        {
                            distance = rep1;
                        }
                        else
                        {
                            if (DecodeBit(isRepG2, state) == 0)
                            {
                                distance = rep2;
                            }
                            else
                            {
                                distance = rep3;
                                rep3 = rep2;
                            }
                            rep2 = rep1;
                        }
                        rep1 = rep0;
                        rep0 = distance;
                    }
                    len = repLenDecoder.Decode(this, posState);
                    state = state < 7 ? 8 : 11;
                }
                else
                {
                    // A new match pushes the three most recent distances back, and rep3's old
                    // value is dropped.
                    rep3 = rep2;
                    rep2 = rep1;
                    rep1 = rep0;
                    len = lenDecoder.Decode(this, posState);
                    state = state < 7 ? 7 : 10;

                    // Len is still zero-based here, so lengths 2, 3 and 4 pick their own slot
                    // trees, and anything longer shares tree 3.
                    int lenToPosState = (int)Math.Min(len, kNumLenToPosStates - 1);
                    uint slot = BitTree(posSlot[lenToPosState], 0, 6);
                    if (slot >= kStartPosModelIndex)
                    {
                        // For slot 9: 3 direct bits, base 3 << 3 = 24, and a specPos offset of 24
                        // - 9 - 1 = 14. The 3 reverse bits then give distances 24 to 31.
                        int numDirectBits = (int)(slot >> 1) - 1;
                        rep0 = (2 | (slot & 1)) << numDirectBits;
                        if (slot < kEndPosModelIndex)
                        {
                            rep0 += ReverseBitTree(specPos, (int)(rep0 - slot - 1), numDirectBits);
                        }
                        else
                        {
                            // From slot 14 up, the middle bits are coded directly and the low 4
                            // bits come from the shared align tree.
                            rep0 += DecodeDirectBits(numDirectBits - kNumAlignBits) << kNumAlignBits;
                            rep0 += ReverseBitTree(align, 0, kNumAlignBits);
                            // An all-ones distance is the end marker and stops decoding.
                            if (rep0 == 0xFFFFFFFF)
                                break;
                        }
                    }
                    else
                    {
                        rep0 = slot;
                    }
                }

                // Decoded lengths run 0 to 271, so matches copy 2 to 273 bytes.
                len += kMatchMinLen;
                for (uint i = 0; i < len; i++)
                {
                    // With a known size, a match that would overrun the output is cut short at the
                    // end.
                    if (!unknownSize && outPos >= output.Length)
                        break;
                    PutByte(GetByte(rep0));
                }
            }
        }

        /// <summary>
        /// Holds two separate tables, one for new matches and one for repeats, because the two
        /// kinds of length have their own statistics.
        /// </summary>
        class LenDecoder
        {
            ushort[] choice = new ushort[2];
            ushort[] low = new ushort[1 << (kNumPosBitsMax + 3)];
            ushort[] mid = new ushort[1 << (kNumPosBitsMax + 3)];
            ushort[] high = new ushort[1 << 8];

            public void Init()
            {
                Fill(choice);
                Fill(low);
                Fill(mid);
                Fill(high);
            }

            /// <summary>
            /// Choice bit 0 uses the low tree for lengths 0 to 7, per posState. Choice bit 1 then
            /// picks the mid tree for 8 to 15 or the shared high tree for 16 to 271.
            /// </summary>
            public uint Decode(LzmaDecoder decoder, int posState)
            {
                if (decoder.DecodeBit(choice, 0) == 0)
                    return decoder.BitTree(low, posState << 3, 3);
                if (decoder.DecodeBit(choice, 1) == 0)
                    return 8 + decoder.BitTree(mid, posState << 3, 3);
                return 16 + decoder.BitTree(high, 0, 8);
            }
        }
    }
}

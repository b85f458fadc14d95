// Stand-in for the ProudNet plug-in: see README.md.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace Nettention.Proud
{
	// A growable byte buffer with a read cursor. Everything is little-endian: bool is one byte, RmiID a
	// ushort, HostID and a scalar an int32, a string an int32 UTF-8 byte count then the bytes (null goes
	// as empty), a byte[] an int32 count then the bytes. A failed Read leaves the cursor where it was.
	public class Message
	{
		byte[] buf;
		int length;
		int readOffset;

		public Message()
		{
			buf = new byte[64];
		}

		public Message(byte[] data)
		{
			buf = (byte[])data.Clone();
			length = data.Length;
		}

		public int Length { get { return length; } }
		public int ReadOffset { get { return readOffset; } set { readOffset = Math.Clamp(value, 0, length); } }
		public byte[] Data { get { return buf.AsSpan(0, length).ToArray(); } }

		Span<byte> Put(int n)
		{
			if (length + n > buf.Length)
				Array.Resize(ref buf, Math.Max(buf.Length * 2, length + n));
			length += n;
			return buf.AsSpan(length - n, n);
		}

		int Take(int n)
		{
			if (n < 0 || readOffset + n > length)
				return -1;
			readOffset += n;
			return readOffset - n;
		}

		ReadOnlySpan<byte> At(int p) { return buf.AsSpan(p); }

		public void Write(bool v) { Put(1)[0] = (byte)(v ? 1 : 0); }
		public void Write(byte v) { Put(1)[0] = v; }
		public void Write(sbyte v) { Put(1)[0] = (byte)v; }
		public void Write(short v) { BinaryPrimitives.WriteInt16LittleEndian(Put(2), v); }
		public void Write(ushort v) { BinaryPrimitives.WriteUInt16LittleEndian(Put(2), v); }
		public void Write(int v) { BinaryPrimitives.WriteInt32LittleEndian(Put(4), v); }
		public void Write(uint v) { BinaryPrimitives.WriteUInt32LittleEndian(Put(4), v); }
		public void Write(long v) { BinaryPrimitives.WriteInt64LittleEndian(Put(8), v); }
		public void Write(ulong v) { BinaryPrimitives.WriteUInt64LittleEndian(Put(8), v); }
		public void Write(float v) { BinaryPrimitives.WriteSingleLittleEndian(Put(4), v); }
		public void Write(double v) { BinaryPrimitives.WriteDoubleLittleEndian(Put(8), v); }
		public void Write(RmiID v) { Write((ushort)v); }
		public void Write(HostID v) { Write((int)v); }
		public void WriteScalar(int v) { Write(v); }

		public void Write(string v)
		{
			Write(Encoding.UTF8.GetBytes(v ?? string.Empty));
		}

		public void Write(byte[] v)
		{
			v = v ?? new byte[0];
			Write(v.Length);
			v.CopyTo(Put(v.Length));
		}

		public bool Read(out bool v) { int p = Take(1); v = p >= 0 && buf[p] != 0; return p >= 0; }
		public bool Read(out byte v) { int p = Take(1); v = p < 0 ? (byte)0 : buf[p]; return p >= 0; }
		public bool Read(out sbyte v) { int p = Take(1); v = p < 0 ? (sbyte)0 : (sbyte)buf[p]; return p >= 0; }
		public bool Read(out short v) { int p = Take(2); v = p < 0 ? (short)0 : BinaryPrimitives.ReadInt16LittleEndian(At(p)); return p >= 0; }
		public bool Read(out ushort v) { int p = Take(2); v = p < 0 ? (ushort)0 : BinaryPrimitives.ReadUInt16LittleEndian(At(p)); return p >= 0; }
		public bool Read(out int v) { int p = Take(4); v = p < 0 ? 0 : BinaryPrimitives.ReadInt32LittleEndian(At(p)); return p >= 0; }
		public bool Read(out uint v) { int p = Take(4); v = p < 0 ? 0 : BinaryPrimitives.ReadUInt32LittleEndian(At(p)); return p >= 0; }
		public bool Read(out long v) { int p = Take(8); v = p < 0 ? 0 : BinaryPrimitives.ReadInt64LittleEndian(At(p)); return p >= 0; }
		public bool Read(out ulong v) { int p = Take(8); v = p < 0 ? 0 : BinaryPrimitives.ReadUInt64LittleEndian(At(p)); return p >= 0; }
		public bool Read(out float v) { int p = Take(4); v = p < 0 ? 0 : BinaryPrimitives.ReadSingleLittleEndian(At(p)); return p >= 0; }
		public bool Read(out double v) { int p = Take(8); v = p < 0 ? 0 : BinaryPrimitives.ReadDoubleLittleEndian(At(p)); return p >= 0; }
		public bool Read(out RmiID v) { ushort u; bool ok = Read(out u); v = (RmiID)u; return ok; }
		public bool Read(out HostID v) { int i; bool ok = Read(out i); v = (HostID)i; return ok; }
		public bool ReadScalar(ref int v) { int i; if (!Read(out i)) return false; v = i; return true; }

		public bool Read(out string v)
		{
			byte[] b;
			bool ok = Read(out b);
			v = ok ? Encoding.UTF8.GetString(b) : null;
			return ok;
		}

		public bool Read(out byte[] v)
		{
			int start = readOffset, n, p = -1;
			if (Read(out n))
				p = Take(n);
			if (p < 0)
			{
				readOffset = start;
				v = null;
				return false;
			}
			v = buf.AsSpan(p, n).ToArray();
			return true;
		}
	}

	// Static marshaling by type; RavenMarshaler adds the game's own types beside these.
	public class Marshaler
	{
		public static void Write(Message msg, bool v) { msg.Write(v); }
		public static void Write(Message msg, byte v) { msg.Write(v); }
		public static void Write(Message msg, sbyte v) { msg.Write(v); }
		public static void Write(Message msg, short v) { msg.Write(v); }
		public static void Write(Message msg, ushort v) { msg.Write(v); }
		public static void Write(Message msg, int v) { msg.Write(v); }
		public static void Write(Message msg, uint v) { msg.Write(v); }
		public static void Write(Message msg, long v) { msg.Write(v); }
		public static void Write(Message msg, ulong v) { msg.Write(v); }
		public static void Write(Message msg, float v) { msg.Write(v); }
		public static void Write(Message msg, double v) { msg.Write(v); }
		public static void Write(Message msg, string v) { msg.Write(v); }
		public static void Write(Message msg, byte[] v) { msg.Write(v); }

		public static bool Read(Message msg, out bool v) { return msg.Read(out v); }
		public static bool Read(Message msg, out byte v) { return msg.Read(out v); }
		public static bool Read(Message msg, out sbyte v) { return msg.Read(out v); }
		public static bool Read(Message msg, out short v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ushort v) { return msg.Read(out v); }
		public static bool Read(Message msg, out int v) { return msg.Read(out v); }
		public static bool Read(Message msg, out uint v) { return msg.Read(out v); }
		public static bool Read(Message msg, out long v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ulong v) { return msg.Read(out v); }
		public static bool Read(Message msg, out float v) { return msg.Read(out v); }
		public static bool Read(Message msg, out double v) { return msg.Read(out v); }
		public static bool Read(Message msg, out string v) { return msg.Read(out v); }
		public static bool Read(Message msg, out byte[] v) { return msg.Read(out v); }
	}

	public class FastArray<T> : List<T>
	{
	}
}

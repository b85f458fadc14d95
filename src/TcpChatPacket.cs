/*
 * Plain data types for chat traffic. The chat and item-acquire payloads share a user number, a
 * nickname and an int option array, and there is also a game notice record and a broken-out
 * date-time struct.
 */
using UnityEngine;
using Nettention.Proud;
using Raven.Net;

public class TcpChatPacket {

	/// <summary>
	/// The field is read each time a payload is constructed, so changing it affects only the option
	/// arrays of objects created afterwards.
	/// </summary>
	public static int PACKET_OPTION_SIZE = 10;

	public class PacketChstMassage
	{
		public long usn;
		public string nickName;
        public int[] option = new int[PACKET_OPTION_SIZE];
        public string message;
	}

    public class PacketItemAcquire
    {
        public long usn;
        public string nickName;
        public int[] option = new int[PACKET_OPTION_SIZE];
    }
		
	public class PacketGameNotice
	{
		public int Idx;
        public long StartTime;
        public long EndTime;
		public int NoticeType;
		public int Expose;
        public int Interval;
        public int NoticeColor;
		public string Notice;
        public long LastUpDate;
        public long CurrentTime;
	}

    public struct PacketDateTime
    {
        public ushort Year;
        public ushort Month;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
    }
}

// Stand-in for the ProudNet plug-in: see README.md.
//
// Wire format of this stand-in (plain TCP, both directions): every frame is
//   int32 little-endian N, then N bytes: one kind byte and N-1 body bytes.
// Kinds:
//   1 Hello    client -> server, sent at once after the TCP connect: the 16 bytes of
//              NetConnectionParam.protocolVersion (System.Guid.ToByteArray()).
//   2 Welcome  server -> client, the answer to Hello: int32 ErrorType (0 = Ok, else the join is refused
//              and the server closes), int32 HostID given to the client (> 1; the server is HostID_Server = 1).
//   3 Rmi      either way: the bytes of a Message (see Message.cs), the ushort RmiID first. The client
//              sends every RMI to the server whatever remotes it names; RMIs it receives come from HostID_Server.
// N is at most 16 MiB. Closing the socket ends the session.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public enum ErrorType
	{
		Ok = 0,
		Unexpected = 1,
		TCPConnectFailure = 2,
		ProtocolVersionMismatch = 3,
		DisconnectFromRemote = 4,
		DisconnectFromLocal = 5,
		InvalidPacketFormat = 6,
		RmiNotImplemented = 7,
		InvalidHostID = 8,
	}

	public class ErrorInfo
	{
		public ErrorType errorType;
		public string comment;

		public ErrorInfo(ErrorType errorType, string comment)
		{
			this.errorType = errorType;
			this.comment = comment;
		}

		public override string ToString()
		{
			return errorType + (string.IsNullOrEmpty(comment) ? "" : ": " + comment);
		}
	}

	public class NetConnectionParam
	{
		public string serverIP = "127.0.0.1";
		public int serverPort;
		public Guid protocolVersion;
	}

	public class FrameMoveResult
	{
		public int processedMessageCount;
		public int processedEventCount;
	}

	public class NetClient : NetCore, IDisposable
	{
		public const int MaxFrameLength = 16 << 20;
		public const int ConnectTimeoutMs = 10000;
		const byte KindHello = 1, KindWelcome = 2, KindRmi = 3;

		class Conn
		{
			public TcpClient tcp = new TcpClient();
			public NetworkStream stream;
			public volatile bool closed;
			public ConcurrentQueue<Event> events = new ConcurrentQueue<Event>();
		}

		struct Event
		{
			public byte kind;	// KindWelcome, KindRmi, or 0 for the end of the connection
			public ErrorInfo info;
			public HostID hostID;
			public byte[] body;
		}

		public ErrorInfoDelegate JoinServerCompleteHandler;
		public ErrorInfoDelegate LeaveServerHandler;
		public ErrorInfoDelegate ErrorHandler;

		readonly List<RmiProxy> proxies = new List<RmiProxy>();
		readonly List<RmiStub> stubs = new List<RmiStub>();
		Conn conn;
		bool joined;
		HostID localHostID = HostID.HostID_None;

		public void AttachProxy(RmiProxy proxy)
		{
			proxy.core = this;
			proxies.Add(proxy);
		}

		public void AttachStub(RmiStub stub)
		{
			stub.core = this;
			stubs.Add(stub);
		}

		public HostID GetLocalHostID()
		{
			return localHostID;
		}

		// Starts connecting and returns; JoinServerCompleteHandler tells the result from a later FrameMove.
		public bool Connect(NetConnectionParam param)
		{
			if (conn != null)
				return false;
			Conn c = conn = new Conn();
			new Thread(() => Run(c, param)) { IsBackground = true, Name = "NetClient" }.Start();
			return true;
		}

		public void Disconnect()
		{
			if (conn == null)
				return;
			Close(conn);
			conn = null;
			joined = false;
			localHostID = HostID.HostID_None;
		}

		public void Dispose()
		{
			Disconnect();
		}

		public void FrameMove()
		{
			FrameMove(null);
		}

		// Raises the queued connection events and hands received RMIs to the attached stubs, on the caller's thread.
		public void FrameMove(FrameMoveResult outResult)
		{
			Event e;
			while (conn != null && conn.events.TryDequeue(out e))
			{
				if (e.kind == KindRmi)
				{
					if (outResult != null)
						outResult.processedMessageCount++;
					Dispatch(e.body);
					continue;
				}
				if (outResult != null)
					outResult.processedEventCount++;
				if (e.kind == KindWelcome)
				{
					joined = e.info.errorType == ErrorType.Ok;
					localHostID = joined ? e.hostID : HostID.HostID_None;
					if (!joined)
						Disconnect();
					JoinServerCompleteHandler?.Invoke(e.info);
				}
				else
				{
					bool wasJoined = joined;
					Disconnect();
					if (wasJoined)
						LeaveServerHandler?.Invoke(e.info);
					else
						JoinServerCompleteHandler?.Invoke(e.info);
				}
			}
		}

		void Dispatch(byte[] body)
		{
			ReceivedMessage rm = new ReceivedMessage();
			rm.RemoteHostID = HostID.HostID_Server;
			rm.ReadOnlyMessage = new Message(body);
			foreach (RmiStub stub in stubs.ToArray())
			{
				if (stub.ProcessReceivedMessage(rm, null))
					return;
			}
			RmiID id;
			rm.ReadOnlyMessage.Read(out id);
			Warn(ErrorType.RmiNotImplemented, "no stub took RMI " + (int)id);
		}

		public override bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
		{
			if (!joined || remotes == null || remotes.Length == 0)
				return false;
			try
			{
				SendFrame(conn, KindRmi, msg.Data);
				return true;
			}
			catch (Exception ex)
			{
				Lost(conn, ErrorType.DisconnectFromRemote, ex.Message);
				return false;
			}
		}

		static void SendFrame(Conn c, byte kind, byte[] body)
		{
			byte[] frame = new byte[5 + body.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length + 1);
			frame[4] = kind;
			body.CopyTo(frame, 5);
			lock (c)
				c.stream.Write(frame, 0, frame.Length);
		}

		static bool ReadFull(NetworkStream s, byte[] b)
		{
			for (int got = 0, n; got < b.Length; got += n)
			{
				n = s.Read(b, got, b.Length - got);
				if (n <= 0)
					return false;
			}
			return true;
		}

		static void Run(Conn c, NetConnectionParam p)
		{
			bool welcomed = false;
			try
			{
				if (!c.tcp.ConnectAsync(p.serverIP, p.serverPort).Wait(ConnectTimeoutMs))
					throw new TimeoutException("connect timed out");
				c.stream = c.tcp.GetStream();
				SendFrame(c, KindHello, p.protocolVersion.ToByteArray());
				byte[] head = new byte[4];
				while (!c.closed && ReadFull(c.stream, head))
				{
					int n = BinaryPrimitives.ReadInt32LittleEndian(head);
					if (n < 1 || n > MaxFrameLength)
						throw new InvalidOperationException("bad frame length " + n);
					byte[] frame = new byte[n];
					if (!ReadFull(c.stream, frame))
						break;
					Message m = new Message(frame);
					byte kind;
					m.Read(out kind);
					Event e = new Event { kind = kind, body = frame.AsSpan(1).ToArray() };
					if (kind == KindWelcome && !welcomed)
					{
						int err, id;
						if (!m.Read(out err) || !m.Read(out id))
							throw new InvalidOperationException("short welcome");
						welcomed = true;
						e.info = new ErrorInfo((ErrorType)err, err == 0 ? null : "server refused the join");
						e.hostID = (HostID)id;
					}
					else if (kind != KindRmi || !welcomed)
						throw new InvalidOperationException("unexpected frame kind " + kind);
					c.events.Enqueue(e);
				}
				Lost(c, welcomed ? ErrorType.DisconnectFromRemote : ErrorType.TCPConnectFailure, "closed by the server");
			}
			catch (Exception ex)
			{
				Exception inner = ex is AggregateException ? ex.InnerException : ex;
				Lost(c, welcomed ? ErrorType.DisconnectFromRemote : ErrorType.TCPConnectFailure, inner.Message);
			}
		}

		// Queues the end of a connection once, unless it was closed on purpose.
		static void Lost(Conn c, ErrorType type, string comment)
		{
			if (c == null || c.closed)
				return;
			Close(c);
			c.events.Enqueue(new Event { kind = 0, info = new ErrorInfo(type, comment) });
		}

		static void Close(Conn c)
		{
			c.closed = true;
			c.tcp.Close();
		}
	}
}

// Stand-in for the game's chat server (not the server): the ProudNet stand-in's framing on 127.0.0.1.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
	/// <summary>
	/// Speaks the framing of the NetClient stand-in (stubs/Plugins/ProudNet/NetClient.cs: int32
	/// length, a kind byte, the body; Hello, Welcome, Rmi) and the RMIs of the game's chat:
	/// - 2001 RequestChatLogon(string session): the session must be open on the game server; the
	///   answer is 2101 ResponseChatLogonSuccess(uint channel) or 2102 ResponseChatLogonFailed
	///   (uint reason, NotExists); an older connection of the same session gets 2109
	///   NotifyOverlapLogon(uint MessageType_None) and is dropped.
	/// - 2002 RequestMoveChannel(uint): 2103 ResponseMoveChannelsSuccess(uint), or 2104
	///   ResponseMoveChannelFailed(uint WrongNumber) for channel 0.
	/// - 4001 channel chat: relayed to the logged-on players of the sender's channel; 4002 item
	///   acquired (long guildSN first): to the guild when guildSN &gt; 0, else to the channel; 4003 guild
	///   chat (long guildSN first): to the logged-on members of that guild. A relay keeps the body and
	///   turns its last field, the PACKET_POSITION, from CLIENT_SERVER (0) to SERVER_CLIENT (2).
	/// - Notice pushes 2107 NotifyBroadcastNoticeMessage(uint type, PacketGameNotice) to every
	///   logged-on player, and BlockChat 2108 NotifyChatBlockState(uint type, PacketDateTime: six
	///   ushorts, as the client's stub reads it).
	/// A player's guild is the one his record names at the time of the message. Plain: no channel
	/// limits, no bans, no history.
	/// </summary>
	public sealed class ChatServer : IDisposable
	{
		const byte KindHello = 1, KindWelcome = 2, KindRmi = 3;
		const ushort RequestChatLogon = 2001, RequestMoveChannel = 2002;
		const ushort ResponseChatLogonSuccess = 2101, ResponseChatLogonFailed = 2102;
		const ushort ResponseMoveChannelsSuccess = 2103, ResponseMoveChannelFailed = 2104;
		const ushort NotifyBroadcastNoticeMessage = 2107, NotifyChatBlockState = 2108, NotifyOverlapLogon = 2109;
		const ushort ChannelChat = 4001, ItemAcquire = 4002, GuildChat = 4003;
		const uint ChatLogonFailedNotExists = 0;
		const uint MessageTypeNone = 0, MessageTypeNotice = 1;
		const uint ServerClient = 2;
		const uint MoveChannelWrongNumber = 2;
		const uint FirstChannel = 1;

		/// <summary>
		/// One connected client: its host id, its session and player once logged on, its channel.
		/// </summary>
		sealed class Client
		{
			public TcpClient tcp;
			public NetworkStream stream;
			public int hostID;
			public string session;
			public PlayerRecord player;
			public uint channel;
			public readonly object sendGate = new object();
		}

		readonly GameServer game;
		readonly TcpListener listener;
		readonly List<Client> clients = new List<Client>();
		readonly object gate = new object();
		int nextHostID = 2;
		volatile bool stopping;

		/// <summary>
		/// Every RMI received, "id session", in order (tests may read it).
		/// </summary>
		public readonly List<string> Received = new List<string>();

		public int Port { get; private set; }

		ChatServer(GameServer game, int port)
		{
			this.game = game;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Name = "ChatServerStandIn";
			thread.Start();
		}

		/// <summary>
		/// Starts the chat server for the game server's sessions on the port, or answers null when
		/// the port is taken.
		/// </summary>
		public static ChatServer Start(GameServer game, int port)
		{
			try
			{
				return new ChatServer(game, port);
			}
			catch (SocketException e)
			{
				Console.WriteLine("[chat] no chat server on port " + port + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// A notice to every logged-on player (PacketGameNotice: its text, shown from now on).
		/// </summary>
		public void Notice(string text)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			BinaryWriter w = Rmi(NotifyBroadcastNoticeMessage, out MemoryStream body);
			w.Write(MessageTypeNotice);
			w.Write(1);
			w.Write(now);
			w.Write(now + 3600000L);
			w.Write(0);
			w.Write(1);
			w.Write(0);
			w.Write(0);
			WriteString(w, text);
			w.Write(now);
			w.Write(now);
			foreach (Client c in LoggedOn())
				Send(c, KindRmi, body.ToArray());
		}

		/// <summary>
		/// Tells the players of the session that their chat is blocked until the date (UTC).
		/// </summary>
		public void BlockChat(string session, DateTime until)
		{
			BinaryWriter w = Rmi(NotifyChatBlockState, out MemoryStream body);
			w.Write(MessageTypeNone);
			foreach (int part in new[] { until.Year, until.Month, until.Day, until.Hour, until.Minute, until.Second })
				w.Write((ushort)part);
			foreach (Client c in LoggedOn())
			{
				if (c.session == session)
					Send(c, KindRmi, body.ToArray());
			}
		}

		public void Dispose()
		{
			stopping = true;
			listener.Stop();
			lock (gate)
			{
				foreach (Client c in clients)
					c.tcp.Close();
				clients.Clear();
			}
		}

		void AcceptLoop()
		{
			while (!stopping)
			{
				TcpClient tcp;
				try
				{
					tcp = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				Thread thread = new Thread(() => Serve(tcp));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(TcpClient tcp)
		{
			Client client = new Client();
			client.tcp = tcp;
			client.stream = tcp.GetStream();
			try
			{
				byte kind;
				byte[] body;
				// Hello: any protocol version is accepted.
				if (!ReadFrame(client.stream, out kind, out body) || kind != KindHello)
					return;
				lock (gate)
				{
					client.hostID = nextHostID++;
					clients.Add(client);
				}
				byte[] welcome = new byte[8];
				BinaryPrimitives.WriteInt32LittleEndian(welcome, 0);
				BinaryPrimitives.WriteInt32LittleEndian(welcome.AsSpan(4), client.hostID);
				Send(client, KindWelcome, welcome);

				while (!stopping && ReadFrame(client.stream, out kind, out body))
				{
					if (kind == KindRmi && body.Length >= 2)
						OnRmi(client, body);
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				lock (gate)
					clients.Remove(client);
				tcp.Close();
			}
		}

		void OnRmi(Client client, byte[] body)
		{
			ushort id = BinaryPrimitives.ReadUInt16LittleEndian(body);
			lock (gate)
				Received.Add(id + " " + client.session);
			Console.WriteLine("[chat] " + id);

			switch (id)
			{
				case RequestChatLogon:
					Logon(client, ReadString(body, 2));
					break;
				case RequestMoveChannel:
				{
					uint channel = BinaryPrimitives.ReadUInt32LittleEndian(body.AsSpan(2));
					if (client.player == null || channel == 0)
					{
						Answer(client, ResponseMoveChannelFailed, MoveChannelWrongNumber);
						break;
					}
					client.channel = channel;
					Answer(client, ResponseMoveChannelsSuccess, channel);
					break;
				}
				case ChannelChat:
					if (client.player != null)
						Relay(body, c => c.channel == client.channel);
					break;
				case ItemAcquire:
				{
					if (client.player == null)
						break;
					long guildSN = BinaryPrimitives.ReadInt64LittleEndian(body.AsSpan(2));
					if (guildSN > 0)
						Relay(body, c => GuildOf(c) == guildSN);
					else
						Relay(body, c => c.channel == client.channel);
					break;
				}
				case GuildChat:
				{
					long guildSN = BinaryPrimitives.ReadInt64LittleEndian(body.AsSpan(2));
					if (client.player != null && GuildOf(client) == guildSN)
						Relay(body, c => GuildOf(c) == guildSN);
					break;
				}
			}
		}

		void Logon(Client client, string session)
		{
			PlayerRecord player = game.FindSession(session);
			if (player == null)
			{
				Answer(client, ResponseChatLogonFailed, ChatLogonFailedNotExists);
				return;
			}
			foreach (Client older in LoggedOn())
			{
				if (older != client && older.session == session)
				{
					Answer(older, NotifyOverlapLogon, MessageTypeNone);
					older.tcp.Close();
				}
			}
			client.session = session;
			client.player = player;
			client.channel = FirstChannel;
			Answer(client, ResponseChatLogonSuccess, client.channel);
		}

		long GuildOf(Client c)
		{
			return c.player == null ? 0 : c.player.guildSN;
		}

		List<Client> LoggedOn()
		{
			lock (gate)
				return clients.FindAll(c => c.player != null);
		}

		// The message as received, its last field (the PACKET_POSITION) turned to SERVER_CLIENT.
		void Relay(byte[] body, Predicate<Client> to)
		{
			byte[] relayed = (byte[])body.Clone();
			BinaryPrimitives.WriteUInt32LittleEndian(relayed.AsSpan(relayed.Length - 4), ServerClient);
			foreach (Client c in LoggedOn())
			{
				if (to(c))
					Send(c, KindRmi, relayed);
			}
		}

		void Answer(Client client, ushort id, uint value)
		{
			BinaryWriter w = Rmi(id, out MemoryStream body);
			w.Write(value);
			Send(client, KindRmi, body.ToArray());
		}

		static BinaryWriter Rmi(ushort id, out MemoryStream body)
		{
			body = new MemoryStream();
			BinaryWriter w = new BinaryWriter(body);
			w.Write(id);
			return w;
		}

		static void WriteString(BinaryWriter w, string s)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(s ?? "");
			w.Write(bytes.Length);
			w.Write(bytes);
		}

		static string ReadString(byte[] body, int at)
		{
			int n = BinaryPrimitives.ReadInt32LittleEndian(body.AsSpan(at));
			return Encoding.UTF8.GetString(body, at + 4, n);
		}

		static void Send(Client client, byte kind, byte[] body)
		{
			byte[] head = new byte[5];
			BinaryPrimitives.WriteInt32LittleEndian(head, body.Length + 1);
			head[4] = kind;
			lock (client.sendGate)
			{
				try
				{
					client.stream.Write(head, 0, head.Length);
					client.stream.Write(body, 0, body.Length);
				}
				catch (IOException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		static bool ReadFrame(Stream stream, out byte kind, out byte[] body)
		{
			kind = 0;
			body = null;
			byte[] head = new byte[4];
			if (!ReadAll(stream, head))
				return false;
			int n = BinaryPrimitives.ReadInt32LittleEndian(head);
			if (n < 1 || n > 16 * 1024 * 1024)
				return false;
			byte[] frame = new byte[n];
			if (!ReadAll(stream, frame))
				return false;
			kind = frame[0];
			body = frame.AsSpan(1).ToArray();
			return true;
		}

		static bool ReadAll(Stream stream, byte[] into)
		{
			int read = 0;
			while (read < into.Length)
			{
				int n = stream.Read(into, read, into.Length - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}
	}
}

// Stand-in for the game's HTTP game server (not the server): a plain HTTP listener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
	/// <summary>
	/// Listens on 127.0.0.1 (port 0 picks a free port). A request is POST /&lt;protocol&gt; with the
	/// JSON of the protocol's Req as body and, once a session is open, the header SessionID; the
	/// answer is the JSON of its Res (resultCode 1 = OK). Unknown protocols answer 404. The players' records live in memory, each new
	/// player seeded from player.json. The chat server stand-in (ChatServer) runs beside it on the
	/// next port.
	/// </summary>
	public sealed class GameServer : IDisposable
	{
		public const int SessionNotMatched = 8000;

		readonly TcpListener listener;
		readonly Thread thread;
		readonly PlayerRecord seed;
		readonly Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
		readonly Dictionary<string, PlayerRecord> sessions = new Dictionary<string, PlayerRecord>();
		readonly object gate = new object();
		volatile bool stopping;

		/// <summary>
		/// Each protocol the client sends, by name: (the player of the session, the Req, the Res
		/// to fill). The player is null only for SessionStart.
		/// </summary>
		internal readonly Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> Handlers;

		/// <summary>
		/// Every request received, "protocol body", in order (tests may read it).
		/// </summary>
		public readonly List<string> Received = new List<string>();

		public int Port { get; private set; }

		public string URLBase
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		GameServer(int port, PlayerRecord seed)
		{
			this.seed = seed;
			Handlers = Protocols.Create(this);
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Name = "GameServerStandIn";
			thread.Start();
			Chat = ChatServer.Start(this, Port + 1);
		}

		/// <summary>
		/// Starts the server on the port (0: a free one); the seed is player.json beside the
		/// assembly unless a path is given.
		/// </summary>
		public static GameServer Start(int port, string playerFile = null)
		{
			if (playerFile == null)
				playerFile = Path.Combine(AppContext.BaseDirectory, "GameServer", "player.json");
			return new GameServer(port, PlayerRecord.Load(playerFile));
		}

		/// <summary>
		/// The record of the player with this id (a copy of the seed the first time).
		/// </summary>
		public PlayerRecord GetPlayer(string pid)
		{
			lock (gate)
			{
				PlayerRecord player;
				if (!players.TryGetValue(pid, out player))
				{
					player = seed.Copy();
					player.pid = pid;
					players.Add(pid, player);
				}
				return player;
			}
		}

		/// <summary>
		/// The chat server for these sessions, on the next port (null when that port is taken).
		/// </summary>
		public ChatServer Chat { get; private set; }

		/// <summary>
		/// The player of an open session, or null.
		/// </summary>
		internal PlayerRecord FindSession(string id)
		{
			lock (gate)
			{
				PlayerRecord player;
				return id != null && sessions.TryGetValue(id, out player) ? player : null;
			}
		}

		internal string OpenSession(PlayerRecord player)
		{
			string id = Guid.NewGuid().ToString("N");
			sessions[id] = player;
			return id;
		}

		public void Dispose()
		{
			stopping = true;
			listener.Stop();
			if (Chat != null)
				Chat.Dispose();
		}

		void AcceptLoop()
		{
			while (!stopping)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string method, path, body;
					Dictionary<string, string> headers;
					if (!ReadRequest(stream, out method, out path, out headers, out body))
						return;

					int status;
					byte[] data = Encoding.UTF8.GetBytes(Answer(method, path, headers, body, out status));
					string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request") + "\r\n"
						+ "Content-Type: application/json; charset=utf-8\r\n"
						+ "Content-Length: " + data.Length + "\r\n"
						+ "Connection: close\r\n\r\n";
					byte[] headData = Encoding.ASCII.GetBytes(head);
					stream.Write(headData, 0, headData.Length);
					stream.Write(data, 0, data.Length);
					stream.Flush();
				}
				catch (IOException)
				{
				}
			}
		}

		/// <summary>
		/// The answer to one request and its HTTP status.
		/// </summary>
		internal string Answer(string method, string path, Dictionary<string, string> headers, string body, out int status)
		{
			string protocol = path.Substring(path.LastIndexOf('/') + 1);
			int query = protocol.IndexOf('?');
			if (query >= 0)
				protocol = protocol.Substring(0, query);

			Action<PlayerRecord, JsonObject, JsonObject> handler;
			if (method != "POST" || !Handlers.TryGetValue(protocol, out handler))
			{
				status = 404;
				return "{}";
			}

			JsonObject req;
			try
			{
				req = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject;
			}
			catch (System.Text.Json.JsonException)
			{
				req = null;
			}
			if (req == null)
			{
				status = 400;
				return "{}";
			}

			status = 200;
			JsonObject res = new JsonObject();
			lock (gate)
			{
				Received.Add(protocol + " " + body);
				Console.WriteLine("[server] " + protocol);

				PlayerRecord player = null;
				if (protocol != "SessionStart")
				{
					string session;
					headers.TryGetValue("sessionid", out session);
					if (session == null || !sessions.TryGetValue(session, out player))
					{
						res["resultCode"] = SessionNotMatched;
						return res.ToJsonString();
					}
				}

				res["resultCode"] = 1;
				try
				{
					handler(player, req, res);
				}
				catch (Exception e) when (e is InvalidOperationException || e is FormatException)
				{
					// A field of the wrong JSON type.
					status = 400;
					return "{}";
				}
			}
			return res.ToJsonString();
		}

		static bool ReadRequest(Stream stream, out string method, out string path, out Dictionary<string, string> headers, out string body)
		{
			method = path = body = null;
			headers = new Dictionary<string, string>();

			string line = ReadLine(stream);
			if (string.IsNullOrEmpty(line))
				return false;
			string[] parts = line.Split(' ');
			if (parts.Length < 2)
				return false;
			method = parts[0];
			path = parts[1];

			while (!string.IsNullOrEmpty(line = ReadLine(stream)))
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
					headers[line.Substring(0, colon).Trim().ToLowerInvariant()] = line.Substring(colon + 1).Trim();
			}

			string lengthText;
			int length = 0;
			if (headers.TryGetValue("content-length", out lengthText))
				int.TryParse(lengthText, out length);

			byte[] data = new byte[length];
			int read = 0;
			while (read < length)
			{
				int n = stream.Read(data, read, length - read);
				if (n <= 0)
					return false;
				read += n;
			}
			body = Encoding.UTF8.GetString(data);
			return true;
		}

		static string ReadLine(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				if (b == '\n')
					break;
				if (b != '\r')
					sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}

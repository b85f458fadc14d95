// Stand-in for the game's patch server (a CDN; not the server): plain files over HTTP GET.
using System;
using System.IO;
using System.Text;

namespace GameServerStandIn
{
	/// <summary>
	/// Answers GET /patch/&lt;file&gt; on the game server stand-in's port with the file of that name
	/// under Patch/ beside the program: the base info, the patch list and the bundles (compressed
	/// and not). The patch list's request carries the time after its name (so that no cache answers
	/// it): a name that starts with a file's name and goes on with digits gets that file. Any other
	/// request answers 404.
	/// </summary>
	public static class PatchServer
	{
		public const string Prefix = "/patch/";

		public static string Folder = Path.Combine(AppContext.BaseDirectory, "GameServer", "Patch");

		internal static void Serve(Stream stream, string path)
		{
			string file = FileOf(path);
			byte[] data = file != null ? File.ReadAllBytes(file) : new byte[0];
			Console.WriteLine("[patch] GET " + path + (file != null ? "" : " 404"));
			string head = "HTTP/1.1 " + (file != null ? "200 OK" : "404 Not Found") + "\r\n"
				+ "Content-Type: application/octet-stream\r\n"
				+ "Content-Length: " + data.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			byte[] headData = Encoding.ASCII.GetBytes(head);
			stream.Write(headData, 0, headData.Length);
			stream.Write(data, 0, data.Length);
			stream.Flush();
		}

		static string FileOf(string path)
		{
			if (!path.StartsWith(Prefix))
				return null;
			string name = Uri.UnescapeDataString(path.Substring(Prefix.Length)).TrimStart('/');
			if (name.Contains(".."))
				return null;
			string file = Path.Combine(Folder, name);
			if (File.Exists(file))
				return file;
			foreach (string candidate in Directory.GetFiles(Folder))
			{
				string stem = Path.GetFileName(candidate);
				string rest = name.StartsWith(stem) ? name.Substring(stem.Length) : "";
				if (rest.Length > 0 && rest.Trim("0123456789".ToCharArray()).Length == 0)
					return candidate;
			}
			return null;
		}
	}
}

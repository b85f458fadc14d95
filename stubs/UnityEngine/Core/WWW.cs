// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Reads file:// and http(s):// for real on a background task; isDone turns true when it has finished.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static readonly object gate = new object();
		static int inFlight;
		readonly string requestUrl;
		volatile bool done;
		string errorText;
		byte[] data = new byte[0];
		AssetBundle bundle;
		AudioClip clip;

		public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers))
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			requestUrl = url;
			lock (gate)
				inFlight++;
			Task.Run(() => Fetch(url, postData, headers));
		}

		static Dictionary<string, string> ToDictionary(Hashtable table)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (table != null)
			{
				foreach (DictionaryEntry e in table)
					d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
			}
			return d;
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					if (File.Exists(uri.LocalPath))
						data = await File.ReadAllBytesAsync(uri.LocalPath);
					else
						errorText = "Couldn't open file " + uri.LocalPath;
					return;
				}
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					errorText = "Unsupported URL";
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
				{
					if (postData != null)
						request.Content = new ByteArrayContent(postData);
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							{
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
					}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				errorText = e is AggregateException && e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				done = true;
				lock (gate)
				{
					inFlight--;
					Monitor.PulseAll(gate);
				}
			}
		}

		// While requests are in flight, frames keep pace with the clock (up to `seconds`, less if one finishes).
		internal static void WaitWhileLoading(float seconds)
		{
			lock (gate)
			{
				if (inFlight > 0 && seconds > 0f)
					Monitor.Wait(gate, TimeSpan.FromSeconds(seconds));
			}
		}

		public string url
		{
			get { return requestUrl; }
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			// Progress is only ever 0 or 1 in this stub, where Unity's WWW reports the fraction
			// downloaded so far while a request is running.
			get { return done ? 1f : 0f; }
		}

		public string error
		{
			get { return done ? errorText : null; }
		}

		public byte[] bytes
		{
			get { return done ? data : new byte[0]; }
		}

		public string text
		{
			get
			{
				if (!done)
					return "";
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!done || errorText != null)
					return null;
				if (bundle == null)
					bundle = AssetBundle.Open(requestUrl);
				return bundle;
			}
		}

		// No decoding: a finished download answers an empty clip named after the URL.
		public AudioClip audioClip
		{
			get
			{
				if (!done || errorText != null)
					return null;
				if (clip == null)
					clip = new AudioClip { name = requestUrl };
				return clip;
			}
		}

		/// <summary>
		/// The body is empty here, so a request that is still running goes on to completion on its
		/// task and keeps counting as in flight; Unity's Dispose aborts an unfinished download.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// The version is ignored and nothing is cached: every call starts a new fetch of the URL,
		/// where Unity keeps asset bundles in a cache keyed by version and downloads only when that
		/// version is absent.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<string[]> fileInfo = new List<string[]>();
		readonly List<byte[]> files = new List<byte[]>();
		readonly string boundary = "standin-" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fileInfo.Add(new string[] { fieldName, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
			files.Add(contents ?? new byte[0]);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
				{
					List<string> parts = fields.ConvertAll(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				MemoryStream ms = new MemoryStream();
				Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (KeyValuePair<string, string> f in fields)
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
				for (int i = 0; i < files.Count; i++)
				{
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileInfo[i][0] + "\"; filename=\"" + fileInfo[i][1] + "\"\r\nContent-Type: " + fileInfo[i][2] + "\r\n\r\n");
					ms.Write(files[i], 0, files[i].Length);
					write("\r\n");
				}
				write("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}

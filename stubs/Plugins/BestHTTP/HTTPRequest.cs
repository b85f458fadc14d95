// Stand-in for the BestHTTP plug-in (not the plug-in): real HTTP through System.Net.Http, callbacks in a frame; see README.md.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// Only Get and Post exist in this stub; BestHTTP's enum also has other verbs, such as Put and
	/// Delete.
	/// </summary>
	public enum HTTPMethods
	{
		Get,
		Post
	}

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	/// <summary>
	/// Holds only the status code and the body text; BestHTTP's response also carries the headers
	/// and the raw bytes.
	/// </summary>
	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		public string DataAsText { get; internal set; }

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}
	}

	public class HTTPRequest
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		private readonly Uri uri;
		private readonly HTTPMethods method;
		private readonly OnRequestFinishedDelegate callback;
		private HTTPResponse response;

		// Set when no response came (connection failed); the callback gets a null response then.
		public Exception Exception { get; private set; }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			method = methodType;
			this.callback = callback;
		}

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		// Sends on a worker; the callback runs on the frame loop (HTTPUpdateDelegator.Update).
		public HTTPRequest Send()
		{
			HTTPUpdateDelegator.EnsureRunning();
			Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage msg = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri);
					if (method == HTTPMethods.Post)
					{
						msg.Content = new FormUrlEncodedContent(fields);
					}
					using (HttpResponseMessage res = await client.SendAsync(msg))
					{
						response = new HTTPResponse { StatusCode = (int)res.StatusCode, DataAsText = await res.Content.ReadAsStringAsync() };
					}
				}
				catch (Exception e)
				{
					Exception = e;
				}
				HTTPUpdateDelegator.Finished.Enqueue(this);
			});
			return this;
		}

		internal void Finish()
		{
			if (callback != null)
			{
				callback(this, response);
			}
		}
	}

	internal class HTTPUpdateDelegator : MonoBehaviour
	{
		internal static readonly ConcurrentQueue<HTTPRequest> Finished = new ConcurrentQueue<HTTPRequest>();
		private static HTTPUpdateDelegator instance;

		internal static void EnsureRunning()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("HTTP Update Delegator");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<HTTPUpdateDelegator>();
			}
		}

		private void Update()
		{
			HTTPRequest req;
			while (Finished.TryDequeue(out req))
			{
				req.Finish();
			}
		}
	}
}

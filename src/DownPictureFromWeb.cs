using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads a picture (a player's avatar) from the web and hands it to the caller.
/// </summary>
public class DownPictureFromWeb : MonoBehaviour
{
	private static DownPictureFromWeb instance;

	private static DownPictureFromWeb Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("DownPictureFromWeb");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DownPictureFromWeb>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Calls back with the texture, or with null when the url is empty or the download fails.
	/// </summary>
	public static void RequestDownloadTexture(string url, Action<Texture2D> callback)
	{
		if (string.IsNullOrEmpty(url))
		{
			if (callback != null)
				callback(null);
			return;
		}
		Instance.StartCoroutine(Instance.Download(url, callback));
	}

	private IEnumerator Download(string url, Action<Texture2D> callback)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture2D texture = null;
		if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
		{
			// The engine stand-in decodes no images: a downloaded picture becomes a blank texture.
			texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		}

		if (callback != null)
			callback(texture);
	}
}

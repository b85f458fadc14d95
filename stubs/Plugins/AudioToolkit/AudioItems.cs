// Stand-in for the audio toolkit plug-in (not the plug-in): see README.md.
using System;
using UnityEngine;

[Serializable]
public class AudioCategory
{
	public string Name;
	public AudioItem[] AudioItems = new AudioItem[0];
}

[Serializable]
public class AudioItem
{
	public string Name;
	public float Volume = 1f;
}

// The object a played item lives on.
public class AudioObject : MonoBehaviour
{
	public AudioItem audioItem;
}

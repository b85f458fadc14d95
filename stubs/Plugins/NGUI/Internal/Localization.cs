// Stand-in for the NGUI plug-in: see README.md.
using UnityEngine;

/// No language files ship with the stand-in: every key answers itself.
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	static public Localization instance { get { return mInstance; } }

	public string currentLanguage { get; set; }

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	static public string Get(string key)
	{
		return key;
	}
}

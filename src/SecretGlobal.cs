using UnityEngine;

/// <summary>
/// Locations of the game's shipped files.
/// </summary>
public static class SecretGlobal
{
	/// <summary>
	/// The URL folder of the script sounds: the Raw folder of the game's data.
	/// </summary>
	public static string GetScriptSoundPath()
	{
		return "file://" + Application.dataPath + "/Raw/";
	}
}

using UnityEngine;

/// <summary>
/// The in-game analytics log. There is no analytics service here: each entry is written to the
/// game's log.
/// </summary>
public class InGameFirebase
{
	private static InGameFirebase instance;

	public static InGameFirebase Instance
	{
		get
		{
			if (instance == null)
				instance = new InGameFirebase();
			return instance;
		}
	}

	public void SaveFBLog(FirebaselogEnum logType, long gameUsn, string spawnPointName, string position, string buff)
	{
		Debug.Log("[FBLog] " + logType + " usn=" + gameUsn + " spawn=" + spawnPointName + " pos=" + position + " buff=" + buff);
	}
}

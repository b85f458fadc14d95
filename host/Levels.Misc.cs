// What a stage level holds for the sound: no scene is written, so the stage's entries make it here.
using UnityEngine;

public static class MiscLevels
{
	/// <summary>
	/// The sound manager of a stage: its state machine (the SoundManager template) and its audio
	/// source; the stage's end (InGamePause.2.cs:533) and the player's low-HP sound
	/// (PlayerActor.cs:460) read its Instance.
	/// </summary>
	public static GameObject SoundManager()
	{
		GameObject go = new GameObject("SoundManager");
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		go.AddComponent<PlayMakerFSM>().fsmTemplate = "SoundManager";
		go.AddComponent<SoundManager>();
		go.SetActive(true);
		return go;
	}
}

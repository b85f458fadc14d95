/*
 * PlayMaker action that copies every audio item name from the AudioController into musicPlaylist
 * on Awake, then on entering plays the name at index audioID as music.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Sound")]
public class PlayAudioController : FsmStateAction
{
	public FsmInt audioID;

	public string[] musicPlaylist;

	private string audioName;

	public PlayAudioController()
	{
	}

	public override void Awake()
	{
		if (null == AudioController.Instance)
		{
			return;
		}
		int audioItemCount = AudioController.Instance.GetAudioItemCount();
		this.musicPlaylist = new string[audioItemCount];
		for (int i = 0; i < audioItemCount; i++)
		{
			this.audioName = AudioController.Instance.GetAudioItemName(i);
			this.musicPlaylist[i] = this.audioName;
		}
	}

	public override void OnEnter()
	{
		// An out-of-range index returns without calling Finish; with 5 names, an audioID of 5 or
		// -1 plays nothing.
		if (0 > this.audioID.Value || this.musicPlaylist.Length <= this.audioID.Value)
		{
			return;
		}
		AudioObject value = AudioController.PlayMusic(this.musicPlaylist[this.audioID.Value]);
		base.Finish();
	}
}

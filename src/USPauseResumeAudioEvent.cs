/*
 * Pauses or resumes the AudioSource on the affected object when fired, depending on pause; nothing
 * happens if the object or its AudioSource is missing.
 */
using UnityEngine;

[USequencerEvent("Audio/Pause Or Resume Audio")]
[USequencerFriendlyName("Pause Or Resume Audio")]
public class USPauseResumeAudioEvent : USEventBase
{
	/// <summary>
	/// When false, firing calls Play on the source instead of pausing it.
	/// </summary>
	public bool pause = true;
	
	public USPauseResumeAudioEvent()
	{
	
	}
	
	public override void FireEvent()
	{
		if(!AffectedObject)
		{
			return;
		}
		
		AudioSource affectedAudioSource = AffectedObject.GetComponent<AudioSource>();
	
		if(!affectedAudioSource)
		{
			return;
		}
		if(pause)
		{
			affectedAudioSource.Pause();
		}
		if(!pause)
		{
			affectedAudioSource.Play();
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
		if(!AffectedObject)
		{
			return;
		}
		
		AudioSource affectedAudioSource = AffectedObject.GetComponent<AudioSource>() as AudioSource;
		if(!affectedAudioSource)
		{
			return;
		}
		
		if(affectedAudioSource.isPlaying)
		{
			return;
		}
	}
}

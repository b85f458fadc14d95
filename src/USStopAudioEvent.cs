/*
 * Stops the AudioSource on the affected object when fired, doing nothing if the object or its
 * AudioSource is missing; processing does nothing.
 */
using UnityEngine;

[USequencerEvent("Audio/Stop Audio")]
[USequencerFriendlyName("Stop Audio")]
public class USStopAudioEvent : USEventBase
{
	public USStopAudioEvent()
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
		affectedAudioSource.Stop();
	}
	
	public override void ProcessEvent(float deltaTime)
	{
		
	}
}

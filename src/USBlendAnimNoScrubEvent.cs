/*
 * Blends a legacy Animation clip onto the affected object: firing sets the clip to play once on
 * layer 1, each process tick cross-fades to it, and stopping halts every animation on the object.
 */
using UnityEngine;

[USequencerEvent("Animation/Blend Animation No Scrub")]
[USequencerFriendlyName("Blend Animation No Scrub (Legacy)")]
public class USBlendAnimNoScrubEvent : USEventBase
{
	public AnimationClip		blendedAnimation;
	
	public USBlendAnimNoScrubEvent()
	{
	
	}
	
	public void Update()
	{
		// A negative Duration is replaced by the clip length, so a 2.5 s clip gives a Duration of
		// 2.5.
		if(Duration < 0)
		{
			Duration = blendedAnimation.length;
		}
	}

	public override void FireEvent()
	{
		Animation affectedAnimation = AffectedObject.GetComponent<Animation>();
		
		if(!affectedAnimation)
		{
			return;
		}
		
		affectedAnimation[blendedAnimation.name].wrapMode = WrapMode.Once;
		affectedAnimation[blendedAnimation.name].layer = 1;
	}
	
	public override void ProcessEvent(float deltaTime)
	{
		Animation affectedAnimation = AffectedObject.GetComponent<Animation>();
		
		if(!affectedAnimation)
		{
			return;
		}
		
		affectedAnimation.CrossFade(blendedAnimation.name);
	}
	
	public override void StopEvent()
	{
		if(!AffectedObject)
		{
			return;
		}
		
		Animation affectedAnimation = AffectedObject.GetComponent<Animation>() as Animation;
		
		if(affectedAnimation)
		{
			affectedAnimation.Stop();
		}
	}
}

/*
 * Fades this object's alpha in from 0 to 1 over duration, chains a fade back to 0, then destroys
 * the object and starts MissionPopup2's popup if one exists.
 */
using UnityEngine;
using System;

public class MissionPopup : MonoBehaviour {

	public float duration = 2f;

	public void StartMissionPopup()
	{
		TweenAlpha tweenA1 = TweenAlpha.Begin( this.gameObject, duration, 1f );
		tweenA1.from = 0;
		tweenA1.method = UITweener.Method.EaseInOut;
		EventDelegate.Set( tweenA1.onFinished, OnComplete ); 
	}
	
	/// <summary>
	/// Called when the fade-in tween finishes, so the popup stays visible for no time at full
	/// alpha. The whole show lasts 2 × duration, which is 4 seconds with the default.
	/// </summary>
	public void OnComplete()
	{
		TweenAlpha tweenA1 = TweenAlpha.Begin( this.gameObject, duration, 0f );
		tweenA1.from = 1;
		tweenA1.method = UITweener.Method.EaseInOut;
		EventDelegate.Set( tweenA1.onFinished, OnFinished ); 
	}
	
	public void OnFinished()
	{

		// Destroy is deferred to the end of the frame, so the following lines still run.
		UnityEngine.Object.Destroy(this.gameObject);
		if(MissionPopup2.Instance != null)
		{
			MissionPopup2.Instance.StartMissionPopup();
		}


	}
}

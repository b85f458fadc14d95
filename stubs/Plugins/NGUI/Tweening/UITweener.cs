// Stand-in for the NGUI plug-in: see README.md.
using System.Collections.Generic;
using UnityEngine;

/// Moves a value from 'from' to 'to' over 'duration' seconds of engine frames after 'delay',
/// then switches itself off and calls onFinished. Played in reverse it runs from 'to' back.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mDirection = 1f;

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			if (delay > 0f) return;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		if (mDirection > 0f ? mFactor < 1f : mFactor > 0f)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		const float pi = Mathf.PI;
		if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * pi * (1f - f));
		else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * pi * f);
		else if (method == Method.EaseInOut) f = f - Mathf.Sin(2f * pi * f) / (2f * pi);
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// Back to the start of the current direction; the delay runs again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Reset()
	{
		ResetToBeginning();
	}

	/// The tween of type T on go (added if missing), restarted forward over duration.
	static public T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	/// For Begin with no duration: jump to the end at once.
	protected void EndNow()
	{
		Sample(1f, true);
		mFactor = 1f;
		enabled = false;
	}
}

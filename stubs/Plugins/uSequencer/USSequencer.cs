// Stand-in for the uSequencer plug-in: see README.md.
using System.Collections.Generic;
using UnityEngine;

// Plays the USEventBase components under its object on the engine's frames: RunningTime moves by
// Time.deltaTime * PlaybackRate; an event fires when the time reaches its FireTime and is undone
// when a backward play passes back over it. Playback ends at Duration (or at the end of the last
// event when Duration is not above 0), or at 0 when playing backwards.
public class USSequencer : MonoBehaviour
{
	public float Duration;
	public float PlaybackRate = 1f;
	public float RunningTime { get; private set; }
	public bool IsPlaying { get; private set; }

	readonly List<USEventBase> events = new List<USEventBase>();

	public void Play()
	{
		if (IsPlaying)
			return;
		events.Clear();
		events.AddRange(GetComponentsInChildren<USEventBase>());
		events.Sort((a, b) => a.FireTime.CompareTo(b.FireTime));
		foreach (USEventBase e in events)
		{
			e.Sequence = this;
		}
		IsPlaying = true;
		Advance(0f);
	}

	public void Pause()
	{
		IsPlaying = false;
	}

	// Stops playback: every fired event is stopped and undone, and the time goes back to 0.
	public void Stop()
	{
		IsPlaying = false;
		foreach (USEventBase e in events)
		{
			if (!e.Fired)
				continue;
			e.StopEvent();
			e.UndoEvent();
			e.Fired = false;
		}
		RunningTime = 0f;
	}

	float EndTime
	{
		get
		{
			if (Duration > 0f)
				return Duration;
			float end = 0f;
			foreach (USEventBase e in events)
			{
				end = Mathf.Max(end, e.FireTime + Mathf.Max(e.Duration, 0f));
			}
			return end;
		}
	}

	void Update()
	{
		if (IsPlaying)
			Advance(Time.deltaTime * PlaybackRate);
	}

	void Advance(float delta)
	{
		float end = EndTime;
		RunningTime = Mathf.Clamp(RunningTime + delta, 0f, end);
		foreach (USEventBase e in events.ToArray())
		{
			if (!e)
				continue;
			if (!e.Fired && RunningTime >= e.FireTime && delta >= 0f)
			{
				e.Fired = true;
				e.FireEvent();
			}
			else if (e.Fired && RunningTime < e.FireTime)
			{
				e.Fired = false;
				e.UndoEvent();
				continue;
			}
			if (e.Fired && e.Duration > 0f && RunningTime <= e.FireTime + e.Duration)
				e.ProcessEvent(RunningTime - e.FireTime);
		}
		if (delta > 0f && RunningTime >= end || delta < 0f && RunningTime <= 0f)
			IsPlaying = false;
	}
}

// The example of the PlayMaker and uSequencer stand-ins (`dotnet run --project host -- --example`):
// an FSM built from the game's own actions by a template, and a sequence of the game's own events,
// run on the engine's frames; it prints each state entered and each event fired.
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.StandIn;

public static class FsmAndSequence
{
	// On STAY, EventStay stops the game's time (the sequence stops with it) and sends its finish
	// event; on PLAY, EventStay gives the time back, then TimeCheck sends LATE, the FSM variable
	// start plus 1 s being past.
	static readonly string[] Template =
	{
		"start Idle",
		"global STAY -> Stay",
		"state Idle",
		"state Stay",
		"	EventStay Stay=0 FinishEvent=STAYED",
		"	STAYED -> Stayed",
		"state Stayed",
		"	PLAY -> Play",
		"state Play",
		"	EventStay Stay=1 FinishEvent=PLAYING",
		"	PLAYING -> Check",
		"state Check",
		"	TimeCheck compareValue=$start deltaTime=[1] sendEvent=[EARLY]",
		"	EARLY -> Idle",
		"	FINISHED -> Done",
		"state Done",
	};

	public static int Run()
	{
		Engine.Reset();
		float dt = 0.25f;

		GameObject holder = new GameObject("Example FSM");
		holder.SetActive(false);
		PlayMakerFSM fsm = holder.AddComponent<PlayMakerFSM>();
		FsmTemplate.Load(fsm.Fsm, holder, Template);
		holder.SetActive(true);

		GameObject music = new GameObject("Music");
		AudioSource audio = music.AddComponent<AudioSource>();
		audio.loop = true;
		GameObject sequence = new GameObject("Example sequence");
		USSequencer sequencer = sequence.AddComponent<USSequencer>();
		Event<USPauseResumeAudioEvent>(sequence, music, 1f).pause = true;
		Event<USPauseResumeAudioEvent>(sequence, music, 0.5f).pause = false;
		Event<USStopAudioEvent>(sequence, music, 1.5f);
		sequencer.Duration = 2f;

		string state = null;
		bool fired = false;
		for (int frame = 0; frame < 14; frame++)
		{
			Engine.RunFrame(dt);
			if (frame == 0)
				sequencer.Play();
			if (frame == 4)
				fsm.SendEvent("STAY");
			if (frame == 7)
				fsm.SendEvent("PLAY");
			if (fsm.ActiveStateName != state)
			{
				state = fsm.ActiveStateName;
				Console.WriteLine("[example] t=" + Time.time.ToString("0.00") + " FSM state " + state + " (last event " + fsm.Fsm.LastEventName + ", timeScale " + Time.timeScale + ")");
			}
			foreach (USEventBase e in sequence.GetComponentsInChildren<USEventBase>())
				fired |= e.Fired;
			Console.WriteLine("[example] t=" + Time.time.ToString("0.00") + " sequence " + sequencer.RunningTime.ToString("0.00") + (sequencer.IsPlaying ? " playing" : " ended") + ", music playing " + audio.isPlaying);
		}
		return fsm.ActiveStateName == "Done" && fired && !sequencer.IsPlaying ? 0 : 1;
	}

	// An event of the sequence at its fire time, acting on the affected object.
	static T Event<T>(GameObject sequence, GameObject affected, float fireTime) where T : USEventBase
	{
		GameObject o = new GameObject(typeof(T).Name + " " + fireTime);
		o.transform.parent = sequence.transform;
		T e = o.AddComponent<T>();
		e.FireTime = fireTime;
		e.AffectedObject = affected;
		return e;
	}
}

using System;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	// The PlayMaker and uSequencer hosts running the game's actions and events, dialogue paging, and
	// the util library as the game calls it.
	public class Misc : EngineTest
	{
		const float Dt = 0.25f;

		static PlayMakerFSM Fsm(params string[] template)
		{
			GameObject holder = new GameObject("fsm");
			holder.SetActive(false);
			PlayMakerFSM fsm = holder.AddComponent<PlayMakerFSM>();
			FsmTemplate.Load(fsm.Fsm, holder, template);
			holder.SetActive(true);
			return fsm;
		}

		[Fact]
		public void TheExampleRunsItsFsmAndSequenceToTheirEnds()
		{
			Assert.Equal(0, FsmAndSequence.Run());
		}

		[Fact]
		public void AnActionsFinishEventAndItsFinishMoveTheFsmOn()
		{
			PlayMakerFSM fsm = Fsm(
				"state Idle",
				"	GO -> Stay",
				"state Stay",
				"	EventStay Stay=0 FinishEvent=STAYED",
				"	STAYED -> Check",
				"state Check",
				"	TimeCheck compareValue=$start deltaTime=[0.5] sendEvent=[EARLY]",
				"	EARLY -> Early",
				"	FINISHED -> Late",
				"state Early",
				"state Late");
			fsm.FsmVariables.GetFsmFloat("start").Value = -1f;
			Engine.RunFrame(Dt);
			Assert.Equal("Idle", fsm.ActiveStateName);

			fsm.SendEvent("GO");
			// EventStay's event took the FSM on at once; TimeCheck, past its window, finished and
			// FINISHED took it to Late on the next frame.
			Assert.Equal("Check", fsm.ActiveStateName);
			Assert.Equal(0f, Time.timeScale);
			Engine.RunFrame(Dt);
			Assert.Equal("Late", fsm.ActiveStateName);
		}

		[Fact]
		public void ASequenceFiresItsEventsInTimeOrder()
		{
			AudioSource music = new GameObject("music").AddComponent<AudioSource>();
			music.loop = true;
			GameObject sequence = new GameObject("sequence");
			USSequencer sequencer = sequence.AddComponent<USSequencer>();
			Event<USStopAudioEvent>(sequence, music.gameObject, 1.5f);
			Event<USPauseResumeAudioEvent>(sequence, music.gameObject, 0.5f).pause = false;
			Event<USPauseResumeAudioEvent>(sequence, music.gameObject, 1f).pause = true;
			sequencer.Play();

			bool[] playing = new bool[8];
			for (int i = 0; i < playing.Length; i++)
			{
				Engine.RunFrame(Dt);
				playing[i] = music.isPlaying;
			}
			// played at 0.5, paused at 1.0, stopped at 1.5; the sequence ends with its last event
			Assert.Equal(new[] { false, true, true, false, false, false, false, false }, playing);
			Assert.False(sequencer.IsPlaying);
			Assert.Equal(1.5f, sequencer.RunningTime);
		}

		static T Event<T>(GameObject sequence, GameObject affected, float fireTime) where T : USEventBase
		{
			GameObject o = new GameObject(typeof(T).Name);
			o.transform.parent = sequence.transform;
			T e = o.AddComponent<T>();
			e.FireTime = fireTime;
			e.AffectedObject = affected;
			return e;
		}

		[Fact]
		public void TheNextButtonTurnsTheDialoguesPagesToTheLast()
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			InGameData.Initialize();
			GameObject dialog = new GameObject("UIInGame");
			GameObject events = Child(Child(Child(dialog, "Quest_Talk"), "Dialog"), "EventDialog");
			UILabel[] lines = { Child(events, "Dialog").AddComponent<UILabel>(), Child(events, "Dialog1").AddComponent<UILabel>(), Child(events, "Dialog2").AddComponent<UILabel>() };
			foreach (string speaker in new[] { "CharacterDialog/Texture_Jujak", "CharacterDialog/Texture_Sorcerer", "CharacterDialog/Texture_Super",
				"NpcDialog/NPC_Akan(kadejen)", "NpcDialog/NPC_Ashkia(wixard)", "NpcDialog/NPC_Gracias(Rogue)", "NpcDialog/NPC_winryger(hammerman)" })
				Child(Child(events, speaker.Split('/')[0]), speaker.Split('/')[1]);
			Child(events, "CharacterDialog").AddComponent<UILabel>();
			Child(events, "NpcDialog").AddComponent<UILabel>();
			GameObject next = Child(events, "NextBtn");
			GameObject finish = Child(events, "FinishBtn");

			PlayMakerFSM fsm = Fsm("state Talk", "	DialoguePlay DialogueNumber=1 FinishEvent=TALKED", "	TALKED -> Done", "state Done");
			Engine.RunFrame(Dt);
			Assert.Equal("Welcome hero.", lines[0].text);
			Assert.True(next.activeSelf);

			// each press turns one page (Dialog.csv's chat 1: three lines, each its own speaker)
			string[] shown = new string[3];
			for (int i = 0; i < 3; i++)
			{
				InGameData.bNextBtn = true;
				Engine.RunFrame(Dt);
				shown[i] = lines[0].text;
			}
			Assert.Equal(new[] { "Where are the goblins?", "Beyond the road.", "Beyond the road." }, shown);
			Assert.False(next.activeSelf);
			Assert.True(finish.activeSelf);
			Assert.True(InGameData.bNextBtn);

			DialoguePlay.Instance.SendEvent();
			Assert.Equal("Done", fsm.ActiveStateName);
		}

		static GameObject Child(GameObject parent, string name)
		{
			Transform found = parent.transform.Find(name);
			if (found != null)
				return found.gameObject;
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		[Fact]
		public void ArmorAtlasesAreLoadedByClassAndPart()
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			// 3000000 is a body armour, 3100000 a helmet (Category1 1: Arm)
			Assert.Equal("Warrior_Body", Util.ObjectFunc.GetArmorAtlas(3000000, 1).name);
			Assert.Equal("Priest_Arm", Util.ObjectFunc.GetArmorAtlas(3100000, 3).name);
		}
	}
}

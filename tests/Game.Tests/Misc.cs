using System;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The PlayMaker and uSequencer hosts running the game's actions and events, dialogue paging, and
	// the util library as the game calls it.
	public class Misc : EngineTest
	{
		const float Dt = 0.25f;
		GameServer server;
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-misc-" + Guid.NewGuid().ToString("N"));

		public override void Dispose()
		{
			base.Dispose();
			if (server != null)
				server.Dispose();
		}

		// The boot against the server stand-in seeded from the file, as the host runs it.
		void Boot(string seed)
		{
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
			server = GameServer.Start(0, seed == null ? null : Path.Combine(AppContext.BaseDirectory, "GameServer", seed));
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
		}

		void BootToLobby()
		{
			Boot(null);
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMain)) != null, 900, 1f / 30f));
		}

		[Fact]
		public void ANewHeroEntersTheProlog()
		{
			Boot("new_player.json");
			UILabel heroUse = GameObject.Find("CharacterJob/DownText/Text").GetComponent<UILabel>();
			Assert.True(Engine.RunUntil(() => heroUse.text == "ChaSelect_16", 900, 1f / 30f));
			GameObject.Find("Btn_Create").SendMessage("OnClick");

			// the prolog's quest (chapter 901, stage 1) entered, and its stage's level loaded
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Map_Adventure_902-1", 900, 1f / 30f));
			Assert.Contains("EnterQuest {\"chapter\":901,\"stage\":1}", server.Received);
			Assert.True(GlobalVar.bProlog);

			// the hero made is the main hero, dressed in its bare items on the prolog's stage
			Assert.Equal(1000100, InGameData.mainCharacterCode);
			Assert.True(Engine.RunUntil(() => InGameInitializer.Instance != null && InGameInitializer.Instance.PlayerActorInst != null, 300, 1f / 30f));
			Assert.Equal(2000002, InGameData.CharItemInfo.Weapon.Code);

			// a quest's stage ends at its clear or its hero's death, not at its first frames
			Assert.True(Engine.RunUntil(() => InGamePause.Instance != null, 300, 1f / 30f));
			Engine.Run(600, 1f / 30f);
			Assert.False(InGamePause.Instance.bStageEnd);
			Assert.DoesNotContain(server.Received, r => r.StartsWith("ClearQuest "));
		}

		[Fact]
		public void TheStagesCinematicTriggerTakesThePlayersControlAndGivesItBackAtItsEnd()
		{
			BootToLobby();
			Play.Act("tap Btn_Adventure");
			Play.Act("tap Stage_1_1");
			Play.Act("tap Btn_Start");
			Play.Act("tap Btn_GameStart");
			Play.Act("wait 150");
			PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
			CinematicTrigger trigger = (CinematicTrigger)UnityEngine.Object.FindObjectOfType(typeof(CinematicTrigger));

			// walked into it: placed at its begin point, input and movement taken
			Play.Act("joystick 0 -1 100");
			Assert.True(player.IsCinematic);
			Assert.Equal(trigger.BeginPoint.position, player.transform.position);
			Assert.False(InputSensor.Instance.gameObject.activeSelf);
			Assert.False(player.GetComponent<MovementFree>().enabled);
			Assert.False(player.GetComponentInChildren<AudioListener>().enabled);

			// at its end frame: given back at its end point, where the stick moves him on towards the
			// waves without entering it again
			Assert.True(Engine.RunUntil(() => !player.IsCinematic, 90, 1f / 30f));
			Assert.Equal(trigger.EndPoint.position, player.transform.position);
			Assert.True(InputSensor.Instance.gameObject.activeSelf);
			Assert.True(player.GetComponentInChildren<AudioListener>().enabled);
			Play.Act("joystick 0 1 30");
			Assert.False(player.IsCinematic);
			Assert.True(player.transform.position.z > trigger.EndPoint.position.z + 1.5f);
		}

		// Taps the tutorial icon once the step has placed it.
		static void TapTutorialIcon()
		{
			Assert.True(Engine.RunUntil(() => UIManager.Instance.OutGameTutorialObj.obj != null && UIManager.Instance.OutGameTutorialObj.obj.activeInHierarchy, 300, 1f / 30f));
			UIManager.Instance.OutGameTutorialObj.obj.GetComponentInChildren<Raven_ButtonMessage>().SendMessage("OnClick");
		}

		static PlayMakerFSM TutorialSteps()
		{
			GameObject holder = GameObject.Find("EventTutorialObject");
			return holder == null ? null : holder.GetComponent<PlayMakerFSM>();
		}

		[Fact]
		public void TheLobbysTutorialStepsRunOnTheTutorialObjectAndTheLastIsRecordedWithTheServer()
		{
			BootToLobby();
			PlayMakerFSM steps = null;
			// the seed's story stage 1: the quest track's first step points at the lobby's quest button
			Assert.True(Engine.RunUntil(() => (steps = TutorialSteps()) != null && UIManager.Instance.OutGameTutorialObj.IsShow(), 300, 1f / 30f));
			Assert.Equal("Quest", steps.ActiveStateName);
			Assert.Equal("QuestBtn", UIManager.Instance.OutGameTutorialObj.obj.GetComponentInChildren<Raven_ButtonMessage>().name);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayMakerFSM>(), f => f.name == "EventTutorialObject");

			// the tap goes on to the real button (the quest list opens) and to the next step
			TapTutorialIcon();
			Assert.True(Engine.RunUntil(() => UIManager.Instance.TutorialList.IsShow() && steps.ActiveStateName == "QuestDetails", 300, 1f / 30f));
			TapTutorialIcon();
			Assert.Equal("QuestClose", steps.ActiveStateName);
			Assert.True(Engine.RunUntil(() => TutorialManager.Instance.requestCompleteFlag && server.Received.Exists(r => r.StartsWith("AchievementReward ")), 300, 1f / 30f));
			TapTutorialIcon();
			Assert.Equal("Idle", steps.ActiveStateName);

			Assert.Contains("AchievementReward {\"achievementCode\":200001}", server.Received);
			// the compulsory chain moved on to its second step, on the server and in the client
			Assert.Equal(200002, AchievementManager.Instance.GetAchievementPresent(TutorialManager.COMPULSION_TUTORIAL_CODE).SteppedCode);
		}

		[Fact]
		public void AStepWithNothingToShowIsRecordedAndTheNextStarts()
		{
			BootToLobby();
			Assert.True(Engine.RunUntil(() => TutorialSteps() != null && TutorialSteps().ActiveStateName == "Quest", 300, 1f / 30f));
			// past the first story stage, the compulsory chain at the post step, with no more than
			// three weapons to send
			string pid = server.Received[0].Split('"')[3];
			server.GetPlayer(pid).achievements.Add(new AchievementRecord { Code = 200001, Step = 4, State = 1 });
			AchievementManager.Instance.UpdateProceedList(new System.Collections.Generic.List<AchievementProceed> { new AchievementProceed { Code = 200001, Step = 4, State = AchievementEnums.eProceedState.Progress } });
			DummyDataManager.Instance.GameUser.m_nProgressingStoryStage = 2;
			DummyDataManager.Instance.GameUser.GetWeaponInven.Clear();

			TutorialManager.Instance.StartProcessTutorial();
			Assert.True(GlobalVar.isTutorialPlaying);
			Assert.True(Engine.RunUntil(() => TutorialSteps().Fsm.LastEventName == "TutorialStart200005", 300, 1f / 30f));
			Assert.Contains("AchievementReward {\"achievementCode\":200004}", server.Received);
		}

		[Fact]
		public void PastTheFirstStoryStageTheTutorialIsTheFirstNotReceivedInTheRecord()
		{
			BootToLobby();
			Assert.True(Engine.RunUntil(() => TutorialSteps() != null && TutorialSteps().ActiveStateName == "Quest", 300, 1f / 30f));
			DummyDataManager.Instance.GameUser.m_nProgressingStoryStage = 2;

			// the compulsory chain at its third step
			AchievementManager.Instance.UpdateProceedList(new System.Collections.Generic.List<AchievementProceed> { new AchievementProceed { Code = 200001, Step = 3, State = AchievementEnums.eProceedState.Progress } });
			TutorialManager.Instance.StartProcessTutorial();
			Engine.RunFrame(1f / 30f);
			Assert.Equal("TutorialStart200003", TutorialSteps().Fsm.LastEventName);

			// the chain received at its last step: the first condition tutorial not received, adventure
			AchievementManager.Instance.UpdateProceedList(new System.Collections.Generic.List<AchievementProceed> { new AchievementProceed { Code = 200001, Step = 5, State = AchievementEnums.eProceedState.Receipt } });
			TutorialManager.Instance.StartProcessTutorial();
			Engine.RunFrame(1f / 30f);
			Assert.Equal("TutorialStart200006", TutorialSteps().Fsm.LastEventName);

			AchievementManager.Instance.UpdateProceedList(new System.Collections.Generic.List<AchievementProceed> { new AchievementProceed { Code = 200006, Step = 1, State = AchievementEnums.eProceedState.Receipt } });
			TutorialManager.Instance.StartProcessTutorial();
			Engine.RunFrame(1f / 30f);
			Assert.Equal("TutorialStart200016", TutorialSteps().Fsm.LastEventName);
		}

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
		public void TheJoypadToggleHidesThePadAndFinishesItsState()
		{
			GameObject hero = new GameObject("hero");
			hero.tag = "Player";
			GameObject pad = new GameObject("Joypad");
			GameObject stick = new GameObject("Joystick");
			stick.transform.parent = pad.transform;
			PlayerMoveController move = hero.AddComponent<PlayerMoveController>();
			move.enabled = false;
			move.Joystick = stick.AddComponent<UIJoystickListener>();

			PlayMakerFSM fsm = Fsm("state Lock", "	ActiveUIControl checkActive=false", "	FINISHED -> Locked", "state Locked");
			Engine.RunFrame(Dt);
			Engine.RunFrame(Dt);
			Assert.False(pad.activeSelf);
			Assert.Equal("Locked", fsm.ActiveStateName);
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
		public void ANamedIndicatorStartedTwiceIsOneAndItsNameStopsIt()
		{
			BootToLobby();
			Assert.True(Engine.RunUntil(() => !IndicatorManager.IsPlayIndicator(), 300, 1f / 30f));

			IIndicator first = IndicatorManager.StartIndicatorSpecifyName("Wait");
			Assert.Same(first, IndicatorManager.StartIndicatorSpecifyName("Wait"));
			IndicatorManager.StopIndicatorSpecifyName("Wait");
			Assert.False(IndicatorManager.IsPlayIndicator());
		}

		[Fact]
		public void TheSoundManagersLowHpSoundTakesTheThresholdThePlayerReads()
		{
			PlayMakerFSM sound = MiscLevels.SoundManager().GetComponent<PlayMakerFSM>();
			Engine.RunFrame(Dt);
			Engine.RunFrame(Dt);
			Assert.Equal("Idle", sound.ActiveStateName);
			// PlayEventSound's threshold, under the name PlayerActor reads it by
			Assert.Equal(0.3f, FsmVariables.GlobalVariables.FindFsmFloat(DataTableFSM.StrParam01_float).Value);

			SoundManager.Instance.OnEventMsg(true);
			Assert.Equal("Event", sound.ActiveStateName);
			SoundManager.Instance.OnEventMsg(true);
			Assert.Equal(1.2f, sound.GetComponent<AudioSource>().pitch);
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

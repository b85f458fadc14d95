using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// A stage from the lobby and back: the adventure map, the stage's set-up, its end, the daily
	// dungeon and the training centre, from the boot as the host runs it, against the game server
	// stand-in on a free loopback port.
	public class Stage : EngineTest
	{
		const float Dt = 1f / 30f;
		GameServer server;
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-stage-" + Guid.NewGuid().ToString("N"));

		public Stage()
		{
			// The game's statics outlive a scene, as they outlive a level in the engine.
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
			typeof(AchievementManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		public override void Dispose()
		{
			base.Dispose();
			if (server != null)
				server.Dispose();
		}

		void BootToLobby()
		{
			server = GameServer.Start(0);
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Engine.Run(30, Dt);
		}

		void EnterStage1_1()
		{
			BootToLobby();
			Play.Act("tap Btn_Adventure");
			Play.Act("tap Stage_1_1");
			Play.Act("tap Btn_Start");
			Play.Act("tap Btn_GameStart");
			Assert.True(Engine.RunUntil(() => InGamePause.Instance != null && InGameInitializer.Instance != null && InGameInitializer.Instance.isLoadActorInScene, 300, Dt));
		}

		[Fact]
		public void TheMapsStageAndTheReadyWindowsStartEnterTheStageWithThePlayerAndItsWaves()
		{
			EnterStage1_1();

			Assert.Equal("Map_Adventure_1-1", Application.loadedLevelName);
			Assert.Equal(0, InGameData.currentChapter);
			Assert.Equal(0, InGameData.currentStage);
			Assert.NotNull(InGameInitializer.Instance.PlayerActorInst);
			Assert.Equal(ClearStage.eClearCondition.E_MONSTER_CLEAR, InGameInitializer.Instance.eClearCondition);
			Assert.NotNull(GameObject.Find("ZST_Wave1").GetComponent<EnemySpawnTrigger>());
			Assert.Equal(2, GameObject.Find("ZST_Wave2").GetComponent<EnemySpawnTrigger>().WaveNumber);
		}

		[Fact]
		public void AClearedStageIsReportedAndItsResultShowsTheStarsAndTheServerKeepsTheProgress()
		{
			EnterStage1_1();

			// the last wave's boss died
			EnemyManager.Instance.OnStageClear();
			Assert.True(Engine.RunUntil(() => server.Received.Exists(r => r.StartsWith("ClearAdventure ")), 600, Dt));
			Engine.Run(120, Dt);

			Transform result = InGamePause.Instance.InGameStoryResult.transform.parent.FindChild("Image_Light");
			Assert.True(result.FindChild("Image_ExpBar/Img_MissionClear_B").gameObject.activeSelf);
			string clear = server.Received.Find(r => r.StartsWith("ClearAdventure "));
			Assert.Contains("\"mainStage\":1,\"troubleSeq\":1,\"cleared\":true", clear);
			Assert.Contains("\"starCount\":3", clear);
			PlayerRecord record = server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID);
			Assert.Equal(1, record.adventureStage);
			Assert.Equal(1, DummyDataManager.Instance.GameUser.m_nProgressingStage);
		}
	}
}

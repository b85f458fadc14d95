using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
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

		public override void Dispose()
		{
			base.Dispose();
			if (server != null)
				server.Dispose();
		}

		void BootToLobby(string seed = null)
		{
			server = GameServer.Start(0, seed);
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Engine.Run(30, Dt);
		}

		// The default seed, changed, as the server's seed file.
		string Seed(Action<JsonObject> change)
		{
			JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "player.json"))).AsObject();
			change(seed);
			string file = Path.Combine(persistent, "stage_player.json");
			Directory.CreateDirectory(persistent);
			File.WriteAllText(file, seed.ToJsonString());
			return file;
		}

		void EnterStage1_1(string seed = null)
		{
			BootToLobby(seed);
			Play.Act("tap Btn_Adventure");
			Play.Act("tap Stage_1_1");
			Play.Act("tap Btn_Start");
			Play.Act("tap Btn_GameStart");
			Assert.True(Engine.RunUntil(() => InGamePause.Instance != null && InGameInitializer.Instance != null && InGameInitializer.Instance.isLoadActorInScene, 300, Dt));
		}

		[Fact]
		public void TheMapsLocksAndStarsFollowTheRecord()
		{
			// a player who cleared stages 1-1 and 1-2 with five stars in all
			BootToLobby(Seed(seed =>
			{
				seed["adventureStage"] = 2;
				seed["achievements"] = JsonNode.Parse("[{\"Code\":9001,\"Step\":1,\"State\":1,\"Count\":5}]");
			}));

			Play.Act("tap Btn_Adventure");
			Transform map = UIManager.Instance.Adventure.obj.transform;
			Assert.True(Engine.RunUntil(() => map.FindChild("adventureStarReward/Text").GetComponent<UILabel>().text == "5/9", 300, Dt));
			// stages 1-1 to 1-3 open (the next to play included), 1-4 and 1-5 locked
			Transform chapter = map.FindChild("AdventureChapterRoot").GetChild(0);
			Assert.False(chapter.FindChild("Stage_1_3/Lock").gameObject.activeSelf);
			Assert.True(chapter.FindChild("Stage_1_4/Lock").gameObject.activeSelf);
		}

		[Fact]
		public void TheMapsStageAndTheReadyWindowsStartEnterTheStageWithThePlayerAndItsWaves()
		{
			EnterStage1_1();

			Assert.Equal("Map_Adventure_1-1", Application.loadedLevelName);
			Assert.Equal(0, InGameData.currentChapter);
			Assert.Equal(0, InGameData.currentStage);
			// the hero with the weapon the record has him wear
			Assert.Equal(1000100, InGameData.CharItemInfo.Character.Code);
			Assert.Equal(2000002, InGameData.CharItemInfo.Weapon.Code);
			Assert.NotNull(InGameInitializer.Instance.PlayerActorInst.ModelPref.GetComponent<PlayerModelInfo>());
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
			Assert.Equal(3, record.achievements.Find(a => a.Code == 9001).Count);
			Assert.Equal(1, DummyDataManager.Instance.GameUser.m_nProgressingStage);
		}

		[Fact]
		public void TheHeroKilledByTheGoblinIsOfferedAContinueWhichCostsTheRetryCrystalsAndDoublesAfterEachPaidOne()
		{
			EnterStage1_1();
			RevivabilityPopup revive = InGamePause.Instance.revivabilityPopup;

			// the hero stands: the goblin's blows kill him and the revive popup opens
			Assert.True(Engine.RunUntil(() => revive.gameObject.activeInHierarchy, 7200, Dt));
			Assert.True(InGameInitializer.Instance.PlayerActorInst.HP <= 0);
			// stage 1-1's retry row (AdventureReward 1,0,0) asks 10 of the 100 crystals
			Assert.Equal("10", revive.neededCrystalCount.text);
			Play.Act("tap Btn_Continue");
			Assert.True(Engine.RunUntil(() => revive.result == RevivabilityPopup.Result.OK, 300, Dt));
			Assert.Equal(90, server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID).crystal);

			Assert.True(Engine.RunUntil(() => revive.gameObject.activeInHierarchy, 7200, Dt));
			Assert.Equal("20", revive.neededCrystalCount.text);
			Assert.Equal("90", revive.possessedCrystalCount.text);
		}

		[Fact]
		public void AContinueWithTooFewCrystalsOpensTheInGameCrystalShop()
		{
			EnterStage1_1(Path.Combine(AppContext.BaseDirectory, "GameServer", "few_crystals_player.json"));
			RevivabilityPopup revive = InGamePause.Instance.revivabilityPopup;

			// the revive asks 10 of the 5 crystals: the continue opens the shop under the in-game UI
			Assert.True(Engine.RunUntil(() => revive.gameObject.activeInHierarchy, 7200, Dt));
			Play.Act("tap Btn_Continue");
			Assert.Equal(RevivabilityPopup.Result.Shop, revive.result);
			Assert.NotNull(GameObject.Find("Pause/InGameCrystalShopPref").GetComponent<IngameShop>());
		}

		void EnterDaysDungeon(string seed = null)
		{
			BootToLobby(seed);
			Play.Act("tap Btn_DailyAdventure");
			Play.Act("tap eHard");
			Play.Act("tap Btn_DailyStart");
			Assert.True(Engine.RunUntil(() => InGamePause.Instance != null && Application.loadedLevelName.StartsWith("MAP_DailyAdv_"), 300, Dt));
		}

		[Fact]
		public void TheDaysDungeonIsEnteredAtItsDifficultyAndItsEndNamesTheSameDay()
		{
			EnterDaysDungeon();

			int week = (int)InGameData.m_eDailyAdventure + 1;
			Assert.Contains("EnterWeeklyDungeon {\"gameMode\":9,\"week\":" + week + ",\"difficultyLv\":2,", server.Received.Find(r => r.StartsWith("EnterWeeklyDungeon ")));
			Assert.Equal(4, server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID).weeklyTicket);

			// the player gave up in the dungeon: its end names the day it was entered on
			InGamePause.Instance.OnFailDailyAdventure();
			Assert.True(Engine.RunUntil(() => server.Received.Exists(r => r.StartsWith("ClearWeeklyDungeon ")), 300, Dt));
			Assert.Contains("\"week\":" + week + ",", server.Received.Find(r => r.StartsWith("ClearWeeklyDungeon ")));
		}

		[Fact]
		public void TheHeroKilledInTheDaysDungeonIsRevivedForTheDaysRetryCostDoubledAtEachAndHisGiveUpEndsTheRunWithTheDailyResult()
		{
			EnterDaysDungeon(Seed(seed => seed["crystal"] = 300));
			Assert.True(Engine.RunUntil(() => InGameInitializer.Instance.isLoadActorInScene, 300, Dt));
			RevivabilityPopup revive = InGamePause.Instance.revivabilityPopup;
			PlayerRecord record = server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID);

			// the goblin's blows kill the hero; the day's row (DailyAdventure RetryCost 100) asks 100
			// crystals, the next revive twice that, and the server charges what the popup asks
			foreach (int price in new[] { 100, 200 })
			{
				Assert.True(Engine.RunUntil(() => revive.gameObject.activeInHierarchy, 7200, Dt));
				Assert.Equal(price.ToString(), revive.neededCrystalCount.text);
				Play.Act("tap Btn_Continue");
				Assert.True(Engine.RunUntil(() => revive.result == RevivabilityPopup.Result.OK, 300, Dt));
			}
			Assert.Equal(0, record.crystal);
			Assert.True(Engine.RunUntil(() => revive.gameObject.activeInHierarchy, 7200, Dt));
			Assert.Equal("400", revive.neededCrystalCount.text);

			// the give-up reports the run unfinished and opens the daily result with the hero's name
			Play.Act("tap Btn_GiveUp");
			Assert.True(Engine.RunUntil(() => server.Received.Exists(r => r.StartsWith("ClearWeeklyDungeon ")), 300, Dt));
			Assert.Contains("\"cleared\":false", server.Received.Find(r => r.StartsWith("ClearWeeklyDungeon ")));
			Transform results = InGamePause.Instance.InGameStoryResult.transform.parent;
			Assert.True(Engine.RunUntil(() => results.FindChild("AdventureResult(Clone)") != null, 300, Dt));
			Assert.Equal("Guest", results.FindChild("AdventureResult(Clone)/" + GlobalVar.CharacterNamePath).GetComponent<UILabel>().text);
			Assert.Equal(4, record.weeklyTicket);
		}

		// Taps the attack button until the monster is dead.
		static void AttackUntilDead(EnemyActor enemy, Action eachHit)
		{
			for (int i = 0; i < 80 && !enemy.IsDead; i++)
			{
				Play.Act("tap @Button_Attack");
				Play.Act("wait 5");
				eachHit();
			}
			Assert.True(enemy.IsDead);
		}

		[Fact]
		public void TheGoblinsDeathPaysAndTheBossChasesTheHeroIsFoughtToItsDeathWithItsGaugeAndClearsTheStage()
		{
			InGameData.AutoPlay = false;
			EnterStage1_1();
			PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
			EnemyActor goblin = EnemyManager.Instance.GetEnemyActor("Enemy");
			AttackUntilDead(goblin, () => { });
			// the goblin pays its 5 gold (its view's rwdGold); the wave's end is not the stage's
			Assert.True(Engine.RunUntil(() => InGameData.StageGetGold == 5, 300, Dt));
			Assert.False(InGameData.bStageClear);

			// the last wave's boss, shown, comes at the hero to its attack range (2)
			GameObject boss = EnemyManager.Instance.GetBossGameObject();
			Assert.True(Engine.RunUntil(() => boss.activeSelf, 300, Dt));
			EnemyActor chief = boss.GetComponent<EnemyActor>();
			float far = (boss.transform.position - player.transform.position).magnitude;
			Assert.True(Engine.RunUntil(() => (boss.transform.position - player.transform.position).magnitude <= 2f, 300, Dt));
			Assert.True(far > 2f);

			// each hit lowers its gauge with its HP
			UISprite gauge = GameObject.Find("UIInGame/Panel_InGame/Root_BossGuage/Window_BossGuage/Transform_BossGauge").GetComponent<UISprite>();
			AttackUntilDead(chief, () => Assert.Equal((float)chief.HP / chief.OriginHP, gauge.fillAmount, 3));
			Assert.Equal(0f, gauge.fillAmount);

			// its death ends the stage: the clear is sent and the result shows the gold of both kills
			Assert.True(Engine.RunUntil(() => server.Received.Exists(r => r.StartsWith("ClearAdventure ")), 600, Dt));
			Assert.True(InGameData.bStageClear);
			Assert.Equal(5 + 5, InGameData.StageGetGold);
		}
	}
}

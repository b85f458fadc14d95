/*
 * Plays boss raids end to end against a GameServer seeded with raid_player.json: BootToLobby
 * starts the server (stopped by Dispose) and returns its PlayerRecord, EnterRaid taps through the
 * menus to a running boss fight, and ResultPopup locates the raid result. The tests then compare
 * the client's clear state and result label with the raid list, count, score and gsn that the
 * server record holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The boss raid from the lobby's raid button to its result, from the boot as the host runs it,
	// against the game server stand-in on a free loopback port (seed raid_player.json).
	public class Raid : EngineTest
	{
		/// <summary>
		/// A fixed 1/30 s frame, so 900 frames is 30 s of simulated time.
		/// </summary>
		const float Dt = 1f / 30f;
		GameServer server;
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-raid-" + Guid.NewGuid().ToString("N"));

		public override void Dispose()
		{
			base.Dispose();
			if (server != null)
				server.Dispose();
		}

		PlayerRecord BootToLobby()
		{
			server = GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "GameServer", "raid_player.json"));
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Engine.Run(30, Dt);
			return server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID);
		}

		// The ranking's raid menu, the list's raid picked, its ready popup's start without helpers,
		// up to the raid's boss on its map with the timer running.
		void EnterRaid()
		{
			// The taps have to run in this order, because each one acts on the screen or popup
			// that the previous tap opened.
			Play.Act("tap Btn_BossRaid");
			Play.Act("tap Select_boss");
			Play.Act("tap Btn_start");
			Play.Act("tap Btn_GameStart");
			Play.Act("tap MessageBox/OK");
			// The raid counts as entered once the boss exists and the raid timer is running.
			Assert.True(Engine.RunUntil(() => EnemyManager.Instance != null && EnemyManager.Instance.bossEnemy != null && GameClient.BossRaidManager.EnableTimer, 900, Dt));
		}

		GameObject ResultPopup()
		{
			// The raid result popup is looked up as a sibling of the story result, under the same
			// parent.
			return InGamePause.Instance.InGameStoryResult.transform.parent.Find("BossRaidResultPopup").gameObject;
		}

		[Fact]
		public void ARaidPickedFromTheListIsFoughtToTheBossDeathAndClearedWithTheTimeLeftAsItsScore()
		{
			PlayerRecord record = BootToLobby();
			// The gsn of the seed's first raid, used to confirm that the list picked that raid.
			long gsn = record.bossRaids[0].gsn;
			EnterRaid();

			Assert.Equal(gsn, GameClient.BossRaidManager.SelectBossRaidInfo.gsn);
			Assert.Equal("BossRaid_Ground", Application.loadedLevelName);
			EnemyActor boss = EnemyManager.Instance.bossEnemy.GetComponent<EnemyActor>();
			Assert.Equal(boss.OriginHP, GameClient.BossRaidManager.BossHP);

			// Up to 300 attack taps, 5 frames apart, stopping as soon as the boss dies.
			for (int i = 0; i < 300 && !boss.IsDead; i++)
			{
				Play.Act("tap @Button_Attack");
				Engine.Run(5, Dt);
			}
			Assert.True(boss.IsDead);
			Assert.True(Engine.RunUntil(() => ResultPopup().activeSelf, 900, Dt));

			Assert.True(GameClient.BossRaidManager.IsBossRaidClear);
			// A cleared raid is removed from the server's list and counted once.
			Assert.Empty(record.bossRaids);
			Assert.Equal(1, record.raidCount);
			// The score is 600 minus the whole seconds played; 42.7 s truncates to 42 and scores
			// 558.
			Assert.Equal(600 - (int)InGameData.fGamePlaytime, record.raidScore);
			Assert.Equal(record.raidScore.ToString(), InGamePause.Instance.InGameStoryResult.transform.parent.GetComponentsInChildren<UILabel>()
				.Single(l => l.name == "ClearScore").text);
		}

		[Fact]
		public void ARaidTimedOutEndsUnclearedScoresNothingAndKeepsTheRaidAndItsMapFollowsTheDifficulty()
		{
			PlayerRecord record = BootToLobby();
			// Difficulty 2 switches the map from BossRaid_Ground to BossRaid_Bomb.
			record.bossRaids[0].difficulty = 2;
			EnterRaid();
			Assert.Equal("BossRaid_Bomb", Application.loadedLevelName);

			// Setting the play time to 600 s forces the timeout instead of a boss kill.
			InGameData.fGamePlaytime = 600f;
			Assert.True(Engine.RunUntil(() => ResultPopup().activeSelf, 900, Dt));

			Assert.False(GameClient.BossRaidManager.IsBossRaidClear);
			Assert.False(EnemyManager.Instance.bossEnemy.GetComponent<EnemyActor>().IsDead);
			Assert.Single(record.bossRaids);
			Assert.Equal(0, record.raidCount);
			Assert.Equal(0, record.raidScore);
			Assert.Equal(0, record.raidGsn);
		}
	}
}

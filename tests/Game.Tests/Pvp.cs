/*
 * Plays ranked duels end to end against a GameServer seeded from a player file, then checks client
 * state, the result UI and the server's player record. BootToLobby has to run first: it starts the
 * server that Dispose stops, and it returns the server's PlayerRecord, which later assertions read
 * after the server has changed it. StartMatch works from a booted lobby and returns once the match
 * reports it has started. Some tests bypass the UI and call the HTTP requests, or a private result
 * coroutine, directly.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// A ranked PVP match from the lobby's battle button to its result and back to the rank screen,
	// from the boot as the host runs it, against the game server stand-in on a free loopback port
	// (seed raid_player.json: its top hero level opens the battle).
	public class Pvp : EngineTest
	{
		/// <summary>
		/// A fixed 1/30 s step turns frame budgets into simulated time, so 900 frames is 30 s.
		/// </summary>
		const float Dt = 1f / 30f;
		GameServer server;
		/// <summary>
		/// A unique temp folder per test instance keeps the persistent data of different tests
		/// apart.
		/// </summary>
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-pvp-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// server is still null when a test never booted, which is why the null check is needed.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			if (server != null)
				server.Dispose();
		}

		PlayerRecord BootToLobby()
		{
			// Port 0 lets the server choose a free port; server.Port reads it back for the
			// client's data.
			server = GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "GameServer", "raid_player.json"));
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			// Thirty extra frames after UIMain appears give the lobby's startup requests time to
			// go out and return.
			Engine.Run(30, Dt);
			// Later asserts read this record after server calls (life1vs1 drops once a match
			// starts), so it reflects the server's current state.
			return server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID);
		}

		// The rank screen's start: the match, its map and both fighters.
		void StartMatch()
		{
			Play.Act("tap Btn_Battle");
			Play.Act("tap BattleStart_Button");
			// Waits up to 900 frames for the match object to exist and for its Start flag to be
			// set.
			Assert.True(Engine.RunUntil(() => GameClient.Instance.pvpGameModeInfo != null && GameClient.Instance.pvpGameModeInfo.Start, 900, Dt));
		}

		[Fact]
		public void ARankedDuelIsMatchedFoughtToAKnockOutScoredAndEndsOnTheRankScreen()
		{
			PlayerRecord record = BootToLobby();
			// The life count is captured before the match so the spend can be checked afterwards.
			int lives = record.life1vs1;
			StartMatch();

			PVPGameMode match = GameClient.Instance.pvpGameModeInfo;
			Assert.Same(match, PVPGameMode.Instance);
			Assert.Equal("Map_PvP_IceAge", Application.loadedLevelName);
			// The rival the client was matched with must be the one in the seeded record, by usn.
			Assert.Equal(record.rival.usn.ToString(), match.MatchKakaoUSN);
			Assert.Equal(record.rival.usn, match.EnemyInfo1.usn);
			Assert.IsType<FriendActor>(match.ATeamActors[0]);
			Assert.IsType<PVPEnemyAIFSMGeneralNet>(((PVPEnemyActor)match.BTeamActors[0]).PVPFSM);
			// Starting the match costs exactly one life on the server record.
			Assert.Equal(lives - 1, record.life1vs1);

			// the player's fighter (its friend AI) strikes the rival down before the time limit: a win
			PlayerActor rival = match.BTeamActors[0];
			// 3600 frames at 1/30 s is 120 s of simulated play.
			Assert.True(Engine.RunUntil(() => InGamePause.Instance.InGamePVPResult.activeSelf, 3600, Dt));
			Assert.True(rival.IsDead);
			// A play time under 120 s shows the fight ended by knockout and not by the time limit.
			Assert.True(InGameData.fGamePlaytime < 120f);
			Assert.True(InGamePause.Instance.InGamePVPResult.transform.Find("Base/img_win").gameObject.activeSelf);
			// A first win scores 20 with a streak of 1, the same total that fight(1) gets in the
			// streak test.
			Assert.Equal(20, record.battleScore);
			Assert.Equal(1, record.winStreak);
			Assert.Equal("20", InGamePause.Instance.InGamePVPResult.transform.Find("InGamePVPResult/Visual_P/ClearUI/Score_Table/bg/Result_Score").GetComponent<UILabel>().text);

			Play.Act("tap OkButton");
			// The result's OK button must lead back to the rank screen within 300 frames.
			Assert.True(Engine.RunUntil(() => UIManager.Instance.PVP_Rank.IsShow(), 300, Dt));
		}

		[Fact]
		public void AFriendInviteJoinedFromTheListIsThatOfTheTappedRow()
		{
			// the ready popup holding the invite popup, whose list makes its rows from the template
			UIReadyPopup ready = new GameObject("GameReady").AddComponent<UIReadyPopup>();
			// The hierarchy GameReady/PVPFriendInvitePopup/Grid is built by hand, with the
			// template kept inactive and only cloned by the list.
			GameObject invites = new GameObject("PVPFriendInvitePopup");
			invites.transform.parent = ready.transform;
			GameObject grid = new GameObject("Grid");
			grid.transform.parent = invites.transform;
			GameObject template = new GameObject("Invite");
			template.SetActive(false);
			grid.AddComponent<UICustomDraggablePanel>().TemplatePrefab = template;
			invites.AddComponent<UIPVPFriendInvitePopup>();
			// Two frames let the popup create its rows, which the Find below expects to be named
			// Invite2 and so on.
			Engine.Run(2, Dt);

			// Sending OnJoin to row Invite2 must set the ready popup's joinedInviteIndex to that
			// row's number, 2.
			grid.transform.Find("Invite2").gameObject.SendMessage("OnJoin");
			Assert.Equal(2, ready.joinedInviteIndex);
		}

		[Fact]
		public void ADuelIsRefusedWithNoLifeLeft()
		{
			PlayerRecord record = BootToLobby();
			CGamer gamer = DummyDataManager.Instance.GameUser;
			// Client and server are both set to zero lives so neither one lets a battle start.
			gamer.BattleNormalLife = record.life1vs1 = 0;
			// Marking the life as spent just now keeps the lobby from recharging it during the
			// test.
			gamer.UseBattleNormalLifeTime = Util.UtilTime.serverTime.Now;
			Play.Act("tap Btn_Battle");
			Play.Act("tap BattleStart_Button");
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 300, Dt));
			Engine.Run(30, Dt);
			Assert.Equal(0, gamer.BattleNormalLife);
			// A battleGsn still at 0 on the server record shows that no battle was opened.
			Assert.Equal(0, record.battleGsn);
		}

		[Fact]
		public void TheDuelGoesToTheHigherHealthRatioAndATieToThePlayer()
		{
			BootToLobby();
			StartMatch();
			PVPGameMode match = GameClient.Instance.pvpGameModeInfo;
			PlayerActor mine = match.ATeamActors[0];
			PlayerActor rival = match.BTeamActors[0];

			// At full health on both sides the ratios are equal, and a tie counts as the player's
			// win.
			Assert.True(match.PlayResultSucces());
			// OriginHP / 2 uses integer division; with an OriginHP of 1000 the rival's ratio is
			// 500/1000, yours 499/1000 loses and 501/1000 wins.
			rival.HP = rival.OriginHP / 2;
			mine.HP = mine.OriginHP / 2 - 1;
			Assert.False(match.PlayResultSucces());
			mine.HP = mine.OriginHP / 2 + 1;
			Assert.True(match.PlayResultSucces());
		}

		[Fact]
		public void ADuelTimedOutWithTheLowerHealthRatioIsReportedAndShownAsALoss()
		{
			BootToLobby();
			StartMatch();
			// With 1 HP the player's health ratio falls below the rival's.
			GameClient.Instance.pvpGameModeInfo.ATeamActors[0].HP = 1;
			// Pushing the play time to 120 s forces the timeout, so the result comes from the
			// health ratios.
			InGameData.fGamePlaytime = 120f;

			Assert.True(Engine.RunUntil(() => InGamePause.Instance.InGamePVPResult.activeSelf, 300, Dt));
			Assert.True(InGamePause.Instance.InGamePVPResult.transform.Find("Base/img_lose").gameObject.activeSelf);
			Assert.False(InGamePause.Instance.InGamePVPResult.transform.Find("Base/img_win").gameObject.activeSelf);
			// Result 2 is the value the match stores for this loss.
			Assert.Equal(2, GameClient.Instance.pvpGameModeInfo.Result);
			// reported to the server as a loss (GameEndResult.Lose), not a win
			Assert.Contains(server.Received, r => r.StartsWith("BattleEnd ") && r.Contains("\"gameEndResult\":" + (int)HttpGameServer.GameEndResult.Lose));
		}

		[Fact]
		public void TheLocalSpaceKeyLeavesTheRivalsSkillsAlone()
		{
			BootToLobby();
			StartMatch();
			PlayerActor rival = GameClient.Instance.pvpGameModeInfo.BTeamActors[0];
			// Space is held for two frames and then released; the rival's CurSkillID must stay at
			// -1, meaning no skill is in use.
			Device.PressKey(KeyCode.Space);
			Engine.Run(2, Dt);
			Device.ReleaseKey(KeyCode.Space);
			Engine.Run(2, Dt);
			Assert.Equal(-1, rival.CurSkillID);
		}

		[Fact]
		public void AWinStreakRewardItemIsShownByNameAndIconOnTheResult()
		{
			BootToLobby();
			StartMatch();
			HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem item = new HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem { giveISN = 123456, giveItemCode = 2000002, giveItemCnt = 1, level = 1, maxLv = 20 };
			// The private ShowPVPResult coroutine is fetched by reflection and called with a
			// hand-built reward item.
			MethodInfo show = typeof(InGamePause).GetMethod("ShowPVPResult", BindingFlags.Instance | BindingFlags.NonPublic);
			((System.Collections.IEnumerator)show.Invoke(InGamePause.Instance, new object[] { true, 0, 20, 40, 5, 2, item, false })).MoveNext();

			// A single MoveNext runs the coroutine only up to its first yield, which is enough for
			// the gift labels checked below to be set.
			Transform gift = InGamePause.Instance.InGamePVPResult.transform.Find("InGamePVPResult/Visual_P/ClearUI/Score_Table/Score_Table_PVPResultgift");
			// The name comes from the item table entry for code 2000002.
			Assert.Equal("Bare Sword (Luke)", gift.Find("ItemNameGaint").GetComponent<UILabel>().text);
			UISprite icon = gift.Find("Icon_Winning/Icon").GetComponent<UISprite>();
			// The icon sprite name is "icon_wpn_" followed by the item code.
			Assert.Equal("icon_wpn_2000002", icon.spriteName);
			Assert.True(icon.gameObject.activeSelf);
		}

		[Fact]
		public void ALostLifeIsRechargedByTheLobbyOnlyHalfAnHourAfterItWasSpent()
		{
			PlayerRecord record = BootToLobby();
			CGamer gamer = DummyDataManager.Instance.GameUser;
			// Client and server are both left one life below the maximum.
			gamer.BattleNormalLife = record.life1vs1 = gamer.BattleNormalLifeMax - 1;
			// Spent 29 minutes ago, the life is not yet due: 1900 frames is only about 63 s of
			// simulated time, still short of 30 minutes.
			gamer.UseBattleNormalLifeTime = Util.UtilTime.serverTime.Now.AddMinutes(-29);
			Engine.Run(1900, Dt);
			Assert.Equal(gamer.BattleNormalLifeMax - 1, gamer.BattleNormalLife);

			// Moving the spend time back to 31 minutes makes the recharge due, so the lobby should
			// refill the life.
			gamer.UseBattleNormalLifeTime = Util.UtilTime.serverTime.Now.AddMinutes(-31);
			Assert.True(Engine.RunUntil(() => gamer.BattleNormalLife == gamer.BattleNormalLifeMax, 1900, Dt));
			// The recharge must reach the server record too, bringing it back to lifeMax.
			Assert.Equal(record.lifeMax, record.life1vs1);
		}

		[Fact]
		public void AWinStreakAddsItsBonusFromTheSecondWinAndALossEndsIt()
		{
			PlayerRecord record = BootToLobby();
			HttpGameServer.ProtocolBattleEnd.Res last = null;
			// Each call opens a battle and then ends it with the given result; last is reset to
			// null so the wait sees only the new answer.
			Func<int, HttpGameServer.ProtocolBattleEnd.Res> fight = result =>
			{
				HttpGameServer.ProtocolBattleStart.Res start = null;
				HttpGameServer.RequestBattleStart(2, 0, 0, 0, 0, -1, res => start = res);
				Assert.True(Engine.RunUntil(() => start != null, 300, Dt));
				last = null;
				HttpGameServer.RequestBattleEnd(start.gsn, start.matchUser.usn, 0, result, 60, HttpGameServer.GameEndResult.Win, res => last = res);
				Assert.True(Engine.RunUntil(() => last != null, 300, Dt));
				return last;
			};

			// A first win scores 20.
			Assert.Equal(20, fight(1).totalScore);
			HttpGameServer.ProtocolBattleEnd.Res second = fight(1);
			Assert.Equal(5, second.winStreakScore);
			Assert.Equal(2, second.winStreakCount);
			// Second win: 20 plus 20 plus a streak bonus of 5 gives 45.
			Assert.Equal(45, second.totalScore);
			HttpGameServer.ProtocolBattleEnd.Res loss = fight(2);
			// A result of 2 is a loss: it gives -10 and resets the streak, so 45 - 10 leaves 35 on
			// the server.
			Assert.Equal(-10, loss.giveScore);
			Assert.Equal(0, loss.winStreakCount);
			Assert.Equal(35, record.battleScore);
		}
	}
}

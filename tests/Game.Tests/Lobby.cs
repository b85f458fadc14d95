using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The lobby and what hangs off it, from the boot as the host runs it, against the game server
	// stand-in on a free loopback port.
	public class Lobby : EngineTest
	{
		/// <summary>
		/// One step is a thirtieth of a second, so a limit of 900 steps allows thirty seconds of
		/// game time.
		/// </summary>
		const float Dt = 1f / 30f;
		GameServer server;
		/// <summary>
		/// A fresh GUID per test instance keeps saved data from one test out of the next.
		/// </summary>
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-lobby-" + Guid.NewGuid().ToString("N"));

		UIMain BootToLobby(string seed = null)
		{
			// A null seed starts the server without a seed file.
			server = GameServer.Start(0, seed == null ? null : Path.Combine(AppContext.BaseDirectory, "GameServer", seed));
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			// Waits until some UIMain exists; the boot creates the lobby asynchronously.
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			return UnityEngine.Object.FindObjectOfType<UIMain>();
		}

		// A tap: what NGUI's camera sends the touched widget.
		static void Tap(GameObject root, string path)
		{
			Transform at = root.transform.Find(path);
			Assert.NotNull(at);
			// DontRequireReceiver keeps a widget without an OnClick handler from raising an error;
			// the three frames that follow let the click's effects settle.
			at.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Run(3, Dt);
		}

		[Fact]
		public void TheLobbyDressesItsHeroFromItsViewAndAMenuOpensItsWindowWhichTheBackKeyCloses()
		{
			UIMain lobby = BootToLobby();
			Transform root = lobby.transform.FindChild("Char_Root");
			// The hero is spawned under Char_Root some frames after the lobby appears, so the test
			// waits for a child first.
			Assert.True(Engine.RunUntil(() => root.childCount > 0, 300, Dt));

			PlayerTotalSet hero = root.GetChild(0).GetComponent<PlayerTotalSet>();
			Assert.NotNull(hero.Model.GetComponent<SpinWithMouse>());
			// the starter weapon's (DualSword) basic animations were loaded and its idle plays
			Assert.True(hero.Model.animation.IsPlaying("Luke_Sword_Idle"));

			Tap(lobby.gameObject, "Btn_Shop");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.ItemShop.obj != null, 60, Dt));
			UITopBar.Instance.BackButton.SendMessage("OnClick");
			// Back must both remove the shop and bring the main window back.
			Assert.True(Engine.RunUntil(() => UIManager.Instance.ItemShop.obj == null && UIManager.Instance.Main.obj != null, 60, Dt));
		}

		[Fact]
		public void TheNoticeOfACompleteMissionLeadsToItsListWhoseRewardTheServerPaysAndTheTopBarShows()
		{
			BootToLobby("missions_player.json");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.MissionNotice.obj != null, 900, Dt));

			Tap(UIManager.Instance.MissionNotice.obj, "Btn_Move");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.Mission.obj != null
				&& UIManager.Instance.Mission.obj.transform.Find("List/Grid").childCount == 1, 120, Dt));
			Transform row = UIManager.Instance.Mission.obj.transform.Find("List/Grid").GetChild(0);
			Assert.Equal("Hunter", row.Find("Mission_Title").GetComponent<UILabel>().text);
			// The leading tab is part of the label text as the game formats it.
			Assert.Equal("\t120 / 100", row.Find("Mission_Progress_Guage_Text").GetComponent<UILabel>().text);

			Tap(row.gameObject, "Reward_BtnBox");
			// Hunter's first step pays 100 gold; the chain moves to its second step
			Assert.True(Engine.RunUntil(() => UITopBar.Instance.GoldLabel.text == "10,100", 120, Dt));
			// Row 0 is looked up again on every poll because the list may rebuild its rows after
			// the reward.
			Assert.True(Engine.RunUntil(() => UIManager.Instance.Mission.obj.transform.Find("List/Grid").GetChild(0).Find("Mission_Progress_Guage_Text").GetComponent<UILabel>().text == "\t120 / 300", 60, Dt));
			// Checks the server's own record, not just the client's label: 10,000 plus the 100
			// paid.
			Assert.Equal(10100, server.GetPlayer(NMSession.GetInstance().GetPlayerID()).gold);
		}

		[Fact]
		public void CompletingAFinishedMissionSendsItsRewardRequest()
		{
			BootToLobby();
			// the mission window's row of Mission.csv's "First Steps", complete (state 1), and its button
			GameObject window = new GameObject("Mission");
			// Deactivated before Mission is added, so Mission's Awake waits as it would on an
			// inactive object.
			window.SetActive(false);
			Mission mission = window.AddComponent<Mission>();
			UIAcievementPrefab row = new GameObject("row").AddComponent<UIAcievementPrefab>();
			row.nAchievecode = 9000001;
			row.nState = 1;
			MessageArg button = new MessageArg();
			button.gameObject = new GameObject("RewardButton");
			// Parented under the row so the handler can reach the row's code and state from the
			// button.
			button.gameObject.transform.parent = row.transform;

			// OnCompleteAchievement is non-public, so it is called through reflection with the
			// button as its only argument.
			typeof(Mission).GetMethod("OnCompleteAchievement", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mission, new object[] { button });
			// Matches the request line exactly, JSON body included.
			Assert.True(Engine.RunUntil(() => server.Received.Contains("AchievementReward {\"achievementCode\":9000001}"), 120, Dt));
		}

		[Fact]
		public void TheBackKeyAnswersAMessageBoxAndLeavesTheWindowUnderIt()
		{
			UIMain lobby = BootToLobby();
			Tap(lobby.gameObject, "Btn_Shop");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.ItemShop.obj != null, 60, Dt));
			bool ok = false;
			// The delegate records whether the OK path ran.
			MessageBox box = MessageBox.Show("title", "message", true, true, () => ok = true, MessageBox.PopupDepth.RefPrefab);

			UITopBar.Instance.BackButton.SendMessage("OnClick");
			Engine.Run(3, Dt);
			// an OK-only box: the back key is its OK
			Assert.True(ok);
			// Compares with == rather than Assert.Null, because Unity's overloaded == also reports
			// a destroyed object as null.
			Assert.True(box == null);
			Assert.NotNull(UIManager.Instance.ItemShop.obj);
			// The stage returns to the item shop, so the box's back key did not also close the
			// shop.
			Assert.Equal(UIStats.e_ITEMSHOP, GameClient.Instance.CurrentStage);
		}

		[Fact]
		public void TheFirstLoginOfTheDayOpensTheAttendanceWhichTheBackKeyClosesAndTheNextLoginDoesNot()
		{
			BootToLobby("returning_player.json");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.Attendance.obj != null, 900, Dt));
			Assert.Equal(UIStats.e_ATTENDANCE_POPUP, GameClient.Instance.CurrentStage);

			UITopBar.Instance.BackButton.SendMessage("OnClick");
			Engine.Run(3, Dt);
			Assert.Null(UIManager.Instance.Attendance.obj);
			Assert.Equal(UIStats.e_MAIN, GameClient.Instance.CurrentStage);

			// the same day again: a second login is not the first
			HttpGameServer.ProtocolPlayerLoginAll.Res again = null;
			// Sends a login directly; the callback stores the answer and RunUntil polls for it.
			HttpGameServer.RequestPlayerLoginAll("", "aos", res => again = res);
			Assert.True(Engine.RunUntil(() => again != null, 300, Dt));
			Assert.Equal(0, again.firstLogin);
		}

		[Fact]
		public void TheLobbyReloadsEveryTenMinutesCountedFromTheLastAnswer()
		{
			BootToLobby();
			Engine.Run(30, Dt);
			// Thirty steps of Dt is one second after the lobby, and the boot's own reload is
			// already the single one counted.
			int reloads = server.Received.FindAll(r => r.StartsWith("ReloadAll ")).Count;
			Assert.Equal(1, reloads);

			// the lobby's refresh runs each minute; the reload waits its ten
			Engine.Run(9 * 60 - 10, 1f);
			Assert.Single(server.Received.FindAll(r => r.StartsWith("ReloadAll ")));
			// Eighty more seconds reach about 611 s, so exactly one more reload has gone out.
			Engine.Run(80, 1f);
			Assert.Equal(2, server.Received.FindAll(r => r.StartsWith("ReloadAll ")).Count);
		}

		[Fact]
		public void ABattleTicketUsedIsRechargedHalfAnHourLater()
		{
			server = GameServer.Start(0);
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			// The record is changed after the boot starts but before the lobby loads, so the login
			// answer carries one ticket used.
			PlayerRecord player = server.GetPlayer(NMSession.GetInstance().GetPlayerID());
			player.life1vs1 = player.lifeMax - 1;
			// used now, by the game's clock
			player.lifeTime = (long)(Util.UtilTime.serverTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds;
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Assert.Equal(player.lifeMax - 1, DummyDataManager.Instance.GameUser.BattleNormalLife);

			// At 28 minutes the half-hour has not passed, so no recharge request has been sent.
			Engine.Run(28 * 60, 1f);
			Assert.DoesNotContain(server.Received, r => r.StartsWith("RechargeBattle1vs1 "));
			// Three more minutes reach 31, past the 30-minute mark.
			Engine.Run(3 * 60, 1f);
			Assert.Contains(server.Received, r => r.StartsWith("RechargeBattle1vs1 "));
			Assert.Equal(player.lifeMax, DummyDataManager.Instance.GameUser.BattleNormalLife);
		}

		[Fact]
		public void TheTopBarsOptionsAreSwitchedAndSavedWhenTheBackKeyClosesThem()
		{
			BootToLobby("returning_player.json");
			// The seeded returning player gets the attendance popup, which must be closed before
			// the top bar's options are used.
			Assert.True(Engine.RunUntil(() => UIManager.Instance.Attendance.obj != null, 300, Dt));
			UITopBar.Instance.BackButton.SendMessage("OnClick");

			GameObject top = UITopBar.Instance.gameObject;
			Tap(top, "MainPanel/Btn_Option");
			Assert.Equal(UIStats.e_OUTOPTIONPOPUP, GameClient.Instance.CurrentStage);
			Tap(top, "OptionUI/Sound/Area_Bgm/Check");
			Tap(top, "OptionUI/Graphic/Low");
			UITopBar.Instance.BackButton.SendMessage("OnClick");
			Engine.Run(3, Dt);

			Assert.False(UITopBar.Instance.OptionUI.activeSelf);
			Assert.Equal(UIStats.e_MAIN, GameClient.Instance.CurrentStage);
			// The default of 1 makes a missing key fail the check, so a 0 proves the value was
			// saved.
			Assert.Equal(0, PlayerPrefs.GetInt("Option_Bgm", 1));
			Assert.Equal((int)ResolutionState.Resolution_Low, PlayerPrefs.GetInt("Option_Resolution", -1));
		}

		[Fact]
		public void SavedOptionsAreReadBackAtTheNextStart()
		{
			// saved on this device before
			Engine.SetDataPaths(persistent, Path.Combine(AppContext.BaseDirectory, "Data"));
			// Options are saved, then the live values are changed, so the boot can pass only by
			// reading the saved file back.
			OptionManager.Instance.SetBgmEnable(false);
			OptionManager.Instance.CurrentRes = ResolutionState.Resolution_Low;
			InGameSave.SaveOptionData();
			OptionManager.Instance.SetBgmEnable(true);
			OptionManager.Instance.CurrentRes = ResolutionState.Resolution_High;

			BootToLobby();
			Assert.False(OptionManager.Instance._isEnabledBgm);
			Assert.Equal(ResolutionState.Resolution_Low, OptionManager.Instance.CurrentRes);
		}

		public override void Dispose()
		{
			// Server is null if the test failed before GameServer.Start returned.
			if (server != null)
				server.Dispose();
			base.Dispose();
		}
	}
}

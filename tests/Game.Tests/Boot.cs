using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The boot as the host runs it, against the game server stand-in on a free loopback port.
	public class Boot : EngineTest
	{
		/// <summary>
		/// Data reads server.Port, so a test that swaps this server must do so before it calls
		/// Data.
		/// </summary>
		GameServer server = GameServer.Start(0);
		/// <summary>
		/// The "N" format gives a Guid without hyphens, so each test instance gets a fresh folder
		/// name.
		/// </summary>
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-boot-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Tests that alter the data keep the returned path and edit its Raw folder before calling
		/// Boot.
		/// </summary>
		string Data()
		{
			return GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent);
		}

		[Fact]
		public void SignInOpensASessionAndTheLobbyShowsTheHeroAndThePlayersRecord()
		{
			GameHost.Boot(persistent, Data());

			// RunUntil's result is asserted, so a lobby that never appears fails the test at this
			// line.
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMain)) != null, 900, 1f / 30f));
			UIMain lobby = (UIMain)UnityEngine.Object.FindObjectOfType(typeof(UIMain));
			// The result is not asserted here; if the hero never appears, the check on Char_Root's
			// first child below fails instead.
			Engine.RunUntil(() => lobby.transform.FindChild("Char_Root").childCount > 0, 300, 1f / 30f);

			Assert.Equal((int)SCENE.VideoLogo, Application.loadedLevel);
			// Each received entry is cut at its first space, which leaves the request name; only
			// the first two entries are compared, in order.
			Assert.Equal(new[] { "SessionStart", "PlayerLoginAll" }, server.Received.GetRange(0, 2).ConvertAll(r => r.Split(' ')[0]).ToArray());
			// the seed's hero 1000100 at level 1 with 40 of the 100 exp to level 2, and its nickname
			Assert.Equal("1", lobby.CharacterLevel.text);
			Assert.Equal("Guest", lobby.NickName.text);
			Assert.Equal("(40.00%) (40/100)", lobby.Exp.text);
			Assert.Equal("10,000", UITopBar.Instance.GoldLabel.text);
			Assert.Equal(1000100, InGameData.CharItemInfo.Character.Code);
			Assert.Equal("character", lobby.transform.FindChild("Char_Root").GetChild(0).name);
		}

		[Fact]
		public void ANewPlayerMakesTheHeroShownAtCreationAndGoesOnToTheProlog()
		{
			// The default server is stopped before its replacement starts from new_player.json;
			// Dispose then stops the replacement, because it reads the field.
			server.Dispose();
			server = GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "GameServer", "new_player.json"));
			GameHost.Boot(persistent, Data());

			CreateCharacter_UI creation = UnityEngine.Object.FindObjectOfType<CreateCharacter_UI>();
			UILabel heroUse = creation.transform.FindChild("CharacterJob/DownText/Text").GetComponent<UILabel>();
			// the creation opens on Luke
			Assert.True(Engine.RunUntil(() => heroUse.text == "ChaSelect_16", 900, 1f / 30f));

			creation.SendMessage("CreateCharacter");
			Assert.True(Engine.RunUntil(() => GlobalVar.bProlog, 900, 1f / 30f));

			Assert.Contains("MakeCharacter {\"characterCode\":0}", server.Received);
			Assert.Equal(2, server.Received.FindAll(r => r.StartsWith("PlayerLoginAll ")).Count);
			Assert.True(DummyDataManager.Instance.GameUser.GetCharPossessInfo(1000100));
			Assert.Equal(1000100, InGameData.CharItemInfo.Character.Code);
			Assert.Equal((int)SCENE.VideoLogo, Application.loadedLevel);
		}

		[Fact]
		public void AnErrorCodeFromTheServerReachesTheErrorHandlerAndTheCallerGetsNull()
		{
			GameHost.Boot(persistent, Data());
			Assert.True(Engine.RunUntil(() => Application.loadedLevel == (int)SCENE.VideoLogo, 900, 1f / 30f));

			// A request with a session the server doesn't know is answered with an error code.
			DummyDataManager.Instance.DefalutUserInfo.SessionID = "unknown";
			bool answered = false;
			// The result starts as a non-null object, so Assert.Null below shows that the callback
			// was given null.
			HttpGameServer.ProtocolReloadTotal.Res result = new HttpGameServer.ProtocolReloadTotal.Res();
			HttpGameServer.RequestReloadTotal(res => { answered = true; result = res; });

			Assert.True(Engine.RunUntil(() => answered, 300, 1f / 30f));
			Assert.Null(result);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MessageBox>());
		}

		[Fact]
		public void QueuedRequestsGoOutOneAtATimeInTheirOrder()
		{
			GameHost.Boot(persistent, Data());
			Assert.True(Engine.RunUntil(() => Application.loadedLevel == (int)SCENE.VideoLogo, 900, 1f / 30f));
			// Counts taken in the callbacks are relative to this one, so requests sent during boot
			// are left out.
			int before = server.Received.Count;

			var log = new System.Collections.Generic.List<string>();
			// Each entry records whether an answer came and how many requests the server had
			// received since before when the callback ran.
			HttpGameServer.RequestReloadGold(res => log.Add("gold " + (res != null) + " " + (server.Received.Count - before)));
			HttpGameServer.RequestReloadCrystal(res => log.Add("crystal " + (res != null) + " " + (server.Received.Count - before)));

			Assert.True(Engine.RunUntil(() => log.Count == 2, 300, 1f / 30f));
			// the crystal request was sent only after the gold answer came back
			Assert.Equal(new[] { "gold True 1", "crystal True 2" }, log.ToArray());
			Assert.StartsWith("ReloadGold ", server.Received[before]);
			Assert.StartsWith("ReloadCrystal ", server.Received[before + 1]);
		}

		[Fact]
		public void AMissingSettingsFileShowsTheFailurePopupWhoseOkQuits()
		{
			string data = Data();
			// Removes every url_info_ file from the prepared Raw folder, so the boot finds no
			// settings file.
			foreach (string file in Directory.GetFiles(Path.Combine(data, "Raw"), "url_info_*"))
				File.Delete(file);
			GameHost.Boot(persistent, data);

			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 300, 1f / 30f));
			// No SessionStart request, so the boot stopped before it opened a session.
			Assert.DoesNotContain(server.Received, r => r.StartsWith("SessionStart "));
			UnityEngine.Object.FindObjectOfType<MessageBox>().OnOK();
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void AServerDownUnderWayShowsTheMaintenancePopupWhoseOkQuits()
		{
			string data = Data();
			// The session key is active and its window encloses the present time, so the boot sees
			// a server down under way.
			File.WriteAllText(Path.Combine(data, "Raw", "server_down_set_info.txt"),
				"<server_down_set_info><the_server_session><key activation=\"true\" startup_date=\"2000-01-01 00:00:00\" server_down_date=\"2999-01-01 00:00:00\" /></the_server_session></server_down_set_info>");
			GameHost.Boot(persistent, data);

			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 300, 1f / 30f));
			UnityEngine.Object.FindObjectOfType<MessageBox>().OnOK();
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void ABundleLoadWithNoBundleToOpenAnswersNullAndStopsTheIndicator()
		{
			// "Weapon" in the build's bundle list, its unpacked file empty, so it is never opened
			string data = Data();
			File.WriteAllText(Path.Combine(data, "Raw", "PatchInfo.json"), "{\"assetBundleInfos\":[{\"assetBundleName\":\"Weapon\",\"version\":\"0\"}]}");
			// The empty file is written into the persistent folder before Boot, so it is there
			// from the start.
			File.WriteAllBytes(Path.Combine(persistent, "Weapon.unity3d"), new byte[0]);
			GameHost.Boot(persistent, data);
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMain)) != null, 900, 1f / 30f));
			Assert.True(Engine.RunUntil(() => !IndicatorManager.IsPlayIndicator(), 300, 1f / 30f));

			// the listed bundle, and a name that no list holds
			foreach (string key in new[] { "Weapon", "Unknown" })
			{
				bool answered = false;
				// A non-null placeholder, so Assert.Null below shows that the callback was given
				// null.
				GameObject asset = new GameObject("stale");
				AssetBundleManager.Instance.StartCoroutine(AssetBundleManager.Instance.BundleLoadProc(key, "Sword", go => { answered = true; asset = go; }));
				// Waits for both conditions, because an answer alone can come before the indicator
				// stops.
				Assert.True(Engine.RunUntil(() => answered && !IndicatorManager.IsPlayIndicator(), 60, 1f / 30f));
				Assert.Null(asset);
			}
		}

		public override void Dispose()
		{
			server.Dispose();
			base.Dispose();
		}
	}
}

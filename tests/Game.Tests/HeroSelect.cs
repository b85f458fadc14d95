using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// Hero select: the inventory's hero change window (CharacterSelect in Buying mode) from the lobby
	// as the boot reaches it, against the game server stand-in on a free loopback port (its seed
	// player.json: Luke alone, 10,000 gold; Nyel sells for 5,000 in the store table).
	public class HeroSelect : EngineTest
	{
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-heroselect-" + Guid.NewGuid().ToString("N"));

		// The lobby, the inventory from the pet window, and its hero change button.
		void HeroWindow()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, 1f / 30f));
			Run(60);
			Tap("Main/Btn_Pet");
			Tap("Pet/Btn_MoveInven");
			Run(20);
			Tap("Inventory/CharacterBottom/BtnCharacterChange");
			Run(20);
		}

		static void Run(int frames)
		{
			Engine.Run(frames, 1f / 30f);
		}

		// What a tap on the active object named by path (GameObject.Find) sends, then a few frames.
		static void Tap(string path)
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, path);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Run(20);
		}

		static string Text(string path)
		{
			return GameObject.Find(path).GetComponent<UILabel>().text;
		}

		[Fact]
		public void TheHeroWindowBuysNyelAndSelectsHerAndTheLobbyShowsHer()
		{
			HeroWindow();
			// opens on the equipped Luke; a turn left shows Nyel, not owned, at her store price
			Assert.Equal("PopupShop_51_1", Text("Btn_Select/TypeText"));
			Tap("Btn_Left");
			Assert.Equal("PopupShop_54", Text("CharacterJob/UpText1/Text_Name"));
			Assert.Equal("5,000", Text("Btn_Select/Gold/Text"));

			Tap("Btn_Select/Gold");
			UnityEngine.Object.FindObjectOfType<MessageBox>().OnOK();
			Run(20);
			Assert.Equal("PopupShop_49", Text("Btn_Select/TypeText"));
			Tap("Btn_Select/Selected");
			Assert.Equal("PopupShop_51_1", Text("Btn_Select/TypeText"));

			GameClient.Instance.PopStage();
			GameClient.Instance.PopStage();
			GameClient.Instance.PopStage();
			Run(30);
			PlayerRecord record = server.GetPlayer(NMSession.GetInstance().GetPlayerID());
			Assert.Equal(5000, record.gold);
			Assert.Equal(1000200, record.currentCharacter);
			Assert.NotNull(record.FindCharacter(1000200));
			Assert.Equal("5,000", UITopBar.Instance.GoldLabel.text);
			Assert.Equal(1000200, InGameData.CharItemInfo.Character.Code);
			// Nyel's exp (none yet) in the lobby, where Luke's was 40 of 100
			Assert.Equal("(.00%) (0/100)", UnityEngine.Object.FindObjectOfType<UIMain>().Exp.text);
		}

		[Fact]
		public void AHeroDearerThanTheGoldSendsNoPurchaseAndOffersTheGoldStore()
		{
			HeroWindow();
			DummyDataManager.Instance.GameUser.m_nGold = 4999;
			Tap("Btn_Left");
			Tap("Btn_Select/Gold");

			string lack = string.Format(LoginStringTable.Get("11001"), LoginStringTable.Get("114105"));
			Assert.Contains(UnityEngine.Object.FindObjectOfType<MessageBox>().GetComponentsInChildren<UILabel>(), l => l.text == lack);
			Assert.DoesNotContain(server.Received, r => r.StartsWith("ShopBuy "));
			Assert.False(DummyDataManager.Instance.GameUser.GetCharPossessInfo(1000200));
		}

		[Fact]
		public void LeavingTheHeroWindowKeepsThePooledHeroForTheNextScreen()
		{
			HeroWindow();
			// Luke from the pool, where the lobby left him, on his stand
			GameObject luke = UIManager.Instance.CharacterChange.obj.transform.Find("LukePosition").GetChild(0).gameObject;
			Assert.Equal("Model", luke.GetComponent<PlayerTotalSet>().Model.name);

			GameClient.Instance.PopStage();
			Run(5);

			// the window went with its stage, the model taken from the pool went back and outlives it
			Assert.Null(UIManager.Instance.CharacterChange.obj);
			Assert.True(luke != null);
		}
	}
}

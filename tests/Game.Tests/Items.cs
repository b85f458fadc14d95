using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The inventory, the smithy and the pets, from the lobby as the boot reaches it, against the
	// game server stand-in on a free loopback port (its seed player.json: Luke wearing his bare
	// pieces, weapons, armour, a ring and two pets).
	public class Items : EngineTest
	{
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-items-" + Guid.NewGuid().ToString("N"));

		// The exceptions the game logs once the lobby is reached.
		readonly System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();
		void OnLogged(string kind, string text)
		{
			if (kind == "Exception")
				exceptions.Add(text);
		}

		void Lobby()
		{
			Debug.Logged += OnLogged;
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, 1f / 30f));
			Run(60);
		}

		static void Run(int frames)
		{
			Engine.Run(frames, 1f / 30f);
		}

		// What a tap on the active object at path under the UI root sends, then a few frames.
		static void Tap(string path)
		{
			Transform t = UIManager.Instance.transform.Find(path);
			Assert.True(t != null && t.gameObject.activeInHierarchy, path);
			t.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			t.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			t.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Run(10);
		}

		// A smithy page from its tab: the weapons registered in turn, then its check popup's start.
		static void Smith(string page, params string[] isns)
		{
			Tap("Smithy/Tabs/" + page + "Tab");
			foreach (string isn in isns)
			{
				Tap("Inventory/UIList/ListPanel0/ItemPanel/" + isn);
				Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			}
			Tap("Smithy/" + page + "Page/ActiveButton");
			Tap("Smithy/BlackSmithGroup/" + page + "Popup/Btn_Start");
		}

		static string Text(string path)
		{
			return UIManager.Instance.transform.Find(path).GetComponent<UILabel>().text;
		}

		// A request to the server stand-in as the client sends it, in a session of a new player.
		string session;
		JsonObject Post(string protocol, string body)
		{
			using (HttpClient http = new HttpClient())
			{
				if (session == null)
				{
					session = "";
					session = Post("SessionStart", "{\"pid\":\"rules\"}")["sessionID"].GetValue<string>();
				}
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, server.URLBase + protocol);
				request.Content = new StringContent(body, Encoding.UTF8, "application/json");
				if (session.Length > 0)
					request.Headers.Add("SessionID", session);
				return (JsonObject)JsonNode.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
			}
		}

		JsonObject Item(long isn)
		{
			foreach (JsonNode item in (JsonArray)Post("ReloadTotal", "{}")["itemList"])
			{
				if (item["isn"].GetValue<long>() == isn)
					return (JsonObject)item;
			}
			return null;
		}

		[Fact]
		public void TheInventoryFromThePetWindowEquipsUnequipsAndSells()
		{
			Lobby();
			Tap("Main/Btn_Pet");
			Tap("Pet/Btn_MoveInven");
			Run(20);
			// the weapon tab: the record's weapons but the bare one, and the tab's capacity
			Assert.Equal("Twin Blades", Text("Inventory/UIList/ListPanel0/ItemPanel/110/ItemName"));
			Assert.Equal("11", Text("Inventory/ItemAmount/CountLabel"));
			Assert.Equal("/12", Text("Inventory/ItemAmount/CapacityLabel"));
			// a weapon of the tab shown sold at once
			Tap("Inventory/UIList/ListPanel0/ItemPanel/113");
			Tap("Inventory/InvenPopup/Buttons/BtnSell");
			UnityEngine.Object.FindObjectOfType<MessageBox>().OnOK();
			Run(20);

			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Tap("Inventory/InvenPopup/Buttons/BtnEquipment");
			Run(20);
			Assert.Equal(2000100, InGameData.CharItemInfo.Weapon.Code);
			// the hero of the inventory's window holds it
			Assert.Equal(2000100, UIManager.Instance.transform.Find("Inventory/CharacterWindow").GetComponentInChildren<EquipmentInfo>().WeaponCode);
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Tap("Inventory/InvenPopup/Buttons/BtnClear");
			Run(20);
			// the bare sword goes back on
			Assert.Equal(2000002, InGameData.CharItemInfo.Weapon.Code);

			// the tabs: armour, then weapons again
			Tap("Inventory/Board/BtnList1/Tab_ArmorButton");
			Assert.Equal("Leather Armor", Text("Inventory/UIList/ListPanel1/ItemPanel/120/Item_Name"));
			Tap("Inventory/Board/BtnList/Tab_WeaponButton");
			Tap("Inventory/SellBtn");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/114");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/111");
			Assert.Equal("110", Text("Inventory/SellCountAmount"));
			Tap("Inventory/SellOkCancelButtons/OkButton");
			Tap("Inventory/SelectSellWindow/OkButton");
			Run(20);

			// 10 for the training sword, then 10 + 100 for the two
			Assert.Equal("10,120", UITopBar.Instance.GoldLabel.text);
			Assert.Equal(10120, server.GetPlayer(NMSession.GetInstance().GetPlayerID()).gold);
			Assert.Null(UIManager.Instance.transform.Find("Inventory/UIList/ListPanel0/ItemPanel/111"));
		}

		[Fact]
		public void TheBackKeyClosesAnOpenGroupOfTheInventoryAndThenTheInventory()
		{
			Lobby();
			Tap("Main/Btn_Pet");
			Tap("Pet/Btn_MoveInven");
			Assert.Equal(UIStats.e_INVENTORY, GameClient.Instance.CurrentStage);
			// the inventory's expand group open
			UIManager.Instance.transform.Find("Inventory/ExpandInventoryGroup").gameObject.SetActive(true);

			UITopBar.Instance.BackButton.SendMessage("OnClick");
			Run(10);
			Assert.False(UIManager.Instance.transform.Find("Inventory/ExpandInventoryGroup").gameObject.activeSelf);
			Assert.Equal(UIStats.e_INVENTORY, GameClient.Instance.CurrentStage);
			UITopBar.Instance.BackButton.SendMessage("OnClick");
			Run(10);
			Assert.NotEqual(UIStats.e_INVENTORY, GameClient.Instance.CurrentStage);
		}

		[Fact]
		public void AWornItemIsRefusedInASaleOfSeveral()
		{
			Lobby();
			Tap("Main/Btn_Pet");
			Tap("Pet/Btn_MoveInven");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Tap("Inventory/InvenPopup/Buttons/BtnEquipment");
			Run(20);
			Tap("Inventory/SellBtn");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Assert.False(UIManager.Instance.transform.Find("Inventory/UIList/ListPanel0/ItemPanel/110/SelectMark").gameObject.activeSelf);

			// the server refuses a list holding the bare sword Luke wears, and sells none of it
			Assert.NotEqual(1, Post("ShopSellList", "{\"isnList\":[111,100]}")["resultCode"].GetValue<int>());
			Assert.NotNull(Item(111));
		}

		[Fact]
		public void TheSmithyLevelsUpAWeaponWithFiveMaterialsTranscendsAndEnhancesIt()
		{
			Lobby();
			Tap("Main/Btn_Smithy");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			foreach (string material in new[] { "113", "114", "115", "116", "117" })
				Tap("Inventory/UIList/ListPanel0/ItemPanel/" + material);
			Tap("Smithy/LevelUpPage/ActiveButton");
			Tap("Smithy/BlackSmithGroup/LevelUpPopup/Btn_Start");
			Run(90);

			PlayerRecord record = server.GetPlayer(NMSession.GetInstance().GetPlayerID());
			// five materials of 10 points and 1 bonus each: 55 exp, 50 of them for level 2
			Assert.Equal(2, DummyDataManager.Instance.GameUser.TotalInventory[110].ItemLevel);
			Assert.Equal(2, record.FindItem(110).level);
			Assert.Null(record.FindItem(113));
			Assert.False(DummyDataManager.Instance.GameUser.TotalInventory.ContainsKey(113));
			Assert.Equal("2/20", Text("Smithy/Panel_Effect/ShopPopup(Clone)/Popup/ItemLevel"));
			Assert.Equal("9,500", UITopBar.Instance.GoldLabel.text);

			Tap("Smithy/Panel_Effect/ShopPopup(Clone)/Popup/Buttons/Btn_OK");
			Smith("Transcendence", "110", "111");
			Run(90);

			Assert.Equal(25, DummyDataManager.Instance.GameUser.TotalInventory[110].ItemLevel_Max);
			Assert.Equal(25, record.FindItem(110).maxLv);
			Assert.Null(record.FindItem(111));
			Assert.Equal("8,500", UITopBar.Instance.GoldLabel.text);

			// enhance: the page asks the enchant cost of the base's class and level; a material of
			// its class at its max level is used up and the base gains a level
			Smith("Enhance", "110", "109");
			Run(150);

			Assert.Equal(3, DummyDataManager.Instance.GameUser.TotalInventory[110].ItemLevel);
			Assert.Equal(3, record.FindItem(110).level);
			Assert.Null(record.FindItem(109));
			Assert.Equal("3/25", Text("BlackSmith/EffectRoot/ShopPopup(Clone)/Popup/ItemLevel"));
			Assert.Equal("8,300", UITopBar.Instance.GoldLabel.text);
			Assert.Equal(8300, record.gold);
			Assert.Equal(4, record.weaponHeavenStone);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void ABaseWithNoExpShowsZeroPercentOnTheLevelUpPage()
		{
			Lobby();
			Tap("Main/Btn_Smithy");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Assert.Equal("0%", Text("Smithy/LevelUpPage/lItemExp"));
		}

		[Fact]
		public void ThePetWindowEquipsAPetAndCombinesTwo()
		{
			Lobby();
			Tap("Main/Btn_Pet");
			Tap("Pet/Btn_ManagementPage");
			Tap("Inventory/UIList/ListPanel3/ItemPanel/140");
			Tap("Inventory/InvenPopup/Buttons/BtnEquipment");
			Run(20);
			Assert.Equal(5000100, InGameData.CharItemInfo.Pet.Code);
			Assert.Equal("Pup", Text("Pet/ManagementPage/Org_Pet/Label_Name"));

			Tap("Pet/Btn_MixPage");
			Tap("Inventory/UIList/ListPanel3/ItemPanel/140");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Tap("Inventory/UIList/ListPanel3/ItemPanel/141");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Tap("Pet/CombinePage/Btn_Start");
			Run(30);

			PlayerRecord record = server.GetPlayer(NMSession.GetInstance().GetPlayerID());
			Assert.Equal(new[] { 5000200 }, record.items.FindAll(i => i.itemCode / 1000000 == 5).ConvertAll(i => i.itemCode).ToArray());
			Assert.Single(DummyDataManager.Instance.GameUser.GetPetInven);
			Assert.Equal("Wolf", Text("Pet/GetItemPopup(Clone)/Card/ItemName"));
			Assert.Equal("9,500", UITopBar.Instance.GoldLabel.text);
			Assert.Equal(9500, record.gold);
			// the pet window shows its own result: no smithy scene is asked for
			Assert.Empty(exceptions);

			// a pet bought with crystals
			Tap("Pet/Btn_BuyPage");
			Tap("Pet/BuyPage/Tab_Ruby/Btn_BuyPet");
			Tap("Pet/PopupWindows/BuyItem/BuyItem/Btn_OK");
			Run(30);
			Assert.Equal(2, record.items.FindAll(i => i.itemCode / 1000000 == 5).Count);
			Assert.Equal(2, DummyDataManager.Instance.GameUser.GetPetInven.Count);
			Assert.Equal(record.crystal.ToString(), UITopBar.Instance.CrystalLabel.text);
		}

		[Fact]
		public void AHeroWearsOnePieceASlotAndTheWornGearComesBackAtLogin()
		{
			Lobby();
			session = DummyDataManager.Instance.DefalutUserInfo.SessionID;
			Post("EquipItem", "{\"isn\":110,\"characterCode\":1000100}");
			Post("EquipItem", "{\"isn\":120,\"characterCode\":1000100}");

			// the bare sword came off for the blades, the bare body for the leather; the helmet stays
			Assert.Equal(0, Item(100)["equipCharCode"].GetValue<int>());
			Assert.Equal(0, Item(101)["equipCharCode"].GetValue<int>());
			Assert.Equal(1000100, Item(102)["equipCharCode"].GetValue<int>());
			// a hero not owned can't wear it
			Assert.NotEqual(1, Post("EquipItem", "{\"isn\":111,\"characterCode\":1000300}")["resultCode"].GetValue<int>());

			DummyDataManager.Instance.SetLoginData(LitJson.JsonMapper.ToObject<HttpGameServer.ProtocolPlayerLoginAll.Res>(Post("PlayerLoginAll", "{}").ToJsonString()));
			Assert.Equal(2000100, InGameData.CharItemInfo.Weapon.Code);
			Assert.Equal(3000100, InGameData.CharItemInfo.Body.Code);
			Assert.Equal(3100000, InGameData.CharItemInfo.Helmet.Code);
			Assert.Equal(110, DummyDataManager.Instance.GetMyCurrentCharater().m_nWeaponISN);
			Assert.Equal(12, DummyDataManager.Instance.GameUser.m_nMaxInvenWeapon);
		}

		[Fact]
		public void ASaleOfSeveralPaysEachItemsTablePrice()
		{
			JsonObject res = Post("ShopSellList", "{\"isnList\":[111,113,999]}");
			Assert.Equal(new long[] { 111, 113 }, Array.ConvertAll(((JsonArray)res["soldISNList"]).ToArray(), n => n.GetValue<long>()));
			// Twin Blades 100, Training Sword 10
			Assert.Equal(10110, Post("ReloadGold", "{}")["count"].GetValue<int>());
		}

		[Fact]
		public void ALevelUpTakesItsMaterialsExpAndGoldAndStopsAtTheMaxLevel()
		{
			JsonObject res = Post("Levelup", "{\"baseISN\":110,\"materialISNList\":[113,114,115,116,117]}");
			Assert.Equal(2, res["level"].GetValue<int>());
			Assert.Equal(5, res["exp"].GetValue<int>());
			Assert.Equal(9500, res["remainGold"].GetValue<int>());
			Assert.Null(Item(113));

			// a base at its max level gains no level and keeps no exp
			res = Post("Levelup", "{\"baseISN\":112,\"materialISNList\":[111]}");
			Assert.Equal(20, res["level"].GetValue<int>());
			Assert.Equal(0, res["exp"].GetValue<int>());
			// a material not owned refuses the whole level-up
			Assert.NotEqual(1, Post("Levelup", "{\"baseISN\":110,\"materialISNList\":[113]}")["resultCode"].GetValue<int>());
		}

		[Fact]
		public void EnhanceAndTranscendenceStopAtTheirLimits()
		{
			// enhancing a base at its max level is refused
			Assert.NotEqual(1, Post("Enhance", "{\"baseISN\":112,\"materialISNList\":[113]}")["resultCode"].GetValue<int>());
			Assert.Equal(1, Post("Enhance", "{\"baseISN\":110,\"materialISNList\":[113]}")["resultCode"].GetValue<int>());
			Assert.Equal(2, Item(110)["level"].GetValue<int>());
			// its enchant cost at level 1: 100 gold and a weapon stone
			Assert.Equal(9900, Post("ReloadGold", "{}")["count"].GetValue<int>());
			Assert.Equal(4, server.GetPlayer("rules").weaponHeavenStone);

			// class 1: max level 20, +5 a transcendence up to 40; the material must be of the base's code
			Assert.NotEqual(1, Post("Transcendence", "{\"baseISN\":110,\"materialISN\":114}")["resultCode"].GetValue<int>());
			Assert.Equal(25, Post("Transcendence", "{\"baseISN\":110,\"materialISN\":111}")["giveMaxLv"].GetValue<int>());
			PlayerRecord record = server.GetPlayer("rules");
			record.FindItem(110).maxLv = 40;
			record.items.Add(new ItemRecord { isn = 500, itemCode = 2000100 });
			Assert.NotEqual(1, Post("Transcendence", "{\"baseISN\":110,\"materialISN\":500}")["resultCode"].GetValue<int>());
		}

		[Fact]
		public void AGrowthPromotesAPieceAtItsMaxLevelForGoldAndStones()
		{
			// Twin Blades at level 1 can't grow; at 20 it needs a weapon stone
			Assert.NotEqual(1, Post("Growth", "{\"baseISN\":110}")["resultCode"].GetValue<int>());
			server.GetPlayer("rules").weaponHeavenStone = 0;
			Assert.NotEqual(1, Post("Growth", "{\"baseISN\":112}")["resultCode"].GetValue<int>());
			server.GetPlayer("rules").weaponHeavenStone = 3;
			JsonObject res = Post("Growth", "{\"baseISN\":112}");
			Assert.Equal(112, res["giveISN"].GetValue<long>());
			Assert.Equal(2030100, res["giveItemCode"].GetValue<int>());
			Assert.Equal(40, res["itemMaxLv"].GetValue<int>());
			Assert.Equal(2, res["weaponHS"].GetValue<int>());
			Assert.Equal(8000, res["cost"].GetValue<int>());
		}

		[Fact]
		public void APetCombineGivesAPetOfTheNextClassForTheCombineCost()
		{
			JsonObject res = Post("Mix", "{\"baseISN\":140,\"materialISN\":141}");
			Assert.Equal(5000200, res["giveItemCode"].GetValue<int>());
			Assert.Null(Item(140));
			Assert.Null(Item(141));
			Assert.NotNull(Item(res["giveISN"].GetValue<long>()));
			Assert.Equal(9500, Post("ReloadGold", "{}")["count"].GetValue<int>());
			// a pet can't be combined with itself
			Assert.NotEqual(1, Post("Mix", "{\"baseISN\":" + res["giveISN"] + ",\"materialISN\":" + res["giveISN"] + "}")["resultCode"].GetValue<int>());
		}

		public override void Dispose()
		{
			Debug.Logged -= OnLogged;
			server.Dispose();
			base.Dispose();
		}
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The item shop and its gacha from the lobby, against the game server stand-in on a free port.
	public class Shop : EngineTest
	{
		const float Dt = 1f / 30f;
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-shop-" + Guid.NewGuid().ToString("N"));

		public Shop()
		{
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
		}

		// Boots to the lobby and taps its shop button.
		UIShop OpenShop()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Engine.RunUntil(() => server.Received.Contains("BuddyList {}"), 300, Dt);
			Tap(UnityEngine.Object.FindObjectOfType<UIMain>().transform.FindChild("Btn_Shop").gameObject);
			Assert.True(Engine.RunUntil(() => UIManager.Instance.ItemShop.IsShow(), 300, Dt));
			Engine.RunFrame(Dt);
			return UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
		}

		static void Tap(GameObject target)
		{
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		static void Tap(UIShop shop, string path)
		{
			Tap(shop.transform.FindChild(path).gameObject);
		}

		[Fact]
		public void TheLobbysShopBuysABoxWithGoldAndAGoldPackWithCrystal()
		{
			UIShop shop = OpenShop();
			CGamer user = DummyDataManager.Instance.GameUser;

			// the shop opens on the gold tab, its packs priced from the store table
			Assert.Equal("10", shop.transform.FindChild("Shop/Page_Gold/GoldPack1/Price/Label_Price").GetComponent<UILabel>().text);
			Tap(shop, "Shop/Page_Gold/GoldPack1");
			Assert.True(Engine.RunUntil(() => user.m_nGold != 10000, 300, Dt));
			Assert.Equal(100 - 10, user.m_nCrystal);
			Assert.Equal(10000 + 1000, user.m_nGold);
			Assert.Equal("11,000", UITopBar.Instance.GoldLabel.text);

			Tap(shop, "Shop/TabMenu/Bg_BL/Tab00");
			Assert.True(shop.transform.FindChild("Shop/Page_Item").gameObject.activeSelf);
			Assert.False(GameClient.Instance.isShopGoldTab);
			int weapons = user.GetWeaponInven.Count;
			Tap(shop, "Shop/Page_Item/WeaponBox");
			Assert.True(Engine.RunUntil(() => user.GetWeaponInven.Count > weapons, 300, Dt));
			Assert.Equal(11000 - 1000, user.m_nGold);
			Assert.Equal(weapons + 1, user.GetWeaponInven.Count);
			Assert.Equal("10,000", UITopBar.Instance.GoldLabel.text);
			// the store box shows it
			GoldBoxScene box = UIManager.Instance.StoreBox.obj.GetComponent<GoldBoxScene>();
			Assert.Equal(DataManager.Instance.GetData(user.GetWeaponInven.Values.Last().ItemCode).Name, box.Card.ItemName.text);
			Assert.Same(box.gameObject, GameClient.Instance.OneGachaPopup);
		}
		[Fact]
		public void TheTenWeaponChestShowsItsCardsOneByOneAndIsBoughtAgain()
		{
			UIShop shop = OpenShop();
			CGamer user = DummyDataManager.Instance.GameUser;
			int weapons = user.GetWeaponInven.Count;
			user.m_nMaxInvenWeapon = weapons + 30;

			Tap(shop, "Shop/TabMenu/Bg_BL/Tab00");
			Tap(shop, "Shop/Page_Item/WeaponChest");
			Assert.True(Engine.RunUntil(() => UIManager.Instance.DequpleGacha_Ef.IsShow(), 300, Dt));
			Engine.RunFrame(Dt);
			UIDequpleGacha gacha = UIManager.Instance.DequpleGacha_Ef.obj.GetComponent<UIDequpleGacha>();
			// ten items and the bonus, typed, in the weapon inventory; the price charged
			Assert.Equal(weapons + 11, user.GetWeaponInven.Count);
			Assert.Equal(100 - 30, user.m_nCrystal);
			Assert.Equal("70", UITopBar.Instance.CrystalLabel.text);

			foreach (GameObject card in gacha.CardImage)
			{
				Assert.False(gacha.acceptButton.activeSelf);
				Tap(card);
			}
			string[] names = user.GetWeaponInven.Values.Select(i => DataManager.Instance.GetData(i.ItemCode).Name).ToArray();
			Assert.All(gacha.CardSlots, slot => Assert.True(slot.gameObject.activeSelf && names.Contains(slot.ItemName.text)));
			Assert.False(gacha.reBuyButton.activeSelf);
			Tap(gacha.bonusCardImage);
			Assert.True(gacha.bonusCardSlot.gameObject.activeSelf);
			Assert.True(gacha.reBuyButton.activeSelf);

			Tap(gacha.reBuyButton);
			MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
			box.OnOK();
			Assert.True(Engine.RunUntil(() => user.GetWeaponInven.Count == weapons + 22, 300, Dt));
			Engine.RunFrame(Dt);
			UIDequpleGacha again = UIManager.Instance.DequpleGacha_Ef.obj.GetComponent<UIDequpleGacha>();
			Assert.NotSame(gacha, again);
			Assert.True(again.CardImage[0].activeSelf);
			Assert.Equal(100 - 60, user.m_nCrystal);
		}
		[Fact]
		public void ThePeriodPackageOpensFromTheLobbyAndItsPurchaseEndsInTheBillingFailure()
		{
			// a player past the tutorials, which hold the offers back
			server.Dispose();
			server = GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "GameServer", "tutorials_done_player.json"));
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => server.Received.Contains("BuddyList {}"), 900, Dt));
			GameObject period = UIManager.Instance.MainButton.obj.transform.FindChild("PeriodBMButton").gameObject;
			Assert.True(period.activeSelf);

			Tap(period);
			Assert.True(UIManager.Instance.BuyEventWindow.IsShow());
			BuyEventWindow window = UIManager.Instance.BuyEventWindow.obj.GetComponent<BuyEventWindow>();
			Assert.Equal(UIStats.e_BUYPOPUP, GameClient.Instance.CurrentStage);
			Assert.False(window.ItemLabels[2].gameObject.activeSelf);

			Tap(window.ItemLabels[1].transform.FindChild("BuyButton").gameObject);
			MessageBox guest = UnityEngine.Object.FindObjectOfType<MessageBox>();
			Assert.Equal("GUEST_WARNING_MESSAGE", guest.message);
			guest.OnOK();
			Engine.RunFrame(Dt);
			MessageBox failed = UnityEngine.Object.FindObjectsOfType<MessageBox>().Single(b => b != guest && b);
			Assert.Equal("MSG_PURCHASE_FAIL_TEXT", failed.message);
			Assert.True(GlobalVar.preventCrystalDoubleClick);
			failed.OnOK();
			Assert.False(GlobalVar.preventCrystalDoubleClick);
			Assert.Equal(100, DummyDataManager.Instance.GameUser.m_nCrystal);
		}
		[Fact]
		public void AChestTheCrystalDoesNotCoverSendsNothingAndTheNotEnoughBoxLeadsToTheCrystalTab()
		{
			UIShop shop = OpenShop();
			DummyDataManager.Instance.GameUser.m_nCrystal = 29;
			int sent = server.Received.Count;

			Tap(shop, "Shop/TabMenu/Bg_BL/Tab00");
			Tap(shop, "Shop/Page_Item/WeaponChest");
			NotEnoughBox box = UnityEngine.Object.FindObjectOfType<NotEnoughBox>();
			Assert.True(box.ShopButton.activeSelf);
			Tap(box.ShopButton);
			Engine.RunFrame(Dt);

			Assert.DoesNotContain(server.Received.Skip(sent), r => r.StartsWith("ShopBuy "));
			UIShop reopened = UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
			Assert.Equal(ShopCategory.cat_Crystal, reopened.m_CurrentCategory);
			Assert.True(reopened.transform.FindChild("Shop/Page_Crystal").gameObject.activeSelf);
			Assert.False(reopened.transform.FindChild("Shop/Page_Gold").gameObject.activeSelf);
		}

		[Fact]
		public void AChestThatWouldOverfillTheInventoryIsNotBoughtAndCanBeTriedAgain()
		{
			UIShop shop = OpenShop();
			DummyDataManager.Instance.GameUser.m_nMaxInvenWeapon = 9;
			int sent = server.Received.Count;

			Tap(shop, "Shop/TabMenu/Bg_BL/Tab00");
			Tap(shop, "Shop/Page_Item/WeaponChest");
			Engine.RunFrame(Dt);

			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MessageBox>());
			Assert.DoesNotContain(server.Received.Skip(sent), r => r.StartsWith("ShopBuy "));
			Assert.False(shop.preventRetryBuyDequpleItemDuplicateClick);
			Assert.False(UIManager.Instance.DequpleGacha_Ef.IsShow());
		}

		[Fact]
		public void ThePetRouletteWithCrystalGivesAPetOfThePetTable()
		{
			UIShop shop = OpenShop();
			CGamer user = DummyDataManager.Instance.GameUser;

			int pets = user.GetPetInven.Count;
			shop.first_RouletteItemSet("Tab_Ruby");
			Assert.True(Engine.RunUntil(() => user.GetPetInven.Count > pets, 300, Dt));
			Assert.NotNull(DataManager.Instance.GetPetDataByCode(user.GetPetInven.Values.Last().ItemCode));
			Assert.Equal(100 - 30, user.m_nCrystal);
			Assert.Equal("70", UITopBar.Instance.CrystalLabel.text);
		}

		public override void Dispose()
		{
			server.Dispose();
			base.Dispose();
		}
	}

	// The boot's patch against the patch server stand-in (the game server's /patch/ files).
	public class Patch : EngineTest
	{
		const float Dt = 1f / 30f;
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-patch-" + Guid.NewGuid().ToString("N"));

		public Patch()
		{
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
		}

		[Fact]
		public void TheBootPatchesTheNewerBundlesWhoseLoadsThenCallBack()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UIManager.Instance.Patch.IsShow(), 300, Dt));
			UIPatch patch = UIManager.Instance.Patch.obj.GetComponent<UIPatch>();
			Assert.True(Engine.RunUntil(() => patch.fileCountText.text == "7 / 7", 900, Dt));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));

			// unpacked, the compressed file gone, its version kept
			string armor = Path.Combine(persistent, "Resources", "Armor", "E_LUKE");
			Assert.StartsWith("bundle /Resources/Armor/E_LUKE", File.ReadAllText(armor + ".unity3d"));
			Assert.False(File.Exists(armor + ".lzma"));
			Assert.Equal(2, PlayerPrefs.GetInt("/Resources/Armor/E_LUKE"));
			bool armorLoaded = false;
			AssetBundleManager.Instance.StartCoroutine(AssetBundleManager.Instance.LoadArmorBundleProc(eCharacterCode.E_LUKE, () => armorLoaded = true));
			Assert.True(Engine.RunUntil(() => armorLoaded, 30, Dt));
			// with no enemy bundle loaded an enemy comes from Resources, by the name cut from the zone's path (its extension a hidden string)
			GameObject enemy = null;
			AssetBundleManager.Instance.StartCoroutine(AssetBundleManager.Instance.GetEnemyAsync("Prefabs/Enemy/Mob01" + StaticHolders.StringLookup.GetString2(17772), e => enemy = e));
			Assert.NotNull(enemy);
		}

		[Fact]
		public void ABundleTheBuildHasAtThePatchsVersionIsNotFetchedAgain()
		{
			string data = GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent);
			string list = Path.Combine(data, "Raw", "PatchInfo.json");
			File.WriteAllText(list, File.ReadAllText(list).Replace("\"assetBundleName\": \"/Resources/Enemy/Basic\",\n\t\t\t\"version\": \"1\"", "\"assetBundleName\": \"/Resources/Enemy/Basic\",\n\t\t\t\"version\": \"2\""));
			string enemy = Path.Combine(persistent, "Resources", "Enemy", "Basic.unity3d");
			Directory.CreateDirectory(Path.GetDirectoryName(enemy));
			File.WriteAllText(enemy, "the build's own copy of the enemies' bundle, as long as the size its list names or longer: nothing to unpack again");
			GameHost.Boot(persistent, data);
			PlayerPrefs.SetInt("/Resources/Enemy/Basic", 2);

			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 1200, Dt));
			Assert.Equal("the build's own copy of the enemies' bundle, as long as the size its list names or longer: nothing to unpack again", File.ReadAllText(enemy));
			Assert.StartsWith("bundle /Resources/Armor/E_LUKE", File.ReadAllText(Path.Combine(persistent, "Resources", "Armor", "E_LUKE.unity3d")));
		}

		public override void Dispose()
		{
			server.Dispose();
			base.Dispose();
		}
	}
}

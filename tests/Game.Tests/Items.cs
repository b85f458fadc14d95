using System;
using System.IO;
using System.Linq;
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

		public Items()
		{
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, 1f / 30f));
			Run(60);
		}

		static void Run(int frames)
		{
			Engine.Run(frames, 1f / 30f);
		}

		// What a tap on the active object at path under the UI root sends.
		static void Tap(string path)
		{
			Transform t = UIManager.Instance.transform.Find(path);
			Assert.True(t != null && t.gameObject.activeInHierarchy, path);
			t.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			t.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			t.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Run(10);
		}

		[Fact]
		public void Scratch()
		{
			GameClient.Instance.PushStage(UIStats.e_INVENTORY);
			Run(30);
			Transform grid = UIManager.Instance.transform.Find("Inventory/UIList/ListPanel0/ItemPanel");
			for (int i = 0; i < grid.childCount; i++) Console.WriteLine("card " + grid.GetChild(i).name + " " + grid.GetChild(i).gameObject.activeInHierarchy + " " + grid.GetChild(i).gameObject.activeSelf);
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Dump(UIManager.Instance.transform.Find("Inventory/InvenPopup"), "");
			Tap("Inventory/InvenPopup/Buttons/BtnEquipment");
			Run(30);
			Console.WriteLine(string.Join("\n", server.Received));
			Console.WriteLine("weapon " + InGameData.CharItemInfo.Weapon.Code);
			Tap("Inventory/Board/BtnList1/Tab_ArmorButton");
			Run(10);
			Tap("Inventory/UIList/ListPanel1/ItemPanel/120");
			Tap("Inventory/InvenPopup/Background/EquipButton");
			Run(30);
			Console.WriteLine("body " + InGameData.CharItemInfo.Body.Code);
			Tap("Inventory/Board/BtnList/Tab_WeaponButton");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Dump(UIManager.Instance.transform.Find("Inventory/InvenPopup/Buttons"), "");
			Tap("Inventory/InvenPopup/Buttons/BtnClear");
			Console.WriteLine("weapon " + InGameData.CharItemInfo.Weapon.Code);
			Tap("Inventory/Board/BtnList284/Tab_AccessoryButton");
			Tap("Inventory/UIList/ListPanel2/ItemPanel/130");
			Dump(UIManager.Instance.transform.Find("Inventory/InvenPopup/AccessoryPopup"), "");
			Tap("Inventory/InvenPopup/AccessoryPopup/EquipButton");
			Console.WriteLine("acc " + InGameData.CharItemInfo.Accessory.Code);
			Tap("Inventory/Board/BtnList/Tab_WeaponButton");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/113");
			Tap("Inventory/InvenPopup/Buttons/BtnSell");
			UnityEngine.Object.FindObjectOfType<MessageBox>().OnOK();
			Run(30);
			Console.WriteLine("gold " + UITopBar.Instance.GoldLabel.text);
			Tap("Inventory/SellBtn");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/114");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/111");
			Console.WriteLine("count " + UIManager.Instance.transform.Find("Inventory/SellCount").GetComponent<UILabel>().text + " " + UIManager.Instance.transform.Find("Inventory/SellCountAmount").GetComponent<UILabel>().text);
			Tap("Inventory/SellOkCancelButtons/OkButton");
			Dump(UIManager.Instance.transform.Find("Inventory/SelectSellWindow"), "");
			Tap("Inventory/SelectSellWindow/OkButton");
			Run(30);
			Console.WriteLine("gold " + UITopBar.Instance.GoldLabel.text);
			Dump(UIManager.Instance.transform, "");
			Console.WriteLine(string.Join("\n", server.Received));
		}

		[Fact]
		public void ScratchPet()
		{
			Tap("Main/Btn_Pet");
			Run(30);
			Dump(UIManager.Instance.transform, "");
			Tap("Pet/Btn_ManagementPage");
			Run(10);
			Tap("Inventory/UIList/ListPanel3/ItemPanel/140");
			Tap("Inventory/InvenPopup/Buttons/BtnEquipment");
			Run(30);
			Console.WriteLine("pet " + InGameData.CharItemInfo.Pet.Code);
			Tap("Pet/Btn_MixPage");
			Run(10);
			Tap("Inventory/UIList/ListPanel3/ItemPanel/140");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Tap("Inventory/UIList/ListPanel3/ItemPanel/141");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Tap("Pet/CombinePage/Btn_Start");
			Run(30);
			Dump(UIManager.Instance.transform, "");
			Console.WriteLine(string.Join("\n", server.Received));
		}

		[Fact]
		public void ScratchSmithy()
		{
			Tap("Main/Btn_Smithy");
			Run(30);
			Dump(UIManager.Instance.transform, "");
			Tap("Inventory/UIList/ListPanel0/ItemPanel/110");
			Dump(UIManager.Instance.transform.Find("Inventory/InvenPopup/Buttons"), "");
			Tap("Inventory/InvenPopup/Buttons/BtnRegist");
			Run(5);
			foreach (string m in new[] { "113", "114", "115", "116", "117" })
				Tap("Inventory/UIList/ListPanel0/ItemPanel/" + m);
			Tap("Smithy/LevelUpPage/ActiveButton");
			Tap("Smithy/Popups/LevelUpPopup/Btn_Start");
			Run(200);
			Dump(UIManager.Instance.transform, "");
			Console.WriteLine(string.Join("\n", server.Received));
		}

		static void Dump(Transform t, string indent)
		{
			if (!t.gameObject.activeInHierarchy) return;
			UILabel l = t.GetComponent<UILabel>();
			Console.WriteLine(indent + t.name + (l != null ? " '" + l.text + "'" : ""));
			for (int i = 0; i < t.childCount; i++)
				Dump(t.GetChild(i), indent + "  ");
		}

		public override void Dispose()
		{
			server.Dispose();
			base.Dispose();
		}
	}
}

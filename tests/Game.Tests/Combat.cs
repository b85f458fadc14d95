using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// A story stage fought from the lobby: the hero, the HUD and a monster, through the game's own code.
	public class Combat : EngineTest
	{
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-combat-" + Guid.NewGuid().ToString("N"));

		public Combat()
		{
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Dispose();
		}

		// Boots to the lobby, then loads a story level (its objects made by the host's level table).
		PlayerActor EnterStage()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMain)) != null, 900, 1f / 30f));
			GlobalVar.GameMode = EGameMode.E_GM_STORY;
			// the hero's weapon as the stage entry takes it from the record (the stage area's part)
			InGameData.CharItemInfo.Weapon.Code = 2000002;
			Application.LoadLevel("Map_Adventure_1-1");
			Engine.RunFrame(1f / 30f);
			Assert.True(Engine.RunUntil(() => InGameInitializer.Instance != null && InGameInitializer.Instance.PlayerActorInst != null, 300, 1f / 30f));
			return InGameInitializer.Instance.PlayerActorInst;
		}

		// A wave's spawn trigger with one zone (the zone's path is cut at the loader's hidden separator).
		static EnemyZone Wave(int number, Vector3 at, string enemy, bool boss)
		{
			GameObject wave = new GameObject("ZST_Wave" + number);
			GameObject point = new GameObject("Zone");
			point.transform.parent = wave.transform;
			point.transform.position = at;
			EnemyZone zone = point.AddComponent<EnemyZone>();
			zone.EnemyPath = enemy + "S2_17772prefab";
			zone.isEnemy = true;
			zone.IsBoss = boss;
			zone.WayPoints = new WayPointMoveZone[0];
			EnemySpawnTrigger trigger = wave.AddComponent<EnemySpawnTrigger>();
			trigger.EnemyZonePoints = new[] { zone };
			return zone;
		}

		[Fact]
		public void Probe()
		{
			PlayerActor player = EnterStage();
			PlayerStateFSMGeneral fsm = player.GetComponent<PlayerStateFSMGeneral>();
			Engine.Run(120, 1f / 30f);
			Console.WriteLine("state " + fsm.GetCurrentState());
			for (int i = 0; i < 200; i++)
			{
				if (i > 120 && i % 5 == 0)
					InGameInitializer.Instance.BtnHandlers[0].SendMessage("OnAction");
				Engine.RunFrame(1f / 30f);
				EnemyActor goblin = UnityEngine.Object.FindObjectOfType<EnemyActor>();
				if (i % 3 == 0)
				Console.WriteLine(i + " state " + fsm.GetCurrentState() + " combo " + player.CurComboID + " HP " + player.HP + " pos " + player.transform.position + " goblin " + (goblin == null ? "-" : goblin.HP + " " + ((EnemyAIFSMGeneral)goblin.GetComponent<EnemyAIFSM>()).GetCurrentState() + " " + goblin.transform.position) + " gold " + InGameData.StageGetGold + " exp " + InGameData.addExp);
			}
			Console.WriteLine("HP " + player.HP);
		}
	}
}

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

		// Boots to the lobby, then loads a story level holding what a stage level holds for the fight.
		PlayerActor EnterStage()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMain)) != null, 900, 1f / 30f));
			GlobalVar.GameMode = EGameMode.E_GM_STORY;
			// the hero's weapon as the stage entry takes it from the record (the stage area's part)
			InGameData.CharItemInfo.Weapon.Code = 2000002;
			Application.LoadLevel("Map_Adventure_1-1");
			Engine.RunFrame(1f / 30f);
			new GameObject("[player start point]");
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";
			new GameObject("Level").AddComponent<CompulsionLoad>();
			Assert.True(Engine.RunUntil(() => InGameInitializer.Instance != null && InGameInitializer.Instance.PlayerActorInst != null, 300, 1f / 30f));
			return InGameInitializer.Instance.PlayerActorInst;
		}

		[Fact]
		public void Probe()
		{
			PlayerActor player = EnterStage();
			PlayerStateFSMGeneral fsm = player.GetComponent<PlayerStateFSMGeneral>();
			Engine.Run(120, 1f / 30f);
			Console.WriteLine("state " + fsm.GetCurrentState());
			for (int i = 0; i < 60; i++)
			{
				if (i % 5 == 0)
					InGameInitializer.Instance.BtnHandlers[0].SendMessage("OnAction");
				Engine.RunFrame(1f / 30f);
				Console.WriteLine(i + " state " + fsm.GetCurrentState() + " combo " + player.CurComboID + " pos " + player.transform.position);
			}
			Console.WriteLine("HP " + player.HP);
		}
	}
}

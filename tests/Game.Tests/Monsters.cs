using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The monsters of stage 1-1 (the host's level table: a goblin's wave, then the goblin chief's),
	// fought with the attack button from the lobby's start: their AI, their death and rewards, the
	// boss's gauge and the stage's end.
	public class Monsters : EngineTest
	{
		const float Dt = 1f / 30f;
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-monsters-" + Guid.NewGuid().ToString("N"));

		public Monsters()
		{
			InGameData.AutoPlay = false;
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Dispose();
		}

		PlayerActor EnterStage()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIMain>() != null, 900, Dt));
			Engine.Run(30, Dt);
			Play.Act("tap Btn_Adventure");
			Play.Act("tap Stage_1_1");
			Play.Act("tap Btn_Start");
			Play.Act("tap Btn_GameStart");
			Assert.True(Engine.RunUntil(() => InGameInitializer.Instance != null && InGameInitializer.Instance.PlayerActorInst != null, 300, Dt));
			return InGameInitializer.Instance.PlayerActorInst;
		}

		// Taps the attack button until the monster is dead.
		static void AttackUntilDead(EnemyActor enemy, Action eachHit)
		{
			for (int i = 0; i < 80 && !enemy.IsDead; i++)
			{
				Play.Act("tap @Button_Attack");
				Play.Act("wait 5");
				eachHit();
			}
			Assert.True(enemy.IsDead);
		}

		[Fact]
		public void TheGoblinsDeathPaysAndTheBossChasesTheHeroIsFoughtToItsDeathAndClearsTheStage()
		{
			PlayerActor player = EnterStage();
			EnemyActor goblin = EnemyManager.Instance.GetEnemyActor("Enemy");
			AttackUntilDead(goblin, () => { });
			// the goblin pays its 5 gold (its view's rwdGold); the wave's end is not the stage's
			Assert.True(Engine.RunUntil(() => InGameData.StageGetGold == 5, 300, Dt));
			Assert.False(InGameData.bStageClear);

			// the last wave's boss, shown, comes at the hero to its attack range (2)
			GameObject boss = EnemyManager.Instance.GetBossGameObject();
			Assert.True(Engine.RunUntil(() => boss.activeSelf, 300, Dt));
			EnemyActor chief = boss.GetComponent<EnemyActor>();
			float far = (boss.transform.position - player.transform.position).magnitude;
			Assert.True(Engine.RunUntil(() => (boss.transform.position - player.transform.position).magnitude <= 2f, 300, Dt));
			Assert.True(far > 2f);

			// each hit lowers its gauge with its HP
			UISprite gauge = GameObject.Find("UIInGame/Panel_InGame/Root_BossGuage/Window_BossGuage/Transform_BossGauge").GetComponent<UISprite>();
			AttackUntilDead(chief, () => Assert.Equal((float)chief.HP / chief.OriginHP, gauge.fillAmount, 3));
			Assert.Equal(0f, gauge.fillAmount);

			// its death ends the stage: the clear is sent and the result shows the gold of both kills
			Assert.True(Engine.RunUntil(() => server.Received.Exists(r => r.StartsWith("ClearAdventure ")), 600, Dt));
			Assert.True(InGameData.bStageClear);
			Assert.Equal(5 + 5, InGameData.StageGetGold);
		}
	}
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// The fight in a story stage entered from the lobby (stage 1-1 of the host's level table): the hero's
	// moves, combo, skills and death, the monsters' AI, through the game's own code and the player's actions.
	public class Combat : EngineTest
	{
		const float Dt = 1f / 30f;
		GameServer server = GameServer.Start(0);
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-combat-" + Guid.NewGuid().ToString("N"));

		public Combat()
		{
			InGameData.AutoPlay = false;
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Dispose();
		}

		// The lobby, the map's stage 1-1 and its start; runs until the hero stands ready in the stage.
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
			PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
			PlayerStateFSMGeneral fsm = player.GetComponent<PlayerStateFSMGeneral>();
			// the stage's title is over: the touches and the stick are on
			InputSensor touches = UnityEngine.Object.FindObjectOfType<InputSensor>();
			Assert.True(Engine.RunUntil(() => touches.enabled && !player.GetComponent<PlayerMoveController>().IsLockMovement(), 300, Dt));
			return player;
		}

		static EnemyActor Monster(string name)
		{
			foreach (EnemyActor enemy in UnityEngine.Object.FindObjectsOfType<EnemyActor>())
			{
				if (enemy.ModelPref.transform.parent.name.StartsWith(name))
					return enemy;
			}
			return null;
		}

		[Fact]
		public void TheStickMovesTheHeroAndTheAttackButtonsComboKillsAGoblinWhoPaysGoldAndExp()
		{
			PlayerActor player = EnterStage();
			// a step to the right, then a turn up the stick to face the wave ahead
			Vector3 start = player.transform.position;
			Play.Act("joystick 1 0 6");
			Assert.True(player.transform.position.x > start.x + 0.3f);
			Play.Act("joystick 0 1 1");
			// the wave's goblin runs at the hero
			EnemyActor goblin = Monster("Mob_Goblin");
			Assert.True(Engine.RunUntil(() => (goblin.transform.position - player.transform.position).magnitude < 2.5f, 300, Dt));
			int comboHits = 0;
			for (int i = 0; i < 40 && !goblin.IsDead; i++)
			{
				Play.Act("tap @Button_Attack");
				Play.Act("wait 4");
				comboHits = Math.Max(comboHits, player.CurComboID + 1);
			}

			Assert.True(goblin.IsDead);
			// the three hits chained, the HUD counts them
			Assert.Equal(3, comboHits);
			Assert.True(int.Parse(GameObject.Find("Label_Combo").GetComponent<UILabel>().text) >= 3);
			Assert.True(Engine.RunUntil(() => InGameData.StageGetGold > 0, 300, Dt));
			Assert.True(InGameData.addExp >= 10);
		}

		[Fact]
		public void ASkillButtonCastsItsSkillWhichEndsBackInTheCombo()
		{
			PlayerActor player = EnterStage();

			Play.Act("tap @Button_Skill1");
			// action 2 is the first of the weapon's skills (101, Skill_101)
			Assert.Equal(0, player.CurSkillID);
			Assert.True(Engine.RunUntil(() => player.CurSkillID == -1, 90, Dt));
			Play.Act("tap @Button_Attack");
			Assert.Equal(0, player.CurComboID);
		}

		[Fact]
		public void ASkillIsRefusedWhileItsCoolDownRunsAndCastsAgainOnceItIsOver()
		{
			PlayerActor player = EnterStage();
			PlayerStateFSMGeneral fsm = player.GetComponent<PlayerStateFSMGeneral>();

			Play.Act("tap @Button_Skill1");
			// skill 101's row: 5000 ms
			Assert.Equal(5f, fsm.CoolTimes.GetDuringTime(1), 3);
			Assert.True(Engine.RunUntil(() => player.CurSkillID == -1, 90, Dt));
			Play.Act("tap @Button_Skill1");
			Assert.Equal(-1, player.CurSkillID);
			Assert.True(Engine.RunUntil(() => fsm.CoolTimes.GetLeftTime(1) <= 0f, 200, Dt));
			Engine.Run(2, Dt);
			Play.Act("tap @Button_Skill1");
			Assert.Equal(0, player.CurSkillID);
		}

		[Fact]
		public void ThePotionIsRefusedInItsCoolDownAndTakesOneOfTheUsersPotions()
		{
			EnterStage();
			CGamer user = DummyDataManager.Instance.GameUser;
			// the seed's 3 potions
			Assert.Equal(3, user.HealthPotion);

			Play.Act("tap @Button_Potion");
			Engine.Run(30, Dt);
			// a second later, in its 10 s cool-down
			Play.Act("tap @Button_Potion");
			Assert.Equal(2, user.HealthPotion);
			Assert.Equal(1, InGameData.nPotionUseCnt);
		}

		[Fact]
		public void ThePotionHealsTheHeroUpToHisFullHP()
		{
			PlayerActor player = EnterStage();
			player.HP = player.OriginHP - 10;

			// the first second's heal is more than he lacks: it stops at his full HP
			Play.Act("tap @Button_Potion");
			Engine.Run(45, Dt);
			Assert.Equal(player.OriginHP, player.HP);
		}

		[Fact]
		public void AComboHitDealsTheAttackLessTheDefenceShareAndACriticalOneMoreByTheCriticalDamageRate()
		{
			PlayerActor player = EnterStage();
			EnemyActor goblin = Monster("Mob_Goblin");
			Assert.True(Engine.RunUntil(() => (goblin.transform.position - player.transform.position).magnitude < 2.5f, 300, Dt));
			CombatPowerFullData_TorraLor stats = Stats(player);
			int defence = goblin.Get_Total_Defence();
			Assert.True(defence > 0);
			float hit = player.Get_Total_AttackDamage() * (1 - defence / (float)(defence + player.My_Level * 80 + 400));

			// no critical: the attack less the goblin's defence share
			stats.InGame_CriticalRate = 0f;
			int before = goblin.HP;
			Assert.True(RunUntilHit(goblin));
			Assert.Equal((int)hit, before - goblin.HP);

			// a sure critical: that hit times 1 + the critical damage rate
			stats.InGame_CriticalRate = 1f;
			stats.InGame_Cri_Damage = 0.5f;
			before = goblin.HP;
			Assert.True(RunUntilHit(goblin));
			Assert.Equal((int)(hit * 1.5f), before - goblin.HP);
		}

		static CombatPowerFullData_TorraLor Stats(PlayerActor player)
		{
			object property = typeof(PlayerActor).GetField("MineProperty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player);
			return ((NS_PlayerActor.PlayerActorProperty)property)._combatPowerFullData;
		}

		[Fact]
		public void ASkillsHitDealsTheAttackTimesItsRowsRateLessTheDefenceShare()
		{
			PlayerActor player = EnterStage();
			EnemyActor goblin = Monster("Mob_Goblin");
			Assert.True(Engine.RunUntil(() => (goblin.transform.position - player.transform.position).magnitude < 2.5f, 300, Dt));
			Stats(player).InGame_CriticalRate = 0f;
			int defence = goblin.Get_Total_Defence();
			// skill 101's row: S_Param1 15000, in 10000ths
			float hit = player.Get_Total_AttackDamage() * 1.5f * (1 - defence / (float)(defence + player.My_Level * 80 + 400));

			int before = goblin.HP;
			Play.Act("tap @Button_Skill1");
			Assert.True(Engine.RunUntil(() => goblin.HP != before, 60, Dt));
			Assert.Equal((int)hit, before - goblin.HP);
		}

		// Taps the attack button until the monster's HP falls.
		static bool RunUntilHit(EnemyActor enemy)
		{
			int hp = enemy.HP;
			for (int i = 0; i < 20; i++)
			{
				Play.Act("tap @Button_Attack");
				for (int f = 0; f < 5; f++)
				{
					Engine.Run(1, Dt);
					if (enemy.HP != hp)
						return true;
				}
			}
			return false;
		}

		[Fact]
		public void APressInTheComboWindowChainsTheNextHitAndOneTooEarlyOrAfterTheEndDoesNot()
		{
			PlayerActor player = EnterStage();

			// a second press a frame after the first, before the window (frame 6 of 18): dropped
			Play.Act("tap @Button_Attack");
			Assert.Equal(0, player.CurComboID);
			Engine.Run(1, Dt);
			Play.Act("tap @Button_Attack");
			Assert.True(Engine.RunUntil(() => player.CurComboID != 0, 60, Dt));
			Assert.Equal(-1, player.CurComboID);

			// after the end a press starts over at the first hit
			Play.Act("tap @Button_Attack");
			Assert.Equal(0, player.CurComboID);

			// a press inside the window chains the second hit
			Engine.Run(8, Dt);
			Play.Act("tap @Button_Attack");
			Assert.True(Engine.RunUntil(() => player.CurComboID != 0, 60, Dt));
			Assert.Equal(1, player.CurComboID);
		}

		[Fact]
		public void TheBossRunsAtTheHeroAndItsSkillsBlowsLowerHisHP()
		{
			PlayerActor player = EnterStage();
			EnemyActor goblin = Monster("Mob_Goblin");
			for (int i = 0; i < 80 && !goblin.IsDead; i++)
			{
				Play.Act("tap @Button_Attack");
				Play.Act("wait 5");
			}
			Assert.True(goblin.IsDead);

			GameObject boss = EnemyManager.Instance.GetBossGameObject();
			Assert.True(Engine.RunUntil(() => boss.activeSelf, 300, Dt));
			EnemyAIFSMBoss ai = boss.GetComponent<EnemyAIFSMBoss>();
			int hp = player.HP;
			Assert.True(Engine.RunUntil(() => ai.GetCurrentState() == EnemyAIFSMBoss.FSMState.Attacking, 300, Dt));
			Assert.True(Engine.RunUntil(() => player.HP < hp, 60, Dt));
			Assert.False(boss.GetComponent<EnemyActor>().IsDead);
		}

		[Fact]
		public void InAStageWithNoMobLevelAMonstersBlowDealsItsAttackLessAThirdOfTheHerosDefence()
		{
			PlayerActor player = EnterStage();
			EnemyActor goblin = Monster("Mob_Goblin");
			// a goblin that strikes for 300
			goblin.TotalSet.AISet.AttackDamageMin = goblin.TotalSet.AISet.AttackDamageMax = 300;
			goblin.Set_Monster_Stat(1, true);
			Assert.True(InGameData.nCurrentMobLevel <= 0);

			int hp = player.HP;
			Assert.True(Engine.RunUntil(() => player.HP < hp, 600, Dt));
			Assert.Equal((int)(300 - player.Get_Total_Defence() / 3f), hp - player.HP);
		}

		[Fact]
		public void AGoblinThatKillsTheHeroStopsChasingAndStandsIdle()
		{
			PlayerActor player = EnterStage();
			EnemyAIFSMGeneral ai = Monster("Mob_Goblin").GetComponent<EnemyAIFSMGeneral>();
			// the hero doesn't fight back: the goblin's blows kill him
			Assert.True(Engine.RunUntil(() => player.IsDead, 6000, Dt));
			Engine.Run(30, Dt);
			Assert.Equal(EnemyAIFSMGeneral.FSMState.Idle, ai.GetCurrentState());
		}
	}
}

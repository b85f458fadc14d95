/*
 * Runs a one-on-one PVP match between the first A-team actor (the player) and the first B-team
 * actor (the enemy). StartGame starts both AIs and a coroutine that flags time-over after 120
 * seconds of play time. IsEnd ends the match on the base condition or on time-over. End freezes
 * both actors, decides the winner and puts the loser into the Defeat state. isStop is shared
 * between the two paths: once StopPlay has run, StartPlay does nothing.
 */
using System.Collections;
using UnityEngine;

public class PVP1vs1GameMode : PVPGameMode
{
	private GameClient game;

	public static float TimeLimit;

	private bool isTimeOver;

	private bool isStop;


	public PVP1vs1GameMode(GameClient game)
	{
		this.game = game;
		MyInfo = GameClient.GetMyWeaponSet();
		// The player's side is his own snapshot, as a friend is in 3vs3.
		FriendInfo1 = MyInfo;
	}

	public override FenretoRanking.ExtraInfo.WeaponSet[] GetEnemys_InfoSet()
	{
		return new FenretoRanking.ExtraInfo.WeaponSet[1] { EnemyInfo1 };
	}

	public override void StartGame()
	{
		base.StartGame();
		StartPlay();
	}

	public override bool IsEnd()
	{
		if (base.IsEnd())
		{
			End();
			return true;
		}
		if (isTimeOver)
		{
			End();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Passing giveUP skips the result check, so the player always takes the defeat.
	/// </summary>
	public override void End(bool giveUP = false)
	{
		StopPlay();
		bool flag = false;
		if (!giveUP)
		{
			flag = PlayResultSucces();
		}
		PlayerActor player = GetPlayer();
		PVPEnemyActor enemy = GetEnemy();
		// Both actors are frozen before this point, even when one of them cannot be found and no
		// defeat state is set.
		if (player == null || enemy == null)
		{
			return;
		}
		if (flag)
		{
			enemy.PVPFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Defeat);
            InGamePause.Instance.OnShutDown(null);
        }
		else
		{
			player.playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Defeat);
            InGamePause.Instance.OnShutDown(enemy.PVPFSM);
        }
	}

	/// <summary>
	/// If the base check fails, the actor with the larger HP fraction wins, and a tie goes to the
	/// player. For example, 300 of 1000 HP against 150 of 500 is 0.3 against 0.3, so the player
	/// wins.
	/// </summary>
	public override bool PlayResultSucces()
	{
		if (base.PlayResultSucces())
		{
			return true;
		}
		if (ATeamActors.Count > 0 && BTeamActors.Count > 0)
		{
			PlayerActor playerActor = ATeamActors[0];
			PlayerActor playerActor2 = BTeamActors[0];
			if (playerActor != null && playerActor2 != null && (float)playerActor.HP / (float)playerActor.OriginHP >= (float)playerActor2.HP / (float)playerActor2.OriginHP)
			{
				return true;
			}
		}
		return false;
	}

	public void StartPlay()
	{
		if (isStop)
		{
			return;
		}
		if (ATeamActors.Count > 0)
		{
			PlayerActor playerActor = ATeamActors[0];
			if (playerActor != null)
			{
				playerActor.IsStop = false;
				playerActor.playerFSM.StartAI();
			}
		}
		if (BTeamActors.Count > 0)
		{
			// The B-team entry is cast to PVPEnemyActor so that its PVP state machine can be
			// started.
			PVPEnemyActor pVPEnemyActor = (PVPEnemyActor)(object)BTeamActors[0];
			if (pVPEnemyActor != null)
			{
				pVPEnemyActor.PVPFSM.StartAI();
			}
		}
		game.StartCoroutine(CheckTimeLimit());
	}

	/// <summary>
	/// Checks once per frame. After 120 seconds of InGameData.fGamePlaytime it sets isTimeOver,
	/// which ends the loop and lets IsEnd end the match.
	/// </summary>
	private IEnumerator CheckTimeLimit()
	{
		while (!isTimeOver)
		{
			if (InGameData.fGamePlaytime >= 120f)
			{
				isTimeOver = true;
			}
			yield return null;
		}
	}

	private void StopPlay()
	{
		isStop = true;
		if (ATeamActors.Count > 0)
		{
			PlayerActor playerActor = ATeamActors[0];
			if (playerActor != null)
			{
				playerActor.StopMove();
				playerActor.MineProperty.movement.PreventMoving = true;
			}
		}
		if (BTeamActors.Count > 0)
		{
			PlayerActor playerActor2 = BTeamActors[0];
			if (playerActor2 != null)
			{
				playerActor2.StopMove();
				playerActor2.MineProperty.movement.PreventMoving = true;
			}
		}
	}

	private PlayerActor GetPlayer()
	{
		// Uses the first object tagged "Player"; GetEnemy below does the same with "Monster".
		GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
		if (gameObject == null)
		{
			return null;
		}
		PlayerActor component = gameObject.GetComponent<PlayerActor>();
		if (component == null)
		{
			return null;
		}
		return component;
	}

	private PVPEnemyActor GetEnemy()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Monster");
		if (gameObject == null)
		{
			return null;
		}
		PVPEnemyActor component = gameObject.GetComponent<PVPEnemyActor>();
		if (component == null)
		{
			return null;
		}
		return component;
	}
}

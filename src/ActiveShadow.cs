/*
 * PlayMaker action that shows or hides the player's shadow plane from ActiveCheck and, unless
 * OnlyPlayer is set, passes the same flag to the enemy manager's shadows; an unset ActiveCheck
 * skips everything.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven")]
public class ActiveShadow : FsmStateAction
{
	public FsmBool ActiveCheck;

	public FsmBool OnlyPlayer;

	private PlayerActor player;

	public ActiveShadow()
	{
	}

	public override void OnEnter()
	{
		if (this.ActiveCheck.IsNone)
		{
			base.Finish();
			return;
		}
		this.DoSearchforPlayer();
		if (this.OnlyPlayer.Value)
		{
			this.player.ShadowPlane.SetActive(this.ActiveCheck.Value);
			base.Finish();
			return;
		}
		this.player.ShadowPlane.SetActive(this.ActiveCheck.Value);
		EnemyManager.Instance.ActiveShadowEnemyActor(this.ActiveCheck.Value);
		base.Finish();
	}

	private void DoSearchforPlayer()
	{
		this.player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerActor>();
	}
}

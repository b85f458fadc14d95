using UnityEngine;

/// <summary>
/// The speeds and the turning and band state of the free movement that the player's passives and
/// state machine read and change.
/// </summary>
public partial class MovementFree : MovementBase
{
	/// <summary>
	/// The walking speed (the same value as walkingSpeed): a speed buff adds to it and takes its
	/// share back when it ends.
	/// </summary>
	public float speedWalk
	{
		get { return walkingSpeed; }
		set { walkingSpeed = value; }
	}

	// 달리기 속도: changed by the same speed buffs as the walk.
	[HideInInspector]
	public float speedRun = 0;

	// 회전 금지: while true the character keeps its facing unless the turn is small.
	[HideInInspector]
	public bool PreventTurning = false;

	// The kind of move in play (a side step fires the step effect).
	[HideInInspector]
	public CharacterMovement.eMoveBand band = CharacterMovement.eMoveBand.None;
}

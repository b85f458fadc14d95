using System.Collections;

/// <summary>
/// The friend's own bodies of the states it runs differently from the player: ChangeState starts
/// "State" + state by name, and these are found before the player's.
/// </summary>
public partial class FriendAIFSMGeneral : PlayerStateFSMGeneral
{
	IEnumerator StateAttackIdle()	{ return AttackIdleProc(); }
	IEnumerator StateAttacking()	{ return AttackingProc(); }
	IEnumerator StateAutoMove()		{ return AutoMoveProc(); }
	IEnumerator StateSummon()		{ return SummonProc(); }
}

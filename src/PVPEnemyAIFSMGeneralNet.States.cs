using System.Collections;

/// <summary>
/// The PvP rival's own bodies of its attack states: ChangeState starts "State" + state by name,
/// and these are found before the player's.
/// </summary>
public partial class PVPEnemyAIFSMGeneralNet : PVPEnemyAIFSMGeneral
{
	IEnumerator StateAttackIdle()	{ return AttackIdleProc(); }
	IEnumerator StateAttacking()	{ return AttackingProc(); }
}

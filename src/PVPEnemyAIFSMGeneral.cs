using UnityEngine;

/// <summary>
/// The player state machine driving a PvP opponent (PVPEnemyActor.PVPFSM). The networked
/// opponent (PVPEnemyAIFSMGeneralNet) overrides the move/combo/skill callbacks.
/// </summary>
public class PVPEnemyAIFSMGeneral : PlayerStateFSMGeneral
{
}

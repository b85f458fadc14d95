using UnityEngine;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
}

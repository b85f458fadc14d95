using UnityEngine;
using Enemy;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
}

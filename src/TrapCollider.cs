/// <summary>
/// Holds the damage and skill data that a player's body collider reads when touching a trap.
/// </summary>
public class TrapCollider : ColliderBase
{
    public int							damage;
    public EnemySkillInfoSData	skillInfo;

    protected override void OnColliderEnter(ColliderBase other)
    {
    }

    protected override void OnColliderExit(ColliderBase other)
    {
    }
}

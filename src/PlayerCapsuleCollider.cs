/// <summary>
/// Collider type whose enter and exit overrides are both empty.
/// </summary>
public class PlayerCapsuleCollider : ColliderBase
{
	protected override void OnColliderEnter (ColliderBase other)
    {
    }

	protected override void OnColliderExit (ColliderBase other)
    {
    }
}

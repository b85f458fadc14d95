/// <summary>
/// Forwards a player's entering and leaving to the UserTrigger on the same object, which is found
/// in Start. The entered flag pairs exits with enters, so OnExit fires only after an OnEnter; other
/// collider types are ignored.
/// </summary>
public class QuestPlayerCollider : ColliderBase
{
    private UserTrigger TriggerOwner;
    private bool entered;

    private void Start()
    {
        TriggerOwner = GetComponent<UserTrigger>();
    }

    protected override void OnColliderEnter(ColliderBase other)
    {
        if (other.TypeID == COLLIDERTYPE.COLL_PLAYER)
        {
            entered = true;
            TriggerOwner.OnEnter();
        }
    }

    protected override void OnColliderExit(ColliderBase other)
    {
        if (other.TypeID == COLLIDERTYPE.COLL_PLAYER)
        {
            if (entered)
            {
                TriggerOwner.OnExit();
                entered = false;
            }
        }
    }
}

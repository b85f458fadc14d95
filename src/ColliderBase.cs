/*
 * Base for game colliders that routes Unity trigger events to typed handlers. Objects tagged
 * Ground are passed on as a raw Collider. Any other object is passed on only when it carries a
 * ColliderBase whose TypeID differs from this one.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ColliderBase : MonoBehaviour
{
    public COLLADDITION TypeAddition;
    public COLLIDERTYPE TypeID;

    public Transform Model = null;

    public Dictionary<string, List<GameObject>> Targets = new Dictionary<string, List<GameObject>>();

    [HideInInspector]
    public float fStayTime = 0.0f;

    // Collider 끼리 충돌발생했을시
    protected abstract void OnColliderEnter(ColliderBase other);

    // Collider 끼리 충돌끝났을시
    protected abstract void OnColliderExit(ColliderBase other);

    /// <summary>
    /// Ground contacts arrive through these overloads, which do nothing unless a subclass overrides
    /// them.
    /// </summary>
    protected virtual void OnColliderEnter(Collider other) { }
    protected virtual void OnColliderExit(Collider other) { }


    void OnTriggerEnter(Collider other)
    {
        ColliderBase col = other.GetComponent<ColliderBase>();
		if(other.tag == "Ground")
			OnColliderEnter(other);
		else
		{
	        // Objects without a ColliderBase are ignored, and so are contacts between two
	        // colliders of the same TypeID.
	        if (null == col || col.TypeID == this.TypeID) return;
	        OnColliderEnter(col);
		}
    }
    void OnTriggerExit(Collider other)
    {
        ColliderBase col = other.GetComponent<ColliderBase>();

		if(other.tag == "Ground")
			OnColliderExit(other);
		else
		{
        	if (null == col || col.TypeID == this.TypeID) return;
        	OnColliderExit(col);
		}
	}
}

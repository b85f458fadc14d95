using UnityEngine;

public class UIGameObjectController : MonoBehaviour {
    public GameObject target;
    public bool inverse;
    bool mUsingDelegates = false;

    public UIGameObjectController() { }

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Copies the activation state onto target, or its opposite when inverse is set. A null target is ignored.
	/// </summary>
	void OnActivateDelegate(bool isActive) {
        if (inverse) isActive = !isActive;
        if (isActive)
        {
            if (target != null)
            {
                target.SetActive(isActive);
            }
        }
        else if (!isActive)
        {
            if (target != null)
            {
                target.SetActive(isActive);
            }
        }

	}

    /// <summary>
    /// mUsingDelegates is only ever false here, so every OnActivate reaches the target.
    /// </summary>
    void OnActivate(bool isActive) { if (!mUsingDelegates) OnActivateDelegate(isActive); }
}

/*
 * Tracks in isEnter whether the trigger is currently entered: OnEnter sets it, while OnExit and
 * Start clear it.
 */
using UnityEngine;

public class DestroyObjTrigger : UserTrigger 
{
    public bool isEnter = false;

    void Start () 
    {
        isEnter = false;
    }
	
    public override void OnEnter() 
    {
        isEnter = true;
    }

    public override void OnStay()
    {
       
    }

    public override void OnExit()
    {
        isEnter = false;
    }
}

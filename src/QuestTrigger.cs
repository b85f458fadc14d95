/*
 * On the first entry only, it looks up the in-game UI and the camera's UICamera, then sends the
 * FM_QuestStart event to the PlayMaker FSM on this object.
 */
using UnityEngine;

public class QuestTrigger : UserTrigger {	
	public int EventNumber;

    private GameObject uiIngame;
    private GameObject QuestTr;
    private UICamera cam;

    // FM_QuestStart
    private PlayMakerFSM fsm;
    private bool bOnce = true;

    public override void OnEnter()
    {
        if (bOnce)
        {
            // Cleared before the lookups run, so later entries do nothing.
            bOnce = false;
            _FindeObj();
            fsm = GetComponent<PlayMakerFSM>();
            fsm.SendEvent("FM_QuestStart");
        }    
    }

    public override void OnStay()
    {
    }

    public override void OnExit()
    {
    }

    void _FindeObj()
    {
        uiIngame = GameObject.Find("UI Ingame");

        cam = GameObject.FindGameObjectWithTag(GlobalVar.CAMERA_TAG).GetComponent<UICamera>();
    }

}

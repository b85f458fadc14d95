/*
 * When the trigger is entered, it asks the FSM on the object tagged div_camera to move the camera.
 * It then switches the scene's camera FSMs so that only the one named like this object is turned
 * on; other FSMs whose active state mentions check or TRUE are forced to false. isEnter shows
 * whether the trigger is currently entered.
 */
using UnityEngine;

public class CameraTrigger : UserTrigger
{
    public bool isEnter;

    public Color ArrowColor = new Color(1f, 1f, 1f, 0.7f);
    public float ArrowSize = 5f;

    void Start()
    {
        isEnter = false;
    }

    void Update()
    {

    }

    public override void OnEnter()
    {
        //무인 div시점 카메라
        GameObject div = GameObject.FindGameObjectWithTag("div_camera");
        if (null != div)
        {
            PlayMakerFSM fsm = div.GetComponent<PlayMakerFSM>();
            if (null != fsm)
            {
                fsm.SendEvent("camera_move");
            }
        }

        // camera active check 
        PlayMakerFSM[] playMakerFSMs = (PlayMakerFSM[])GameObject.FindSceneObjectsOfType(typeof(PlayMakerFSM));
        for (int i = 0; i < playMakerFSMs.Length; ++i)
        {
            // Matching is by GameObject name, so any FSM on another object with this same name is
            // treated as this trigger's own.
            if (this.name != playMakerFSMs[i].name)
            {
                if (playMakerFSMs[i].ActiveStateName.Contains("check") || playMakerFSMs[i].ActiveStateName.Contains("TRUE"))
                {
                    playMakerFSMs[i].ChangeState("false");
                }
            }
            else if ("null" != playMakerFSMs[i].ActiveStateName)
            {
                playMakerFSMs[i].SendEvent("On");
                var states = playMakerFSMs[i].FsmStates;

                // The first action of the first state must be a CheckCameraTrigger; for any other
                // action type this cast throws InvalidCastException.
                if ("null" == states[0].Name)
                {
                    var actions = states[0].Actions;
                    CheckCameraTrigger camTrigger = (CheckCameraTrigger)actions[0];
                    camTrigger.DoOneTime();
                }
            }
        }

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

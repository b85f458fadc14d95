/*
 * Routes game messages to sound playback held in a PlayMaker FSM on the same object. Awake
 * publishes the static Instance and caches the FSM. Trigger messages send "Play" when a state's
 * first action is a matching PlayTriggerSound. Event messages record isEvent and either drive the
 * active "Event" state's PlayEventSound or send "HP_NonEvent".
 */
using UnityEngine;
using System.Collections;

public partial class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	PlayMakerFSM fsm;

    [HideInInspector]
    public bool isEvent = false;

	public enum eSoundEvent
	{
		ESE_HP,
		ESE_COUNT,
	}

	void Awake()
	{
		Instance = this;
		fsm = GetComponent<PlayMakerFSM>();
	}

	/// <summary>
	/// Checks every state, and each state must have at least one action. The type test is exact, so
	/// subclasses of PlayTriggerSound are skipped. Every state that matches _go's name sends "Play"
	/// again.
	/// </summary>
	public void OnTriggerMsg(GameObject _go)
	{
		foreach(HutongGames.PlayMaker.FsmState fsmstate in fsm.FsmStates) 
		{
			if(fsmstate.Actions[0].GetType() == typeof(PlayTriggerSound))
			{
				if( ((PlayTriggerSound)fsmstate.Actions[0]).strFilter == "ActionEffect")
				{
					if(((PlayTriggerSound)fsmstate.Actions[0]).trigger.name == _go.name)
					{
						fsm.SendEvent("Play");
					}
				}
			}
		}
	}

    /// <summary>
    /// isEvent is updated whether or not the FSM is in "Event". The cast expects the "Event"
    /// state's first action to be a PlayEventSound.
    /// </summary>
    public void OnEventMsg(bool _bActive)
    {
        isEvent = _bActive;

        if( fsm.ActiveStateName == "Event" )
        {
            foreach(HutongGames.PlayMaker.FsmState fsmstate in fsm.FsmStates) 
            {
                if(fsmstate.Name == fsm.ActiveStateName)
                {

                    if(_bActive == true)
                    {
                        ((PlayEventSound)fsmstate.Actions[0]).OnActive();
                    }
                    else
                    {
                        ((PlayEventSound)fsmstate.Actions[0]).OnResetPitch();
                    }
                }
            }

        }
        else
        {
            fsm.SendEvent("HP_NonEvent");
        }
    }

	IEnumerator CoFadeSoundPlay(AudioClip _prevSound, AudioClip _sound)
	{
		yield break;
	}
}

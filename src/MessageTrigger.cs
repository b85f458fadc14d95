/*
 * Forwards trigger entry and exit to a target object as named messages carrying valueInt. With no
 * target, nothing is sent, and a target without a matching method raises no error.
 */
using UnityEngine;

public class MessageTrigger : UserTrigger {	
	public GameObject target;
	public int valueInt;
	public string onEnterMessage = "EnterTriggerStart";
	public string onExitMessage = "ExitTriggerStart";
	public Color ArrowColor = new Color(1, 1, 1, 0.7f);
    public float ArrowSize = 5f;
	public MessageTrigger() {}

	public override void OnEnter() {
        if (target != null)
        {
            target.SendMessage(onEnterMessage,
                               valueInt,
                               SendMessageOptions.DontRequireReceiver);

        }
	}

	/// <summary>
	/// Staying inside the trigger sends no message.
	/// </summary>
	public override void OnStay() {}

	public override void OnExit() {
        if (target != null)
        {
            target.SendMessage(onExitMessage, valueInt, SendMessageOptions.DontRequireReceiver);
        }
            
	}
}

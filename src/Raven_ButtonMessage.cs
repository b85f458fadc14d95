using UnityEngine;

/// <summary>
/// A button that, when clicked, sends functionName to target, with a MessageArg naming the
/// button's object. A target without that method is skipped.
/// </summary>
public class Raven_ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (target == null || string.IsNullOrEmpty(functionName))
			return;

		MessageArg arg = new MessageArg();
		arg.gameObject = gameObject;
		target.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
	}
}

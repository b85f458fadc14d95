using UnityEngine;

/// <summary>
/// A button that, when clicked, sends functionName to target, with a MessageArg naming the
/// button's object. A target without that method is skipped. OnCallBack is the click made by code
/// (the smithy opens a page by its tab's).
/// </summary>
public class Raven_ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnCallBack()
	{
		OnClick();
	}

	void OnClick()
	{
		if (target == null || string.IsNullOrEmpty(functionName))
			return;

		MessageArg arg = new MessageArg();
		arg.gameObject = gameObject;
		target.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
	}
}

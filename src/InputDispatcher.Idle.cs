using UnityEngine;

/// <summary>
/// The release of a touch, kept for the player's idle state: a release advances the player's own
/// chain skill once (the idle state reads the flag and clears it).
/// </summary>
public partial class InputDispatcher : MonoBehaviour
{
	private bool touchUpInStateIdle;
	private bool touchUpHooked;

	public bool TouchUpInStateIdle
	{
		get { HookTouchUp(); return touchUpInStateIdle; }
		set { HookTouchUp(); touchUpInStateIdle = value; }
	}

	/// <summary>
	/// Starts listening to releases on first use.
	/// </summary>
	void HookTouchUp()
	{
		if (touchUpHooked)
			return;

		InputSensor.TouchUp += OnTouchUpInStateIdle;
		touchUpHooked = true;
	}

	void OnTouchUpInStateIdle(Vector2 position, int fingerId = -1)
	{
		touchUpInStateIdle = true;
	}
}

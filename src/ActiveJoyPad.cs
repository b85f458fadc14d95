/*
 * PlayMaker action that, on entering its state, finds the tutorial input sensor and the
 * ActionController box collider by scene path, enables or disables both together from ActiveCheck,
 * then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class ActiveJoyPad : FsmStateAction
{
	public FsmBool ActiveCheck;

	private InputSensor sensor;

	private BoxCollider joypadCol;

	public ActiveJoyPad()
	{
	}

	public override void OnEnter()
	{
		this._FindInPutSensor();
		this.JoyPadControll(this.ActiveCheck.Value);
		base.Finish();
	}

	private void _FindInPutSensor()
	{
		this.sensor = GameObject.Find("UI Root (2D)/Tutorial/SCPlayerController/InputSensor").GetComponent<InputSensor>();
		this.joypadCol = GameObject.Find("ActionController").GetComponent<BoxCollider>();
	}

	private void JoyPadControll(bool _bActive)
	{
		this.sensor.enabled = _bActive;
		this.joypadCol.enabled = _bActive;
	}
}

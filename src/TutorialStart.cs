/*
 * PlayMaker action that marks the tutorial as playing and narrows the UI camera's event mask to
 * the InGameUI, Map and MapEffect layers, replacing whatever it held, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class TutorialStart : FsmStateAction
{
	public TutorialStart()
	{
	}

	public override void OnEnter()
	{
		GlobalVar.isTutorialPlaying = true;
		UICamera component = GameObject.Find("UI Root (2D)").GetComponent<UICamera>();
		component.eventReceiverMask = 0;
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("InGameUI") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("Map") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("MapEffect") & 31);
		base.Finish();
	}
}

/*
 * PlayMaker action that marks the tutorial as over, rebuilds the UI camera's event mask for the
 * Tutorial, InGameUI, Monster, Player, Map and MapEffect layers, hides the tutorial skip UI and
 * finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class TutorialEnd : FsmStateAction
{
	public TutorialEnd()
	{
	}

	public override void OnEnter()
	{
		GlobalVar.isTutorialPlaying = false;
		UICamera component = GameObject.Find("UI Root (2D)").GetComponent<UICamera>();
		component.eventReceiverMask = 0;
		// The & 31 keeps the shift within an int; NameToLayer returns -1 for an unknown name,
		// which maps to layer 31.
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("Tutorial") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("InGameUI") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("Monster") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("Player") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("Map") & 31);
		component.eventReceiverMask |= 1 << (LayerMask.NameToLayer("MapEffect") & 31);
		UIManager.Instance.TutorialSkip.Show(false);
		base.Finish();
	}
}

using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven")]
public class AliianceGameobjecthidewithTag : FsmStateAction
{
	public bool bShow;

	public AliianceGameobjecthidewithTag()
	{
	}

	public override void OnEnter()
	{
		// FindGameObjectsWithTag returns only active objects, so objects hidden here are not found
		// later.
		GameObject[] array = GameObject.FindGameObjectsWithTag("Alliance");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(this.bShow);
		}
		base.Finish();
	}
}

using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven")]
public class AliianceGameobjecthidewithTag : FsmStateAction
{
	public bool bShow;

	private static readonly List<GameObject> hiddenObjects = new List<GameObject>();

	public AliianceGameobjecthidewithTag()
	{
	}

	public override void OnEnter()
	{
		// FindGameObjectsWithTag returns only active objects, so objects hidden here are kept
		// in a list to be shown later.
		GameObject[] array = GameObject.FindGameObjectsWithTag("Alliance");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			if (!this.bShow)
			{
				hiddenObjects.Add(gameObject);
			}
			gameObject.SetActive(this.bShow);
		}
		if (this.bShow)
		{
			foreach (GameObject hidden in hiddenObjects)
			{
				if (hidden != null)
				{
					hidden.SetActive(true);
				}
			}
			hiddenObjects.Clear();
		}
		base.Finish();
	}
}

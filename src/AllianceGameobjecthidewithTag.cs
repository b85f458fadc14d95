using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven")]
public class AllianceGameobjecthidewithTag : FsmStateAction
{
	public bool bShow;

	private static readonly List<GameObject> hiddenObjects = new List<GameObject>();

	public AllianceGameobjecthidewithTag()
	{
	}

	public override void OnEnter()
	{
		// FindGameObjectsWithTag returns only active objects, so objects hidden here are kept
		// in a list to be shown again later.
		GameObject[] array = GameObject.FindGameObjectsWithTag("Alliance");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(this.bShow);
			if (!this.bShow)
			{
				hiddenObjects.Add(gameObject);
			}
		}
		if (this.bShow)
		{
			for (int j = 0; j < hiddenObjects.Count; j++)
			{
				if (hiddenObjects[j] != null)
				{
					hiddenObjects[j].SetActive(true);
				}
			}
			hiddenObjects.Clear();
		}
		base.Finish();
	}
}

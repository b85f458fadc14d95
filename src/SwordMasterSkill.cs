using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sword master's state machine, which fights beside its clones.
/// </summary>
public class SwordMasterSkill : PlayerStateFSMGeneral
{
	// The clones now on the field.
	protected List<GameObject> soroSoroList = new List<GameObject>();

	/// <summary>
	/// Removes every clone.
	/// </summary>
	public void Clear_SoroSoro()
	{
		foreach (GameObject soroSoro in soroSoroList)
		{
			if (null != soroSoro)
				Destroy(soroSoro);
		}

		soroSoroList.Clear();
	}
}

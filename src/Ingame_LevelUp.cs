/*
 * Deactivates its own GameObject when Finished_Effect is called.
 */
using UnityEngine;

public class Ingame_LevelUp : MonoBehaviour {

	public void Finished_Effect()
	{
		gameObject.SetActive (false);
	}

}

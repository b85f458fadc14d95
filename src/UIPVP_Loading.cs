using System.Collections;
using UnityEngine;

/// <summary>
/// The PvP loading screen. Complete is called once the level is loaded; the title is shown for
/// a moment, then IsStart turns true and the match begins.
/// </summary>
public class UIPVP_Loading : MonoBehaviour
{
	public float titleTime = 2.0f;
	public bool IsStart;

	public void Complete()
	{
		StartCoroutine(CoStartTitle());
	}

	private IEnumerator CoStartTitle()
	{
		yield return new WaitForSeconds(titleTime);
		IsStart = true;
	}
}

using UnityEngine;

/// <summary>
/// The store box (gacha) result scene; OK closes it.
/// </summary>
public class GoldBoxScene : MonoBehaviour
{
	public void OnClikedOk()
	{
		gameObject.SetActive(false);
	}
}

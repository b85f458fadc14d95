using UnityEngine;

/// <summary>
/// The in-game crystal shop list under the pause menu ("PopupLayer/@SubMenu/@IngameShop").
/// </summary>
public class IngameShop : MonoBehaviour
{
	public void Close()
	{
		gameObject.SetActive(false);
	}
}

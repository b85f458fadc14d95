using UnityEngine;

/// <summary>
/// The guild war battle HUD. It hands out a new HP bar for each fighter, copied from the friend
/// or enemy template.
/// </summary>
public class UIGuildWar_InGame : MonoBehaviour
{
	public GameObject friendHPTemplate;
	public GameObject enemyHPTemplate;

	public GameObject Get_NewFriendHP()
	{
		return Instantiate(friendHPTemplate) as GameObject;
	}

	public GameObject Get_NewEnemyHP()
	{
		return Instantiate(enemyHPTemplate) as GameObject;
	}
}

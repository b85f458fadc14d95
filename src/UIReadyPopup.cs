using UnityEngine;

/// <summary>
/// The ready popup before a story, arcade or PVP battle (window UIManager.GameReady): the buff
/// shop, the worn-gear panel and the battle start guard.
/// </summary>
public class UIReadyPopup : MonoBehaviour
{
	public EnchantBuffPopup enchantBuffPopup;
	public CurrentEquipmentSlot currentEquipmentSlot;

	/// <summary>
	/// Set while a battle start request is out, so the start button works once; cleared when the
	/// server answers.
	/// </summary>
	public bool GameStartClicked = false;

	/// <summary>
	/// The index of the friend invite joined from the invite list, -1 for none.
	/// </summary>
	public int joinedInviteIndex = -1;

	/// <summary>
	/// The start: enters the adventure stage picked on the map.
	/// </summary>
	public void OnClickGameStart()
	{
		if (GameStartClicked)
			return;
		GameStartClicked = true;
		GameClient.Instance.GoAdventure();
	}

	/// <summary>
	/// Joining a friend's PVP invite makes the next battle a friendly PVP.
	/// </summary>
	public void OnJoinPVPFriendInvite(int index)
	{
		joinedInviteIndex = index;
		GlobalVar.GameMode = EGameMode.E_GM_PVP_Friendly;
	}
}

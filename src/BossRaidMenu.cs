using UnityEngine;

/// <summary>
/// The boss raid's menu on the ranking window (Menu), shown when the window is opened for the
/// boss raid; its Select_boss (the button the raid tutorial points at, OutGameEventTutorial.cs:1080)
/// opens the raid list.
/// </summary>
public class BossRaidMenu : MonoBehaviour
{
	void Awake()
	{
		transform.FindChild("Menu").gameObject.SetActive(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID);
	}

	void OnClickSelectBoss()
	{
		GameClient.Instance.PushStage(UIStats.e_BOSSRAIDLIST);
	}
}

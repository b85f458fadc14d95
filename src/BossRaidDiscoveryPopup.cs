/*
 * Shows a boss-raid discovery popup under the scene's BasePanel object and reveals only the boss
 * icon whose key matches the Model_Name of the raid boss data for the given code. Show must run
 * before the other methods, because it fills the cached widget references and imageList. Both
 * buttons restore GameClient's current stage when the discovery stage is active. The raid button
 * then waits for the boss-raid list request and, on a non-null reply, switches to raid mode and
 * closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRaidDiscoveryPopup : MonoBehaviour
{
	UISprite redDragon;
	UISprite yellowDragon;
	UISprite blueDragon;
	UISprite redGiantWorm;
	UISprite yellowGiantWorm;
	UISprite blueGiantWorm;
	
	UILabel raidText;
	UILabel okText;
	
	/// <summary>
	/// Without a BasePanel object nothing is set up and the popup keeps its current state. Each
	/// widget lookup runs only while its field is still null, so repeated calls reuse the
	/// components found earlier.
	/// </summary>
	public void Show(int bossCode)
    {
		GameObject basePanelObj = GameObject.Find("BasePanel");

		if(basePanelObj == null)
			return;

		Util.UtilUI.InitializeTransform(basePanelObj, gameObject);

        if (redDragon == null)
            redDragon = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_FirstDragon_Red");

		if (yellowDragon == null)
			yellowDragon = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_FirstDragon_Yellow");
		
		if (blueDragon == null)
			blueDragon = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_FirstDragon_Blue");
        
		if (redGiantWorm == null)
			redGiantWorm = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_GiantWorm_Red");

		if (yellowGiantWorm == null)
			yellowGiantWorm = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_GiantWorm_Yellow");
		
		if (blueGiantWorm == null)
			blueGiantWorm = Util.UtilUI.FindComponent<UISprite>(gameObject, "BossIcon_Boss_GiantWorm_Blue");

		if (raidText == null)
			raidText = Util.UtilUI.FindComponent<UILabel>(gameObject, "Text_Eng");
		
		if (okText == null)
			okText = Util.UtilUI.FindComponent<UILabel>(gameObject, "RaidButton_Label");
        
		// Clearing first lets Show run again, since Dictionary.Add throws on a key that already
		// exists. Keys are compared with RaidBossData.Model_Name, so "Boss_RdDragon" selects the
		// red dragon sprite.
		imageList.Clear();
		imageList.Add("Boss_YdDragon", yellowDragon);
		imageList.Add("Boss_BdDragon", blueDragon);
		imageList.Add("Boss_RdDragon", redDragon);
		imageList.Add("Boss_YgGiantWorm", yellowGiantWorm);
		imageList.Add("Boss_BgGiantWorm", blueGiantWorm);
		imageList.Add("Boss_RgGiantWorm", redGiantWorm);

		raidText.text = StringTable.Get("Raid_Text_Eng");
		okText.text = StringTable.Get("Raid_ButtonLabel");
        
		RaidBossData GetRaidBossData = DataManager.Instance.GetRaidBossInfo(bossCode);
		// With no data for bossCode, the icons keep whatever active state they already had.
		if (GetRaidBossData != null)
		{
			ShowImage(GetRaidBossData.Model_Name);
		}
	}
	
	public void Hide()
    {
		UIManager.Instance.BossRaidDiscovery.Show(false);
	}
	
	/// <summary>
	/// Every icon whose key differs from name is deactivated, so an unknown name hides all six.
	/// </summary>
	void ShowImage(string name)
	{
		foreach (KeyValuePair<string, UISprite> t in imageList)
		{
			if (t.Key == name)
				t.Value.gameObject.SetActive(true);
			else
				t.Value.gameObject.SetActive(false);
		}
	}

	// 준비완료
	public void OnOK()
	{
		// The stage changes only if discovery is still current: it becomes the value from
		// UIStage.Peek(), or e_MAIN when UIStage is empty.
		if (GameClient.Instance.CurrentStage == UIStats.e_BOSSRAID_DISCOVERY)
		{
			UIBackButton.Instance.isBackState = false;

			if (GameClient.Instance.UIStage.Count > 0)
				GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
			else
				GameClient.Instance.CurrentStage = UIStats.e_MAIN;
		}

		Hide();
	}

	// 레이드로 이동
	void OnRaid()
	{
		if (GameClient.Instance.CurrentStage == UIStats.e_BOSSRAID_DISCOVERY)
		{
			UIBackButton.Instance.isBackState = false;
			
			if (GameClient.Instance.UIStage.Count > 0)
				GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
			else
				GameClient.Instance.CurrentStage = UIStats.e_MAIN;
		}

		// Stage and back state are reset before the request, so a null reply leaves them changed
		// while the popup stays open.
		HttpGameServer.RequestBossRaidList((res) =>
		{
			if (res == null)
				return;

			// 보스레이드로 이동
			GoToBossRaid();
			
			// 팝업창 닫기
			Hide();
		});
	}
	
    void GoToBossRaid()
    {
        // 보스레이드 모드 변경
        GlobalVar.GameMode = EGameMode.E_GM_BOSSRAID;

		GameClient.Instance.UIStage.Clear();
		GameClient.Instance.PushStage(UIStats.e_RANKING);
		
        UITopBar.Instance.IsBackButton(true);
    }
    
    private static System.Action m_action;
    
    /// <summary>
    /// Maps model names to icon sprites; it is rebuilt on every Show and read by ShowImage.
    /// </summary>
    private Dictionary<string, UISprite> imageList = new Dictionary<string, UISprite>();
}

/*
 * Shows a revive popup that prices a continue in crystals and lets a coroutine wait for the
 * player's choice. Show disables the listed outside buttons, computes the cost, fills the labels
 * and then yields each frame while result is Invaild. OnCancel, OnOK or a server callback set
 * result, which ends the wait. The cost lives in usedCrystalCount between calls: daily adventure
 * mode recomputes it on every Show, while other modes read it from the reward table once and
 * double it after each paid continue.
 */
using System.Collections;

using UnityEngine;

public class RevivabilityPopup : MonoBehaviour
{
    /// <summary>
    /// Invaild marks a pending choice; Show sets it and waits until any other value arrives.
    /// </summary>
    public enum Result
	{
		OK,
		Cancel,
		Shop,
		Invaild,
	}

	public UILabel neededCrystal;			// 필요 크리스탈			: MSG_SYSTEM_23
	public UILabel neededCrystalCount;
	public UILabel possessedCystal;			// 보유 크리스탈			: MSG_SYSTEM_22
	public UILabel possessedCrystalCount;	// 로그인 유저의 보유 크리스탈 수
	public UILabel ok;
	public UILabel cancel;
	public BoxCollider[] disableButtons;	// 팝업 열려있는 동안 비활성화 시킬 버튼들

	private int revivalCount = 0;

    public Result result { get; private set; }

    #region Show
    public IEnumerator Show()
	{
		SetOtherButtonsEnabled(false);

		// 컨티뉴 필요 크리스탈
        if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
        {
            int index = InGameData.GetIndexDailyTable(InGameData.m_eDailyAdventure, (int)InGameData.m_eDailyAdventureDifficulty);
            // Daily adventure cost doubles with each retry: a RetryCost of 10 with m_iRetryCount 2
            // gives 10 * 2^2 = 40.
            usedCrystalCount = DataManager.Instance.dailyAdventure_LookUp[index].RetryCost * (int)Mathf.Pow(2, DummyDailyAdventure.m_iRetryCount);
        }
        // -1 means no cost is known yet, so outside daily mode the table is read only on the first
        // Show; later calls keep the value, which is doubled after each paid continue.
        if (usedCrystalCount == -1)
        {
            AdventureRewardData data = DataManager.Instance.GetAdventureRewardData(1, InGameData._userSelectChapter, InGameData.currentStage);

            usedCrystalCount = (int)data.RetryAdventureCost;
        }


        neededCrystal.text = StringTable.Get(neededCrystal.text);
		neededCrystalCount.text = usedCrystalCount.ToString();
		possessedCystal.text = StringTable.Get(possessedCystal.text);
		possessedCrystalCount.text = DummyDataManager.Instance.GameUser.m_nCrystal.ToString();

		result = Result.Invaild;
		this.gameObject.SetActive(true);
		
		GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_RESULT_FAIL;

		// Result changes only in handlers, so the coroutine keeps waiting while a server request
		// is in flight, and also after the message box path in OnOK, which returns without setting
		// it.
		while (result == Result.Invaild)
			yield return null;
	}
	#endregion 

	private void SetOtherButtonsEnabled(bool enabled)
	{
		for (int i = 0; i < disableButtons.Length; i++)
		{
			if (null != disableButtons[i])
				disableButtons[i].enabled = enabled;
		}
	}

	private int usedCrystalCount = -1;

	public void OnCancel()
	{
		SetOtherButtonsEnabled(true);

		result = Result.Cancel;

		this.gameObject.SetActive(false);

        if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
        {
            InGamePause.Instance.OnFailDailyAdventure();
        }
	}

    void RequestReviveWeeklyDungeon(HttpGameServer.ProtocolReviveWeeklyDungeon.Res cRes)
	{
        if (cRes == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        result = Result.OK;

        DummyDataManager.Instance.GameUser.m_nCrystal -= usedCrystalCount;

        // Raising the retry count is what doubles the next daily cost computed in Show.
        ++DummyDailyAdventure.m_iRetryCount;
    }

	void OnOK()
	{
		if (DummyDataManager.Instance.GameUser.m_nCrystal < usedCrystalCount)
		{
            if (GameClient.Contents_On_Off_Data.Contents_On_Off_ShopCrystalTab == false)
            {
                MessageBox msg = MessageBox.Show(null, string.Format(StringTable.Get("cc1009"), StringTable.Get("MSG_SYSTEM_22")), true, () =>
                {
                }, MessageBox.PopupDepth.RefPrefab);

                return;
            }

            

			InGamePause.Instance.OnCrystalList();
			result = Result.Shop;

            DummyDailyAdventure.m_iUsedCrystalCount = usedCrystalCount;
		}
		else
		{
			SetOtherButtonsEnabled(true);
			
            if(GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
            {
                HttpGameServer.RequestReviveWeeklyDungeon((int)InGameData.m_eDailyAdventureDifficulty, usedCrystalCount, (res) =>
                {
                if (res == null)
				{
				    result = Result.Cancel;
				    return;
				}

                    RequestReviveWeeklyDungeon(res);
                });
            }
            else
            {
                HttpGameServer.RequestContinueAdventure(InGameData.dungeonUniqueKey, usedCrystalCount, (res) =>
                {
                if (res == null)
				{
					this.gameObject.SetActive(false);
					result = Result.Cancel;
					return;
				}

				result = Result.OK;

				++revivalCount;
				DummyDataManager.Instance.GameUser.m_nCrystal -= usedCrystalCount;
				// Doubling here makes the next continue in this popup cost twice as much, e.g. 5,
				// then 10, then 20.
				usedCrystalCount *= 2;
                }
                );

            }
            
            
		}

		this.gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The lobby's top bar (window UIManager.Top): back button, currency labels, stamina, the screen
/// title, the new-mail icon and the fade box the lobby windows dim the screen with.
/// </summary>
public class UITopBar : MonoBehaviour
{
	public static UITopBar Instance = null;

	public GameObject BackButton;
	public TweenAlpha FadeOut;

	public UILabel GoldLabel;
	public UILabel CrystalLabel;
	public UILabel FriendShipLabel;
	public UILabel WpnHeavenStoneLabel;
	public UILabel ArmHeavenStoneLabel;
	public UILabel AccHeavenStoneLabel;
	public UILabel StaminaLabel;
	public UILabel PositionLabel;
	public UILabel CharacterLevelLabel;
	public UILabel NickNameLabel;

	public GameObject PostNewIcon;
	public GameObject FriendShipUI;
	public GameObject OptionUI;
	/// <summary>
	/// The main lobby's part of the bar, hidden on the other screens.
	/// </summary>
	public GameObject MainPanel;
	/// <summary>
	/// The stamina displays; ChangeStaminaUI shows one of them (0 battle tickets, 2 guild war).
	/// </summary>
	public GameObject[] StaminaUI = new GameObject[0];

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void IsBackButton(bool show)
	{
		if (BackButton != null)
		{
			BackButton.SetActive(show);
		}
	}

	public void IsFadeOut(bool fade)
	{
		if (FadeOut == null)
		{
			return;
		}

		FadeOut.gameObject.SetActive(fade);
		FadeOut.Play(fade);
	}

	//********** Labels **********
	public void UpdateGoldLabel(long gold)
	{
		SetText(GoldLabel, gold.ToString("N0"));
	}

	public void UpdateCrystalLabel(long crystal)
	{
		SetText(CrystalLabel, crystal.ToString("N0"));
	}

	public void UpdateFriendShipLabel(long friendShip)
	{
		SetText(FriendShipLabel, friendShip.ToString("N0"));
	}

	public void UpdateWpnHeavenStoneLabel(long count)
	{
		SetText(WpnHeavenStoneLabel, count.ToString("N0"));
	}

	public void UpdateArmHeavenStoneLabel(long count)
	{
		SetText(ArmHeavenStoneLabel, count.ToString("N0"));
	}

	public void UpdateAccHeavenStoneLabel(long count)
	{
		SetText(AccHeavenStoneLabel, count.ToString("N0"));
	}

	public void UpdateStamina()
	{
		SetText(StaminaLabel, string.Format("{0}/{1}", DummyDataManager.Instance.GameUser.BattleNormalLife, GlobalVar.LimitTicket));
	}

	public void setCurrentCharacterStamina()
	{
		UpdateStamina();
	}

	public void UpdateCharacterInfo()
	{
		SetText(CharacterLevelLabel, InGameData.CharItemInfo.Character.Level.ToString());
		SetText(NickNameLabel, DummyDataManager.Instance.DefalutUserInfo.nickName);
	}

	/// <summary>
	/// The title of the screen shown, from the string table under the stage's name.
	/// </summary>
	public void UpdatePositionInfo(UIStats stage)
	{
		SetText(PositionLabel, StringTable.Get(stage.ToString()));
	}

	/// <summary>
	/// Refreshes every value of the bar from the user's data.
	/// </summary>
	public void SetTopPanel()
	{
		CGamer user = DummyDataManager.Instance.GameUser;
		UpdateGoldLabel(user.m_nGold);
		UpdateCrystalLabel(user.m_nCrystal);
		UpdateFriendShipLabel(user.m_nFriendShip);
		UpdateWpnHeavenStoneLabel(user.WpnHeavenStone);
		UpdateArmHeavenStoneLabel(user.ArmHeavenStone);
		UpdateAccHeavenStoneLabel(user.AccHeavenStone);
		UpdateStamina();
		UpdateCharacterInfo();
		CheckPostNewIcon();
	}

	/// <summary>
	/// Back in the main lobby: the main part shows, the screen title goes.
	/// </summary>
	public void MainTopPanel()
	{
		if (MainPanel != null)
		{
			MainPanel.SetActive(true);
		}

		SetText(PositionLabel, string.Empty);
		SetTopPanel();
	}

	public void ChangeStaminaUI(int type)
	{
		for (int i = 0; i < StaminaUI.Length; ++i)
		{
			if (StaminaUI[i] != null)
			{
				StaminaUI[i].SetActive(i == type);
			}
		}
	}

	public void ChangeFriendShipUI(bool show)
	{
		if (FriendShipUI != null)
		{
			FriendShipUI.SetActive(show);
		}
	}

	//********** Mail **********
	public GameObject GetPostNewIcon()
	{
		return PostNewIcon;
	}

	/// <summary>
	/// The new-mail icon shows while any mail counter is above zero.
	/// </summary>
	public void CheckPostNewIcon()
	{
		if (PostNewIcon == null)
		{
			return;
		}

		DummyDataManager data = DummyDataManager.Instance;
		bool isNewPostExist = 0 < data.friendshipPostCnt || 0 < data.ticketPostCnt || 0 < data.giftPostCnt || 0 < data.lotteryPostCnt;
		PostNewIcon.SetActive(isNewPostExist);
	}

	//********** Options **********
	/// <summary>
	/// Opens the option part checked as the options stand; the back key closes it
	/// (UIBackButton, e_OUTOPTIONPOPUP).
	/// </summary>
	public void OpenOptionUI()
	{
		OptionManager option = OptionManager.Instance;
		OptionUI.SetActive(true);
		OptionCheck("Sound/Area_Bgm/Check").value = option._isEnabledBgm;
		OptionCheck("Sound/Area_Eff/Check").value = option._isEnabledEffect;
		OptionCheck("Graphic/Exquisite").value = option.CurrentRes == ResolutionState.Resolution_High;
		OptionCheck("Graphic/Usually").value = option.CurrentRes == ResolutionState.Resolution_Middle;
		OptionCheck("Graphic/Low").value = option.CurrentRes == ResolutionState.Resolution_Low;
		GameClient.Instance.CurrentStage = UIStats.e_OUTOPTIONPOPUP;
	}

	/// <summary>
	/// Closes the option part; the options are saved then.
	/// </summary>
	public void CloseOptionUI()
	{
		if (OptionUI != null)
		{
			OptionUI.SetActive(false);
		}
		InGameSave.SaveOptionData();

		GameClient.Instance.CurrentStage = UIStats.e_MAIN;
	}

	// The option toggles' handlers: each applies its toggle's state.
	public void SetBgmSoundActivate()
	{
		OptionManager.Instance.SetBgmEnable(OptionCheck("Sound/Area_Bgm/Check").value);
	}

	public void SetEffectSoundActivate()
	{
		OptionManager.Instance.SetEffectEnable(OptionCheck("Sound/Area_Eff/Check").value);
	}

	public void SetHighResolution()
	{
		if (OptionCheck("Graphic/Exquisite").value)
		{
			OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_High);
		}
	}

	public void SetMiddleResolution()
	{
		if (OptionCheck("Graphic/Usually").value)
		{
			OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_Middle);
		}
	}

	public void SetLowResolution()
	{
		if (OptionCheck("Graphic/Low").value)
		{
			OptionManager.Instance.SetResolutionState(ResolutionState.Resolution_Low);
		}
	}

	UIToggle OptionCheck(string path)
	{
		return OptionUI.transform.FindChild(path).GetComponent<UIToggle>();
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}

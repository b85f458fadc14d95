/*
 * Drives the character create/select overlay, built on NGUI (Next-Gen UI for Unity) widgets: Awake
 * caches child panels by name, and callers then fill and slide in a description panel, a stats
 * panel and a set of action buttons for one character code. Each panel slides in or out by setting
 * a TweenPosition's from/to points, which are derived from fixed base X positions and a shared
 * 500-unit offset. Two lock flags record whether the description panel and the stats panel are
 * already shown, so repeated show calls do not replay the slide-in. Stats come from the user's
 * inventory for owned characters, and from fixed gauge values or table data otherwise. Button
 * presses are forwarded to the CharacterSelect scene given through SetCharacterSelectScene.
 */
using System;
using UnityEngine;

public class CreateCharacter_UI : MonoBehaviour
{
	private GameObject m_cCharacterJob;
	private GameObject m_cStats_Info;
	private GameObject m_cStats_Have;
	private GameObject m_cStats_Have_Level;
	private GameObject m_cStats_NonHave_Create;
	private GameObject m_cStats_NonHave_Select;
	private GameObject m_cBtn_Create;
	private GameObject m_cBtn_Select;
	private GameObject m_cBtn_Left;
	private GameObject m_cBtn_Right;

	/// <summary>
	/// X positions are the on-screen rest points of each panel; the hidden point is the rest point
	/// moved by m_fMoveDistance toward the nearer screen edge.
	/// </summary>
	private float m_fMaxGuage = 268f;
	private float m_fMoveDistance = 500f;

	private float m_fStartCharDescPos = -500f;
	private float m_fStartBtnPos = -565f;
	private float m_fStartInfoPos = 250f;
	
	/// <summary>
	/// Both the description tween and the stats-panel tween write these two vectors, so every
	/// method sets their X just before handing them to a tween.
	/// </summary>
	private Vector3 m_vStartCharDescPos = new Vector3(-500f, -230f, 0f);
	private Vector3 m_vEndCharDescPos = new Vector3(-500f, -230f, 0f);

	private Vector3 m_vStartBtnPos = new Vector3(-565f, 0f, 0f);
	private Vector3 m_vEndBtnPos = new Vector3(-565f, 0f, 0f);

	/// <summary>
	/// True while the matching panel is shown; show methods skip their slide-in while set, and hide
	/// methods clear it.
	/// </summary>
	private bool m_bLock_Desc;
	private bool m_bLock_Info;

	private CharacterSelectMode m_eCharacterSelectMode;

	private CharacterSelect characterSelectScene;

	/// <summary>
	/// One-shot callback stored by HideCharDesc and run, then cleared, by CompleteTweenPosition.
	/// </summary>
	public Action m_cAction;

	/// <summary>
	/// Every lookup calls .gameObject straight away, so a child missing from the prefab throws
	/// here. The level label is looked up under the child "CharInfo".
	/// </summary>
	public void Awake()
	{
		m_cCharacterJob = transform.FindChild("CharacterJob").gameObject;
		m_cStats_Info = transform.FindChild("Stats_Info").gameObject;
		m_cStats_Have = transform.FindChild("Stats_Have").gameObject;
		m_cStats_NonHave_Create = transform.FindChild("Stats_NonHave_Create").gameObject;
		m_cStats_NonHave_Select = transform.FindChild("Stats_NonHave_Select").gameObject;
		m_cBtn_Create = transform.FindChild("Btn_Create").gameObject;
		m_cBtn_Select = transform.FindChild("Btn_Select").gameObject;
		m_cBtn_Left = transform.FindChild("Btn_Left").gameObject;
		m_cBtn_Right = transform.FindChild("Btn_Right").gameObject;

		m_cStats_Have_Level = transform.FindChild("CharInfo").gameObject;
	}

	public void SetCharacterSelectMode(CharacterSelectMode eMode)
	{
		m_eCharacterSelectMode = eMode;
	}

	/// <summary>
	/// The lock makes a second call while the panel is up return without relabelling, so
	/// HideCharDesc must run before another character's text can be shown. Only the three listed
	/// codes get string-table keys.
	/// </summary>
	public void ShowCharDesc(eCharacterCode code)
	{
		if (m_bLock_Desc)
		{
			return;
		}

		m_bLock_Desc = true;

		m_cCharacterJob.SetActive(true);

		string key = string.Empty;
		string key2 = string.Empty;
		string key3 = string.Empty;
		
		UILabel characterName = m_cCharacterJob.transform.FindChild("UpText1/Text_Name").GetComponent<UILabel>();
		UILabel characterDescription = m_cCharacterJob.transform.FindChild("UpText2/Text_Desc").GetComponent<UILabel>();
		UILabel characterUseInfo = m_cCharacterJob.transform.FindChild("DownText/Text").GetComponent<UILabel>();
		
		switch (code)
		{
			case eCharacterCode.E_LUKE:
				key = "PopupShop_51";
				key2 = "PopupShop_52";
				key3 = "ChaSelect_16";
				break;
			case eCharacterCode.E_NYEL:
				key = "PopupShop_54";
				key2 = "PopupShop_55";
				key3 = "ChaSelect_18";
				break;
			case eCharacterCode.E_BANGO:
				key = "PopupShop_57";
				key2 = "PopupShop_58";
				key3 = "ChaSelect_20";
				break;
		}
		
		characterName.text = LoginStringTable.Get(key);
		characterDescription.text = LoginStringTable.Get(key2);
		characterUseInfo.text = LoginStringTable.Get(key3);

		// Slides the panel from X -1000 to -500 and brings the side arrow buttons in at the same
		// time.
		StartShowCharDesc();
		
		StartMoveBtn();
	}

	/// <summary>
	/// Clears the lock, then slides the description panel from X -500 to -1000 and moves the arrows
	/// out. The action passed in is kept until CompleteTweenPosition runs it; a later call replaces
	/// an action that has not yet run.
	/// </summary>
	public void HideCharDesc(Action action = null)
	{
		m_bLock_Desc = false;

		m_vStartCharDescPos.x = m_fStartCharDescPos;
		m_vEndCharDescPos.x = m_fStartCharDescPos - m_fMoveDistance;

		TweenPosition tween = m_cCharacterJob.GetComponent<TweenPosition>();
		tween.ignoreTimeScale = false;
		tween.from = m_vStartCharDescPos;
		tween.to = m_vEndCharDescPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);

		HideMoveBtn();

		m_cAction = action;
	}

	/// <summary>
	/// Runs the stored action once; clearing it afterwards means a second completion does not run
	/// it again.
	/// </summary>
	public void CompleteTweenPosition()
	{
		if (m_cAction != null)
		{
			m_cAction();
			m_cAction = null;
		}
	}

	/// <summary>
	/// When the stats panel is already shown, only its contents are swapped and it stays in place;
	/// otherwise the lock is set and the panel also slides in from X 750 to 250. Both paths first
	/// hide all three stat variants, so only one is active at a time.
	/// </summary>
	public void ShowCharStatus(eCharacterCode code, bool have = false)
	{
		if (m_bLock_Info)
		{
			HidewCharStatus_UI();

			if (have)
			{
				ShowCharStatus_Have(code);
			}
			else
			{
				ShowCharStatus_NonHave(code);
			}

			return;
		}

		m_bLock_Info = true;

		HidewCharStatus_UI();

		if (have)
		{
			ShowCharStatus_Have(code);
		}
		else
		{
			ShowCharStatus_NonHave(code);	
		}

		StartShowCharStatus();
	}

	/// <summary>
	/// Slides the stats panel back from X 250 to 750 and clears its lock; the active stat variant
	/// stays enabled.
	/// </summary>
	public void HidewCharStatus()
	{
		m_bLock_Info = false;

		m_vStartCharDescPos.x = m_fStartInfoPos;
		m_vEndCharDescPos.x = m_fStartInfoPos + m_fMoveDistance;

		TweenPosition tween = m_cStats_Info.GetComponent<TweenPosition>();
		tween.from = m_vStartCharDescPos;
		tween.to = m_vEndCharDescPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
	}

	/// <summary>
	/// Both buttons are hidden first, so only the one chosen by createWindow ends up visible.
	/// </summary>
	public void ShowCharStatusBtn(eCharacterCode code, 
	                              PossessType type = PossessType.None, 
	                              bool createWindow = true)
	{
		HideharStatusBtn();

		if (createWindow)
		{
			ShowCharStatusBtn_Create(code, type);
		}
		else
		{
			ShowCharStatusBtn_Select(code, type);
		}
	}

	public void HideharStatusBtn()
	{
		m_cBtn_Select.SetActive(false);
		m_cBtn_Create.SetActive(false);
	}
	
	/// <summary>
	/// The character is read from the user's inventory by its code. If it is absent, the panel is
	/// shown but its labels keep whatever text they last had.
	/// </summary>
	private void ShowCharStatus_Have(eCharacterCode code)
	{
		m_cStats_Have.SetActive(true);
		
		UILabel characterHP = m_cStats_Have.transform.FindChild("Text_HP").gameObject.GetComponent<UILabel>();
		UILabel characterAtk = m_cStats_Have.transform.FindChild("Text_Atk").gameObject.GetComponent<UILabel>();
		UILabel characterATPD = m_cStats_Have.transform.FindChild("Text_ATPD").gameObject.GetComponent<UILabel>();
		UILabel characterDef = m_cStats_Have.transform.FindChild("Text_Def").gameObject.GetComponent<UILabel>();

        if (DummyDataManager.Instance.GameUser.GetCharacterInven.ContainsKey((int)code) == false)
        {
            return;
        }

        CCharacter characterInfo = DummyDataManager.Instance.GameUser.GetCharacterInven[(int)code];

        CombatPowerFullData powerData = GetCombatPowerTest(characterInfo);

        characterHP.text = powerData.OutGame_String_HP;
        characterAtk.text = powerData.OutGame_String_CombatPower_ATK;
        characterATPD.text = powerData.OutGame_String_AttackSpeed_Sec;
        characterDef.text = powerData.OutGame_String_CombatPower_DEF;
		
		UILabel lvText = m_cStats_Have_Level.GetComponent<UILabel>();
		// "N0" formats the level as a whole number with group separators, e.g. 1234 becomes
		// "1,234" in a culture that uses commas.
		lvText.text = characterInfo.ItemLevel.ToString("N0");
	}

	/// <summary>
	/// The chosen mode decides between relative gauges (Create) and absolute table stats (any other
	/// mode).
	/// </summary>
	private void ShowCharStatus_NonHave(eCharacterCode code)
	{
		if (m_eCharacterSelectMode == CharacterSelectMode.Create)
		{
			ShowCharStatus_NonHave_Create(code);
		}
		else
		{
			ShowCharStatus_NonHave_Select(code);
		}
	}
	
	private void ShowCharStatus_NonHave_Create(eCharacterCode code)
	{
		if (m_cStats_NonHave_Create == null)
		{
			return;
		}
		
		m_cStats_NonHave_Create.SetActive(true);
		
		// Codes not listed in the switch below leave all four values at 0, so every gauge is drawn
		// empty.
		float hp = 0f;
		float attack = 0f;
		float defence = 0f;
		float critical = 0f;
		
		if (m_cStats_NonHave_Create.transform == null)
		{
			return;
		}

		UISprite characterHP = m_cStats_NonHave_Create.transform.FindChild("HpGuage").gameObject.GetComponent<UISprite>();
		UISprite characterAtk = m_cStats_NonHave_Create.transform.FindChild("AttackGuage").gameObject.GetComponent<UISprite>();
		// The Text_ATPD and Text_Def labels get the defence and critical captions below, and these
		// two sprites get the defence and critical fill values, so each caption matches its gauge.
		UISprite characterATPD = m_cStats_NonHave_Create.transform.FindChild("DfenceGuage").gameObject.GetComponent<UISprite>();
		UISprite characterDef = m_cStats_NonHave_Create.transform.FindChild("CriticalGuage").gameObject.GetComponent<UISprite>();
		
		m_cStats_NonHave_Create.transform.FindChild("Text_HP").gameObject.GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_SubP2");
		m_cStats_NonHave_Create.transform.FindChild("Text_Atk").gameObject.GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_SubP3_attack");
		m_cStats_NonHave_Create.transform.FindChild("Text_ATPD").gameObject.GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_SubP5_Defense");
		m_cStats_NonHave_Create.transform.FindChild("Text_Def").gameObject.GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_SubP4_critical");
		
		switch (code)
		{
		case eCharacterCode.E_LUKE:
			hp = 0.7f;
			attack = 0.5f;
			defence = 0.7f;
			critical = 0.5f;
			break;
		case eCharacterCode.E_NYEL:
			hp = 0.5f;
			attack = 0.6f;
			defence = 0.4f;
			critical = 0.9f;
			break;
		case eCharacterCode.E_BANGO:
			hp = 0.5f;
			attack = 1.0f;
			defence = 0.5f;
			critical = 0.4f;
			break;
		}
		
		// fillAmount is a 0 to 1 fraction of the sprite, e.g. 0.7 fills 70% of the bar.
		characterHP.fillAmount = hp;
		characterAtk.fillAmount = attack;
		characterATPD.fillAmount = defence;
		characterDef.fillAmount = critical;
	}
	
	private void ShowCharStatus_NonHave_Select(eCharacterCode code)
	{
		m_cStats_NonHave_Select.SetActive(true);

		m_cStats_NonHave_Select.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_SubS0");

		ChaEquipInfo info = DataManager.Instance.GetChaEquipInfoData((int)code);
		// Speed is stored scaled by 10000; e.g. 15000 becomes 1.5 and is shown as "1.5" in the
		// ATPD slot.
		float movement = ((float)info.m_Max_Speed) * 0.0001f;

		m_cStats_NonHave_Select.transform.FindChild("Text_HP").gameObject.GetComponent<UILabel>().text = info.m_Max_HP.ToString("N0");
		m_cStats_NonHave_Select.transform.FindChild("Text_Atk").gameObject.GetComponent<UILabel>().text = info.m_Max_ATK.ToString("N0");
		m_cStats_NonHave_Select.transform.FindChild("Text_ATPD").gameObject.GetComponent<UILabel>().text = movement.ToString("0.0");
		m_cStats_NonHave_Select.transform.FindChild("Text_Def").gameObject.GetComponent<UILabel>().text = info.m_Max_DEF.ToString("N0");
	}

	private void ShowCharStatusBtn_Create(eCharacterCode code, PossessType type)
	{
		m_cBtn_Create.SetActive(true);
		m_cBtn_Create.transform.Find("Text").GetComponent<UILabel>().text = LoginStringTable.Get("PopupShop_48");
	}

	/// <summary>
	/// The possession state picks the caption and sub-parts: None shows the gold price taken from
	/// the store lookup by character code, Have shows the "Selected" part without its shadow text,
	/// and Selected shows it with the shadow text.
	/// </summary>
	private void ShowCharStatusBtn_Select(eCharacterCode code, PossessType type)
	{
		m_cBtn_Select.SetActive(true);

		string str = string.Empty;
		switch (type)
		{
		case PossessType.None:
			str = LoginStringTable.Get("PopupShop_50");
			m_cBtn_Select.transform.FindChild("Gold").gameObject.SetActive(true);
			m_cBtn_Select.transform.FindChild("Selected").gameObject.SetActive(false);
			m_cBtn_Select.transform.FindChild("Gold/Text").gameObject.GetComponent<UILabel>().text = DataManager.Instance.storeItemData_lookUp[(int)code].Price.ToString("N0");
			break;
		case PossessType.Have:
			str = LoginStringTable.Get("PopupShop_49");
			m_cBtn_Select.transform.FindChild("Gold").gameObject.SetActive(false);
			m_cBtn_Select.transform.FindChild("Selected").gameObject.SetActive(true);
			m_cBtn_Select.transform.FindChild("Selected/Text_shadow").gameObject.SetActive(false);
			break;
		case PossessType.Selected:
			str = LoginStringTable.Get("PopupShop_51_1");
			m_cBtn_Select.transform.FindChild("Gold").gameObject.SetActive(false);
			m_cBtn_Select.transform.FindChild("Selected").gameObject.SetActive(true);
			m_cBtn_Select.transform.FindChild("Selected/Text_shadow").gameObject.SetActive(true);
			break;
		}

		m_cBtn_Select.transform.FindChild("TypeText").GetComponent<UILabel>().text = str;
	}

	/// <summary>
	/// Builds a HelperInfo from the character's code and level plus each equipped item, then asks
	/// InGameData for the combined combat figures.
	/// </summary>
	private CombatPowerFullData GetCombatPowerTest(CCharacter characterInfo)
	{
		ChaEquipInfo chaInfo = DataManager.Instance.GetNudeItemData(characterInfo.ItemCode);		//기본 장비 정보를 가져온다. ( 강화 옵션이 적용되어 있지 않음 )
		
		HelperInfo helperInfo = new HelperInfo();
		helperInfo.nCharacterCode = characterInfo.ItemCode;
		helperInfo.nCharacterLevel = characterInfo.ItemLevel;
		
		// An ISN above zero means the slot holds an item; that ISN is the key into the matching
		// inventory, so an ISN with no entry there throws.
		long ArmouebodyISN = characterInfo.m_nBodyISN;
		if (0 < ArmouebodyISN)
		{
			helperInfo.nBodyCode = DummyDataManager.Instance.GameUser.GetArmorInven[ArmouebodyISN].ItemCode;
			helperInfo.nBodyLev = DummyDataManager.Instance.GameUser.GetArmorInven[ArmouebodyISN].ItemLevel;
			helperInfo.BodyOptionDataArray = DummyDataManager.Instance.GameUser.GetArmorInven[ArmouebodyISN].OptionDataArray;
		}
		
		long ArmourHelmetISN = characterInfo.m_nHelmetISN;
		if (0 < ArmourHelmetISN)
		{
			helperInfo.nHelmetCode = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourHelmetISN].ItemCode;
			helperInfo.nHelmetLev = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourHelmetISN].ItemLevel;
			helperInfo.HelmetOptionDataArray = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourHelmetISN].OptionDataArray;
		}
		
		long ArmourGlovesISN = characterInfo.m_nGlovesISN;
		if (0 < ArmourGlovesISN)
		{
			helperInfo.nGlovesCode = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourGlovesISN].ItemCode;
			helperInfo.nGlovesLev = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourGlovesISN].ItemLevel;
			helperInfo.GlovesOptionDataArray = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourGlovesISN].OptionDataArray;
		}
		
		long ArmourBootsISN = characterInfo.m_nShoesISN;
		if (0 < ArmourBootsISN)
		{
			helperInfo.nShoesCode = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourBootsISN].ItemCode;
			helperInfo.nShoesLev = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourBootsISN].ItemLevel;
			helperInfo.ShoesOptionDataArray = DummyDataManager.Instance.GameUser.GetArmorInven[ArmourBootsISN].OptionDataArray;
		}
		
		long weaponISN = characterInfo.m_nWeaponISN;
		if (0 < weaponISN)
		{
			helperInfo.nWeaponCode = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].ItemCode;
			helperInfo.nWeaponLevel = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].ItemLevel;
			helperInfo.WeaponOptionDataArray = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponISN].OptionDataArray;
		}
		
		long accISN = characterInfo.m_nAccessoryISN;
		if (0 < accISN)
		{
			helperInfo.nAccessoryCode = DummyDataManager.Instance.GameUser.GetAccessoryInven[accISN].ItemCode; 
			helperInfo.nAccessoryLevel = DummyDataManager.Instance.GameUser.GetAccessoryInven[accISN].ItemLevel; 
			helperInfo.AccessoryOptionDataArray = DummyDataManager.Instance.GameUser.GetAccessoryInven[accISN].OptionDataArray;
		}
		else
		{
			helperInfo.nAccessoryCode = -1;
			helperInfo.nAccessoryLevel = 1;
		}
		
		// Passed by ref so the helper can fill in fields of this struct or object before the
		// combat-power calculation reads it.
		DataManager.Instance.SetNudeItemCode_HelperInfo( ref helperInfo);

		CombatPowerFullData data = InGameData.GetCombatPower(helperInfo);
		return data;
	}

	#region Hide Method

	private void HideCharDesc_UI()
	{
		m_cCharacterJob.SetActive(false);
	}

	/// <summary>
	/// All three stat variants are turned off so the following show call leaves exactly one
	/// visible.
	/// </summary>
	private void HidewCharStatus_UI()
	{
		m_cStats_Have.SetActive(false);
		m_cStats_NonHave_Create.SetActive(false);
		m_cStats_NonHave_Select.SetActive(false);
	}
	
	#endregion

	#region Tween

	private void StartShowCharDesc()
	{
		m_vStartCharDescPos.x = m_fStartCharDescPos - m_fMoveDistance;
		m_vEndCharDescPos.x = m_fStartCharDescPos;
		
		TweenPosition tween = m_cCharacterJob.GetComponent<TweenPosition>();
		tween.from = m_vStartCharDescPos;
		tween.to = m_vEndCharDescPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
	}

	/// <summary>
	/// The left arrow moves from X -1065 to -565. The right arrow mirrors it by negating the same
	/// base, moving from 1065 to 565.
	/// </summary>
	private void StartMoveBtn()
	{
		m_vStartBtnPos.x = m_fStartBtnPos - m_fMoveDistance;
		m_vEndBtnPos.x = m_fStartBtnPos;

		TweenPosition tween = m_cBtn_Left.GetComponent<TweenPosition>();
		tween.from = m_vStartBtnPos;
		tween.to = m_vEndBtnPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
		
		m_vStartBtnPos.x = -m_fStartBtnPos + m_fMoveDistance;
		m_vEndBtnPos.x = -m_fStartBtnPos;

		tween = m_cBtn_Right.GetComponent<TweenPosition>();
		tween.from = m_vStartBtnPos;
		tween.to = m_vEndBtnPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
	}

	/// <summary>
	/// Reverse of StartMoveBtn: the left arrow goes from -565 to -1065 and the right from 565 to
	/// 1065.
	/// </summary>
	private void HideMoveBtn()
	{
		m_vStartBtnPos.x = m_fStartBtnPos;
		m_vEndBtnPos.x = m_fStartBtnPos - m_fMoveDistance;
		
		TweenPosition tween = m_cBtn_Left.GetComponent<TweenPosition>();
		tween.from = m_vStartBtnPos;
		tween.to = m_vEndBtnPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
		
		m_vStartBtnPos.x = -m_fStartBtnPos;
		m_vEndBtnPos.x = -m_fStartBtnPos + m_fMoveDistance;
		
		tween = m_cBtn_Right.GetComponent<TweenPosition>();
		tween.from = m_vStartBtnPos;
		tween.to = m_vEndBtnPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
	}

	private void StartShowCharStatus()
	{
		m_vStartCharDescPos.x = m_fStartInfoPos + m_fMoveDistance;
		m_vEndCharDescPos.x = m_fStartInfoPos;
		
		TweenPosition tween = m_cStats_Info.GetComponent<TweenPosition>();

		tween.from = m_vStartCharDescPos;
		tween.to = m_vEndCharDescPos;
		tween.ResetToBeginning();
		tween.enabled = true;
		tween.Play(true);
	}

	#endregion

	/// <summary>
	/// Must be called before any of the forwarding methods below, which dereference this field
	/// without a null check.
	/// </summary>
	public void SetCharacterSelectScene(CharacterSelect Scene)
	{
		characterSelectScene = Scene;
	}

	private void RotateLeft()
	{
		characterSelectScene.RotateLeft();
	}

	private void RotateRight()
	{
		characterSelectScene.RotateRight();
	}

	private void CreateCharacter()
	{
		characterSelectScene.CreateCharacter();
	}
	
	private void BuyCharacter()
	{
		characterSelectScene.BuyCharacter();
	}
	
	/// <summary>
	/// The global flag lets only the first press call SelectCharacter; nothing here resets it, so
	/// later presses do nothing until other code clears it.
	/// </summary>
	private void SelectCharacter()
	{
		if(!GameClient.Instance._isSlectCharacter)
		{
            GameClient.Instance._isSlectCharacter = true;
		    characterSelectScene.SelectCharacter();
		}
	}
	
	/// <summary>
	/// Points every child anchor at the camera named "NGUIRootCamera". Turning off runOnlyOnce
	/// makes the anchors keep repositioning rather than placing themselves once.
	/// </summary>
	public void SetAnchor()
	{
		UIAnchor[] anchors = this.transform.GetComponentsInChildren<UIAnchor>();
		Camera cam = GameObject.Find("NGUIRootCamera").GetComponent<Camera>();
		
		for(int i=0;	i < anchors.Length;	i++)
		{
			anchors[i].uiCamera = cam;
			anchors[i].runOnlyOnce = false;
		}
	}
}

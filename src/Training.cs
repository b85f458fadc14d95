/*
 * Runs the training screen of the shop UI: it shows the current character's model, level and
 * experience gauge, and lets the player pay a currency for experience. OnCreate must run first; it
 * caches UI references, registers the screen with UIShopManager and fills the three cost labels.
 * Show builds the character unless no weapon is equipped, and StartTraining checks funds and sends
 * the request to HttpGameServer. The response callback deducts the cost, adds experience and
 * recomputes the level. Two coroutines then play a combo animation and fill the gauge while the
 * buttons stay disabled, and Hide or OnDisable stops them and destroys the spawned objects.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// UI 수련장 관련 스크립트
/// </summary>
public class Training : Shop
{
    /// <summary>
    /// Values index DataManager.trainingData and match the three buttons: eLow is Green1, eMiddle
    /// is Green2, eHigh is Red.
    /// </summary>
    private enum ETrainingType
    {
        eLow = 0,
        eMiddle,
        eHigh,
        MAX_,
    }

    /// <summary>
    /// Shared between the server callback and CoUpdateLevelUpGauge: first the experience gained,
    /// then the fraction of the gauge still to fill, set back to 0 when the gauge finishes.
    /// </summary>
    private float fAmountExp = 0;

    private UILabel lbLevel;
    private UISprite spLevel;
    private UILabel lbName;
    private TweenPosition effExpPoint;

    /// <summary>
    /// Button colliders in the same order as ETrainingType; they are switched off during a training
    /// run so a second request cannot start while the animations play.
    /// </summary>
    private BoxCollider[] btnCollider = new BoxCollider[3];

    private Transform ModelRoot = null;
    private GameObject RootGO = null;
    private GameObject Model = null;

    private Vector3 InitPos;
    private Vector3 InitCamPos;
    private PlayerActor ModelActor = null;
    private CCharacter curCharacterInfo = null;
    private CharacterData_TorraLor curCharacterData = null;

    private TrainingPopup m_Popup;

    private float animSpeed = 1.0f;
    
    private Coroutine updateLevelUpGauge;
    private Coroutine updateMotion;

    private PlayerComboInfoData curComboData;
    private PlayerComboEffectSetData curComboEffectData;

    /// <summary>
    /// Assigned in OnCreate, so it is null until then, and a later OnCreate replaces it.
    /// </summary>
    private static Training instance = null;
    public static Training Instance
    {
        get
        {
            return instance;
        }
    }

    public Transform actorCam;
    
    public override void OnCreate()
    {
        instance = this;
        
        UIShopManager.Instance.Add(eShopType.eTraining, this);

        // Every FindChild path here must exist under root; a missing child makes the chained calls
        // throw, and the screen is left half set up.
        Transform parent_tf = root.transform.FindChild("Floor");
        lbLevel = parent_tf.FindChild("Level_bg").FindChild("Level_label").GetComponent<UILabel>();
        spLevel = parent_tf.FindChild("Level_bg").FindChild("Level_bar").FindChild("Level_bar_sp").GetComponent<UISprite>();
        ModelRoot = parent_tf.FindChild("Position");
        lbName = parent_tf.FindChild("Label").GetComponent<UILabel>();
        effExpPoint = parent_tf.FindChild("Level_bg").FindChild("Reward_exp").GetComponent<TweenPosition>();
        effExpPoint.gameObject.SetActive(false);

        parent_tf = root.transform.FindChild("Button");

        btnCollider[0] = parent_tf.FindChild("Green1").GetComponent<BoxCollider>();
        btnCollider[1] = parent_tf.FindChild("Green2").GetComponent<BoxCollider>();
        btnCollider[2] = parent_tf.FindChild("Red").GetComponent<BoxCollider>();

        parent_tf.FindChild("Green1").FindChild("Coin").FindChild("Cost_Label").GetComponent<UILabel>().text = DataManager.Instance.trainingData[(int)ETrainingType.eLow].Cost.ToString() + " G";
        parent_tf.FindChild("Green2").FindChild("Coin").FindChild("Cost_Label").GetComponent<UILabel>().text = DataManager.Instance.trainingData[(int)ETrainingType.eMiddle].Cost.ToString() + " G";
        parent_tf.FindChild("Red").FindChild("Coin").FindChild("Cost_Label").GetComponent<UILabel>().text = DataManager.Instance.trainingData[(int)ETrainingType.eHigh].Cost.ToString() + " 보";
        
        m_Popup = new TrainingPopup(root.transform.FindChild("_SharedPopupFrame"));

        Transform btn_parent = m_Popup.Root.FindChild("Buttons");
        m_Popup.AddBtn(EBtnType.eBtn_Confirm, btn_parent.FindChild("Ok_Button").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_Close, btn_parent.FindChild("Cancel_Button").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_MoveInven, btn_parent.FindChild("Goto_InventoryButton").gameObject);
        m_Popup.AddBtn(EBtnType.eBtn_MoveShop, btn_parent.FindChild("Goto_ShopButton").gameObject);
        m_Popup.AddComponent("Message", m_Popup.Root.FindChild("Message_label").GetComponent<UILocalize>());
        m_Popup.AddComponent("Message2", m_Popup.Root.FindChild("Message2_label").GetComponent<UILocalize>());

        actorCam = root.transform.FindChild("Camera");
	    // The character camera is kept off until _MakeCharacter reparents and enables it, and its
	    // AudioListener stays disabled.
	    actorCam.GetComponent<AudioListener>().enabled = false;
	    actorCam.gameObject.SetActive(false);

        // The screen starts hidden; Show opens it later.
        Hide();
    }

    public override void Show()
    {
        m_Popup.Fadeout = Fadeout;
        root.SetActive(true);

		// A weapon ISN of 0 or less means nothing is equipped: the warning popup opens and no
		// model is built, so the buttons are not re-enabled here.
		if (0 >= DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN)
		{
			m_Popup.Show(TrainingPopup.EPopState.ePopState_WarningNotEquipWeapon, null);
			return;
		}

		CreateCharacter();
	    foreach (var collider in btnCollider)
	    {
		    collider.enabled = true;
	    }
    }

    public override void Hide()
    {
		// The camera is detached before RootGO is destroyed, because Unity destroys child objects
		// with their parent and the camera must survive for the next Show.
		actorCam.parent = null;
		actorCam.gameObject.SetActive(false);
        root.SetActive(false);

        // These string-based stops match the string-based StartCoroutine calls in StartTraining.
        StopCoroutine("CoUpdateLevelUpGauge");
        StopCoroutine("CoUpdateMotion");

        Object.Destroy(Model);
        Object.Destroy(RootGO);

    }

    private void OnDisable()
    {
		// OnDisable repeats Hide's cleanup; actorCam is checked because it is only assigned in
		// OnCreate.
		if(actorCam != null)
		{
			actorCam.parent = null;
			actorCam.gameObject.SetActive(false);
		}
        Object.Destroy(Model);
        Object.Destroy(RootGO);

        StopCoroutine("CoUpdateLevelUpGauge");
        StopCoroutine("CoUpdateMotion");
    }

    private void _MakeCharacter()
    {
        // Scales the display anchor up, and the actor and model are parented at unit scale beneath
        // it.
        ModelRoot.transform.localScale = new Vector3(150, 150, 150);

        RootGO = Instantiate(Resources.Load<GameObject>(GlobalVar.GetResPath(EResPath.Prefab_Shop, "Actor"))) as GameObject;
        RootGO.transform.parent = ModelRoot;
        RootGO.transform.localPosition = Vector3.zero;
        RootGO.transform.localRotation = Quaternion.identity;
        RootGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// The camera becomes a child of the actor, 10 units away and turned -90 degrees on Y so it
		// faces the model; InitCamPos keeps this spot for CoUpdateMotion to restore.
		actorCam.parent = RootGO.transform;

        actorCam.localPosition = new Vector3(10.0f, 0.0f, 4.9f);
        actorCam.localRotation = Quaternion.identity;
        actorCam.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	    actorCam.Rotate(0.0f, -90.0f, 0.0f);
		actorCam.gameObject.SetActive(true);

        InitCamPos = actorCam.localPosition;

		ModelActor = RootGO.GetComponent<PlayerActor>();

        string sModelPath = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, 1).ModelPrefName;
        Model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(sModelPath, (eCharacterCode)InGameData.CharItemInfo.Character.Code)) as GameObject;
        Model.transform.parent = RootGO.transform;
        Model.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        Model.transform.localPosition = new Vector3(0, 0, 0);
        Model.transform.localRotation = Quaternion.identity;

        InitPos = RootGO.transform.localPosition;

		ModelActor.ModelPref = Model.GetComponent<PlayerTotalSet>().Model;

		// Movement controllers and gravity are turned off so the combo animation plays in place on
		// the display anchor instead of moving or falling.
		RootGO.GetComponent<PlayerMoveController>().enabled = false;
		RootGO.GetComponent<MovementFree>().enabled = false;
		Rigidbody rigit = RootGO.GetComponent<Rigidbody>();
		rigit.useGravity = false;

		ModelActor.ModelPref.GetComponent<EquipmentInfo>().playerActor = ModelActor;
		ModelActor.ModelPref.GetComponent<EquipmentInfo>().RootObject = RootGO.transform;
		// Equips the character's current weapon on the model; EquipmentInfo needs the actor and
		// root set before this call.
		ModelActor.ModelPref.GetComponent<EquipmentInfo>().EquipUpdateAll(false, DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN);

		Model.transform.FindChild("Practice").gameObject.SetActive(false);
	}

    public void CreateCharacter()
    {
        _MakeCharacter();

        Model.SetActive(true);

        curCharacterInfo = DummyDataManager.Instance.GetMyCurrentCharater();
        curCharacterData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, curCharacterInfo.ItemLevel);

        lbLevel.text = "Lv. " + curCharacterInfo.ItemLevel.ToString();
        lbName.text = curCharacterData.Name;

        // At the level cap the bar is simply full; otherwise it shows progress between this
        // level's threshold and the next, e.g. thresholds 100 and 200 with 150 exp give
        // (150-100)/(200-100) = 0.5.
        if (GlobalVar.MaxCharacterLevel <= curCharacterInfo.ItemLevel)
        {
	        spLevel.fillAmount = 1.0f;
        }
        else
        {
			float currLevelExp = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, curCharacterInfo.ItemLevel).LevelUpExpPoint;
			float nextLevelExp = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, (curCharacterInfo.ItemLevel + 1)).LevelUpExpPoint - currLevelExp;
			float currentExp = curCharacterInfo.m_nCurrentExpPoint - currLevelExp;

			spLevel.fillAmount = currentExp / nextLevelExp;
        }
    }

    public void StartTraining(MessageArg _arg)
    {
        if (GlobalVar.MaxCharacterLevel <= curCharacterInfo.ItemLevel)
        {
            spLevel.fillAmount = 1f;
            m_Popup.Show(TrainingPopup.EPopState.ePopState_WarningMaxLevel, null);
            return;
        }
        else
        {
            // The starting level and exp are saved before any change so CoUpdateLevelUpGauge can
            // animate from the old values.
            InGameData.StageStartLevel = curCharacterInfo.ItemLevel;
            InGameData.StageStartExp = curCharacterInfo.m_nCurrentExpPoint;
        }

        TrainingData data = null;

        // The tier is picked from the clicked object's name; Green1 and Green2 are checked against
        // gold, Red against crystal.
        if (_arg.gameObject.name.Contains("Green1"))
        {
            data = DataManager.Instance.trainingData[(int)ETrainingType.eLow];
            if (false == UIShopManager.Instance.IsEnoughGold(data.Cost))
            {
                NotEnoughBox notEnough = NotEnoughBox.Show(eSaleType.Gold, null, StringTable.Get(STRING_DEF.ERR_NOT_ENOUGH_MONEY), true);
                return;
            }
        }
        else if (_arg.gameObject.name.Contains("Green2"))
        {
            data = DataManager.Instance.trainingData[(int)ETrainingType.eMiddle];
            if (false == UIShopManager.Instance.IsEnoughGold(data.Cost))
            {
                NotEnoughBox notEnough = NotEnoughBox.Show(eSaleType.Gold, null, StringTable.Get(STRING_DEF.ERR_NOT_ENOUGH_MONEY), true);
                return;
            }
        }
        else if (_arg.gameObject.name.Contains("Red"))
        {
            data = DataManager.Instance.trainingData[(int)ETrainingType.eHigh];
            if (false == UIShopManager.Instance.IsEnoughCrystal(data.Cost))
            {
                NotEnoughBox notEnough = NotEnoughBox.Show(eSaleType.Crystal, null, StringTable.Get(STRING_DEF.ERR_NOT_ENOUGH_MONEY), true);
                return;
            }
        }

        // Stored on UIShopManager and copied into a local before the request, so the response
        // invokes the delegate built for this click; only result code 1 applies the purchase.
        UIShopManager.Instance.CallBackTraining = delegate(int _nResult){
            if( _nResult != 1 ) return;
                        
            // MoneyType 1 takes gold, 2 takes crystal, and any other value takes WpnHeavenStone;
            // every branch grants the same data.Exp.
            if (data.MoneyType == 1)
            {
                DummyDataManager.Instance.GameUser.m_nGold -= data.Cost;
                fAmountExp = data.Exp;
            }
            else if (data.MoneyType == 2)
            {
                DummyDataManager.Instance.GameUser.m_nCrystal -= data.Cost;
                fAmountExp = data.Exp;
            }
            else
            {
                DummyDataManager.Instance.GameUser.WpnHeavenStone -= data.Cost;
                fAmountExp = data.Exp;
            }

            UITopManager.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
            UITopManager.Instance.UpdateCrystalLabel(DummyDataManager.Instance.GameUser.m_nCrystal);

            curCharacterInfo.m_nCurrentExpPoint += (int)fAmountExp;

			int nCurrLevelExp = curCharacterInfo.m_nCurrentExpPoint;
			// Finds the first level whose threshold exceeds the new total and settles one level
			// below it. With thresholds L4=200, L5=350 and a total of 270, L4 fails (270 < 200 is
			// false), L5 passes, so the level becomes 4 and nCurrLevelExp is 70.
			for (int nNextLevel = curCharacterInfo.ItemLevel + 1; nNextLevel <= GlobalVar.MaxCharacterLevel; nNextLevel++)
			{
				curCharacterData = DataManager.Instance.GetCharacterData(curCharacterInfo.ItemCode, nNextLevel);
				if (nCurrLevelExp < curCharacterData.LevelUpExpPoint)
				{
					nCurrLevelExp -= DataManager.Instance.GetCharacterData(curCharacterInfo.ItemCode, nNextLevel-1).LevelUpExpPoint;
					curCharacterInfo.ItemLevel = nNextLevel-1;
					bool bSetResult = InGameData.CharacterLevels[InGameData.CurrentCharacterIndex].set(curCharacterInfo.ItemLevel);
					InGameData.CharItemInfo.Character.Level = curCharacterInfo.ItemLevel;
					UITopManager.Instance.Char_Level.text = InGameData.CharItemInfo.Character.Level.ToString();
					break;
				}
			}

			// Shows a floating "+N EXP" tween; CountEffectFinished hides it when the tween ends.
			effExpPoint.transform.FindChild("bg_label").GetComponent<UILabel>().text = "+" + ((int)fAmountExp).ToString() + "EXP";
			effExpPoint.gameObject.SetActive(true);
			effExpPoint.Play(true);
			EventDelegate.Add(effExpPoint.onFinished, new EventDelegate(this, "CountEffectFinished"));

			// The handles are kept so each coroutine can wait for the other before re-enabling the
			// buttons.
			updateLevelUpGauge = StartCoroutine("CoUpdateLevelUpGauge");
			updateMotion = StartCoroutine("CoUpdateMotion");

			foreach (var collider in btnCollider)
			{
				collider.enabled = false;
			}

			// Reports the new level to the achievement list, then starts any pending mission
			// popup.
			int nType = GlobalVar.GetCharacterType();
			DummyDataManager.Instance.AchievementList.OneTimeAchievement(3, nType, InGameData.CharItemInfo.Character.Level);

            if (MissionPopupMgr.Instance != null)
            {
                MissionPopupMgr.Instance.StartMissionPopup();
            }
        };
        var callBackTraining = UIShopManager.Instance.CallBackTraining;

        HttpGameServer.RequestTrainingcenter(InGameData.CharItemInfo.Character.Code, data.Index, (HttpGameServer.ProtocolTrainingcenter.Res res) => { 
            if (res == null) return;

            callBackTraining((int)res.resultCode);
        });
    }

    private void CountEffectFinished()
    {
		effExpPoint.Reset();
		effExpPoint.gameObject.SetActive(false);
    }

    IEnumerator CoUpdateMotion()
    {
        PlayerComboInfoData[] comboData = Model.GetComponent<PlayerTotalSet>().SetDatas[(int)InGameData.WeaponType].ComboInfo.PlayerComboInfoDatas;

		ModelActor.GetComponent<PlayerStateFSMGeneral>().OnActionCombo(true);

		// OnActionCombo is called again on every frame while an animation is playing, which keeps
		// the combo chain going until the animation stops.
		while (ModelActor.MineProperty.anim.isPlaying == true)
		{
			ModelActor.GetComponent<PlayerStateFSMGeneral>().OnActionCombo(true);
			yield return null;
		}

		// After the combo, the actor's velocity, position, idle animation and camera spot are put
		// back to where _MakeCharacter left them.
		RootGO.GetComponent<Rigidbody>().rigidbody.velocity = Vector3.zero;
		RootGO.transform.localPosition = InitPos;
		bool bIdlePlay = ModelActor.MineProperty.anim.Play(ModelActor.MineProperty.animIdle.name);

		actorCam.localPosition = InitCamPos;

		updateMotion = null;
		foreach (var collider in btnCollider)
		{
			// Yielding a running Coroutine waits for it to finish; once its handle is null this
			// only waits one frame, so the buttons come back after both coroutines end.
			yield return updateLevelUpGauge;

			collider.enabled = true;
		}
    }

    IEnumerator CoUpdateLevelUpGauge()
    {
		int nExpValue = 0;
		float fCurrLevelExp = 0.0f;
		float fNextLevelExp = 0.0f;
		float fReqChangeExp = 0.0f;
		float fAddExp = 0.0f;
		float fObjectAdd = 0.0f;

		nExpValue = 0;
        fCurrLevelExp = 0.0f;
        fNextLevelExp = 0.0f;
        fReqChangeExp = 0.0f;

		// After a level-up only the exp above the new level's threshold is shown on the final bar;
		// without one, the whole gain is used.
		if (InGameData.StageStartLevel < curCharacterInfo.ItemLevel)
		{
			nExpValue = curCharacterInfo.m_nCurrentExpPoint - DataManager.Instance.GetCharacterData(curCharacterInfo.ItemCode, curCharacterInfo.ItemLevel).LevelUpExpPoint;
		}
		else
		{
			nExpValue = (int)fAmountExp;
		}
		fCurrLevelExp = DataManager.Instance.GetCharacterData(curCharacterInfo.ItemCode, curCharacterInfo.ItemLevel).LevelUpExpPoint;
		fNextLevelExp = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, (curCharacterInfo.ItemLevel + 1)).LevelUpExpPoint;
		fReqChangeExp = fNextLevelExp - fCurrLevelExp;
		fAddExp = (float)nExpValue;
		// fAmountExp becomes the fill fraction to add, e.g. thresholds 100 and 200 with 50 exp
		// give 0.5, filled at 0.5 per second, so about one second.
		fAmountExp = fAddExp / fReqChangeExp;

		while (0.0f < fAmountExp)
		{
			if (InGameData.StageStartLevel == curCharacterInfo.ItemLevel)
			{
				fObjectAdd = fAddExp / fReqChangeExp * Time.deltaTime;
            
				spLevel.fillAmount += fObjectAdd;
				fAmountExp -= fObjectAdd;
			}
			else
			{
				// While the displayed level is behind, the bar rises 0.02 per frame and wraps to
				// empty, raising the label one level each time, until StageStartLevel reaches the
				// real level and the first branch fills the rest.
				spLevel.fillAmount += 0.02f;
				if (spLevel.fillAmount >= 1.0f)
				{
					spLevel.fillAmount = 0.0f;
                
					++InGameData.StageStartLevel;
					lbLevel.text = "Lv. " + InGameData.StageStartLevel;
				}
			}

			yield return null;
		}

		updateLevelUpGauge = null;

		foreach (var collider in btnCollider)
		{
			yield return updateMotion;

			collider.enabled = true;
		}

		fAmountExp = 0.0f;
	}

    void PopClose()
    {
        // When the popup was warning about a missing weapon, closing it also leaves the screen
        // through the top bar's back button.
        if (m_Popup.State == TrainingPopup.EPopState.ePopState_WarningNotEquipWeapon)
        {
            UITopManager.Instance.UIBackButtonClick();
        }

        m_Popup.Hide(TrainingPopup.EPopState.ePopState_Close);
    }

    void PopMoveInven()
    {
        // Both move buttons close the popup and hide this screen.
        m_Popup.Hide(TrainingPopup.EPopState.ePopState_Close);
        Hide();
    }

    void PopMoveShop()
    {
        m_Popup.Hide(TrainingPopup.EPopState.ePopState_Close);
        Hide();
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class InGameInitializer : MonoBehaviour
{
   private const string PlayerStartPointName = "[player start point]";
   private const string PlayerRootResource = "[player root resource]";
   private const string StartEffectPanelName = "[start effect panel]";
   private const string StartEffectAnchorName = "[start effect anchor]";
   private const string PetRootResource = "[pet root resource]";
   private const string PetOffsetName = "[pet offset]";

   public GameObject      PlayerSetPrefab;        // Player Model Prefab
   public GameObject      ChangePlayerSetPrefab;  // 승급된 Player Model Prefab
   public GameObject      PlayerRootPrefab;
   public Transform       InitPlayerTransform;
   public Vector3         OriginManualOffset;

	public Camera MainCamera;
	public UIJoystickListener Joystick;
    [HideInInspector]
    public PlayerActor PlayerActorInst;
    [HideInInspector]
    public ClearStage.eClearCondition eClearCondition;

	/// <summary>
    /// 현재 스테이지에 배치된 EnemySpawnTrigger들이 모두 Enemy들을 생성했는지 유무
    /// </summary>
    [HideInInspector]
    public bool isLoadEnemy;
    [HideInInspector]
    public bool isAllLoadEnd;
    [HideInInspector]
    public bool isLoadActorInScene;
    [HideInInspector]
    public FriendActor FriendActorInst;
   private GameObject UICamera;

   GameObject normalGO;
   GameObject changeGO;

   GameObject ArmorModel;
   string strArmorModelName;
   public static int backupidx;
   public NGUIActionButtonHandler[]	BtnHandlers;			// UI에 연결된 버튼 핸들러
   public SkillButton[]				SkillBtns;
    
   // Effect Pool Manager
   public EffectPool_Man    EffectPoolManager;

   private static int currentChapter;
   public AudioSource[] allAudio;	// 재생중인 모든 오디오
   public bool bCurrentAutoFlag;

   private static InGameInitializer instance;

   public float ChangeDurationTime = 10.0f;          // 변신 가능 시간.
   public float ChangingPauseTime = 1;              // 변신 중 타임 정지
   public float RevivingInvincibleTime = 5;          // 부활 무적 시간

   private float fOrthographicSize = 1;                      //Contorl 시점에 쓰일 플로트

   /// <summary>
   /// 최초 맵로드 완료 후 어떠한 조작으로 부터 대기 상태
   /// </summary>
   public bool m_bWaitStart = true;

   [HideInInspector]
   public GameObject targetRuneObject;
   [HideInInspector]
   public GameObject playerRuneObject;

   public int beforeChangeWeaponCode;

   private GameObject Complet_BG;
   private GameObject ModeTexture;

   public static InGameInitializer Instance
   {
	   get
	   {
		   return instance;
	   }
   }
   
    public void OnDestroy()
    {
    }

	public void Awake()
	{
        // The static instance is set in Awake, so other components can use Instance from their
        // Start onward. The last InGameInitializer to wake wins.
        instance = this;
        PlayerActorInst     = null;

		// InGameData is reset before anything else reads it. The static dead flag left from a
		// previous stage is cleared.
		InGameData.Initialize();		// 초기화
        PlayerActor.playerDead = false;
        // Guild war needs one GuildWar_Manager on this object, and it is added only when missing.
        // Start_GuildWar repeats the same check.
        if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
        {
            GuildWar_Manager managerInst = gameObject.GetComponent<GuildWar_Manager>();
            if (managerInst == null)
            {
                GuildWar_Manager compInst = gameObject.AddComponent<GuildWar_Manager>();
            }
        }
	}
	// Use this for initialization
	IEnumerator Start()
	{
        isLoadActorInScene = false;
        isLoadEnemy = false;

        InitUI();
        InitOption();
        MainCamera = Camera.mainCamera;
        CreateEffectPool();
        
        switch(GlobalVar.GameMode)
        {
            case EGameMode.E_GM_GUILD_WAR:
                break;
            case EGameMode.E_GM_PVP_1vs1:
                ActiveUIPool.Instance.PreLoadPool(0, 5, 2, 1, 5);
                break;
            case EGameMode.E_GM_PVP_3vs3:
            case EGameMode.E_GM_PVP_Friendly:
                ActiveUIPool.Instance.PreLoadPool(0, 5, 2, 1, 5);
                break;
            case EGameMode.E_GM_BOSSRAID:
                ActiveUIPool.Instance.PreLoadPool(0, 5, 2, 1, 10);
                StartBossRaid();
                break;
            default:
                ActiveUIPool.Instance.PreLoadPool(10, 10, 4, 1, 5);

                // Only the default modes start Start_NormalMode here. For boss raid, StartBossRaid
                // starts it. PVP and guild war do not start it from this switch.
                Coroutine coStart = StartCoroutine(Start_NormalMode());
                break;
        }

        CCharacter tempCharacter = DummyDataManager.Instance.GetMyCurrentCharater();
        // Experience from the current character data overwrites InGameData. Exp and level are then
        // stored as the stage's starting values.
        InGameData.CharItemInfo.Character.Exp = tempCharacter.m_nCurrentExpPoint;
        InGameData.StageStartExp = InGameData.CharItemInfo.Character.Exp;
        InGameData.StageStartLevel = InGameData.CharItemInfo.Character.Level;

        InGameData.resetStageEndInfo();

        yield return null;
    }
    public void CreateEffectPool()
    {
        // Effect Pool Create / 이펙트 풀 생성
        GameObject goEffPoolMgr = Instantiate(AssetBundleManager.Instance.GetUI("@EffectPoolManager", null)) as GameObject;
        if (goEffPoolMgr != null)
        {
            EffectPoolManager = goEffPoolMgr.GetComponent<EffectPool_Man>();
        }
    }

	public IEnumerator Start_GuildWar()
	{
        GuildWar_Manager Manager = this.gameObject.GetComponent<GuildWar_Manager>();
        if (Manager == null)
        {
            GuildWar_Manager compInst = gameObject.AddComponent<GuildWar_Manager>();
        }

        yield return null;

        uiingame = Instantiate(UIManager.Instance.Guild_UI_InGame.Load()) as GameObject;

        CreateEffectPool();

        // 리소스 enemy, skill 언로드
        yield return StartCoroutine(AssetBundleManager.Instance.UnLoad_GuildWarScene_BundlesProc());

        if (null != uiingame)
        {
            Vector3 v3 = Vector3.zero;
            v3.y = 1000;
            // The guild war UI is parked at y = 1000 and left inactive here for later activation.
            uiingame.transform.position = v3;        // 위치 밀기

            _uiingame_GuildWar = uiingame.GetComponent<UIGuildWar_InGame>();

            uiingame.SetActive(false);          // GWM_Start 여기서 일단 꺼두고, 
        }

        if (null != InGamePause.Instance) {
            if (null != InGamePause.Instance.lbCurrentStage) {
                InGamePause.Instance.lbCurrentStage.text = Application.loadedLevelName;
            }
        }
        fsmCamera = this.GetComponent<PlayMakerFSM>();
        MainCamera = Camera.main;

		InputDispatcher.Instance.UsingUIID = 0;

        ActiveUIPool.Instance.PreLoadPool(0, 5, 2, 1, 5);

        GuildWar_Manager.Instance.Start_GuildWar();
	}

    public void StartBossRaid()
    {
        GameClient.BossRaidManager.EnableTimer = true;
        
        GameObject BossRaid_Anim = UnityEngine.GameObject.Find("@BossRaid_Anim").gameObject;
        if (null != BossRaid_Anim)
        {
            Transform BossRaid_Anim_Panel = BossRaid_Anim.transform.FindChild("BossRaid_Anim_Panel");
            if (null != BossRaid_Anim_Panel)
            {
                BossRaid_Anim_Panel.gameObject.SetActive(true);
            }
        }

        Coroutine coStart = StartCoroutine(Start_NormalMode());
    }

    public void HideBossRaid()
    {
        Coroutine coStart = StartCoroutine(_HideBossRaid());
    }

    public void ShowBossRaid()
    {
        Coroutine coStart = StartCoroutine(_ShowBossRaid());
    }

    IEnumerator _HideBossRaid()
    {
        while (GameClient.Instance.LoadStage == false)
        {
            yield return null;
        }
    }

    IEnumerator _ShowBossRaid()
    {
        yield break;
    }

	IEnumerator Start_NormalMode()
	{
		while(GameClient.Instance.LoadStage == false)
		{
			yield return null;
		}

		// LoadStage is a handshake. This coroutine waits for it, clears it while it builds the
		// stage, and sets it again at the end. _HideBossRaid and any other waiter block until the
		// build is done.
		GameClient.Instance.LoadStage = false;

		// 플레이어 생성
		CreatePlayer();
		if(null != PlayerActorInst)
		{
			PlayerActorInst.MineProperty.moveCtrl.lockMovement();
		}

        // UI 연결
        UIConnect();

        Coroutine coActiveLoadCamera = StartCoroutine(CoActiveLoadCamera());

    #region [INGAME_EFFECT]
        Joystick.Reset();

        // 퀘스트 다이얼로그 생성
        if (GlobalVar.GameMode == EGameMode.E_GM_QUEST)
        {
            uidialog = Instantiate(UIManager.Instance.Dialog.Load()) as GameObject;
            uidialog.transform.parent = uiingame.transform;
            uidialog.transform.localPosition = Vector3.zero;
            uidialog.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
        }
    #endregion

        _FindPathObject();
		UnVisibleWithTag("Finish");

		_LoadActorInScene();
        if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
        {
            // In story mode the title waits a quarter second after the actors are loaded.
            yield return new WaitForSeconds(0.25f);
        }
		// The hero made above starts (its state machine) on the next frame; the title's start motion needs it.
		while (null != PlayerActorInst && !PlayerActorInst.DidStartProc)
			yield return null;

		Coroutine coTitle = StartCoroutine(CoStartTitle());
		
        if(GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1)
        {
            Coroutine prepare = StartCoroutine(PreparePlayer());
        }
		
        _LoadPetInScene();

        if (GlobalVar.GameMode == EGameMode.E_GM_ARCADE)
        {
            GameObject uireachmax = GameObject.Find("@UI_ReachMaxLegendHp");
            // Arcade hides the reach-max legend HP UI at stage start.
            uireachmax.SetActive(false);
        }

        if (InGameData.bChangeZone)
        {
           // -999 is the value that skips the resume. Otherwise the call passes 20 - fRemainTime,
           // so 5 seconds remaining gives 15.
           if (InGameData.fRemainTime != -999)
           {
              // BtnHandlers[7] must hold the CallFriend button. UIConnect has already filled
              // BtnHandlers earlier in this coroutine.
              CallFriend btninst = InGameInitializer.Instance.BtnHandlers[7].GetComponent<CallFriend>();
              btninst.OnSummonsFriend(20.0f - InGameData.fRemainTime);    
           }
        }

        // Passive 초기화
        if (PlayerActorInst != null)
        {
            PlayerActorInst.InitPassiveValue();
        }

        GameClient.Instance.LoadStage = true;
    }

    private void CreatePlayer()
    {
        // In 1vs1 PVP no local player is built here, and PlayerActorInst stays null.
        // Start_NormalMode also skips PreparePlayer in that mode.
        if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
        {
            return;
        }

        InitPlayerTransform = GameObject.Find(PlayerStartPointName).GetComponent<Transform>();
        // This is captured before the root is placed: the camera's offset from the start point.
        OriginManualOffset = MainCamera.transform.position - InitPlayerTransform.position;

        RootGO = Instantiate(Resources.Load(PlayerRootResource)) as GameObject;
        RootGO.name = PlayerRootResource;
        RootGO.transform.position = InitPlayerTransform.position;
        RootGO.transform.rotation = InitPlayerTransform.rotation;
        NavMeshAgent agent = RootGO.AddComponent<NavMeshAgent>();

        // 모델 생성
        string modelPrefName = string.Empty;
        CharacterData_TorraLor characterinfo = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, 1);
        if (characterinfo != null)
        {
            modelPrefName = characterinfo.ModelPrefName;
        }

        PlayerSetPrefab = normalGO = Instantiate(AssetBundleManager.Instance.GetCharModelBase(modelPrefName, (eCharacterCode)InGameData.CharItemInfo.Character.Code)) as GameObject;
        normalGO.transform.parent = RootGO.transform;
        normalGO.transform.localPosition = Vector3.zero;
        normalGO.transform.localRotation = Quaternion.identity;
        normalGO.transform.localScale = Vector3.one;

        // 들고 있는 Rune
        playerRuneObject = Instantiate(Resources.Load("InGame/Player/Rune_circle_Target_Party")) as GameObject;
        playerRuneObject.transform.parent = normalGO.transform;
        playerRuneObject.transform.localPosition = new Vector3(0, 0.2f, 0);
        playerRuneObject.transform.localRotation = Quaternion.identity;

        // 타겟 Rune
        targetRuneObject = Instantiate(Resources.Load("InGame/Player/Rune_circle_Target_Enemy")) as GameObject;
        // The target rune is placed at scene root, not under the player, and starts hidden.
        targetRuneObject.transform.parent = null;
        targetRuneObject.transform.localPosition = new Vector3(0, 0.2f, 0);
        targetRuneObject.transform.localRotation = Quaternion.identity;
        targetRuneObject.SetActive(false);

        InitAromrMeshData(normalGO, InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);

        // 모델의 충돌체를 Root로 옮긴다
        PlayerModelInfo modelInfo = normalGO.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>();
        // The model's capsule is copied onto the root and then disabled, so only the root collider
        // takes hits.
        CapsuleCollider modelCollider = normalGO.GetComponent<PlayerTotalSet>().Model.GetComponent<CapsuleCollider>();
        CapsuleCollider rootCollider = RootGO.AddComponent<CapsuleCollider>();
        rootCollider.center = modelCollider.center;
        rootCollider.radius = modelCollider.radius;
        rootCollider.height = modelCollider.height;
        modelInfo.RootObject = RootGO.transform;
        modelCollider.enabled = false;

        PlayerMoveController moveController = RootGO.GetComponent<PlayerMoveController>();
        moveController.MainCamera = MainCamera;
        if (null == Joystick)
        {
            Joystick = FindObjectOfType<UIJoystickListener>();
        }
        moveController.Joystick = Joystick;

        // Actor 설정
        PlayerActor actor = RootGO.GetComponent<PlayerActor>();
        actor.IsUserPlayer = true;
        actor.ModelPref = normalGO.GetComponent<PlayerTotalSet>().Model;
        // The rune he holds, which his death hides, as a friend's is (SetFriend).
        actor.goRune = playerRuneObject;
        PlayerActorInst = actor;

        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // In boss raid the player is also registered with EnemyManager as a PVP actor.
            EnemyManager.Instance.InsertPvpActor(actor);
        }
    }

	private IEnumerator StartPlayerVoice() 
	{
		if( null == OptionManager.Instance ) 
		{
			yield break;
		}
		
		if( false == OptionManager.Instance._isEnabledEffect ) 
		{
			// 이펙트 사운드가 비활성 상태면 재생하지 않음.
			yield break;
		}

		// 대사 재생을 위한 사운드 세트 캐시
		CharacterVoiceSet voiceSet = GetComponent<CharacterVoiceSet>();
		if( null == voiceSet ) 
		{
			Debug.LogError("CharacterVoiceSet not found ");
			yield break;
		}

		if( null == UICamera ) 
		{
			yield break;
		}

		// 대사 재생을 위한 컴포넌트 캐시
		AudioSource audioSource = UICamera.GetComponent<AudioSource>();
		if( null == audioSource ) 
		{
			audioSource = UICamera.AddComponent<AudioSource>();
			if( null == audioSource ) 
			{
				yield break;
			}
		}
		
		// 대사 재생을 위한 셋팅 정보 구하기
		CharacterVoiceData voiceData = null;
		// GetCharaterIndex is treated as 1-based. Subtracting one gives the SoundSet slot, so
		// index 1 uses SoundSet[0].
		int characterType = ECharacter.GetCharaterIndex((eCharacterCode)InGameData.CharItemInfo.Character.Code) - 1;
		voiceData = voiceSet.SoundSet[characterType];
		if( null == voiceData ) 
		{
			Debug.LogError("voice data not found. character type: " + characterType);
			yield break;
		}

		// Random.Range with int bounds excludes the upper bound, so voiceIndex is a valid clip
		// index whenever the array is not empty.
		int voiceIndex = Random.Range(0, voiceData.audio.Length);		

		bool isCalcelEnter = false;			// 취소 버튼이 눌렸나?
		// startFrame is counted at 30 frames per second. A startFrame of 45 delays the line by 1.5
		// seconds from the start of this coroutine.
		float elapsedTime = voiceData.startFrame / 30.0f; 
		float currentElapsedTime = 0f;

		while(true) 
		{
			currentElapsedTime	+= Time.deltaTime;

			// With no clips the loop exits at once and nothing plays. Otherwise one chosen clip
			// plays exactly once, after the delay has passed.
			if( 0 < voiceData.audio.Length ) 
			{
				if( false == isCalcelEnter && elapsedTime <= currentElapsedTime )
				{
					audioSource.PlayOneShot(voiceData.audio[voiceIndex], voiceData.volume);
					break;
				}
			}
			else 
			{
				break;
			}

			yield return null;
		}
	}

    public void UIConnect()
    {
        GameObject goOwner = uiingame.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").gameObject;
        GameObject goGrp = uiingame.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Button").FindChild("@AttackButton").gameObject;
        Transform t;

        NGUIActionButtonHandler[] temp = new NGUIActionButtonHandler[10];

        for (int i = 0; i < goOwner.transform.childCount; i++)
        {
            t = goOwner.transform.GetChild(i);
            if (t.name.Contains("@Button"))
            {
                NGUIActionButtonHandler handle = t.gameObject.GetComponent<NGUIActionButtonHandler>();
                t.gameObject.GetComponent<BoxCollider>().enabled = true;
                // temp holds at most 10 handlers, indexed by actionID. A button whose actionID is
                // 10 or more is left out of BtnHandlers. If two buttons share an actionID, the
                // later child wins.
                if (temp.Length > handle.actionID)
                {
                    temp[handle.actionID] = handle;
                }
            }
        }

        BtnHandlers = new NGUIActionButtonHandler[temp.Length];
        SkillBtns = new SkillButton[5];

        foreach (NGUIActionButtonHandler handle in temp)
        {
            if (handle == null)
                continue;

            BtnHandlers[handle.actionID] = handle;

            if (handle.actionID == 0)
                continue;

            // SkillBtns is one slot behind actionID. actionID 1 to 5 fill SkillBtns[0] to [4], so
            // actionID 3 lands in SkillBtns[2]. actionID 0 lives only in BtnHandlers, and actionID
            // 6 to 9 never reach SkillBtns.
            if (SkillBtns.Length >= handle.actionID)
                SkillBtns[handle.actionID - 1] = handle.GetComponent<SkillButton>();
        }
        
        // UI 설정.

        {
            Transform t_AutoBtn = goOwner.transform.FindChild("@AutoButton");
            // The active overlay of the auto button mirrors InGameData.AutoPlay.
            if (InGameData.AutoPlay)
            {
                t_AutoBtn.transform.FindChild("@AutoButtonActive").gameObject.SetActive(true);
            }
            else 
            {
                t_AutoBtn.transform.FindChild("@AutoButtonActive").gameObject.SetActive(false);
            }
        }

        SetCameraMoveButton();
        
        Coroutine coSyncCamera = StartCoroutine(coSyncCameraMoveButton());

        if ( true == GlobalVar.IsPVPGameMode() ) 
        {
            GameObject go = goOwner.transform.FindChild("@Skill_Potion").gameObject;

            // Returning here also skips the passive button setup below.
            if ( null == go )
            {
                return;
            }

            UILabel potionCount = go.GetComponentInChildren<UILabel>();

            if ( null == potionCount ) 
            {
                return;
            }

            potionCount.text = DummyDataManager.Instance.GameUser.m_nDungeonPotion.ToString();

            // With no potions left the button stops taking touches and its icon is hidden, while
            // the label still shows the count.
            if( 0 >= DummyDataManager.Instance.GameUser.m_nDungeonPotion)
            {      
				if(null != go.collider)
				{
					go.collider.enabled = false;
				}
				go.transform.Find("IconSprite").gameObject.SetActive(false);        
            }
        }

        {
        GameObject passievBtn = goOwner.transform.FindChild("SkillButton_4").gameObject;

        if (null == passievBtn)
        {
            return;
        }
        // The passive button starts locked with its unavailable image on. SetPassiveBtn unlocks
        // it.
        passievBtn.SetActive(true);

        PassiveSkillController compInst = passievBtn.GetComponent<PassiveSkillController>();
        if (null != compInst)
        {
            compInst.unableSkillImage.SetActive(true);

            compInst.LockButton(true);
        }
        }
    }

    public void SetPassiveBtn(float _fCoolTime)
    {
        GameObject obj = uiingame.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").gameObject;
        GameObject passievBtn = obj.transform.FindChild("SkillButton_4").gameObject;

        GameObject cdnumber = passievBtn.transform.FindChild("Cooltime_label").gameObject;
        cdnumber.SetActive(true);

        UILabel cd = cdnumber.GetComponent<UILabel>();
        if(null != cd)
        {
            cd.enabled = false;
        }

        PassiveSkillController compInst = passievBtn.GetComponent<PassiveSkillController>();
        if(null != compInst)
        {
            compInst.unableSkillImage.SetActive(false);
            // Cool time arrives in milliseconds, so 15000 becomes 15 seconds.
            compInst.coolTimeMax = _fCoolTime / 1000.0f;

            compInst.LockButton(false);
        }
    }

    void Update()
    {
        // ProjectileManager is ticked once per frame from this component.
        ProjectileManager.Instance.Update();
    }

	// Player Weapon Change 
	public void ChangeWeapon(int WeaponCode)
	{
        // The previous code is saved before it is overwritten. WeaponType is updated before the
        // animation calls below, which take it as input.
        beforeChangeWeaponCode = InGameData.CharItemInfo.Weapon.Code;	//이전 무기정보 저장
		InGameData.CharItemInfo.Weapon.Code = WeaponCode;		// 이후 무기 정보 변경
        InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code(WeaponCode).Type;

        // 무기에 따른 Dash, Combo 세팅
        PlayerActorInst.Set_BasicAnim_Dash_Combo((eCharacterCode)InGameData.CharItemInfo.Character.Code, InGameData.WeaponType, false);
		PlayerActorInst.SetAnimationByWeaponType(InGameData.WeaponType);
		PlayerActorInst.OnResetSetInfos();
        PlayerActorInst.GetComponentInChildren<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().playerActor = PlayerActorInst;
        PlayerActorInst.GetComponentInChildren<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().EquipUpdateAll(false, -1, WeaponCode);

        PlayerActorInst.ResetWeaponColliders();

		PlayerSkillInfo[]		tInfo		= new PlayerSkillInfo[4];
		SkillEffectInfo[]		tEffect		= new SkillEffectInfo[4];
		
		tInfo[0] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill1Info;
		tEffect[0] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill1Effect; 
		
		tInfo[1] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill2Info;
		tEffect[1] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill2Effect; 
		
		tInfo[2] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill3Info;
		tEffect[2] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill3Effect; 
		
		tInfo[3] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill4Info;
		tEffect[3] = PlayerActorInst.TotalSet.SetDatas [(int)InGameData.WeaponType].Skill4Effect;
	}

    public void UpdateSkillBtns()
    {
        WeaponData_TorraLor weapon = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);
        // skillIDs lines up with SkillBtns by index. Slot 0 is the rolling skill and slots 1 to 4
        // are the weapon's four skills, so SkillBtns[2] follows weapon.Skill2.
        int[] skillIDs = {GlobalVar.RollingSkillIndex, weapon.Skill1, weapon.Skill2, weapon.Skill3, weapon.Skill4};

        int cnt = 0;
        foreach (SkillButton button in InGameInitializer.Instance.SkillBtns)
        {
            // The first button (slot 0) is never toggled here. For buttons 1 to 4, a skill ID of
            // zero or less hides the button and disables its handler.
            if (cnt == 0) 
            {
                cnt++;
                continue;
            }

            if (skillIDs[cnt] <= 0)
            {
                button.gameObject.SetActive(false);
                button.GetComponent<NGUIActionButtonHandler>().enabled = false;
            }
            else
            {
                button.gameObject.SetActive(true);
                button.GetComponent<NGUIActionButtonHandler>().enabled = true;
            }
            cnt++;
        }
        // BtnHandlers[0] is enabled again on every call, whatever the weapon.
        InGameInitializer.Instance.BtnHandlers[0].enabled = true;
    }
    public void InitAromrMeshData(GameObject ModelRoot, int nCharacterCode, int nBodyCode, int nHelmetCode, int nGlovesCode, int nShoesCode)
    {
        GameObject Model = ModelRoot.GetComponent<PlayerTotalSet>().Model;
        Transform ArmorContainer = Model.transform.FindChild("MA_Base");

        Transform trans = null;
        //기존 gear 해제
        UnEquipAll(ModelRoot);

        Dictionary<eArmorType, int> Armor = new Dictionary<eArmorType, int>();
        Armor.Add(eArmorType.Body, nBodyCode);
        Armor.Add(eArmorType.Helmet, nHelmetCode);
        Armor.Add(eArmorType.Gloves, nGlovesCode);
        Armor.Add(eArmorType.Shoes, nShoesCode);

        Dictionary<eArmorType, int>.Enumerator it = Armor.GetEnumerator();

        eCharacterCode nCharacterCodeToEnum = (eCharacterCode)nCharacterCode;

        while (it.MoveNext())
        {
            //item code 
            ArmorData_TorraLor tTable = DataManager.Instance.GetArmorData_Code(it.Current.Value);
            // A code with no armor table entry, such as an empty slot, falls back to the
            // character's bare mesh for that slot.
            if (tTable != null)
            {
                PlayerActor.Clothe(trans, Model, tTable.ModelName, nCharacterCodeToEnum);
            }
            else
            {
                string strModelName;
                strModelName = ECharacter.GetArmorResourcesNudeFileName(nCharacterCodeToEnum, it.Current.Key);
                if (strModelName == null)
                {
                    // If no bare mesh name exists this slot is skipped, and the remaining
                    // slots are still clothed.
                    continue;
                }
                PlayerActor.Clothe(trans, Model, strModelName, nCharacterCodeToEnum);
            }
        }
    }

    //장비 전부 해제.
    public void UnEquipAll(GameObject ModelRoot)
    {
        GameObject Model = ModelRoot.GetComponent<PlayerTotalSet>().Model;

        Transform trans = null;
        for (int i = 0; i < Model.transform.childCount; ++i)
        {
            trans = Model.transform.GetChild(i);
            // Children are matched by name fragment. Any child whose name contains one of the four
            // armor tags is removed, and other children stay.
            if (trans.name.Contains("Armor_bd"))
            {
                // Destroy is deferred to the end of the frame, so childCount and the child indexes
                // stay stable while this loop runs. The old armor stays in the hierarchy until
                // then.
                GameObject.Destroy(trans.gameObject);
                continue;
            }
            else if (trans.name.Contains("Armor_hm"))
            {
                GameObject.Destroy(trans.gameObject);
                continue;
            }
            else if (trans.name.Contains("Armor_gl"))
            {
                GameObject.Destroy(trans.gameObject);
                continue;
            }
            else if (trans.name.Contains("Armor_sh"))
            {
                GameObject.Destroy(trans.gameObject);
                continue;
            }
        }
    }

    public void SetAutoPlay(bool _bActive)
    {
        if (PlayerActorInst != null)
        {
            if (!GlobalVar.IsPVPGameMode())
                PlayerActorInst.ArrowObject.SetActive(_bActive);

            if (!_bActive)
                PlayerActorInst.FindTarget();

            // ChangeAutoAttack runs for both values of _bActive, but only when a player exists.
            // The arrow is left alone in PVP modes.
            OptionManager.Instance.ChangeAutoAttack();
        }
    }

   [HideInInspector]
   public Vector3 currentOffset = Vector3.zero;
   public void SaveOffsetCinematic() { 
      currentOffset = MainCamera.transform.position - PlayerActorInst.transform.position;
   }

   // 카메라 줌인

    PlayMakerFSM fsmCamera;
    public void SetZoomCamera(string _event)
    {
        if (null == fsmCamera)
        {
            return;
        }

        // Events containing "Master" always reach the camera FSM. Other events are dropped while
        // it is in OFF, LOAD, DIALOGUE or any Cinematic state.
        if (_event.Contains("Master"))
        {
            fsmCamera.SendEvent(_event);
        }
        else
        {
            if (fsmCamera.ActiveStateName == "OFF" ||
                fsmCamera.ActiveStateName == "LOAD" ||
                fsmCamera.ActiveStateName == "DIALOGUE")
                return;

            if (!fsmCamera.ActiveStateName.Contains("Cinematic"))
                fsmCamera.SendEvent(_event);
        }
    }

    public void SetZoomCamera(int _nCamState)
    {
    }

    public void OnActiveShakeCamera(bool _bActive)
    {
    }

    private void _ResetPathObject()
    {
        if (null == PathObjectManager.Instance)
        {
            return;
        }

        if (null == PathObjectManager.Instance)
            return;

        SceneLoadTrigger[] sljs = (SceneLoadTrigger[])FindSceneObjectsOfType(typeof(SceneLoadTrigger));
        WayPointMoveZone[] wpmz = (WayPointMoveZone[])FindSceneObjectsOfType(typeof(WayPointMoveZone));

        foreach (SceneLoadTrigger sljInst in sljs)
        {
            if (0 == sljInst.LoadingSceneIndex.Length)
                continue;
            PathObjectManager.Instance.InsertPathObjects(sljInst.gameObject);

        }

        foreach (WayPointMoveZone wpmzInst in wpmz)
        {
            if ("NextWave" == wpmzInst.tag)
            {
                PathObjectManager.Instance.InsertPathObjects(wpmzInst.gameObject);
            }
        }
    }

    private int GroupID;
    private void _FindPathObject()
    {
        if (null == PathObjectManager.Instance)
        {
            return;
        }

        WaveSpawnTrigger[] wsts = (WaveSpawnTrigger[])FindSceneObjectsOfType(typeof(WaveSpawnTrigger));
        SceneLoadTrigger[] sljs = (SceneLoadTrigger[])FindSceneObjectsOfType(typeof(SceneLoadTrigger));
        WayPointMoveZone[] wpmz = (WayPointMoveZone[])FindSceneObjectsOfType(typeof(WayPointMoveZone));

        foreach (WaveSpawnTrigger wstInst in wsts)
        {
            EnemySpawnTrigger[] ests = wstInst.transform.GetComponentsInChildren<EnemySpawnTrigger>();
            foreach (EnemySpawnTrigger estInst in ests)
            {
                // GroupID is a field that keeps counting. Every EnemySpawnTrigger under a wave
                // gets a distinct number, including across repeated calls on this instance.
                estInst.GroupID = GroupID++;
            }
        }

        foreach (SceneLoadTrigger sljInst in sljs)
        {
            // Scene load triggers with no target scene are not registered. Of the waypoint zones,
            // only those tagged "NextWave" are registered.
            if (0 == sljInst.LoadingSceneIndex.Length)
                continue;
            PathObjectManager.Instance.InsertPathObjects(sljInst.gameObject);

        }

        foreach (WayPointMoveZone wpmzInst in wpmz)
        {
            if ("NextWave" == wpmzInst.tag)
            {
                PathObjectManager.Instance.InsertPathObjects(wpmzInst.gameObject);
            }
        }
    }
    private GameObject RootGO;
	public GameObject PlayerRootObject 
    {
		get { return RootGO; }
        set { RootGO = value; }
	}

	void _StartChangeModel()
	{
		changeGO = Instantiate(ChangePlayerSetPrefab) as GameObject;
		changeGO.transform.parent = RootGO.transform;
		changeGO.transform.localPosition = Vector3.zero;
		changeGO.transform.localRotation = Quaternion.identity;
		changeGO.transform.localScale = Vector3.one;
		
		PlayerModelInfo pMInfo = changeGO.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>();
		changeGO.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().playerActor = PlayerActorInst;
		changeGO.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().RootObject = RootGO.transform;

		// 장비 착용
		changeGO.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().EquipUpdateAll(true, -1, InGameData.CharItemInfo.Weapon.Code);		
	
		// The transformed model is fully equipped but kept inactive until OnChange(true).
		changeGO.SetActive(false);
	}

	int GetMissionType(EGameMode eGameMode)
	{
		switch (GlobalVar.GameMode)
		{
		case EGameMode.E_GM_STORY:
			return (int)eMissionType.EIC_MISSION_STORY;
		case EGameMode.E_GM_ARCADE:
			return (int)eMissionType.EIC_MISSION_ARCADE;
		case EGameMode.E_GM_BOSSRAID:
			return (int)eMissionType.EIC_MISSION_BOSSRAID;
		case EGameMode.E_GM_PVP_Friendly:
        case EGameMode.E_GM_PVP_1vs1:
        case EGameMode.E_GM_PVP_3vs3:
            return (int)eMissionType.EIC_MISSION_PVP;
		}
		return -1;
	}
	
	// Reset Auto Button
	public void ResetAutoButton()
	{
        bCurrentAutoFlag = InGameData.AutoPlay;

		if (InGameData.AutoPlay)
		{
			GameObject goSEC = GameObject.Find("UI3D");
			goSEC.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").FindChild("@AutoButton").FindChild("@AutoButtonActive").gameObject.SetActive(true);
		}
		else
		{
			GameObject goSEC = GameObject.Find("UI3D");
			goSEC.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").FindChild("@AutoButton").FindChild("@AutoButtonActive").gameObject.SetActive(false);
		}

		// This follows the same sequence as PreparePlayer: the button overlay mirrors AutoPlay,
		// SetAutoPlay gets the inverse, then movement unlocks and the player goes idle.
		SetAutoPlay(!InGameData.AutoPlay);
		PlayerActorInst.MineProperty.moveCtrl.unLockMovement();
		PlayerActorInst.gameObject.GetComponentInChildren<PlayerStateFSMGeneral>().SetToIdle();
	}

	IEnumerator PreparePlayer()
	{
		// m_bWaitStart is cleared at once, ending the state of waiting before any input.
		m_bWaitStart = false;
		BossGameMode.Instance.CollectPlayerActors ();
        bCurrentAutoFlag = InGameData.AutoPlay;
        if (InGameData.AutoPlay)
		{
			GameObject goSEC = GameObject.Find("UI3D");
			goSEC.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").FindChild("@AutoButton").FindChild("@AutoButtonActive").gameObject.SetActive(true);
		}
		else
		{
			GameObject goSEC = GameObject.Find("UI3D");
			goSEC.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").FindChild("@AutoButton").FindChild("@AutoButtonActive").gameObject.SetActive(false);
		}

		// SetAutoPlay receives the inverse of AutoPlay. With auto play on, the arrow is hidden and
		// a target is searched for. With it off, the arrow is shown.
		SetAutoPlay(!InGameData.AutoPlay);
		PlayerActorInst.MineProperty.moveCtrl.unLockMovement();	
		PlayerActorInst.gameObject.GetComponentInChildren<PlayerStateFSMGeneral>().SetToIdle();
		yield break;
	}

	// Active All UI & Controller
	void ActiveUIController(bool _bActive)
	{
		InputSensor input = GameObject.Find("@UI_IngameClickObject").GetComponent<InputSensor>();
		input.enabled = _bActive;

		BoxCollider box = GameObject.Find("@JoystickObject").GetComponent<BoxCollider>();
		box.enabled = _bActive;
	}

	public IEnumerator CoStartTitle() 
	{
		IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);

		UICamera = GameObject.FindGameObjectWithTag("UICamera");

        if (GlobalVar.GameMode != EGameMode.E_GM_QUEST)
        {
            // Input and joystick are off during the intro. Outside PVP, the start motion plays for
            // 2.333 seconds first. In quest mode input is never turned off here.
            ActiveUIController(false);

            UIManager.Instance.LoadingTutorial.Show(false);

            if (GlobalVar.IsPVPGameMode() == false)
            {
                PlayerActorInst.gameObject.GetComponentInChildren<PlayerStateFSMGeneral>().SetToStartMotion();

				if(GlobalVar.GameMode == EGameMode.E_GM_STORY)
				{
					StartCoroutine(StartPlayerVoice());
				}

				yield return new WaitForSeconds(2.333f);
            }
        }
		
        // UI Active
        ActiveUIController(true);

		// A UnityEngine.Object converts to true only while it is not null and not destroyed.
		if ( true == UICamera )
		{
			Camera CAM = UICamera.GetComponent<Camera>();
			// NameToLayer returns -1 for an unknown name. Masking with 31 keeps the shift inside 0
			// to 31, so a missing name maps to layer 31.
			CAM.cullingMask |= 1 << (LayerMask.NameToLayer("UI") & 31);
			CAM.cullingMask |= 1 << (LayerMask.NameToLayer("PlayerSkinMesh_Layer") & 31);
		}

        if (InGameData.bInGameEffect == false)
        {
            // 통합 업적 업데이트
            if (DummyDataManager.Instance != null && DummyDataManager.Instance.AchievementList != null)
            {
                // GetMissionType returns -1 for modes without a mission type, such as quest, daily
                // adventure and guild war. No achievement is recorded for those.
                int missionType = GetMissionType(GlobalVar.GameMode);
                if (missionType != -1)
                {
                    // 1, 2 and 3 are QuestMissionTableCode values. One is recorded once, and two
                    // accumulate each time this mode is played.
                    DummyDataManager.Instance.AchievementList.OneTimeAchievement(1/*QuestMissionTableCode*/, missionType, 1, 0);  // 해당 모드 플레이 
                    DummyDataManager.Instance.AchievementList.AccumulateAchievement(2/*QuestMissionTableCode*/, missionType);  // 해당 모드 플레이 
                    DummyDataManager.Instance.AchievementList.AccumulateAchievement(3/*QuestMissionTableCode*/, missionType);  // 해당 모드 플레이 
                }
                if (MissionPopupMgr.Instance != null)
                {
                    MissionPopupMgr.Instance.StartMissionPopup();
                }
            }

            InGameStartEffect();
        }

        // Complete 바가 끝나고 게임시작하기를 바라는 맘에..
        float delta = -Time.deltaTime;
        while (true)
        {
            delta += Time.deltaTime;
            if (2.0f < delta)
            {
                if (!InGameData.bInGameEffect)
                {
                    if (GlobalVar.GameMode != EGameMode.E_GM_QUEST)
                    {
                        // Setting normalizedTime to 1 with speed -1 plays the intro animation
                        // backwards from its end.
                        Complet_BG.animation["Complete_Anim"].normalizedTime = 1f;
                        Complet_BG.animation["Complete_Anim"].speed = -1.0f;
                        bool bEffectP = Complet_BG.animation.Play("Complete_Anim");

                        if (null != ModeTexture)
                        {
                            ModeTexture.animation["Complete_Anim"].normalizedTime = 1f;
                            ModeTexture.animation["Complete_Anim"].speed = -1.0f;
                            bool bEffectP2 = ModeTexture.animation.Play("Complete_Anim");
                        }
                    }
                }
                break;
            }

            yield return null;
        }

        // This uses the same minus-one-frame start. The loop waits startCamDelay seconds before
        // marking the intro finished; in 1vs1 PVP there is no player of the user's (CreatePlayer)
        // and no camera delay to wait for.
        float total = -Time.deltaTime;
        while (true)
        {
            total += Time.deltaTime;
            if (PlayerActorInst == null || PlayerActorInst.MineProperty.moveCtrl.startCamDelay < total)
            {
                // Once bInGameEffect is true, a later run of this coroutine skips the achievement
                // update, the start effect and the reverse animation. Clearing bChangeZone stops
                // the friend summon resume in Start_NormalMode from running again unless the flag
                // is set anew.
                InGameData.bInGameEffect = true;
				InGameData.bChangeZone = false;
                break;
            }
            yield return null;
        }
	}

    // 스테이지 시작 연출
    private void InGameStartEffect()
    {
        GameObject goEffectRoot = uiingame.transform.FindChild("@UI_InGame").FindChild(StartEffectPanelName).FindChild(StartEffectAnchorName).gameObject;

        if (GlobalVar.GameMode != EGameMode.E_GM_QUEST)
        {
            Complet_BG = Instantiate(UIManager.Instance.StageStart_Title.Load()) as GameObject;
        }

        switch (GlobalVar.GameMode)
        {
            case EGameMode.E_GM_STORY:
                ModeTexture = Instantiate(UIManager.Instance.StageStart_Story.Load()) as GameObject;
                AttachStartEffect(goEffectRoot.transform);
                break;
            case EGameMode.E_GM_DAILY_ADVENTURE:
                ModeTexture = Instantiate(UIManager.Instance.StageStart_DailyAdventure.Load()) as GameObject;
                AttachStartEffect(goEffectRoot.transform);
                break;
            case EGameMode.E_GM_ARCADE:
                ModeTexture = Instantiate(UIManager.Instance.StageStart_Exceed.Load()) as GameObject;
                AttachStartEffect(goEffectRoot.transform);
                break;
            case EGameMode.E_GM_PVP_1vs1:
            case EGameMode.E_GM_GUILD_WAR:
            case EGameMode.E_GM_PVP_3vs3:
            case EGameMode.E_GM_PVP_Friendly:
                ModeTexture = Instantiate(UIManager.Instance.StageStart_PVP.Load()) as GameObject;
                AttachStartEffect(goEffectRoot.transform);
                break;
            case EGameMode.E_GM_BOSSRAID:
                ModeTexture = Instantiate(UIManager.Instance.StageStart_Rade.Load()) as GameObject;
                AttachStartEffect(goEffectRoot.transform);
                // Boss raid also shows the friend panel.
                setFriendInfo(true);
                break;
        }
    }

    private void AttachStartEffect(Transform _parent)
    {
        // Both Complet_BG and ModeTexture must exist. Quest mode never gets here because it has no
        // case in InGameStartEffect.
        Complet_BG.animation.Play("Complete_Anim");
        Complet_BG.transform.parent = _parent;
        Complet_BG.transform.localPosition = Vector3.zero;

        ModeTexture.animation.Play("Complete_Anim");
        ModeTexture.transform.parent = _parent;
        ModeTexture.transform.localPosition = Vector3.zero;
    }

    // 씬에 배치된 Actor 로드
    private void _LoadActorInScene()
    {
        InGameData.EnemySpawnTotalCount = 0;

        EnemySpawnTrigger[] ests = FindObjectsOfType(typeof(EnemySpawnTrigger)) as EnemySpawnTrigger[];
        EnemyManager.Instance.SetEnemySpawnTrigger(ests);

        FriendSpawnTrigger[] fsts = FindObjectsOfType(typeof(FriendSpawnTrigger)) as FriendSpawnTrigger[];
        foreach (FriendSpawnTrigger fstInst in fsts)
        {
            fstInst.PreLoad();
        }

        foreach (EnemySpawnTrigger estInst in ests)
        {
            estInst.PreLoadEnemy();
            foreach (EnemyZone zone in estInst.EnemyZonePoints)
            {
                // Only zones flagged isEnemy count toward EnemySpawnTotalCount, which is reset to
                // 0 first.
                if (zone.isEnemy)
                {
                    InGameData.EnemySpawnTotalCount++;
                }
            }
        }

        // 스테이지 클리어 조건
        GameObject goCinematic = GameObject.Find("Cinematic");
        if (null != goCinematic)
        {
            PlayMakerFSM fsm = goCinematic.GetComponent<PlayMakerFSM>();
            foreach (HutongGames.PlayMaker.FsmState state in fsm.FsmStates)
            {
                foreach (HutongGames.PlayMaker.FsmStateAction action in state.Actions)
                {
                    // The break leaves only the current state's action list. A ClearStage in a
                    // later state therefore overwrites the condition.
                    if (action.GetType() == typeof(ClearStage))
                    {
                        eClearCondition = ((ClearStage)action).condition;
                        break;
                    }
                }
            }
        }
        else
        {
            // Without a Cinematic object, the stage clears by kills.
            eClearCondition = ClearStage.eClearCondition.E_CLEAR_KILL;
        }

        isLoadActorInScene = true;
    }

    // 펫 생성
    public void _LoadPetInScene()
    {
        // A pet code of 0 means no pet is equipped, and nothing is created.
        if (InGameData.CharItemInfo.Pet.Code == 0)
        {
            return;
        }

        // GetPetIndexByCode is treated as 1-based, so index 1 reads petData[0].
        int petIndex = DataManager.Instance.GetPetIndexByCode(InGameData.CharItemInfo.Pet.Code) - 1;
        StringBuilder sb = new StringBuilder();
        sb.Append(DataManager.Instance.petData[petIndex].ModelName);
        string strPetModelName = sb.ToString();

        GameObject petSource = Instantiate(Resources.Load(PetRootResource)) as GameObject;
        if (null == petSource)
        {
            petSource = AssetBundleManager.Instance.GetPet(strPetModelName) as GameObject;
        }

        // A fresh copy is made from petSource and the source is destroyed, leaving one pet root in
        // the scene.
        GameObject petRoot = Instantiate(petSource) as GameObject;
        Destroy(petSource);
        petRoot.transform.position = InitPlayerTransform.position;
        petRoot.transform.rotation = InitPlayerTransform.rotation;

        GameObject petPrefab = AssetBundleManager.Instance.GetPet(strPetModelName) as GameObject;
        if (null == petPrefab)
        {
            return;
        }

        // 모델 생성
        GameObject petModel = Instantiate(AssetBundleManager.Instance.GetPet(strPetModelName)) as GameObject;
        petModel.transform.parent = petRoot.transform;
        // The model sits 2 units above and 0.7 in front of the pet root.
        petModel.transform.localPosition = new Vector3(0, 2.0f, 0.7f);
        petModel.transform.localRotation = Quaternion.identity;

        PetTotalSet petSet = petModel.GetComponent<PetTotalSet>();
        EnemyModelInfo modelInfo = petSet.Model.GetComponent<EnemyModelInfo>();
        if (modelInfo != null)
        {
            petSet.Model.GetComponent<EnemyModelInfo>().RootObject = petRoot.transform;
        }

        // Actor 설정
        PetActor pet = petRoot.GetComponent<PetActor>();
        pet.ModelPref = petModel.GetComponent<PetTotalSet>().Model;
        pet.PlayerGO = normalGO;
        // The pet offset is looked up under the player root (normalGO's parent). CreatePlayer must
        // therefore run first, and it also sets InitPlayerTransform.
        pet.OffsetPosGO = normalGO.transform.parent.FindChild(PetOffsetName).gameObject;
    }

    IEnumerator CoActiveLoadCamera()
    {
        GameObject goLoadingEffectCam = GameObject.Find("@LoadingEffectCamera");

        if (goLoadingEffectCam)
        {
            // This waits a single frame when enemies are not loaded, not until they are. The
            // loading camera is then removed and the UI3D camera turned on.
            if (!isLoadEnemy)
            {
                yield return 0;
            }

            Destroy(goLoadingEffectCam);

            GameObject go_UI3D = GameObject.Find("UI3D");

            if(null != go_UI3D )
            {
                Camera UI3Dcam = go_UI3D.GetComponentInChildren<Camera>();
                if( null != UI3Dcam )
                {
                    UI3Dcam.enabled = true;
                }
            }
        }

        GameObject LoadCamObj = GameObject.FindGameObjectWithTag("UICamera");

        if (LoadCamObj)
        {
            Camera LoadCam = LoadCamObj.GetComponent<Camera>();
        }   
    }

    private void UnVisibleWithTag(string _tag)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(_tag);
        foreach (GameObject go in gos)
        {
            go.SetActive(false);
        }
    }

    // 연출이 끝나고 카메라는 다시 세운다.
    void UnVisibleCameraPoint()
    {
        GameObject[] CameraPoints = GameObject.FindGameObjectsWithTag("CameraPoint");
        foreach (GameObject go in CameraPoints)
        {
            go.SetActive(false);
        }
    }

	public void OnChange (bool _bChange) 
	{
		if( true == _bChange) 
		{
			// OnChange(true) needs changeGO from _StartChangeModel. Only one of the two models is
			// active, and ModelPref always points at the active one.
			PlayerActorInst.ModelPref = changeGO.GetComponent<PlayerTotalSet>().Model ;

			changeGO.SetActive(true);
			normalGO.SetActive(false);
		}
		else
		{
			PlayerActorInst.ModelPref = normalGO.GetComponent<PlayerTotalSet>().Model ;

			normalGO.SetActive(true);
			changeGO.SetActive(false);
		}

	}

    public void OnChangeCharacter(GameObject _playerSetPrefab, GameObject _changePlayerSetPrefab)
    {
        PlayerSetPrefab = _playerSetPrefab;
        ChangePlayerSetPrefab = _changePlayerSetPrefab;
    }

    public void InGameQuestDialogueRecevie()
    {
        int questid = InGameData.CurrentQuestID;
        switch (questid)
        {
            // Only quest 10000 opens a dialogue, and backupidx keeps the dialogue count at that
            // moment. The pause block below applies to every quest ID.
            case 10000:
                uiingame.transform.FindChild("Halter").transform.FindChild("@QuestDialogue").transform.FindChild("@UI_InGame").GetComponent<UIPanel>().enabled = false;

                uiingame.transform.FindChild("Halter").transform.FindChild("@QuestDialogue").transform.FindChild("jq_speak").gameObject.SetActive(true);
                fsmDialog = uiingame.transform.FindChild("Halter").transform.FindChild("@QuestDialogue").transform.FindChild("jq_speak").FindChild("@QuestDialogueManager").GetComponent<PlayMakerFSM>();
                fsmDialog.SendEvent("STARTDIALOG");
                backupidx = InGameData.CurrentQuestDialogCount;
                break;
            default:
                break;
        }

		// Pause process block
		InGamePause.Instance.SetActiveDialogEvent(false);
    }

    void setFriendInfo(bool bFlag)
    {
        GameObject goSEC = GameObject.Find("UI3D");
        
        Transform tCenter   = goSEC.transform.FindChild("@UI_InGame");
        Transform tLeft     = tCenter.transform.FindChild("@FriendPanel");

        if(null != tLeft )
            tLeft.gameObject.SetActive(bFlag);

        if (bFlag == false)
            return;

        for(int i=0; i<4; ++i)
        {
            string strLeftPanel = string.Format("UI_Friend_{0}", i+1);
            GameObject GOLeftPalel = tLeft.transform.FindChild(strLeftPanel).gameObject;

            if(null == GOLeftPalel )
            {
                continue;
            }
            // Panels UI_Friend_1 to UI_Friend_4 map to listFriendsEquip[0] to [3]. Panels past the
            // list are hidden, and each shown panel starts with a full time gauge.
            if(i >= InGameData.listFriendsEquip.Count)
            {
                GOLeftPalel.SetActive(false);
            }
            else
            {
                InGameFriendData friendInst = InGameData.listFriendsEquip[i];
                if(null == friendInst )
                {
                    continue;
                }
                UILabel labelname = GOLeftPalel.transform.FindChild("Label_Name").GetComponent<UILabel>();
                UISprite spriteface = GOLeftPalel.transform.FindChild("jProfileTexture").GetComponent<UISprite>();
                UISprite backeh = GOLeftPalel.transform.FindChild("jTimeGauge").GetComponent<UISprite>();

                if(null != labelname)
                {
                    labelname.text = friendInst.UserNickName;
                }
                if(null != spriteface)
                {
                    spriteface.spriteName = Util.UtilUI.GetCharacterImageName(friendInst.CharItemInfo.Character.Code);
                }
                if(null != backeh)
                {
                    backeh.fillAmount = 1.0f;
                }
            }
        }
    }

    public GameObject Create_FriendGameObject(string _root_name, InGameFriendData _equipdata, Vector3 pos, Quaternion rot)
    {
        // This returns null and creates nothing when the name or equip data is null, or when the
        // character code has no data.
        if(null == _root_name || null == _equipdata )
        {
            return null;
        }

        // 데이터를 받아서 오브젝트를 생성한다.
        var characterinfo = DataManager.Instance.GetCharacterData(_equipdata.CharItemInfo.Character.Code, 1);
        if (characterinfo == null)
        {
            return null;
        }

        GameObject root = Instantiate(Resources.Load("NPC/BattleHelpers")) as GameObject;
        root.name = _root_name;
        root.transform.position = pos;
        root.transform.rotation = rot;
        NavMeshAgent agent = root.AddComponent<NavMeshAgent>();

        // 모델 생성
        var model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(characterinfo.ModelPrefName, (eCharacterCode)characterinfo.ItemCode)) as GameObject;
        model.transform.parent = root.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>().RootObject = root.transform;

        // Actor 부착 및 설정
        FriendActor friend  = root.AddComponent<FriendActor>();
        friend.ModelPref    = model.GetComponent<PlayerTotalSet>().Model;
        friend.USN          = _equipdata.FriendUSN;
		friend.ConnectPVP();

		// Fsm
		friend.playerFSM	= friend.friendFSM = root.AddComponent<FriendAIFSMGeneral>();
		friend.playerFSM.owner	= friend;
        friend.playerFSM.MyTeam = true;       // false => Enemy

        InitAromrMeshData(model, _equipdata.CharItemInfo.Character.Code, _equipdata.CharItemInfo.Body.Code, _equipdata.CharItemInfo.Helmet.Code, _equipdata.CharItemInfo.Gloves.Code, _equipdata.CharItemInfo.Shoes.Code);
        friend.EquipData            = _equipdata;
		// Helpers go on layer 15 with MyTeam true. Create_EnemyGameObject uses layer 11 with
		// MyTeam false.
		SetLayerRecursively(root, 15);

        // 들고 있는 Rune
        friend.goRune = Instantiate(Resources.Load("InGame/Player/Rune_circle_Target_Party")) as GameObject;
        friend.goRune.transform.parent = root.transform;
        friend.goRune.transform.localPosition = new Vector3(0, 0.2f, 0);
        friend.goRune.transform.localRotation = Quaternion.identity;

        // GuildWar 상황이면
        GameObject HPBar = null;
        // In guild war the HP bar is created under the bottom-right anchor, linked to this root
        // and left hidden.
        if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
        {
            // 해당 오브젝트 생성
            HPBar = UIIngame_GuildWar.Get_NewFriendHP();
            HPBar.SetActive(true);
            HPBar.name = "New_InGame_2DWorldHP";
            HPBar.transform.parent = UIIngame_GuildWar.gameObject.transform.FindChild("Anchor_Bottom_Right");    // Anchor
            friend.GuildWar_HP = HPBar.GetComponent<UIGuildWar_HP>();
            friend.GuildWar_HP.Player_Trans = root.transform;       // 설정
            HPBar.transform.localPosition = Vector3.zero;
            HPBar.transform.localScale = Vector3.one;

            friend.GuildWar_HP.Hide();
        }

        return root;
    }

    public GameObject Create_EnemyGameObject(string _root_name, InGameFriendData _equipdata, Vector3 pos, Quaternion rot)
    {
        // This returns null and creates nothing when the name or equip data is null, or when the
        // character code has no data.
        if (null == _root_name || null == _equipdata)
        {
            return null;
        }

        // 데이터를 받아서 오브젝트를 생성한다.
        var characterinfo = DataManager.Instance.GetCharacterData(_equipdata.CharItemInfo.Character.Code, 1);
        if (characterinfo == null)
        {
            return null;
        }

        GameObject root = Instantiate(Resources.Load("NPC/BattleHelpers")) as GameObject;
        root.name = _root_name;
        root.transform.position = pos;
        root.transform.rotation = rot;
        NavMeshAgent agent = root.AddComponent<NavMeshAgent>();

        // 모델 생성
        var model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(characterinfo.ModelPrefName, (eCharacterCode)characterinfo.ItemCode)) as GameObject;
        model.transform.parent = root.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>().RootObject = root.transform;

        // Actor 부착 및 설정
        PVPEnemyActor pvpEnemy = root.AddComponent<PVPEnemyActor>();
        pvpEnemy.ModelPref = model.GetComponent<PlayerTotalSet>().Model;
        pvpEnemy.USN = _equipdata.FriendUSN;
		pvpEnemy.ConnectPVP();

		// Fsm
		pvpEnemy.playerFSM	= pvpEnemy.PVPFSM = root.AddComponent<PVPEnemyAIFSMGeneral>();
		pvpEnemy.playerFSM.owner = pvpEnemy;
        pvpEnemy.playerFSM.MyTeam   = false;       // false => Enemy

        InitAromrMeshData(model, _equipdata.CharItemInfo.Character.Code, _equipdata.CharItemInfo.Body.Code, _equipdata.CharItemInfo.Helmet.Code, _equipdata.CharItemInfo.Gloves.Code, _equipdata.CharItemInfo.Shoes.Code);
        pvpEnemy.EquipData          = _equipdata;
        SetLayerRecursively(root, 11);      // Friend PVP Enemey

        // 들고 있는 Rune
        pvpEnemy.goRune = Instantiate(Resources.Load("InGame/Player/Rune_circle_Target_Enemy")) as GameObject;
        pvpEnemy.goRune.transform.parent = root.transform;
        pvpEnemy.goRune.transform.localPosition = new Vector3(0, 0.2f, 0);
        pvpEnemy.goRune.transform.localRotation = Quaternion.identity;

        // GuildWar 상황이면
        GameObject HPBar = null;
        if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
        {
            // 해당 오브젝트 생성
            HPBar = UIIngame_GuildWar.Get_NewEnemyHP();
            HPBar.SetActive(true);
            HPBar.name = "New_InGame_2DWorldHP";
            HPBar.transform.parent = UIIngame_GuildWar.gameObject.transform.FindChild("Anchor_Bottom_Right");    // Anchor
            pvpEnemy.GuildWar_HP = HPBar.GetComponent<UIGuildWar_HP>();
            pvpEnemy.GuildWar_HP.Player_Trans = root.transform;       // 설정
            HPBar.transform.localPosition = Vector3.zero;
            HPBar.transform.localScale = Vector3.one;

            pvpEnemy.GuildWar_HP.Hide();
        }

        return root;
    }

	IEnumerator coSyncCameraMoveButton()
	{
		yield return new WaitForSeconds(0.25f);

		while ( true )
		{
			// This runs every frame for the life of this component. It rewrites the sprite only in
			// daily adventure and story, and only when it differs from the camera option.
			if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE || GlobalVar.GameMode == EGameMode.E_GM_STORY)
			{
				if (false == isSyncCameraMoveButton())
				{
					SetCameraMoveButton();
				}
			}

			yield return null;
		}
	}

	public bool isSyncCameraMoveButton()
	{
		GameObject goSEC = uiingame.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").gameObject;
		Transform t = goSEC.transform.FindChild("@CameraMoveButton");
		bool bSync = true;
		
		// This reports in sync when the button is missing or the option has no matching case.
		if (t != null)
		{
			switch (OptionManager.Instance.GetEnumCameraOption())
			{
				case PlayerMoveController.CameraMoveWork.Dynamic:
					if (t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName != "CameraDistanceSetting_title_Dynamic")
						bSync = false;
					break;
				case PlayerMoveController.CameraMoveWork.NearDistance:
					if (t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName != "CameraDistanceSetting_title_Near")
						bSync = false;
					break;
				case PlayerMoveController.CameraMoveWork.MiddleDistance:
					if (t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName != "CameraDistanceSetting_title_Middle")
						bSync = false;
					break;
				case PlayerMoveController.CameraMoveWork.FarDistance:
					if (t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName != "CameraDistanceSetting_title_Far")
						bSync = false;
					break;
			}
		}

		return bSync;
	}

	public void SetCameraMoveButton()
	{
		GameObject goSEC = uiingame.transform.FindChild("@UI_InGame").FindChild("BasePanel").FindChild("@Gauge").gameObject;
		Transform t = goSEC.transform.FindChild("@CameraMoveButton");

		if (t != null)
		{
			// The distance label appears only in daily adventure and story, and other modes hide
			// it.
			if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE || GlobalVar.GameMode == EGameMode.E_GM_STORY)
			{
                t.transform.FindChild("Texture_CameraDistance").gameObject.SetActive(true);

				switch (OptionManager.Instance.GetEnumCameraOption())
				{
					case PlayerMoveController.CameraMoveWork.Dynamic:
						t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName = "CameraDistanceSetting_title_Dynamic";
						break;
					case PlayerMoveController.CameraMoveWork.NearDistance:
						t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName = "CameraDistanceSetting_title_Near";
						break;
					case PlayerMoveController.CameraMoveWork.MiddleDistance:
						t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName = "CameraDistanceSetting_title_Middle";
						break;
					case PlayerMoveController.CameraMoveWork.FarDistance:
						t.transform.FindChild("Texture_CameraDistance").gameObject.GetComponent<UISprite>().spriteName = "CameraDistanceSetting_title_Far";
						break;
				}
			}
			else
			{
				t.transform.FindChild("Texture_CameraDistance").gameObject.SetActive(false);
			}
		}
	}

    public GameObject UIInGame
    {
        get { return uiingame; }
    }
    public UIGuildWar_InGame UIIngame_GuildWar
    {
        get { return _uiingame_GuildWar; }
    }
    private GameObject uiingame;
    private GameObject uidialog;
    PlayMakerFSM fsmDialog;
    private UIGuildWar_InGame _uiingame_GuildWar;

    void InitUI()
    {
        fsmCamera = this.GetComponent<PlayMakerFSM>();
		
		// 먼저 로딩 Camera OFF
		GameObject LoadCamObj = GameObject.Find("@LoadingEffectCamera");

		if( null != LoadCamObj)
		{
			// The loading camera is parked at y = 1000.
			Vector3 v3 = Vector3.zero;
			v3.y = 1000;
			LoadCamObj.transform.position = v3;
		}

        // 인게임 UI는 Assetbundle 에서 찾는다
        uiingame = CompulsionLoad.Instance.GetInGameUI();

        if (null != uiingame)
        {
            Vector3 v3 = Vector3.zero;
            v3.y = 1000;
            uiingame.transform.position = v3;        // 위치 밀기

            if (null != UIManager.Instance && GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1 && GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR )
            {
                GameObject outgameUICam = UIManager.Instance.getOutGameUICamera();
            }
        }
    }

    public void InitOption()
    {
		GameObject LoadCamObj = GameObject.Find("@LoadingEffectCamera");

		if (null != LoadCamObj)
		{
			Camera LoadCam = LoadCamObj.GetComponentInChildren<Camera>();
			if (null != LoadCam)
			{
				// The loading camera stays on and the in-game UI camera off until
				// CoActiveLoadCamera enables the camera under "UI3D".
				LoadCam.enabled = true;

				if (null != uiingame)
				{
					Camera UI2Dcam = uiingame.GetComponentInChildren<Camera>();
					if (null != UI2Dcam)
					{
						UI2Dcam.enabled = false;
					}
				}
			}
		}


		// UI ID Setting
		InputDispatcher.Instance.UsingUIID = 0;
	}

	public void InGameSetResolution()
	{
	}

}

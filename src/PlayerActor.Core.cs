using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NS_PlayerActor;

/// <summary>
/// The core of the player actor: its property holder, state machine and effect pool, the state
/// flags other scripts read, the HUD it drives, the protected stat holders, and the set-up that
/// loads the sets of the weapon in hand. FriendActor and PVPEnemyActor override the virtual
/// steps with their own set-up.
/// </summary>
public partial class PlayerActor : Actor
{
	internal PlayerActorProperty MineProperty;

	// state machine and effects
	[HideInInspector]
	public PlayerStateFSMGeneral playerFSM;
	[HideInInspector]
	public EffectPool_PerPlayer PlayerEffectPool = new EffectPool_PerPlayer();
	[HideInInspector]
	public eRootWeaponType RootWType;
	[HideInInspector]
	public int CurrentWeaponClass;
	[HideInInspector]
	public List<SkillData_TorraLor> listSkillData = new List<SkillData_TorraLor>();

	// Name of the effect played when the player summons a friend; pooled by CreateSummonEffectPool.
	public string SummonEffectName = string.Empty;

	// state flags
	[HideInInspector]
	public bool IsUserPlayer = false;
	[HideInInspector]
	public bool bMyCharacter = false;
	[HideInInspector]
	public bool DidStartProc = false;
	[HideInInspector]
	public bool IsCinematic = false;
	[HideInInspector]
	public bool IsStop = false;
	[HideInInspector]
	public static bool playerDead = false;
	[HideInInspector]
	public bool Reviving = false;
	[HideInInspector]
	public bool IsPassive = false;
	[HideInInspector]
	public bool bPassiveOnce = false;
	[HideInInspector]
	public bool IsSkillCamera = false;
	[HideInInspector]
	public bool IsShakeCamera = false;
	[HideInInspector]
	public bool IsGoldAuto = false;
	[HideInInspector]
	public bool IsSummonFriend = false;
	[HideInInspector]
	public bool bOnceInvincible = false;
	[HideInInspector]
	public bool bOnceInvincible_Monster = false;
	// False while the PvP body collider of this player is switched off.
	[HideInInspector]
	public bool Is_PvP_ColliderAlive = true;
	// The character's class; this version has no sword master, so every player is eJust.
	[HideInInspector]
	public ClassType characterType = ClassType.eJust;

	// hit bookkeeping: the start time of the combo, skill or dash that last hit this player, and
	// the combo of the opponent that hit it
	[HideInInspector]
	public float HitComboStartTime;
	[HideInInspector]
	public float HitSkillStartTime;
	[HideInInspector]
	public float HitDashStartTime;
	[HideInInspector]
	public int curEnemyComboID = -1;

	// automatic play
	public float autoTargetRange = 20.0f;
	public float autoTargetAngle = 60.0f;
	[HideInInspector]
	public float colliderRadius;

	// rage gauge
	[HideInInspector]
	public int Rage = 0;
	public int MaxRage = 100;

	// frames (30 per second) of the respawn wait and the hit tint
	public float fPlayerRespawnWaitFrame = 90f;
	public float fPlayerShaderBeginFrame = 3f;
	public Color fPlayerShaderDamageColor = new Color(1f, 0f, 0f, 1f);
	protected ShaderController _ShaderController;
	// The model's emission colour, which the stage end holds at black.
	public ShaderController BlackSkillEffect { get { return _ShaderController; } }

	/// <summary>
	/// The model's shader controller (added when the model has none), which the hit shading uses.
	/// </summary>
	protected void InitShaderController()
	{
		_ShaderController = MineProperty.totalSet.Model.GetComponent<ShaderController>();
		if (null == _ShaderController)
			_ShaderController = MineProperty.totalSet.Model.AddComponent<ShaderController>();
	}

	// passive values
	[HideInInspector]
	public float fTotal_Atk_DmgRate;
	[HideInInspector]
	public float fDuration_Skill2;
	[HideInInspector]
	public float fOriginWalkingSpeed;
	[HideInInspector]
	public float PassiveDurationtime;
	// Chance in percent that OnTakeHP goes on.
	public int TestTakeHPRate = 100;
	public static float fCriticalDamageRate;
	public static float fHpSteal;
	float slowRate = 1.0f;

	// buff items bought for the stage
	[HideInInspector]
	public SecureValues.SecureInt[] UseBuffItems = new SecureValues.SecureInt[0];

	// dummies and objects under the player
	[HideInInspector]
	public GameObject goExtCollDummy;
	[HideInInspector]
	public GameObject goHoldingCollDummy;
	[HideInInspector]
	public GameObject goPassiveCollDummy;
	public GameObject goRune;
	public GameObject ArrowObject;
	public GameObject _ArmModel;
	[HideInInspector]
	public List<GameObject> GuildWarSkillEffect_List = new List<GameObject>();
	GameObject m_goBuffIconController;
	Comparison<SphereCollider> colliderSortLeft;
	Comparison<SphereCollider> colliderSortRight;

	// HUD (the user's, from the in-game UI: _InitHUD; the labels are shared by every player)
	public UISprite HpSlider;
	public UISprite ExperienceSlider;
	public UISprite PlayerImg;
	public UISprite ComboImg;
	public GameObject HpWarning;
	public GameObject HPWarningEffect;
	public GameObject ExperienceEffect;
	public GameObject goCombo;
	public GameObject goComboBonus;
	public UILabel lbCombo;
	public UILabel lbComboBonus;
	public UILabel lbGold;
	public static UILabel lbCurrentHP;
	public static UILabel lbMaxHP;
	public static UILabel currentExp;
	public Vector3 comboInPosition;
	public Vector3 comboBonusInPosition;
	[HideInInspector]
	public float fComboStartTime;
	[HideInInspector]
	public float fComboHoldingTime;
	[HideInInspector]
	public float fComboImgStartTime;
	[HideInInspector]
	public float fComboImgHoldingTime;
	[HideInInspector]
	public Queue<GameObject> objLevelUpPanel = new Queue<GameObject>();
	[HideInInspector]
	public UIGuildWar_HP GuildWar_HP;
	[HideInInspector]
	public PlayMakerFSM QuestTriggerFsm;

	// game over countdown
	GameObject GameOver;
	GameObject Continue;
	GameObject ContinueNumber;
	int count;

	#region - secure stat holders -
	SecureValues.TorraLorLong _TORRALOR_USN = new SecureValues.TorraLorLong(0);
	SecureValues.SecureInt _TORRALOR_StageGold = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_KillCount = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_nTotalScore = new SecureValues.SecureInt(0);

	SecureValues.SecureInt _TORRALOR_Add_AttackDamage = new SecureValues.SecureInt(0);
	SecureValues.TorraLorFloat _TORRALOR_Add_CriticalRate = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_Add_AttackSpeed = new SecureValues.TorraLorFloat(0f);
	SecureValues.SecureInt _TORRALOR_Add_Defense = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_Add_HP = new SecureValues.SecureInt(0);
	SecureValues.TorraLorFloat _TORRALOR_Add_RageTake = new SecureValues.TorraLorFloat(0f);
	SecureValues.SecureInt _TORRALOR_Add_HpRegen = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_Add_MoveSpeed = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_Add_HpSteal = new SecureValues.SecureInt(0);
	SecureValues.TorraLorFloat _TORRALOR_Add_SkillCooltimeDecrese = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_fDodgeRate = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_fHitRate = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_nInvincibleHpPercent = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_DamagePowerValue = new SecureValues.TorraLorFloat(0f);

	// passive triggers, 0 false and 1 true
	SecureValues.SecureInt _TORRALOR_bLowerHpPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bRevivalPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bCriticalPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bCriticalDamagePassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bComboCountPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bCompleteComboPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bDamageCompletePassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bVampirePassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bBerserkPassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bHitCompletePassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bDodgeSkillUsePassive = new SecureValues.SecureInt(0);
	SecureValues.SecureInt _TORRALOR_bActiveSkillUsePassive = new SecureValues.SecureInt(0);

	// active buffs, shared by every player as their properties are
	static SecureValues.SecureInt _TORRALOR_bDivineShield = new SecureValues.SecureInt(0);
	static SecureValues.SecureInt _TORRALOR_bImmortal = new SecureValues.SecureInt(0);
	static SecureValues.SecureInt _TORRALOR_bProtect = new SecureValues.SecureInt(0);
	static SecureValues.TorraLorFloat _TORRALOR_fCriticalRate = new SecureValues.TorraLorFloat(0f);
	static SecureValues.TorraLorFloat _TORRALOR_fCriticalDamage = new SecureValues.TorraLorFloat(0f);
	static SecureValues.TorraLorFloat _TORRALOR_fProtectValue = new SecureValues.TorraLorFloat(0f);
	static SecureValues.TorraLorFloat _TORRALOR_fIncreaseAttackSpeed = new SecureValues.TorraLorFloat(0f);
	static SecureValues.TorraLorFloat _TORRALOR_passiveAtkDamage = new SecureValues.TorraLorFloat(0f);
	static SecureValues.SecureInt _TORRALOR_passiveHP = new SecureValues.SecureInt(0);
	SecureValues.TorraLorFloat _TORRALOR_PassiveBerserkATK = new SecureValues.TorraLorFloat(0f);
	SecureValues.TorraLorFloat _TORRALOR_PassiveBerserkDef = new SecureValues.TorraLorFloat(0f);
	#endregion

	#region - running combo, skill and dash (kept in MineProperty) -
	public int CurComboID { get { return MineProperty.curComboID; } }
	public int CurSkillID { get { return MineProperty.CurSkillID; } }
	public int CurPassiveSkillID { get { return MineProperty.curPassiveSkillID; } }
	public float ComboStartTime { get { return MineProperty.ComboStartTime; } }
	public float SkillStartTime { get { return MineProperty.SkillStartTime; } }
	public float DashStartTime { get { return MineProperty.dashStartTime; } }
	public PlayerComboInfo ComboInfo { get { return MineProperty.comboInfo; } }
	public PlayerSkillInfoSData CurSkillInfoData { get { return MineProperty.curSkillInfoData; } }
	public PlayerDashInfoData CurDashInfoData { get { return MineProperty.DashInfoData; } }
	public PlayerTotalSet TotalSet { get { return MineProperty.totalSet; } }
	// Hits of the running combo.
	public int AllCombo { get { return nComboCount; } }

	/// <summary>
	/// The step of the running skill's chain (its set number), -1 when no skill runs. Targets
	/// take one hit per step.
	/// </summary>
	public int CurNextSkillID
	{
		get
		{
			if (-1 == MineProperty.CurSkillID)
				return -1;

			return MineProperty.curSkillNumber;
		}
	}

	/// <summary>
	/// Skill data of the running passive skill (entry 0 of the passive skill info), or null.
	/// </summary>
	public PlayerSkillInfoSData CurPassiveSkillInfoData
	{
		get
		{
			if (null == MineProperty.PassiveInfo)
				return null;

			return MineProperty.PassiveInfo.SkillInfoData[0];
		}
	}
	#endregion

	protected override void Awake()
	{
		base.Awake();

		MineProperty = new PlayerActorProperty();
		Property = MineProperty;

		// The scene set-up locks the movement as soon as the player is made.
		MineProperty.moveCtrl = GetComponent<PlayerMoveController>();
	}

	/// <summary>
	/// Set-up of the user's own player from the session data: components, weapon mounts,
	/// colliders, then the sets of the weapon in hand, the stats and the state machine.
	/// </summary>
	void Start()
	{
		bMyCharacter = IsUserPlayer;
		USN = DummyDataManager.Instance.GameUser.m_GameUsn;

		PlayerEffectPool.Initialize(InGameInitializer.Instance.EffectPoolManager);

		colliderRadius = MainCollider.radius;
		_InitExtensionCollider();
		_InitHoldingCollider();
		_InitPassiveCollider();
		_InitShadowPlane();

		MineProperty.name = Name;
		MineProperty.totalSet = GetComponentInChildren<PlayerTotalSet>();
		MineProperty.movement = GetComponentInChildren<MovementFree>();
		MineProperty.AudSource = GetComponentInChildren<AudioSource>();
		MineProperty.anim = MineProperty.totalSet.Model.GetComponentInChildren<Animation>();

		GameObject aiSetObject = GameObject.Find("[AI_SET]");
		if (null != aiSetObject)
			MineProperty.AISet = aiSetObject.GetComponent<PlayerAISet>();

		InitShaderController();

		if (null != MineProperty.movement)
			fOriginWalkingSpeed = MineProperty.movement.walkingSpeed;

		UseBuffItems = InGameData.Buff_ItemValue;

		InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code).Type;
		EquipmentInfo equipment = MineProperty.totalSet.Model.GetComponent<EquipmentInfo>();
		equipment.playerActor = this;
		equipment.EquipUpdateAll(false, -1, InGameData.CharItemInfo.Weapon.Code);
		SetWeaponDummy(InGameData.WeaponType);

		if (IsUserPlayer)
			_InitHUD();

		OnReLoad();

		DidStartProc = true;
	}

	#region - set-up steps -
	/// <summary>
	/// The user's gauges, combo count and HP and exp labels, from the stage's in-game UI.
	/// </summary>
	void _InitHUD()
	{
		Transform gauge = CompulsionLoad.Instance.GetInGameUI().transform.FindChild("@UI_InGame/BasePanel/@Gauge");
		HpSlider = gauge.FindChild("HpField").GetComponent<UISprite>();
		ExperienceSlider = gauge.FindChild("ExpField").GetComponent<UISprite>();
		PlayerImg = gauge.FindChild("PlayerImg").GetComponent<UISprite>();
		HpWarning = gauge.FindChild("HpWarning").gameObject;
		HPWarningEffect = gauge.FindChild("HPWarningEffect").gameObject;
		ExperienceEffect = gauge.FindChild("ExperienceEffect").gameObject;
		goCombo = gauge.FindChild("Combo").gameObject;
		ComboImg = goCombo.transform.FindChild("ComboImg").GetComponent<UISprite>();
		lbCombo = goCombo.transform.FindChild("Label_Combo").GetComponent<UILabel>();
		goComboBonus = gauge.FindChild("ComboBonus").gameObject;
		lbComboBonus = goComboBonus.transform.FindChild("Label_ComboBonus").GetComponent<UILabel>();
		lbCurrentHP = gauge.FindChild("Label_CurrentHP").GetComponent<UILabel>();
		lbMaxHP = gauge.FindChild("Label_MaxHP").GetComponent<UILabel>();
		currentExp = gauge.FindChild("Label_Exp").GetComponent<UILabel>();
	}

	/// <summary>
	/// Finds the pelvis of the model (a transform named "pelvis" in any case, else the last
	/// skinned mesh transform that has children) and the root the root motion is measured from.
	/// </summary>
	public void Initialize()
	{
		Component[] components = GetComponentsInChildren(typeof(Transform));

		if (rootNode == null)
			rootNode = transform;

		if (pelvis == null)
		{
			foreach (Transform t in components)
			{
				if (pelvis == null && t.name.ToLower() == "pelvis")
					pelvis = t;
			}
		}

		if (pelvis == null)
		{
			foreach (Transform t in components)
			{
				if (t.GetComponent(typeof(SkinnedMeshRenderer)) == null)
					continue;

				if (t.GetComponentsInChildren(typeof(Transform)).Length > 1)
					pelvis = t;
			}
		}

		if (null == animInfoTable)
			animInfoTable = new Dictionary<AnimationState, AnimInfo>();
	}

	/// <summary>
	/// Takes the state machine on this object, gives it the combo speed of the stats and starts it.
	/// </summary>
	public void InitAI()
	{
		if (null == playerFSM)
			playerFSM = GetComponent<PlayerStateFSMGeneral>();

		playerFSM.SetComboSpeed(Basic_AttackSpeed);
		playerFSM.StartAI();
	}

	/// <summary>
	/// Clears the additive bonuses and fills HP from the stats.
	/// </summary>
	public void SetStats()
	{
		Add_AttackDamage = 0;
		Add_Defense = 0;
		Add_CriticalRate = 0.0f;
		Add_AttackSpeed = 0.0f;
		Add_HP = 0;
		Add_RageTake = 0.0f;
		Add_HpRegen = 0;
		Add_MoveSpeed = 0;
		Add_HpSteal = 0;
		Add_SkillCooltimeDecrese = 0.0f;

		OriginHP = HP = Get_Total_HP();
	}

	/// <summary>
	/// Fills slot _weaponType of the total set with the basic animations, dash and combo of
	/// character _charCode for that weapon family, taken from the basic ability bundles, and
	/// pools their effects. A slot already filled is kept unless _bReload is true.
	/// </summary>
	public void Set_BasicAnim_Dash_Combo(eCharacterCode _charCode, eWeaponType _weaponType, bool _bReload = false)
	{
		PlayerTotalSet.SetData setData = MineProperty.totalSet.SetDatas[(int)_weaponType];
		eRootWeaponType rootWType = EWeapon.ConvertWType_ToRootWT(_weaponType);

		if (_bReload || null == setData.BasicAnimation)
			setData.Set_BasicAnimation(_charCode, rootWType);

		if (_bReload || null == setData.DashInfo)
		{
			GameObject dash = AssetBundleManager.Instance.GetBasicAbility(_charCode, rootWType, AssetBundleManager.BasicAbility.Dash) as GameObject;
			if (null != dash)
				setData.DashInfo = dash.GetComponent<PlayerDashInfo>();
		}

		if (_bReload || null == setData.ComboInfo)
		{
			GameObject combo = AssetBundleManager.Instance.GetBasicAbility(_charCode, rootWType, AssetBundleManager.BasicAbility.Combo) as GameObject;
			if (null != combo)
			{
				setData.ComboInfo = combo.GetComponent<PlayerComboInfo>();
				setData.ComboEffectSet = combo.GetComponent<PlayerComboEffectSet>();
			}
		}

		if (null != setData.DashInfo)
			setData.DashInfo.CreateEffectPool(PlayerEffectPool, rootWType);
		if (null != setData.ComboInfo)
			setData.ComboInfo.CreateEffectPool(PlayerEffectPool, rootWType);
		if (null != setData.ComboEffectSet)
			setData.ComboEffectSet.CreateEffectPool(PlayerEffectPool, rootWType);
	}

	/// <summary>
	/// Starts the running state anew: no combo, skill or passive runs, the trails stop, the
	/// weapon colliders are rebuilt and the dash, combo, weapon property and skill sets of the
	/// weapon in hand are taken. Slot 0 of the skills is the roll; slots 1 to 4 are the weapon's
	/// skills, from the set data when it holds a prefab and otherwise from the weapon's skill ids.
	/// Skills whose data is flagged as passive make up listSkillData; the first is the passive.
	/// </summary>
	public void OnResetSetInfos()
	{
		if (null == MineProperty.totalSet)
			return;

		MineProperty.curComboID = -1;
		MineProperty.CurSkillID = -1;
		MineProperty.curSkillNumber = 0;
		MineProperty.curPassiveSkillID = -1;
		MineProperty.skillControlSeq.Clear();

		if (null != MineProperty.movement)
			MineProperty.movement.PreventMoving = false;

		MineProperty.elapsedSkillTime = 0.0f;
		MineProperty.SkillStartTime = 0.0f;

		if (null != MineProperty.weaponTrailEffectLeft) MineProperty.weaponTrailEffectLeft.Emit = false;
		if (null != MineProperty.weaponTrailEffectRight) MineProperty.weaponTrailEffectRight.Emit = false;
		if (null != MineProperty.weaponTrailEffectLeft2) MineProperty.weaponTrailEffectLeft2.Emit = false;
		if (null != MineProperty.weaponTrailEffectRight2) MineProperty.weaponTrailEffectRight2.Emit = false;
		if (null != MineProperty.weaponTrailEffectLeft3) MineProperty.weaponTrailEffectLeft3.Emit = false;
		if (null != MineProperty.weaponTrailEffectRight3) MineProperty.weaponTrailEffectRight3.Emit = false;

		ResetWeaponColliders();

		eWeaponType weaponType = InGameData.WeaponType;
		PlayerTotalSet.SetData setData = MineProperty.totalSet.SetDatas[(int)weaponType];

		if (null != setData.DashInfo)
			MineProperty.DashInfoData = setData.DashInfo.SkillInfoData[0];

		MineProperty.comboInfo = setData.ComboInfo;
		MineProperty.comboEffectSet = setData.ComboEffectSet;
		MineProperty.weaponPropInfo = setData.WeaponPropInfo;
		MineProperty.weaponPropEffect = setData.WeaponPropEffect;

		PlayerSkillInfo[] skillSet = { setData.Skill1Info, setData.Skill2Info, setData.Skill3Info, setData.Skill4Info };
		SkillEffectInfo[] skillEffectSet = { setData.Skill1Effect, setData.Skill2Effect, setData.Skill3Effect, setData.Skill4Effect };

		eCharacterCode charCode = (eCharacterCode)InGameData.CharItemInfo.Character.Code;
		eRootWeaponType rootWType = EWeapon.ConvertWType_ToRootWT(weaponType);
		WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);

		CurrentWeaponClass = 0;
		listSkillData.Clear();
		m_listSkillRange.Clear();

		int[] skillIDs = { GlobalVar.RollingSkillIndex, weaponData.Skill1, weaponData.Skill2, weaponData.Skill3, weaponData.Skill4 };

		for (int i = 0; i < skillIDs.Length; i++)
		{
			SkillData_TorraLor skillData = null;
			GameObject prefInfo = null;
			GameObject prefEffect = null;

			if (0 == i)
			{
				skillData = DataManager.Instance.GetSkillDataBy_SID(GlobalVar.RollingSkillIndex);
				prefInfo = AssetBundleManager.Instance.GetSkillInfo(skillData.PrefabName, charCode, rootWType) as GameObject;
				prefEffect = AssetBundleManager.Instance.GetSkillEffect(skillData.PrefabName, charCode, rootWType) as GameObject;

				MineProperty.skillRollInfo = prefInfo.GetComponent<PlayerSkillInfo>();
				MineProperty.skillRollInfo.SkillInfoData[CurrentWeaponClass].ID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollInfo.SkillInfoData[CurrentWeaponClass].DBID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollEffectInfo = prefEffect.GetComponent<SkillEffectInfo>();
				continue;
			}

			if (null != skillSet[i - 1])
			{
				prefInfo = AssetBundleManager.Instance.GetSkill(skillSet[i - 1].name, charCode, rootWType) as GameObject;
				if (null != skillEffectSet[i - 1])
					prefEffect = AssetBundleManager.Instance.GetSkill(skillEffectSet[i - 1].name, charCode, rootWType) as GameObject;

				// The table's prefab name is the skill prefab's name without its last "_" part.
				string prefabName = skillSet[i - 1].name;
				int lastSeparator = prefabName.LastIndexOf('_');
				if (0 <= lastSeparator)
					prefabName = prefabName.Substring(0, lastSeparator);

				skillData = DataManager.Instance.GetSkillDataBy_PrefabName(prefabName);
				skillIDs[i] = skillData.S_Id;
			}
			else if (0 != skillIDs[i])
			{
				skillData = DataManager.Instance.GetSkillDataBy_SID(skillIDs[i]);
				prefInfo = AssetBundleManager.Instance.GetSkillInfo(skillData.PrefabName, charCode, rootWType) as GameObject;
				prefEffect = AssetBundleManager.Instance.GetSkillEffect(skillData.PrefabName, charCode, rootWType) as GameObject;
			}
			else
			{
				continue;
			}

			PlayerSkillInfo info = prefInfo.GetComponent<PlayerSkillInfo>();
			SkillEffectInfo effect = (null != prefEffect) ? prefEffect.GetComponent<SkillEffectInfo>() : null;

			// Cooltime in the table is in milliseconds.
			info.SkillInfoData[0].SkillCooltime = skillData.Cooltime * 0.001f;
			m_listSkillRange.Add(info.SkillInfoData[0].SkillRangeMax);

			foreach (PlayerSkillInfoSData skillItem in info.SkillInfoData)
			{
				skillItem.ID = i;
				skillItem.DBID = skillIDs[i];
			}

			switch (i)
			{
			case 1: MineProperty.skill1Info = info; if (null != effect) MineProperty.skill1EffectInfo = effect; break;
			case 2: MineProperty.skill2Info = info; if (null != effect) MineProperty.skill2EffectInfo = effect; break;
			case 3: MineProperty.skill3Info = info; if (null != effect) MineProperty.skill3EffectInfo = effect; break;
			case 4: MineProperty.skill4Info = info; if (null != effect) MineProperty.skill4EffectInfo = effect; break;
			}

			if (skillData.bUsePassiveSkill)
				listSkillData.Add(skillData);
		}

		if (0 < listSkillData.Count)
			MineProperty.passiveSkilldata = listSkillData[0];

		if (MineProperty.comboInfo)
			MineProperty.skillControl = MineProperty.comboInfo.GetComponent<SkillControlMapper>();

		RootWType = rootWType;

		CreateSkillEffectPool();
		CreateSummonEffectPool();

		OnResetSkillAnim(weaponType);
	}

	/// <summary>
	/// Pools the effects of the roll and the four skills of the weapon in hand.
	/// </summary>
	protected void CreateSkillEffectPool()
	{
		PlayerSkillInfo[] infos = { MineProperty.skillRollInfo, MineProperty.skill1Info, MineProperty.skill2Info, MineProperty.skill3Info, MineProperty.skill4Info };
		SkillEffectInfo[] effects = { MineProperty.skillRollEffectInfo, MineProperty.skill1EffectInfo, MineProperty.skill2EffectInfo, MineProperty.skill3EffectInfo, MineProperty.skill4EffectInfo };

		foreach (PlayerSkillInfo info in infos)
		{
			if (null != info)
				info.CreateEffectPool(PlayerEffectPool, RootWType);
		}

		foreach (SkillEffectInfo effect in effects)
		{
			if (null != effect)
				effect.CreateEffectPool(PlayerEffectPool, RootWType);
		}
	}

	/// <summary>
	/// Pools the summon effect named SummonEffectName, when one is named and not pooled yet.
	/// </summary>
	protected void CreateSummonEffectPool()
	{
		if (string.IsNullOrEmpty(SummonEffectName) || PlayerEffectPool.Contains(SummonEffectName))
			return;

		GameObject effect = AssetBundleManager.Instance.GetInGameEffect(SummonEffectName);
		if (null != effect)
			PlayerEffectPool.CreateEffectPool(SummonEffectName, effect);
	}
	#endregion

	#region - colliders -
	/// <summary>
	/// The extra attack colliders come with the model as "Character_Collider(Clone)" next to it.
	/// </summary>
	protected virtual void _InitExtensionCollider()
	{
		Transform found = ModelPref.transform.parent.FindChild("Character_Collider(Clone)");
		if (null == found)
			return;

		goExtCollDummy = found.gameObject;
		ResetPlayerAddColliders();
	}

	/// <summary>
	/// The holding colliders come as "Ground_Collider(Clone)" under the first child.
	/// </summary>
	protected virtual void _InitHoldingCollider()
	{
		Transform found = transform.GetChild(0).FindChild("Ground_Collider(Clone)");
		if (null == found)
			return;

		goHoldingCollDummy = found.gameObject;
		ResetHoldingColliders();
	}

	/// <summary>
	/// A disabled push trigger of radius 3, one unit above a dummy placed beside the model.
	/// </summary>
	protected virtual void _InitPassiveCollider()
	{
		GameObject passiveDummy = new GameObject("Obj_Passive_Dummy");
		GameObject passiveCollider = new GameObject("Obj_Passive_Collider");

		passiveCollider.transform.parent = passiveDummy.transform;
		passiveCollider.transform.localPosition = Vector3.up;
		passiveCollider.transform.localScale = Vector3.one;

		SphereCollider coll = passiveCollider.AddComponent<SphereCollider>();
		coll.radius = 3.0f;
		coll.enabled = false;
		coll.isTrigger = true;
		coll.center = Vector3.zero;

		HoldingCollider holding = passiveCollider.AddComponent<HoldingCollider>();
		holding.TypeAddition = COLLADDITION.NONE;
		holding.TypeID = COLLIDERTYPE.COLL_PUSH;

		passiveDummy.transform.parent = ModelPref.transform.parent;
		passiveDummy.transform.localScale = Vector3.one;
		passiveDummy.transform.localPosition = Vector3.zero;

		goPassiveCollDummy = passiveDummy;
		MineProperty.colliderPassive = coll;
	}

	/// <summary>
	/// The shadow plane is the child named "ShadowPlane", when the player has one.
	/// </summary>
	protected void _InitShadowPlane()
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (t.name == "ShadowPlane")
			{
				ShadowPlane = t.gameObject;
				return;
			}
		}
	}

	/// <summary>
	/// The extra attack spheres: those named with "_L" belong to the left hand, the others to
	/// the right; each side in the order of the weapon colliders.
	/// </summary>
	protected void ResetPlayerAddColliders()
	{
		List<SphereCollider> left = new List<SphereCollider>();
		List<SphereCollider> right = new List<SphereCollider>();

		foreach (SphereCollider coll in goExtCollDummy.GetComponentsInChildren<SphereCollider>(true))
		{
			if (coll.name.Contains("_L"))
				left.Add(coll);
			else
				right.Add(coll);
		}

		left.Sort(CompareLastSuffixAlternate);
		right.Sort(CompareLastSuffixOther);

		MineProperty.colliderAddL = left.ToArray();
		MineProperty.colliderAddR = right.ToArray();
	}

	protected void ResetHoldingColliders()
	{
		MineProperty.colliderHolding = goHoldingCollDummy.GetComponentsInChildren<SphereCollider>(true);
	}

	/// <summary>
	/// Puts the model's colliders on the ragdoll layer and keeps layer _layer off it.
	/// </summary>
	protected void _SetIgnoreRagdoll(LAYERTYPE _layer)
	{
		ModelPref.layer = (int)SHARED_LAYER_MASK.RAGDOLL;

		foreach (Transform t in ModelPref.GetComponentsInChildren<Transform>())
		{
			if (null != t.GetComponent<Collider>())
				t.gameObject.layer = (int)SHARED_LAYER_MASK.RAGDOLL;
		}

		Physics.IgnoreLayerCollision((int)_layer, (int)SHARED_LAYER_MASK.RAGDOLL);
	}

	protected virtual COLLIDERTYPE GetProjectileType()
	{
		return COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON;
	}

	protected virtual void SetLayer(GameObject _root)
	{
		InGameInitializer.Instance.SetLayerRecursively(_root, gameObject.layer);
	}
	#endregion

	#region - root motion -
	/// <summary>
	/// Moves the player by the ground drift of the pelvis that the playing clips recorded in
	/// animInfoTable since the last frame, weighted by each clip's weight.
	/// </summary>
	protected void ComputeRootMotion()
	{
		if (null == animInfoTable || null == pelvis || null == rootNode)
			return;

		dPosition = Vector3.zero;

		foreach (KeyValuePair<AnimationState, AnimInfo> pair in animInfoTable)
		{
			AnimationState state = pair.Key;
			AnimInfo info = pair.Value;

			Vector3 position = rootNode.InverseTransformPoint(pelvis.position);
			position.y = 0f;

			if (state.enabled && 0f < state.weight)
			{
				// A clip that looped since the last frame drifted to its end and on from its start.
				if (state.normalizedTime < info.currentNormalizedTime)
					dPosition += ((info.endPosition - info.previousPosition) + (position - info.startPosition)) * state.weight;
				else
					dPosition += (position - info.previousPosition) * state.weight;
			}

			info.previousPosition = position;
			info.currentNormalizedTime = state.normalizedTime;
			info.currentWeight = state.weight;
		}

		if (isFirstFrame)
		{
			isFirstFrame = false;
			return;
		}

		transform.position += rootNode.TransformDirection(dPosition);
	}
	#endregion

	#region - virtual steps of the other players -
	public virtual PlayerBasicAnimationSet GetCurBasicAnimSet()
	{
		return MineProperty.totalSet.SetDatas[(int)InGameData.WeaponType].BasicAnimation;
	}

	/// <summary>
	/// The user's equipment comes from the session data, so there is nothing to take here.
	/// </summary>
	public virtual void SetEuipData(InGameFriendData _equipData)
	{
	}

	/// <summary>
	/// Walks faster by _factor; ReSetAgilityUp with the same factor undoes it.
	/// </summary>
	public virtual void SetAgilityUp(float _factor)
	{
		if (null != MineProperty.movement)
			MineProperty.movement.walkingSpeed *= _factor;
	}

	public virtual void ReSetAgilityUp(float _factor)
	{
		if (null != MineProperty.movement)
			MineProperty.movement.walkingSpeed /= _factor;
	}

	/// <summary>
	/// The guild war HP bar belongs to the other players.
	/// </summary>
	public virtual void ReSetGuildWarHP()
	{
	}

	public virtual void ResetPelvis()
	{
	}

	/// <summary>
	/// Back to a fresh start of the round: alive, full HP, nothing running.
	/// </summary>
	public virtual void ReStart(InGameFriendData _equipData)
	{
		IsDead = false;
		playerDead = false;
		Reviving = false;
		IsStop = false;

		OriginHP = HP = Get_Total_HP();
		Rage = 0;

		OnResetSetInfos();
	}
	#endregion

	#region - state queries -
	public bool IsBossMode_New()
	{
		return GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID;
	}

	/// <summary>
	/// True while enemies must leave the player alone: dead, reviving, immortal or in a cut-scene.
	/// </summary>
	public bool IsInvincibility()
	{
		return IsDead || Reviving || bImmortal || IsCinematic;
	}

	public bool IsVisibleByEnemy()
	{
		return !IsDead && !IsCinematic && gameObject.activeInHierarchy;
	}

	/// <summary>
	/// True while the player is scaled up beyond its normal size.
	/// </summary>
	public bool IsGiantMode()
	{
		return transform.localScale.y > 1.0f;
	}

	/// <summary>
	/// A cut-scene takes the player over (the state machine waits in its cinematic state) or
	/// gives it back (idle).
	/// </summary>
	public void SetCinematicAI(bool _bCinematic)
	{
		IsCinematic = _bCinematic;
		if (_bCinematic)
			playerFSM.SetCinematicState();
		else
			playerFSM.SetToIdle();
	}
	#endregion

	#region - actions -
	/// <summary>
	/// Registers clip _clip on the player's Animation under its own name, once.
	/// </summary>
	public void AddAnimationClip(AnimationClip _clip)
	{
		if (null == MineProperty.anim[_clip.name])
			MineProperty.anim.AddClip(_clip, _clip.name);
	}

	/// <summary>
	/// A HUD button press: handed to the state machine while the player can act.
	/// </summary>
	public void OnActionBtnHandler(int _actionID)
	{
		if (IsDead || IsStop || IsCinematic || null == playerFSM)
			return;

		playerFSM.OnAction(_actionID);
	}

	/// <summary>
	/// The end of a duel: the player celebrates or goes down.
	/// </summary>
	public void VictoryMotion()
	{
		playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Victory);
	}

	public void DefeatMotion()
	{
		playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Defeat);
	}

	public void SendCommand(MSG_TYPE _msgType, Vector3 _position)
	{
		switch (_msgType)
		{
		case MSG_TYPE.ST_SC_POSITION_SYNC:
			playerFSM.SendPacketMove(_position, -1, false);
			break;
		}
	}

	/// <summary>
	/// Plays effect _effect from the pool at the player, or on _parent when _bAttach is true,
	/// _height above it; _bLocal keeps the effect's own rotation.
	/// </summary>
	public GameObject SkillOrAttachEffect(GameObject _effect, GameObject _parent, bool _bAttach, float _height, bool _bLocal)
	{
		GameObject go = PlayerEffectPool.PopEffect(_effect.name, RootWType);
		if (null == go)
			return null;

		if (_bAttach)
		{
			go.transform.parent = _parent.transform;
			go.transform.localPosition = Vector3.up * _height;
		}
		else
		{
			go.transform.parent = null;
			go.transform.position = _parent.transform.position + Vector3.up * _height;
		}

		go.transform.rotation = _bLocal ? _parent.transform.rotation * _effect.transform.localRotation : _parent.transform.rotation;
		return go;
	}

	/// <summary>
	/// Plays effect _effect from the pool at bone _boneName of the model, facing _direction.
	/// </summary>
	public GameObject SkillOrAttachEffect(GameObject _effect, string _boneName, Vector3 _direction)
	{
		GameObject go = PlayerEffectPool.PopEffect(_effect.name, RootWType);
		if (null == go)
			return null;

		Transform bone = null;
		foreach (Transform t in ModelPref.GetComponentsInChildren<Transform>())
		{
			if (t.name == _boneName)
			{
				bone = t;
				break;
			}
		}

		go.transform.parent = null;
		go.transform.position = (null != bone) ? bone.position : transform.position;
		if (Vector3.zero != _direction)
			go.transform.rotation = Quaternion.LookRotation(_direction);
		return go;
	}

	/// <summary>
	/// The navigation agent forgets its target and drives the player again.
	/// </summary>
	public void OnReStartAgent()
	{
		ResetAgent();

		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		if (null != agent)
			agent.enabled = true;
	}

	/// <summary>
	/// The revive passive: back on its feet with full HP, untouchable for the revive time.
	/// </summary>
	public void OnRevive(SkillData_TorraLor _PassiveSkillData)
	{
		StartCoroutine(CoRevive());
	}

	IEnumerator CoRevive()
	{
		Reviving = true;
		OnReviveImmediatly(true, IsUserPlayer);

		yield return new WaitForSeconds(InGameInitializer.Instance.RevivingInvincibleTime);

		Reviving = false;
	}

	/// <summary>
	/// Builds the attack values anew: the combat power data the Basic_ stats read, from the
	/// session data.
	/// </summary>
	public void CreateAttackValue()
	{
		InitPowerFullData();
	}

	/// <summary>
	/// Hides the hero waiting behind the player. This version has one hero on the field and none
	/// behind, so there is nothing to hide.
	/// </summary>
	public void BackHeroDisappear()
	{
	}
	#endregion

	#region - passive rates -
	public float Get_Total_Atk_DmgRate()
	{
		return fTotal_Atk_DmgRate;
	}

	public void Set_PASSIVE_DmgRate(float _rate)
	{
		fTotal_Atk_DmgRate = _rate;
	}

	public float GetSlowRate()
	{
		return slowRate;
	}

	/// <summary>
	/// Moves at _rate times the move speed of the stats.
	/// </summary>
	public void SetSlowRate(float _rate)
	{
		slowRate = _rate;
		if (null != MineProperty.movement)
			MineProperty.movement.walkingSpeed = Get_Total_MoveSpeed() * _rate;
	}

	// Sums of the options of the equipped avatar items.
	float AvatarDefense() { return AvatarStatus.GetEquipSum(AvatarStatus.OPTION.DEF); }
	float AvatarCritical() { return AvatarStatus.GetEquipSum(AvatarStatus.OPTION.CRITICAL); }
	float AvatarAtkSpeed() { return AvatarStatus.GetEquipSum(AvatarStatus.OPTION.ATK_SPEED); }
	float AvatarHpSteal() { return AvatarStatus.GetEquipSum(AvatarStatus.OPTION.HP_STEAL); }
	#endregion

	#region - guild war -
	/// <summary>
	/// In guild war the bar over the player follows its HP.
	/// </summary>
	public void Update_GuildWar_HPGage()
	{
		if (GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR || null == GuildWar_HP)
			return;

		GuildWar_HP.SetHP(HP, OriginHP);
	}

	/// <summary>
	/// In guild war only the user's own character is heard.
	/// </summary>
	protected void SetAudioSourceForGuilWar()
	{
		if (GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR || null == MineProperty.AudSource)
			return;

		MineProperty.AudSource.mute = (USN != DummyDataManager.Instance.GameUser.m_GameUsn);
	}
	#endregion
}

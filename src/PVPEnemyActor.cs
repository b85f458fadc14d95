/*
 * Sets up and drives a network-controlled PvP opponent built on PlayerActor. It computes a
 * handicapped combat-power profile, loads weapon- and skill-specific data, and swaps the normal
 * body and weapon colliders for their PvP versions. Start performs the first setup and ReStart
 * repeats most of it when a new equipment snapshot arrives. In both, OnResetSetInfos must run
 * before the skill effect pools are built, because those pools read the skill info it assigns. The
 * OnDamaged methods compute incoming damage, clamp and report HP through playerFSM, update the
 * gauges, and either trigger death handling or a hit effect chosen by the attacker's weapon
 * ability and attack range.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Opponent actor whose behaviour comes from a PVPEnemyAIFSMGeneral and whose stats and visuals
/// come from an InGameFriendData snapshot rather than the local player's own data.
/// </summary>
public class PVPEnemyActor : PlayerActor
{
	/// <summary>
	/// AI state machine that receives combo speed, agility scaling, target reset and death calls
	/// from this actor; it must be assigned before Start or any agility call runs.
	/// </summary>
	[HideInInspector] public PVPEnemyAIFSMGeneral	PVPFSM;

	/// <summary>
	/// Current equipment snapshot; nearly every setup step reads its CharItemInfo and WeaponType,
	/// so it must be non-null before Start.
	/// </summary>
	[HideInInspector] public InGameFriendData		EquipData;

	/// <summary>
	/// Skill, next-skill and combo ids of the current hit; -1 means none, and WaitCollisionTime
	/// puts all three back to -1 once a hit's window has elapsed.
	/// </summary>
	[HideInInspector] public int curPlayerSkillID = -1;
	[HideInInspector] public int curPlayerNextSkillID = -1;
	[HideInInspector] public int curPlayerComboID = -1;

	[HideInInspector] public  bool		IsHolding = false;
	[HideInInspector] public int		GroupID = 0;

	/// <summary>
	/// Pelvis local position captured right after Initialize in Start; ResetPelvis and ReStart put
	/// the pelvis back here.
	/// </summary>
	private Vector3	_Init_Pelvis_Pos = Vector3.zero;

	/// <summary>
	/// Guards the agility multiplier so it is applied to walking and combo speed at most once until
	/// ReSetAgilityUp undoes it.
	/// </summary>
	private bool		AgilityON = false;
	

	/// <summary>
	/// Snapshot replaced by the latest ReStart; it is compared against the new one to decide
	/// whether the weapon models need rebinding.
	/// </summary>
	private InGameFriendData		Prev_EquipData = null;


	/// Functions
	void Start()
	{
		/// CP를 먼저 구해놓는다.
		CombatPowerFullData		itsTmp = InGameData.GetCombatPower(EquipData.CharItemInfo);

		// Creates the combat-power container on first use only, so a later call reuses the same
		// object and resets it through Init.
		if(MineProperty._combatPowerFullData == null)
		{
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		}
		
		// Init clears the container before SetData copies the computed profile; the PvP handicap
		// is applied last so that it modifies the fresh values.
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData(itsTmp);
		
		
		///( 2014.07.21 )PVP Mode에서 상대방의 CP를 낮추기.
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap();





		// Set before the rest of setup, so anything that checks this flag sees Start as begun even
		// while the following steps are still running.
		DidStartProc = true;

		PlayerEffectPool.Initialize(InGameInitializer.Instance.EffectPoolManager);
		RootWType = EWeapon.ConvertWType_ToRootWT(EquipData.WeaponType);

		// Caches the main collider's radius before the extension collider is initialised.
		colliderRadius = MainCollider.radius;
		_InitExtensionCollider();

		// GetComponentsInChildren includes the dummy itself, so the loop below retags the root and
		// every descendant as an opponent.
		goExtCollDummy.tag = "PlayerOpponent";

		Transform[] roots = goExtCollDummy.GetComponentsInChildren<Transform>();
		foreach (Transform trNode in roots)
		{
			trNode.tag = "PlayerOpponent";
		}

		_InitHoldingCollider();
		_InitShadowPlane();

		// The PlayerTotalSet and MovementFree lookups are reported through EXPHelper.Error when
		// missing; later steps dereference totalSet directly.
		MineProperty.totalSet = GetComponentInChildren<PlayerTotalSet>();
		if( null == MineProperty.totalSet ) EXPHelper.Error("Invalid PvP EnemyActor - No PlayerTotalSet !");

		MineProperty.movement = GetComponentInChildren<MovementFree>();
		if( null == MineProperty.movement ) EXPHelper.Error("Invalid PvP EnemyActor - No MovementFree !");

		MineProperty.AudSource = GetComponentInChildren<AudioSource>();

		// The animation component is taken from the model under the total set, not from this
		// object.
		MineProperty.anim = MineProperty.totalSet.Model.GetComponentInChildren<Animation>();
		InitShaderController();

		// Change EquipInfoData By Defalt
		MineProperty.totalSet.Model.GetComponent<EquipmentInfo>().EquipUpdateAll(false, -1, EquipData.CharItemInfo.Weapon.Code);
		EquipData.WeaponType = DataManager.Instance.GetWeaponData_Code(EquipData.CharItemInfo.Weapon.Code).Type;
		SetWeaponDummy(EquipData.WeaponType);
		MineProperty.skillControlSeq = new List<SkillControlData.SkillControllType>();

		// Weapon ability is a flag value (1, 2, 4 or 8 in the hit handlers) that selects the hit
		// effect when this actor strikes another.
		WeaponAbilityProperty = DataManager.Instance.GetWeaponAblilty(EquipData.CharItemInfo.Weapon.Code);
		Set_BasicAnim_Dash_Combo((eCharacterCode)EquipData.CharItemInfo.Character.Code, EquipData.WeaponType);

		if(null != MineProperty.anim)
		{
			OnResetAnimationSet();
		}
		
		// Order matters: OnResetSetInfos loads skill data, SetStats fixes HP, and only then is
		// combo speed taken from Basic_AttackSpeed.
		OnResetSetInfos();
		SetStats();
		PVPFSM.SetComboSpeed(Basic_AttackSpeed);

		bool bResult = MineProperty.anim.Play(MineProperty.animAttackIdle.name);

		// The pelvis position is captured after Initialize so ResetPelvis restores the
		// post-initialisation pose.
		Initialize();
		_Init_Pelvis_Pos = pelvis.transform.localPosition;

		// Change Container To PVPCollider

		ChangeEnemyCollider();

		ReSetGuildWarHP();

		SetAudioSourceForGuilWar();

		// Loads the PhysicMaterial named "PlayerCollider" from Resources for the main collider;
		// the as-cast yields null when the asset is not a PhysicMaterial.
		MainCollider.material = Resources.Load( "PlayerCollider" ) as PhysicMaterial;
	}

	/// <summary>
	/// Unity calls this when the component or its object is disabled, so disabling the opponent
	/// also disconnects it from the PvP session.
	/// </summary>
	private void OnDisable( )
	{
		DisconnectPVP();
	}

	/// <summary>
	/// Stores a new snapshot and rebuilds only the handicapped combat-power data; models, skills
	/// and stats are rebuilt in Start or ReStart.
	/// </summary>
	public override void			SetEuipData(InGameFriendData _equipData)
	{
		
		EquipData = _equipData;

		/// CP를 먼저 구해놓는다.
		CombatPowerFullData		itsTmp = InGameData.GetCombatPower(EquipData.CharItemInfo);

		if(MineProperty._combatPowerFullData == null)
		{
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		}
		
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData(itsTmp);
		
		
		///( 2014.07.21 )PVP Mode에서 상대방의 CP를 낮추기.
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap();

	}


	/// <summary>
	/// Multiplies walking speed and combo speed by the factor once; for example a walking speed of
	/// 4 with factor 1.5 becomes 6, and a second call while AgilityON is set changes nothing.
	/// </summary>
	public override void SetAgilityUp(float _factor)
	{
		if( !AgilityON ){

			if(MineProperty.movement != null)
			{
				MineProperty.movement.walkingSpeed *= _factor;
			}
			/// AI Speed 관련.
			PVPFSM.Apply_AgilityToComboSpeed(_factor);
		}



		AgilityON = true;
	}

	/// <summary>
	/// Divides by the given factor, so callers must pass the same factor used in SetAgilityUp: 6 /
	/// 1.5 restores 4, while a different factor leaves a drifted speed.
	/// </summary>
	public override void ReSetAgilityUp(float _factor)
	{
		if( !AgilityON )	return;

		if(MineProperty.movement != null)
		{
			MineProperty.movement.walkingSpeed /= _factor;
		}
		PVPFSM.Restore_AgilityToComboSpeed(_factor);

		AgilityON = false;
	}


	/// <summary>
	/// Guild-war only: refreshes the overhead HP display with the snapshot's level and nickname,
	/// and does nothing without a snapshot.
	/// </summary>
	public override void ReSetGuildWarHP()
	{
		if( GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR || EquipData == null )	return;

		GuildWar_HP.ReSet_Datas(EquipData.CharItemInfo.Character.Level, EquipData.UserNickName);
	}

	public override void ResetPelvis()
	{
		pelvis.transform.localPosition = _Init_Pelvis_Pos;
	}


	/// <summary>
	/// Rebuilds the opponent for a new snapshot in place: revives it, swaps equipment and weapon
	/// models when they changed, reloads skills and stats, and swaps colliders again. A null
	/// snapshot leaves the actor untouched.
	/// </summary>
	public override void ReStart(InGameFriendData _equipData)
	{
		if( _equipData == null )	return;

		base.ReStart(_equipData);


		/// CP를 먼저 구해놓는다.
		CombatPowerFullData		itsTmp = InGameData.GetCombatPower(_equipData.CharItemInfo);
		
		if(MineProperty._combatPowerFullData == null)
		{
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		}
		
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData(itsTmp);
		
		///( 2014.07.21 )PVP Mode에서 상대방의 CP를 낮추기.
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap();



		// Ends the AI's current state before the equipment changes underneath it.
		base.gameObject.GetComponent<PVPEnemyAIFSMGeneral>().End_CurState();



		if(EquipData != null)
		{
			// The animation set is cleared only when the weapon type changes; with the same type
			// the existing set is reused.
			if(EquipData.WeaponType != _equipData.WeaponType)
			{
				ClearAnimationSet();  
			}
		}

		pelvis.transform.localPosition = _Init_Pelvis_Pos;


		// The previous snapshot is kept so the weapon-code comparison below can tell whether the
		// weapon models need rebinding.
		Prev_EquipData = EquipData;
		EquipData = _equipData;
		RootWType = EWeapon.ConvertWType_ToRootWT(EquipData.WeaponType);

		// Revives with the old OriginHP; SetStats further down recomputes both HP and OriginHP
		// from the new equipment.
		HP = OriginHP; 
		IsDead = false;

		if( goExtCollDummy != null )
			goExtCollDummy.transform.localPosition = Vector3.zero;

		if( goHoldingCollDummy != null )
			goHoldingCollDummy.transform.localPosition = Vector3.zero;


		// Weapon models are rebuilt only when the weapon item code differs, not merely the weapon
		// type.
		if( Prev_EquipData.CharItemInfo.Weapon.Code != EquipData.CharItemInfo.Weapon.Code )
		{
			string sLeft = string.Empty;
			if( MineProperty.weaponLeft != null )
				sLeft = MineProperty.weaponLeft.gameObject.name;
	
			string sRight = string.Empty;
			if( MineProperty.weaponRight != null )
				sRight = MineProperty.weaponRight.gameObject.name;
				
				EquipmentInfo itemInfo = MineProperty.totalSet.Model.GetComponent<EquipmentInfo>();


				
				// All weapon and trail references are cleared before re-equipping, so a hand whose
				// slot stays empty ends up with null references instead of the old weapon.
				MineProperty.weaponLeft = null;
				MineProperty.weaponTrailEffectLeft = null;
				MineProperty.weaponTrailEffectLeft2 = null;
				MineProperty.weaponTrailEffectLeft3 = null;
				
				MineProperty.weaponRight = null;
				MineProperty.weaponTrailEffectRight = null;
				MineProperty.weaponTrailEffectRight2 = null;
				MineProperty.weaponTrailEffectRight3 = null;
				
				if(itemInfo!=null)
				{
					itemInfo.EquipUpdateAll(false, -1, EquipData.CharItemInfo.Weapon.Code);
					
					
					// A hand is rebound only when the model prefab's first weapon slot on that
					// side has children after EquipUpdateAll.
					if(ModelPref.GetComponent<PlayerModelInfo>().WeaponL[0].childCount != 0)
					{
						MineProperty.weaponLeft = itemInfo.WeaponL;
						if(MineProperty.weaponLeft != null)
						{
							MineProperty.weaponTrailEffectLeft = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail>();
							MineProperty.weaponTrailEffectLeft2 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail2>();
							MineProperty.weaponTrailEffectLeft3 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail3>();
						}
					}
					
					if(ModelPref.GetComponent<PlayerModelInfo>().WeaponR[0].childCount != 0)
					{
						MineProperty.weaponRight = itemInfo.WeaponR;
						if(MineProperty.weaponRight != null)
						{
							MineProperty.weaponTrailEffectRight = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail>();
							MineProperty.weaponTrailEffectRight2 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail2>();
							MineProperty.weaponTrailEffectRight3 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail3>();
						}
					}
				}
			
		}		

		// The rest mirrors Start, except that the animation is stopped rather than played.
		MineProperty.skillControlSeq = new List<SkillControlData.SkillControllType>();
		WeaponAbilityProperty = DataManager.Instance.GetWeaponAblilty(EquipData.CharItemInfo.Weapon.Code);
		Set_BasicAnim_Dash_Combo((eCharacterCode)EquipData.CharItemInfo.Character.Code, EquipData.WeaponType);

		if(null != MineProperty.anim)
		{
			OnResetAnimationSet();
			MineProperty.anim.Stop();
		}
		
		OnResetSetInfos();
		SetStats();
		PVPFSM.SetComboSpeed(Basic_AttackSpeed);

		Initialize();

		ChangeEnemyCollider();

		ReSetGuildWarHP();

		SetAudioSourceForGuilWar();

		// In guild war any skill effects still attached from the previous life are destroyed.
		if( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR )
		{
			Destroy_GuildWarSkillEffect();
		}
	}

	/// <summary>
	/// Binds the 1vs1 HUD: it finds the name label, HP sprite and portrait by fixed object names,
	/// picks a face atlas by character, then sets the portrait sprite from the character and helmet
	/// codes.
	/// </summary>
	void			InitUI()
	{

		GameObject obj = GameObject.Find("PlayerName");
		obj.GetComponent<UILabel>().text = Name;

		HpSlider = GameObject.Find("HpField").GetComponent<UISprite>();
		PlayerImg = GameObject.Find("PlayerImg").GetComponent<UISprite>();

		// Atlas index defaults to 0; the characters KT, Passion and Angel map to 1, 2 and 3.
		int nAtlasType = 0;
		int nMyCharCode = EquipData.CharItemInfo.Character.Code;
		if(nMyCharCode == (int)eCharacterCode.KT)
		{
			nAtlasType = 1;
		}
		else if(nMyCharCode == (int)eCharacterCode.Passion)
		{
			nAtlasType = 2;
		}
		else if(nMyCharCode == (int)eCharacterCode.Angel)
		{
			nAtlasType = 3;
		}

		PlayerImg.atlas = Util.ObjectFunc.GetFaceAtlas(nAtlasType);
		
		PlayerImg.spriteName = DataManager.Instance.GetIconFromItemCode(EquipData.CharItemInfo.Character.Code, EquipData.CharItemInfo.Helmet.Code);

		UpdateHPGauge();
	}

	/// <summary>
	/// Fill is HP divided by OriginHP; for example 300 of 1200 gives 0.25. A dead actor is forced
	/// to HP 0 and an empty bar. It returns early when no HUD sprite was bound, which is the case
	/// outside 1vs1.
	/// </summary>
	public override void UpdateHPGauge()
	{
		if (HpSlider == null)	return;

		if ( IsDead )
			HP = 0;
		HpSlider.fillAmount = (float)((float)HP / (float)OriginHP);
	 
	}

	/// <summary>
	/// Takes the extension collider dummy from a sibling of the model, under the model's parent,
	/// then resets its added colliders.
	/// </summary>
	protected override void _InitExtensionCollider()
	{
		// 이펙트는 전용 콜리더를 만들어 그것에만 뿌린다.
		Transform parentXS = ModelPref.transform.parent;
		goExtCollDummy = parentXS.FindChild("PlayerAddcollider(Clone)").gameObject;

		if( null == goExtCollDummy )
		{
			return;
		}

		ResetPlayerAddColliders();
	}

	/// <summary>
	/// Takes the holding collider dummy from under this object's first child, then resets its
	/// colliders.
	/// </summary>
	protected override void _InitHoldingCollider()
	{
		// 이펙트는 전용 콜리더를 만들어 그것에만 뿌린다.
		goHoldingCollDummy = this.transform.GetChild(0).FindChild("HandingAddcollider(Clone)").gameObject;

		if( null == goHoldingCollDummy )
		{
			return;
		}

		ResetHoldingColliders();
	}

	/// <summary>
	/// Animation set selection depends only on the current WeaponType, so EquipData must already
	/// hold the new snapshot.
	/// </summary>
	private void	OnResetAnimationSet( )
	{
		SetAnimationByWeaponType(EquipData.WeaponType);
	}

	/// <summary>
	/// Resets combo and skill state, stops every weapon trail, and loads per-weapon combo, dash and
	/// skill data from the total set indexed by (int)WeaponType. It then fills skill slots 1 to 4
	/// plus the rolling skill in slot 0, and returns before building effect pools when
	/// InGameData.bInGameEnter is false.
	/// </summary>
	private void	OnResetSetInfos( )
	{
		if( MineProperty.totalSet == null )		return;

		MineProperty.curComboID = -1;
		MineProperty.CurSkillID = -1;
		MineProperty.curSkillNumber = 0;
		MineProperty.curPassiveSkillID = -1;

		// Clears any queued skill-control steps so a restarted actor does not replay old input.
		MineProperty.skillControlSeq.Clear();

		if( null != MineProperty.movement )
		{
			MineProperty.movement.PreventMoving = false;
		}

		MineProperty.elapsedSkillTime = 0.0f;
		MineProperty.SkillStartTime = 0.0f;

		if( MineProperty.weaponTrailEffectLeft != null )
			MineProperty.weaponTrailEffectLeft.Emit = false;
		if( MineProperty.weaponTrailEffectRight != null )
			MineProperty.weaponTrailEffectRight.Emit = false;

		if( MineProperty.weaponTrailEffectLeft2 != null )
			MineProperty.weaponTrailEffectLeft2.Emit = false;
		if( MineProperty.weaponTrailEffectRight2 != null )
			MineProperty.weaponTrailEffectRight2.Emit = false;

		if( MineProperty.weaponTrailEffectLeft3 != null )
			MineProperty.weaponTrailEffectLeft3.Emit = false;
		if( MineProperty.weaponTrailEffectRight3 != null )
			MineProperty.weaponTrailEffectRight3.Emit = false;

		ResetWeaponColliders();

		// To fix 'Null Ref' when player enter 3 channel
		if( null != MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].DashInfo )
		{
			MineProperty.DashInfoData = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].DashInfo.SkillInfoData[0];
		}
		
		// Combo, combo effect and weapon property data all come from the same per-weapon-type
		// entry of SetDatas.
		MineProperty.comboInfo = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].ComboInfo;
		MineProperty.comboEffectSet = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].ComboEffectSet;
		MineProperty.weaponPropInfo = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].WeaponPropInfo;
		MineProperty.weaponPropEffect = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].WeaponPropEffect;

		// Holds the total set's four skill info and effect prefabs; an entry here takes priority
		// over the weapon data's skill id for the same slot.
		PlayerSkillInfo[] rSkillInfos = new PlayerSkillInfo[4];
		SkillEffectInfo[] rSkillEffectInfos = new SkillEffectInfo[4];

		// 무기별 스킬 정보
		rSkillInfos[0] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill1Info;
		rSkillEffectInfos[0] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill1Effect;

		rSkillInfos[1] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill2Info;
		rSkillEffectInfos[1] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill2Effect;
		rSkillInfos[2] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill3Info;
		rSkillEffectInfos[2] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill3Effect;
		rSkillInfos[3] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill4Info;
		rSkillEffectInfos[3] = MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].Skill4Effect;

		eCharacterCode charCode = (eCharacterCode) EquipData.CharItemInfo.Character.Code;
		eRootWeaponType rootWeaponType = EWeapon.ConvertWType_ToRootWT(EquipData.WeaponType);
		
		WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code( EquipData.CharItemInfo.Weapon.Code );
		// Reset before the loop; each slot below sets it to 0 again when its skill has at most one
		// data entry.
		CurrentWeaponClass = 0;
		
		string sPath = ResourcePathFinder.Instance.GetSkillPath(EquipData.CharItemInfo.Character.Code,weaponData.Type);
		// Slot 0 is the rolling skill and slots 1 to 4 are the weapon's skills; entries can be
		// overwritten inside the loop with ids derived from prefab names.
		int[] m_Skills = { GlobalVar.RollingSkillIndex, weaponData.Skill1, weaponData.Skill2, weaponData.Skill3, weaponData.Skill4 };
		
		for(int i = 0 ; i < m_Skills.Length ; ++i)
		{
			SkillData_TorraLor skillData = null;


			GameObject goObj = null;
			GameObject goEff = null;
			string sClassPath = string.Empty;
			string sSkillName = string.Empty;
			string sEffName   = string.Empty;
			if (weaponData.Type == eWeaponType.Sword || weaponData.Type == eWeaponType.GreatSword || weaponData.Type == eWeaponType.ShieldSword)
			{
				sClassPath = "Sword/";
			}
			else if (weaponData.Type == eWeaponType.DualAxe || weaponData.Type == eWeaponType.GreatAxe || weaponData.Type == eWeaponType.ShieldAxe)
			{
				sClassPath = "Axe/";
			}
			else if (weaponData.Type == eWeaponType.DualKatar || weaponData.Type == eWeaponType.GreatKatar || weaponData.Type == eWeaponType.ShieldKatar)
			{
				sClassPath = "Katar/";
			}

			// The rolling skill is always loaded by GlobalVar.RollingSkillIndex, and both its ID
			// and DBID are set to that index on the CurrentWeaponClass entry.
			if(i == 0)
			{
				sClassPath = "_";
				skillData = DataManager.Instance.GetSkillDataBy_SID(GlobalVar.RollingSkillIndex);
				goObj = AssetBundleManager.Instance.GetSkillInfo(skillData.PrefabName, charCode, rootWeaponType) as GameObject;
				goEff = AssetBundleManager.Instance.GetSkillEffect(skillData.PrefabName, charCode, rootWeaponType) as GameObject;
				MineProperty.skillRollInfo = goObj.transform.GetComponent<PlayerSkillInfo>();
				MineProperty.skillRollInfo.SkillInfoData[CurrentWeaponClass].ID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollInfo.SkillInfoData[CurrentWeaponClass].DBID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollEffectInfo = goEff.transform.GetComponent<SkillEffectInfo>();

			}
			else
			{
				// When the total set provides a prefab for this slot, the skill asset and its
				// effect are loaded by that prefab's name.
				if(rSkillInfos[i-1] != null)
				{
					goObj = AssetBundleManager.Instance.GetSkill(rSkillInfos[i-1].name, charCode, rootWeaponType) as GameObject;
					if(rSkillEffectInfos[i-1] != null)
					{
						goEff = AssetBundleManager.Instance.GetSkill(rSkillEffectInfos[i-1].name, charCode, rootWeaponType) as GameObject;
					}
					//여기서 m_Skill[]에 인덱스내용을 갱신해버리자. 
					//그러면 이후 Setting과정에서 엉키는 것은 다 바로 잡힐거다.
					string[] z1 = rSkillInfos[i-1].name.Split('_');
					StringBuilder xp1 = new StringBuilder();
					xp1.Append(z1[0]);
					for(int kk = 1 ; kk < z1.Length - 1; ++kk)
					{
						xp1.Append("_");
						xp1.Append(z1[kk]);
					}
					skillData = DataManager.Instance.GetSkillDataBy_PrefabName(xp1.ToString());

					// Replaces the slot's id with the one found by prefab name, so the DBID values
					// written below follow the prefab, not the weapon table.
					m_Skills[i] = skillData.S_Id;


				}
				else
				{
					// Without a prefab, a skill id of 0 means the slot is empty and it is skipped.
					if( m_Skills[i] == 0 )	continue;

					skillData = DataManager.Instance.GetSkillDataBy_SID(m_Skills[i]);
					goObj = AssetBundleManager.Instance.GetSkillInfo(skillData.PrefabName, charCode, rootWeaponType) as GameObject;
					goEff = AssetBundleManager.Instance.GetSkillEffect(skillData.PrefabName, charCode, rootWeaponType) as GameObject;
				}
	
				// Slots whose skill asset could not be loaded keep their previous skill info.
				if(goObj == null)
					continue;
				
				if(i == 1)
				{
					MineProperty.skill1Info = goObj.transform.GetComponent<PlayerSkillInfo>();
					// Cooltime from the data table is scaled by 0.001, so 5000 becomes 5, and it
					// is written to the first data entry only.
					MineProperty.skill1Info.SkillInfoData[0].SkillCooltime = skillData.Cooltime*0.001f;
					
					// Every entry is tagged with the slot number as ID and the database skill id
					// as DBID; the hit handlers look skills up by DBID.
					foreach(PlayerSkillInfoSData item in MineProperty.skill1Info.SkillInfoData)
					{
						item.ID = i;
						item.DBID = m_Skills[i];
					}
					if(null != goEff)
					{
						MineProperty.skill1EffectInfo = goEff.transform.GetComponent<SkillEffectInfo>();
					}
					if(MineProperty.skill1Info.SkillInfoData.Length <= 1)
					{
						CurrentWeaponClass = 0;
					}
				}
				else if(i == 2)
				{
					MineProperty.skill2Info = goObj.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill2Info.SkillInfoData[0].SkillCooltime = skillData.Cooltime*0.001f;
					
					foreach(PlayerSkillInfoSData item in MineProperty.skill2Info.SkillInfoData)
					{
						item.ID = i;
						item.DBID = m_Skills[i];
					}
					
					
					
					if(null != goEff)
					{
						MineProperty.skill2EffectInfo = goEff.transform.GetComponent<SkillEffectInfo>();
					}
					if(MineProperty.skill2Info.SkillInfoData.Length <= 1)
					{
						CurrentWeaponClass = 0;
					}
				}
				else if(i == 3)
				{
					MineProperty.skill3Info = goObj.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill3Info.SkillInfoData[0].SkillCooltime = skillData.Cooltime*0.001f;
					
					foreach(PlayerSkillInfoSData item in MineProperty.skill3Info.SkillInfoData)
					{
						item.ID = i;
						item.DBID = m_Skills[i];
					}
					if(null != goEff)
					{
						MineProperty.skill3EffectInfo = goEff.transform.GetComponent<SkillEffectInfo>();
					}
					if(MineProperty.skill3Info.SkillInfoData.Length <= 1)
					{
						CurrentWeaponClass = 0;
					}
				}
				else if(i == 4)
				{
					MineProperty.skill4Info = goObj.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill4Info.SkillInfoData[0].SkillCooltime = skillData.Cooltime*0.001f;
					
					foreach(PlayerSkillInfoSData item in MineProperty.skill4Info.SkillInfoData)
					{
						item.ID = i;
						item.DBID = m_Skills[i];
					}
					if(null != goEff)
					{
						MineProperty.skill4EffectInfo = goEff.transform.GetComponent<SkillEffectInfo>();
					}
					if(MineProperty.skill4Info.SkillInfoData.Length <= 1)
					{
						CurrentWeaponClass = 0;
					}
				}
			}
		}
		
		// Skill control mapping comes from the combo info object when one is present.
		if(MineProperty.comboInfo) 	MineProperty.skillControl	= MineProperty.comboInfo.GetComponent<SkillControlMapper>();
		
		// Outside an entered game the method stops here, so effect pools and skill animations are
		// not built.
		if( ! InGameData.bInGameEnter)		return;

		RootWType = EWeapon.ConvertWType_ToRootWT(EquipData.WeaponType);
		
		// Skill Effect를 스킬 정보가 완성된 이후에 해야 된다.
		CreateSkillEffectPool();
		
		//여기에 소환스킬 관련 조치를 취한다.
		CreateSummonEffectPool();
		
		////////////skill anim setting//////
		OnResetSkillAnim(weaponData.Type);

	}


	/// <summary>
	/// Projectiles fired by this actor are typed as PvP projectile weapons.
	/// </summary>
	protected override COLLIDERTYPE 	GetProjectileType()						{ return COLLIDERTYPE.COLL_PVPPROJECTILEWEAPON; }
	/// <summary>
	/// Puts the given object and its whole hierarchy on the RemotePlayer layer.
	/// </summary>
	protected override void				SetLayer(GameObject _root)				{ InGameInitializer.Instance.SetLayerRecursively(_root, (int)eLayerIndex.RemotePlayer); }
	/// <summary>
	/// The basic animation set follows the current WeaponType index into the total set.
	/// </summary>
	public override PlayerBasicAnimationSet		GetCurBasicAnimSet()			{ return MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].BasicAnimation; }

	/// <summary>
	/// Clears every additive bonus, then sets both HP and OriginHP to Get_Total_HP(), so the actor
	/// starts at full health; the 1vs1 HUD is bound only in that mode.
	/// </summary>
	private void		SetStats()
	{
		Add_Defense = 0;
		Add_CriticalRate = 0;
		Add_AttackSpeed = 0;
		Add_HP = 0;
		Add_HpRegen = 0;
		Add_HpSteal = 0;
		
		Add_SkillCooltimeDecrese = 0;
		
		OriginHP = HP = Get_Total_HP();
		if(GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
			InitUI();
	}

	/// <summary>
	/// Called when this actor's combo hits: with a positive CharTimeShiftTime the current combo
	/// clip and any weapon clips play at CharTimeShiftRatio and the start time is recorded;
	/// otherwise all speeds go back to 1.
	/// </summary>
	public override void		OnEnemyHit()
	{
		// Indexes combo data by curComboID, so this must only run while a combo is active.
		PlayerComboInfoData comboInfo = MineProperty.comboInfo.PlayerComboInfoDatas[MineProperty.curComboID];

		if( 0.0 < comboInfo.CharTimeShiftTime )
		{	
			float fTimeRatio;
			MineProperty.LastCharTimeScale = MineProperty.anim[comboInfo.AnimClip.name].speed = fTimeRatio = comboInfo.CharTimeShiftRatio;
			MineProperty.LastCharTimeScaleStartTime = Time.time;

			if( null != comboInfo.WeaponLAnimClip )
			{		
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfo.WeaponLAnimClip.name].speed = comboInfo.CharTimeShiftRatio;				
			}
			
			if( null != comboInfo.WeaponRAnimClip )
			{
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfo.WeaponRAnimClip.name].speed = comboInfo.CharTimeShiftRatio;
				
			}
		}
		else
		{
			float fTimeRatio;
			MineProperty.LastCharTimeScale = MineProperty.anim[comboInfo.AnimClip.name].speed = fTimeRatio = 1.0f;
			
			if( null != comboInfo.WeaponLAnimClip )
			{		
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfo.WeaponLAnimClip.name].speed = 1.0f;				
			}
			
			if( null != comboInfo.WeaponRAnimClip )
			{
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfo.WeaponRAnimClip.name].speed = 1.0f;
				
			}
		}
	}

	/// <summary>
	/// Same time-shift handling as OnEnemyHit but for the current skill, found by CurSkillID and
	/// curSkillNumber; it does nothing when no skill data is found.
	/// </summary>
	public void	OnPlayerHitSkill(PlayerTotalSet totalSet)
	{
		PlayerSkillInfoSData skilInfoData = null;
		skilInfoData = MineProperty.getCurrentSkillInfo(MineProperty.CurSkillID, MineProperty.curSkillNumber);

		if(null == skilInfoData)	return;

		if(0.0 < skilInfoData.CharTimeShiftTime)
		{

			float fTimeRatio;
			MineProperty.LastCharTimeScale = MineProperty.anim[skilInfoData.AnimClip.name].speed = fTimeRatio = skilInfoData.CharTimeShiftRatio;
			MineProperty.LastCharTimeScaleStartTime = Time.time;
			
			if( null != skilInfoData.WeaponLAnimClip )
			{		
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[skilInfoData.WeaponLAnimClip.name].speed = skilInfoData.CharTimeShiftRatio;				
			}
			
			if( null != skilInfoData.WeaponRAnimClip )
			{
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[skilInfoData.WeaponRAnimClip.name].speed = skilInfoData.CharTimeShiftRatio;
				
			}
		}
		else
		{
			float fTimeRatio;
			MineProperty.LastCharTimeScale = MineProperty.anim[skilInfoData.AnimClip.name].speed = fTimeRatio = 1.0f;
			
			if( null != skilInfoData.WeaponLAnimClip )
			{		
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[skilInfoData.WeaponLAnimClip.name].speed = 1.0f;				
			}
			
			if( null != skilInfoData.WeaponRAnimClip )
			{
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[skilInfoData.WeaponRAnimClip.name].speed = 1.0f;
				
			}
		}
	}

	/// <summary>
	/// Applies an incoming skill hit: dead or damage-ignoring actors and dodged hits take no
	/// damage. Damage comes from the skill's first parameter at the attacker's skill level, times
	/// rateSkill. The result is clamped at 0, sent through playerFSM, and followed by death
	/// handling or a hit effect.
	/// </summary>
	public override void 		OnDamagedSkill(PlayerActor playerActor, PlayerSkillInfoSData skillData, Vector3 position, float rateSkill = 1f)
	{
		if(this.IsDead || IsIgnoreDamage())	return;

		if(null == skillData)					return;

		if( CombatFormula.Do_Hit_n_Dodge(playerActor, this) )
		{
			ShowActiveUIState(OptionType.DodgeRate);
			return;
		}
		
		/** UDP의 특성 상, Miss가 좀 걸린다.
				HP 처리를 약간 다르게 해야 바르다.
		*/

		float fTotalDelay = 0f;
		
		//////////////////////////////////////////////////////////////////////
		//데미지 체크 프레임이 30프레임(1초)에 대한 것인지, 60프레임(2초)에 대한 것인지 체크하여
		//시간 비율에 맞게 타이밍을 조정합니다.
		float fTimingTable = skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin;
		// Uses the longer of the left and right hit windows in frames, converted to seconds at 30
		// frames per second; for example a left window of 6 and a right window of 9 gives 9 / 30 =
		// 0.3 seconds.
		if (fTimingTable < (skillData.HitFrameRightEnd - skillData.HitFrameRightBegin))
		{
			fTimingTable = (skillData.HitFrameRightEnd - skillData.HitFrameRightBegin) * (1f / 30f);
		}
		else
		{
			fTimingTable = (skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin) * (1f / 30f);
		}
		//////////////////////////////////////////////////////////////////////
		Coroutine CoWaitCollisionTime = StartCoroutine(WaitCollisionTime(fTimingTable + fTotalDelay));
		
		int idTmp = skillData.DBID;
		SkillData_TorraLor		skill		= DataManager.Instance.GetSkillDataBy_SID(idTmp);
		
		bool critical	= false;
		
		// The skill record is looked up by the DBID written in OnResetSetInfos.
		float damage	= CombatFormula.GetTotalSkillDamege(playerActor, ( skill.Get_S_Param1(playerActor.My_Skill_Level) * rateSkill ), this);
		
		// Skills flagged IgnoreDamage cannot crit and deal 0 damage, but still go through HP
		// steal, the damage popup and the packet below.
		if(skillData.IgnoreDamage == false)
		{
			if(CombatFormula.Do_CriticalDamage(playerActor, ref damage))
			{
				if(playerActor.bCriticalPassive)
				{
					playerActor.PassiveInvokeCriticalRate();
				}
				ShowActiveUICritical(damage);
				critical = true;
			}
		}
		else
		{
			damage = 0;
		}

		// Add hp using steal.
		int nHpSteal = CombatFormula.Do_HpSteal(playerActor, damage);
		if(0 < nHpSteal)
		{
			playerActor.ShowHeaingText(nHpSteal);
			playerActor.UpdateHPGauge();
		}

		// The damage popup is shown even after a critical, so a critical skill hit shows both
		// popups.
		ShowActiveUIDamage(damage);

		// Apply damage
		HP -= (int) damage;
		if(0 >= HP)		{ HP = 0; }

		// Remaining HP is sent after clamping, so a lethal hit always reports 0.
		playerFSM.SendPacketDamage( HP );
		
		Update_GuildWar_HPGage();
		
		UpdateHPGauge();

		if( 0 >= HP )
		{
			// Check Is Already Die
			if( IsDead == false )
			{
				playerActor.ResetAgent();			
				OnDieImmediatly();

				if(InGameInitializer.Instance.PlayerActorInst != null)
				{
					// The kill is credited to the local player instance when one exists; the skill
					// path has no fallback to the attacker.
					InGameInitializer.Instance.PlayerActorInst.KillCount += 1;
				}

				PushAllActiveUI( MineProperty );
				return;
			}
		}
		else
		{
			// Play hit sound
			
			Coroutine CoHitShading = StartCoroutine(CrtHitShading(fPlayerShaderDurationFrame, 0.0f));
			
			bool isRange = false;
			if(skillData.ATKType == EAttackType.Range)
				isRange = true;								
			
			int critEffNum = critical == false ? 0 : 1;
			
			// Hit-effect index: melee starts at 14 and ability 2, 4 or 8 selects 15, 16 or 17;
			// ranged starts at 18 and selects 19, 20 or 21. Ability 1 or any other value keeps the
			// base index.
			int nAnimationType = 14;
			if(isRange == false)
			{
				switch(playerActor.WeaponAbilityProperty)
				{
				case 1:
					break;
				case 2:	// 철권
					nAnimationType = 15;
					break;
				case 4:	// 표창
					nAnimationType = 16;
					break;
				case 8:	// 대포
					nAnimationType = 17;
					break;
				}
			}
			else
			{
				nAnimationType = 18;
				switch(playerActor.WeaponAbilityProperty)
				{
				case 1:
					break;
				case 2:	// 철권
					nAnimationType = 19;
					break;
				case 4:	// 표창
					nAnimationType = 20;
					break;
				case 8:	// 대포
					nAnimationType = 21;
					break;
				}
			}
			
			/// Change Effect With Hit Pos
			PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[nAnimationType], critEffNum, position);
		}		
		
	}

	/// <summary>
	/// Applies an incoming combo hit with the same flow as OnDamagedSkill. The differences are that
	/// damage comes from the combo formula, the popup shows either the critical or the normal
	/// value, and a kill falls back to the attacker's KillCount when no local player instance
	/// exists.
	/// </summary>
	public override void OnDamagedCombo(PlayerActor playerActor, PlayerComboInfoData comboData, Vector3 position)
	{
		if (IsDead || IsIgnoreDamage())	return;
		
		if (null == comboData)			return;

		if(CombatFormula.Do_Hit_n_Dodge(playerActor, this))
		{
			ShowActiveUIState(OptionType.DodgeRate);
			return;
		}

		/** UDP의 특성 상, Miss가 좀 걸린다.
		HP 처리를 약간 다르게 해야 바르다.
		*/
		
		float fTotalDelay = 0f;
		
		//////////////////////////////////////////////////////////////////////
		//데미지 체크 프레임이 30프레임(1초)에 대한 것인지, 60프레임(2초)에 대한 것인지 체크하여
		//시간 비율에 맞게 타이밍을 조정합니다.
		float fTimingTable = comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin;
		// Longest hit window, in frames at 30 per second, sets how long the hit ids stay set.
		if (fTimingTable < (comboData.HitFrameRightEnd - comboData.HitFrameRightBegin))
		{
			fTimingTable = (comboData.HitFrameRightEnd - comboData.HitFrameRightBegin) * (1f / 30f);
		}
		else
		{
			fTimingTable = (comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin) * (1f / 30f);
		}
		//////////////////////////////////////////////////////////////////////
		Coroutine CoWaitCollisionTime = StartCoroutine(WaitCollisionTime(fTimingTable + fTotalDelay));
		
		float nDamage = CombatFormula.GetTotalComboDamege(playerActor, this);

		bool critical = false;
		// Combo hits can always crit; there is no IgnoreDamage flag on this path.
		if(CombatFormula.Do_CriticalDamage(playerActor, ref nDamage))
		{
			if(playerActor.bCriticalPassive)
			{
				playerActor.PassiveInvokeCriticalRate();
			}
			ShowActiveUICritical(nDamage);
			critical = true;
		}
		else
		{
			ShowActiveUIDamage(nDamage);
		}

		// Calc Hp Steal
		int nHpSteal = CombatFormula.Do_HpSteal(playerActor, nDamage);
		if( 0 < nHpSteal )
		{
			playerActor.ShowHeaingText(nHpSteal);
			playerActor.UpdateHPGauge();
		}

		// Apply Damage
		HP -= (int) nDamage;

		if(0 >= HP)		{ HP = 0; }

		playerFSM.SendPacketDamage( HP );		

		Update_GuildWar_HPGage();
		
		UpdateHPGauge();

		
		if( 0 >= HP )
		{
			// Check Is Already Die
			if( IsDead == false )
			{
				playerActor.ResetAgent();			
				OnDieImmediatly();
				
				if(InGameInitializer.Instance.PlayerActorInst != null)
				{
					InGameInitializer.Instance.PlayerActorInst.KillCount += 1;
				}
				else
				{
					playerActor.KillCount += 1;
				}

				PushAllActiveUI( MineProperty );
				return;
			}
		}		
		else
		{
			// Play hit sound
			
			Coroutine CoHitShading = StartCoroutine(CrtHitShading(fPlayerShaderDurationFrame, 0.0f));
			
			int critEffNum = critical == false ? 0 : 1;
			int nAnimationType = 14;
			// Combo hits use only the melee effect indices 14 to 17, chosen by the attacker's
			// weapon ability.
			switch(playerActor.WeaponAbilityProperty)
			{
			case 1:
				break;
			case 2:	// 철권
				nAnimationType = 15;
				break;
			case 4:	// 표창
				nAnimationType = 16;
				break;
			case 8:	// 대포
				nAnimationType = 17;
				break;
			}
			
			/// Change Effect With Hit Pos
			PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[nAnimationType], critEffNum, position);
		}		
		
	}
	
	/// <summary>
	/// Waits until the given delay has passed and then resets the three curPlayer ids to -1.
	/// </summary>
	IEnumerator WaitCollisionTime(float _delayTime)
	{
		// Starts at minus one frame so the first iteration adds back to 0. With a 0 delay the ids
		// are cleared during StartCoroutine without yielding; 0.3 seconds at 60 fps takes about 18
		// frames.
		float fTimer	= -Time.deltaTime;
		
		do
		{
			fTimer += Time.deltaTime;
			if(_delayTime <= fTimer)
			{
				curPlayerSkillID		= -1;
				curPlayerNextSkillID	= -1;
				curPlayerComboID		= -1;
				
				break;
			}
			yield return 0;
		}while(true);
		
		yield break;
	}	
	
	/// <summary>
	/// Returns both the damage and the critical popups to the pool when the actor dies.
	/// </summary>
	private void		PushAllActiveUI(ActorProperty PlayerActorProp)
	{
		ActiveUIPool.Instance.PushActiveUI(PlayerActorProp.damageTextRef);
		ActiveUIPool.Instance.PushActiveUI(PlayerActorProp.criticalTextRef);
	}
	
	/// <summary>
	/// Plays one clip chosen at random from the given animation set entry; Random.Range with ints
	/// excludes the upper bound, so every index is valid for a non-empty list.
	/// </summary>
	private void SetDamagedAnimation(Vector3 effectPos, int type)
	{
		int nRandom = UnityEngine.Random.Range(0, MineProperty.animSet.AnimSetData[type].animation.Length);
		bool bResult = MineProperty.anim.Play(MineProperty.animSet.AnimSetData[type].animation[nRandom].name);
	}

	/// <summary>
	/// Reuses the critical popup while its weak reference is still alive; otherwise it takes one
	/// from the pool, places it at this actor and records this actor as its owner. The text is
	/// prefixed with the damage font id and rounded to a whole number.
	/// </summary>
	private void ShowActiveUICritical(float damage)
	{
		ActiveUIHUD ui = null;
		if(MineProperty.criticalTextRef != null)
		{
			if(MineProperty.criticalTextRef.IsAlive == true)
			{
				ui = MineProperty.criticalTextRef.Target as ActiveUIHUD;
			}
			else
			{
				ui = ActiveUIPool.Instance.GetCriticalTextObejct();
				ui.transform.localPosition = Vector3.zero;
				ui.transform.localScale = Vector2.one;
				ui.transform.position = this.transform.position;
				ui.owner = new WeakReference(this);
				MineProperty.criticalTextRef = new WeakReference(ui);
			}
		}
		else
		{
			ui = ActiveUIPool.Instance.GetCriticalTextObejct();
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector2.one;
			ui.transform.position = this.transform.position;
			ui.owner = new WeakReference(this);
			MineProperty.criticalTextRef = new WeakReference(ui);
		}
		
		GameObject go = ui.gameObject;
		ui.Add(GetDamageBMFontID() + " " + damage.ToString("0"), Color.white, 0.0f);
	}
	
	/// <summary>
	/// Same reuse rule as the critical popup, but it takes a damage text object and shows only the
	/// rounded number.
	/// </summary>
	private void ShowActiveUIDamage(float damage)
	{
		ActiveUIHUD ui = null;
		if(MineProperty.damageTextRef !=  null)
		{
			if(MineProperty.damageTextRef.IsAlive == true)
			{
				ui = MineProperty.damageTextRef.Target as ActiveUIHUD;
			}
			else
			{
				ui = ActiveUIPool.Instance.GetDamageTextObejct();
				ui.transform.localPosition = Vector3.zero;
				ui.transform.localScale = Vector2.one;
				ui.transform.position = this.transform.position;
				ui.owner = new WeakReference(this);
				MineProperty.damageTextRef = new WeakReference(ui);
			}
		}
		else
		{
			ui = ActiveUIPool.Instance.GetDamageTextObejct();
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector2.one;
			ui.transform.position = this.transform.position;
			ui.owner = new WeakReference(this);
			MineProperty.damageTextRef = new WeakReference(ui);
		}
		
		GameObject go = ui.gameObject;
		ui.Add(damage.ToString("0"), Color.white, 0.0f);
	}
		
	/// <summary>
	/// Swaps every generic body and weapon collider in the hierarchy for its PvP counterpart, so
	/// hits against this actor are typed as PvP bodies and weapons.
	/// </summary>
	private void		ChangeEnemyCollider()
	{
		PlayerBodyCollider[] bodylist = GetComponentsInChildren<PlayerBodyCollider>();
		PlayerWeaponCollider[] weaponlist = GetComponentsInChildren<PlayerWeaponCollider>();
		
		foreach(PlayerBodyCollider collObj in bodylist)
		{
			if(collObj.GetComponent<PlayerBodyCollider>() == true)
			{
				// The Model transform is read before Destroy so it can be copied onto the new PvP
				// collider.
				Transform model = collObj.gameObject.GetComponent<PlayerBodyCollider>().Model;
				/// Error Log : DestroyComponent 를 하면서 Transform 의 Model 을 같이 없애는 버그 해결을 위한 수정.
				Destroy(collObj.gameObject.GetComponent<PlayerBodyCollider>());
				PVPBodyCollider temp = collObj.gameObject.AddComponent<PVPBodyCollider>();
				collObj.gameObject.GetComponent<PVPBodyCollider>().TypeID = COLLIDERTYPE.COLL_PVPBODY;
				collObj.gameObject.GetComponent<PVPBodyCollider>().Model = model;
			}
		}
		
		foreach(PlayerWeaponCollider collObj in weaponlist)
		{
			if(collObj.GetComponent<PlayerWeaponCollider>() == true)
			{
				Destroy(collObj.gameObject.GetComponent<PlayerWeaponCollider>());
				PVPWeaponCollider temp = collObj.gameObject.AddComponent<PVPWeaponCollider>();
				collObj.gameObject.GetComponent<PVPWeaponCollider>().TypeID = COLLIDERTYPE.COLL_PVPWEAPON;
			}
		}
	}

	/// <summary>
	/// Besides the base reset, the AI state machine drops its current target.
	/// </summary>
	public override void ResetAgent()
	{
		base.ResetAgent();
		
		PVPFSM.TargetAgent = null;
	}

	/// <summary>
	/// Empty override: calling UpdateCombo on this actor does nothing.
	/// </summary>
	public override void			UpdateCombo()
	{
	}

	/// <summary>
	/// Always returns true and changes no state.
	/// </summary>
	public override bool OnTakeRagePersent(float fPercent)
	{
		return true;
	}
	
	/// <summary>
	/// Mode-specific death: 1vs1 uses its own PvP routine, guild war also removes the actor from
	/// the roster, hides its HP display and destroys its skill effects, and every other mode only
	/// tells the AI to die. Afterwards the actor is marked dead and its movement stops.
	/// </summary>
	public override void		OnDieImmediatly()
	{
		switch(GlobalVar.GameMode)
		{
		case EGameMode.E_GM_PVP_1vs1:
		{
			OnDieImmediatlyForPVP();
			break;
		}			
		case EGameMode.E_GM_GUILD_WAR:
		{
			GuildWar.GuildWarInfo_InGame.Instance.RemovePlayerActor(this);
			GuildWar_HP.Hide();
			Destroy_GuildWarSkillEffect();
			PVPFSM.DieImmediatly();
			break;
		}
		default:
		{
			PVPFSM.DieImmediatly();

			break;
		}
		}
		IsDead = true;
	
		// Movement direction is cleared after the mode-specific handling so the body no longer
		// moves once dead.
		MineProperty.movement.movementDirection = Vector3.zero;
		
		//캐릭터 공중으로 튀는 버그 제거.
		
		if( !rigidbody.isKinematic )
			rigidbody.velocity = Vector3.zero;
	}



}

/*
 * Sets up and runs an AI-controlled ally that fights with the same combat machinery as the player
 * actor it derives from. Start reads EquipData, so it must already be assigned (SetEuipData does
 * this); Start then computes combat power, finds or builds colliders, binds model parts, loads
 * weapon and skill data, and sets stats. ReStart reuses the same object for new equipment,
 * swapping weapon objects only when the weapon code changes. Damage handlers run dodge, shield and
 * HP logic and report back to friendFSM, while MineProperty carries the shared per-actor state
 * that every step reads and writes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NS_PlayerActor;

public class FriendActor : PlayerActor
{
	#region - FSM module -	
	/// <summary>
	/// AI state machine for this ally; Start and ReStart call SetComboSpeed on it, so it must be
	/// assigned before either runs.
	/// </summary>
	[HideInInspector]
	public FriendAIFSMGeneral friendFSM;
	#endregion
	[HideInInspector]
	public InGameFriendData EquipData;
	/// <summary>
	/// Pairs SetAgilityUp with ReSetAgilityUp so walking and combo speed are scaled at most once
	/// and restored at most once.
	/// </summary>
	bool AgilityON = false;
	/// <summary>
	/// Equipment in use before the latest ReStart; it is read only to check whether the weapon code
	/// changed.
	/// </summary>
	InGameFriendData Prev_EquipData;
	
	/// <summary>
	/// Filled lazily in IsPossibleDodge from the scene object named "[AI_SET]" when still null.
	/// </summary>
	[HideInInspector]
	public PlayerAISet aiSet = null;
	
	/// <summary>
	/// Written by IsPossibleDodge: EP_DODGE when the rolling skill check passes, EP_MOVE otherwise.
	/// </summary>
	[HideInInspector]
	public PlayerAISet.ePattern aiPattern;
	
	[HideInInspector]
	public BattlePoint battlePoint = null;
	
	/// <summary>
	/// Pelvis local position captured once at the end of Start's setup and restored by ResetPelvis
	/// and ReStart.
	/// </summary>
	Vector3 _Init_Pelvis_Pos = Vector3.zero;
	
	/// <summary>
	/// Runs as a coroutine so boss raid mode can hold the idle pose for four seconds before the AI
	/// starts; other modes never call StartAI here.
	/// </summary>
	IEnumerator Start()
	{
		// Combat power starts from the equipped items and then adds buff items for this friend's
		// USN; SetEuipData and ReStart repeat the same steps.
		CombatPowerFullData calcPowerClass = InGameData.GetCombatPower( EquipData.CharItemInfo );
		calcPowerClass.Calculate_BuffItem( EquipData.FriendUSN );
		
		// The holder is created only when missing; Init runs before SetData on every path, so an
		// existing instance is reinitialized rather than replaced.
		if( MineProperty._combatPowerFullData == null )
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData( calcPowerClass );
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap( true );
		
		
		DidStartProc	= true;
		
		PlayerEffectPool.Initialize( InGameInitializer.Instance.EffectPoolManager );
		// Makes the ragdoll ignore collisions according to the friend layer.
		_SetIgnoreRagdoll(LAYERTYPE.LAYER_FRIEND);
		
		// WeaponType is looked up from the weapon item code, overwriting the stored value; later
		// steps index SetDatas by it, so it must be set before SetWeaponDummy and OnResetSetInfos.
		EquipData.WeaponType = DataManager.Instance.GetWeaponData_Code(EquipData.CharItemInfo.Weapon.Code).Type;
		RootWType						= EWeapon.ConvertWType_ToRootWT( EquipData.WeaponType );
		
		colliderRadius = MainCollider.radius;
		
		_InitExtensionCollider();
		
		_InitHoldingCollider();
		
		_InitPassiveCollider();
		_InitShadowPlane();
		
		// GetComponentsInChildren includes the root itself, so every transform under the extension
		// dummy, root included, ends up tagged "Friend".
		goExtCollDummy.tag = "Friend";
		
		Transform[] childItems = goExtCollDummy.GetComponentsInChildren<Transform>();
		foreach ( Transform childItem in childItems )
		{
			childItem.tag = "Friend";
		}

		#region - Player Properties -
		// Missing parts are only logged; execution continues, and the lines below dereference
		// totalSet.
		MineProperty.totalSet = GetComponentInChildren<PlayerTotalSet>();
		
		if( null == MineProperty.totalSet )
			EXPHelper.Error("FriendActor :: MineProperty.totalSet를 가져올 수 없습니다.");
		
		MineProperty.movement = GetComponentInChildren<MovementFree>();
		
		if( null == MineProperty.movement )
			EXPHelper.Error("FriendActor :: MineProperty.movement를 가져올 수 없습니다.");
		
		// Builds the model's equipment, passing the weapon code.
		MineProperty.totalSet.Model.GetComponent<EquipmentInfo>().EquipUpdateAll(false, -1, EquipData.CharItemInfo.Weapon.Code);
		
		MineProperty.AudSource	= GetComponentInChildren<AudioSource>();
		
		MineProperty.anim	= MineProperty.totalSet.Model.GetComponentInChildren<Animation>();
		InitShaderController();
		
		SetWeaponDummy( EquipData.WeaponType );
		
		// Created before OnResetSetInfos, which clears this list.
		MineProperty.skillControlSeq = new List<SkillControlData.SkillControllType>();
		WeaponAbilityProperty = DataManager.Instance.GetWeaponAblilty( EquipData.CharItemInfo.Weapon.Code);
		
		Set_BasicAnim_Dash_Combo( (eCharacterCode)EquipData.CharItemInfo.Character.Code, EquipData.WeaponType, false );

		// The animation set is applied only when an Animation component was found on the model.
		if( null != MineProperty.anim )
		{
			OnResetAnimationSet();
		}

		// 각종 변수값들을 초기화 하는 부분.
		OnResetSetInfos();
		
		// 캐릭터 데이터 셋팅
		SetStats();
		
		// Runs after SetStats has reset the additive bonuses, so the FSM gets the attack speed
		// that follows that reset.
		friendFSM.SetComboSpeed( Basic_AttackSpeed );
		Initialize();
		
		// Captured after Initialize so the stored pose matches the set-up model.
		_Init_Pelvis_Pos = pelvis.transform.localPosition;
		
		
		// In boss raid the attack idle clip plays for four seconds before StartAI, so the guild
		// war calls below run only after that wait.
		if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID )
		{
			MineProperty.anim.Play( MineProperty.animAttackIdle.name );
			yield return new WaitForSeconds( 4.0f );
			
			friendFSM.StartAI();
		}
		
		ReSetGuildWarHP();
		SetAudioSourceForGuilWar();
	}
	#endregion
	
	
	
	#region - Frameworks -
	/// <summary>
	/// Looks for the cloned character collider under the model's parent and, if found, resets the
	/// extra player colliders.
	/// </summary>
	protected override void _InitExtensionCollider()
	{
		Transform ResultTr = this.ModelPref.transform.parent ;
		
		goExtCollDummy = ResultTr.FindChild( "Character_Collider(Clone)" ).gameObject;
		
		if( null == goExtCollDummy ) return ;
		
		ResetPlayerAddColliders();
	}
	
	/// <summary>
	/// Same pattern as the extension collider, but searches under the first child for the cloned
	/// ground collider.
	/// </summary>
	protected override void _InitHoldingCollider()
	{
		goHoldingCollDummy = transform.GetChild(0).FindChild( "Ground_Collider(Clone)" ).gameObject;
		
		if( null == goHoldingCollDummy ) return ;
		
		ResetHoldingColliders();
	}
	
	
	/// <summary>
	/// Builds a dummy with a child sphere trigger of radius 3 placed one unit up and marked as a
	/// push-type HoldingCollider, parents it at the model parent's origin, and stores it in
	/// goPassiveCollDummy and MineProperty.colliderPassive.
	/// </summary>
	protected override void _InitPassiveCollider()
	{
		GameObject _passiveDummy = new GameObject("Obj_Passive_Dummy");
		
		GameObject _passiveCollider = new GameObject("Obj_Passive_Collider");
		
		_passiveCollider.transform.parent = _passiveDummy.transform;
		_passiveCollider.transform.localPosition = Vector3.up;
		_passiveCollider.transform.localScale = Vector3.one;
		
		SphereCollider _coll = _passiveCollider.AddComponent<SphereCollider>();
		_coll.radius = 3.0f;
		// Created disabled; turning it on is left to code that uses MineProperty.colliderPassive.
		_coll.enabled = false;
		_coll.isTrigger = true;
		_coll.center = Vector3.zero;
		
		HoldingCollider _holdingComponent = _passiveCollider.AddComponent<HoldingCollider>();
		_holdingComponent.TypeAddition = COLLADDITION.NONE;
		_holdingComponent.TypeID = COLLIDERTYPE.COLL_PUSH;
		
		_passiveDummy.transform.parent = ModelPref.transform.parent;
		_passiveDummy.transform.localScale = Vector3.one;
		_passiveDummy.transform.localPosition = Vector3.zero;
		
		goPassiveCollDummy = _passiveDummy;
		
		MineProperty.colliderPassive = _coll;
	}
	#endregion
		
	#region - EquipData -
	/// <summary>
	/// Stores the equipment and computes combat power exactly as Start does, so the numbers are
	/// ready before Start runs.
	/// </summary>
	public override void SetEuipData( InGameFriendData _equipData )
	{
		EquipData	= _equipData;
		
		CombatPowerFullData calcPowerClass = InGameData.GetCombatPower( EquipData.CharItemInfo );
		calcPowerClass.Calculate_BuffItem( EquipData.FriendUSN );
		
		if( MineProperty._combatPowerFullData == null )
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData( calcPowerClass );
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap( true );
		
		// 길드 대전전이라면 로직에서 사용하는 유저 정보에 클래스를 지정해준다.
		if( DummyDataManager.Instance.GameUser.m_GameUsn == EquipData.FriendUSN )
		{
			// Only in guild war, and only when this friend's USN matches the local game user's,
			// the manager's user combat data gets the same values, created on first use.
			if( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR )
			{
				if( null != GuildWar_Manager.Instance )
				{
					if( null == GuildWar_Manager.Instance.User_CombatData )
						GuildWar_Manager.Instance.User_CombatData = new CombatPowerFullData_TorraLor();
					
					GuildWar_Manager.Instance.User_CombatData.Init();
					GuildWar_Manager.Instance.User_CombatData.SetData( calcPowerClass );
					GuildWar_Manager.Instance.User_CombatData.PvP_Mode_HP_Handicap( true );
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Multiplies walking speed and combo speed by the factor, for example 5 × 1.2 = 6;
	/// ReSetAgilityUp must get the same factor to return to 6 / 1.2 = 5.
	/// </summary>
	public override void SetAgilityUp( float _factor )
	{
		if( AgilityON ) return;
		
		if( MineProperty.movement != null )		MineProperty.movement.walkingSpeed *= _factor;;
		friendFSM.Apply_AgilityToComboSpeed( _factor );
		
		AgilityON = true;
	}
	
	
	/// <summary>
	/// No-op unless SetAgilityUp ran; dividing by a different factor than the one applied would
	/// leave walking speed changed.
	/// </summary>
	public override void ReSetAgilityUp( float _factor )
	{
		if( !AgilityON ) return;
		
		if( MineProperty.movement != null )		MineProperty.movement.walkingSpeed /= _factor;
		friendFSM.Restore_AgilityToComboSpeed( _factor );
		
		AgilityON = false;
	}

	/// <summary>
	/// Refreshes the health bar with level and nickname, but only in guild war mode with equipment
	/// set.
	/// </summary>
	public override void ReSetGuildWarHP()
	{
		if( GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR ||
			EquipData == null )
			return ;
		
		// 체력바 초기화
		GuildWar_HP.ReSet_Datas	( EquipData.CharItemInfo.Character.Level, EquipData.UserNickName );
	}
	
	
	public override void ResetPelvis()
	{
		pelvis.transform.localPosition = _Init_Pelvis_Pos;
	}

	/// <summary>
	/// Resets the actor for new equipment; null input returns before anything changes, and
	/// base.ReStart runs first.
	/// </summary>
	public override void ReStart( InGameFriendData _equipData )
	{
		if( null == _equipData ) return ;
		
		base.ReStart( _equipData );
		
		CombatPowerFullData _calcPowerClass = InGameData.GetCombatPower( _equipData.CharItemInfo );
		_calcPowerClass.Calculate_BuffItem( _equipData.FriendUSN );
		
		if( MineProperty._combatPowerFullData == null )
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		
		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData( _calcPowerClass );
		MineProperty._combatPowerFullData.PvP_Mode_HP_Handicap( true );
		
		// Ends the current FSM state through the component lookup before equipment and stats
		// change.
		GetComponent<FriendAIFSMGeneral>().End_CurState();
		
		// Compares weapon types before EquipData is overwritten below; swapping these steps would
		// compare the new data with itself.
		if( EquipData != null)
		{
			if( EquipData.WeaponType != _equipData.WeaponType )
			ClearAnimationSet();
	    }
		
		pelvis.transform.localPosition = _Init_Pelvis_Pos;
		
		Prev_EquipData = EquipData;
		
		EquipData		= _equipData;
		// Unlike Start, WeaponType is used as supplied in _equipData rather than looked up by
		// weapon code.
		RootWType		= EWeapon.ConvertWType_ToRootWT( EquipData.WeaponType );
		
		
		// Clearing IsDead lets OnDamaged accept hits again, since it returns early for dead
		// actors.
		HP = OriginHP;
		IsDead = false;
		
		// Collider dummies are moved back to their parent's origin.
		if( goExtCollDummy != null )
			goExtCollDummy.transform.localPosition = Vector3.zero;
		
		if( goHoldingCollDummy != null )
			goHoldingCollDummy.transform.localPosition = Vector3.zero;
		
		
		// Weapon objects and trail references are rebuilt only when the weapon item code differs.
		if( Prev_EquipData.CharItemInfo.Weapon.Code != EquipData.CharItemInfo.Weapon.Code )
		{
			// 현재 장착하고 있는 보조 무기의 이름을 가져온다.
			string _prev_AssistWeaponName	= "";
			
			if( null != MineProperty.weaponLeft )				_prev_AssistWeaponName	= MineProperty.weaponLeft.gameObject.name;
			
			// 현재 장착하고 있는 주 무기의 이름을 가져온다.
			string _prev_PrimeWeaponName	= "";
			
			if( null != MineProperty.weaponRight )				_prev_PrimeWeaponName	= MineProperty.weaponRight.gameObject.name;		
			
			// 장비정보의 WeaponInfo 메서드를 재호출하여 기존의 무기 개체를 제거 및 새로운 무기들로 교체합니다.
			// (장비변경으로 인하여 무기가 변경된 시점에서 WeaponInfo 관련 메서드를 호출하여 장비정보 업데이트)
			EquipmentInfo			_Equipment	= MineProperty.totalSet.Model.GetComponent<EquipmentInfo>();
			
			// References are cleared first, so a hand left without a weapon after the update keeps
			// null instead of the old object.
			MineProperty.weaponLeft				= null;
			MineProperty.weaponTrailEffectLeft					= null;
			MineProperty.weaponTrailEffectLeft2					= null;
			MineProperty.weaponTrailEffectLeft3					= null;
			
			MineProperty.weaponRight			= null;
			MineProperty.weaponTrailEffectRight					= null;
			MineProperty.weaponTrailEffectRight2					= null;
			MineProperty.weaponTrailEffectRight3					= null;
			
			if( _Equipment != null ) {
				_Equipment.EquipUpdateAll( false, -1, EquipData.CharItemInfo.Weapon.Code );
				
					// Each hand's weapon and trails are bound only if its first weapon mount has a
					// child after the equipment update.
					if( ModelPref.GetComponent<PlayerModelInfo>().WeaponL[0].childCount > 0 ) {
						MineProperty.weaponLeft							= _Equipment.WeaponL;
						
						if( null != MineProperty.weaponLeft ) {
							MineProperty.weaponTrailEffectLeft				= MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail>();
							MineProperty.weaponTrailEffectLeft2				= MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail2>();
							MineProperty.weaponTrailEffectLeft3				= MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail3>();
						}
					}
				
					if( ModelPref.GetComponent<PlayerModelInfo>().WeaponR[0].childCount > 0 ) {
						MineProperty.weaponRight						= _Equipment.WeaponR;
						
						if( null != MineProperty.weaponRight ) {	
							MineProperty.weaponTrailEffectRight			= MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail>();
							MineProperty.weaponTrailEffectRight2			= MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail2>();
							MineProperty.weaponTrailEffectRight3			= MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail3>();							
						}
					}	
			}
		}
		
		// 스킬 컨트롤 Sheet
		MineProperty.skillControlSeq	= new List<SkillControlData.SkillControllType>();
		
		#region - Weapon -
		// Weapon ability and basic, dash and combo animations are reloaded for the new weapon, as
		// in Start.
		WeaponAbilityProperty = DataManager.Instance.GetWeaponAblilty( EquipData.CharItemInfo.Weapon.Code);
		
		Set_BasicAnim_Dash_Combo( (eCharacterCode)EquipData.CharItemInfo.Character.Code, EquipData.WeaponType, false );
		#endregion	
		#region - Ability -
		// The clip is stopped after the set is rebuilt, so the new set starts from rest.
		if( null != MineProperty.anim )
		{
			OnResetAnimationSet();
			MineProperty.anim.Stop();
		}
		#endregion		
		// 각종 변수값들을 초기화 하는 부분.
		OnResetSetInfos();
		
		// 캐릭터 데이터 셋팅
		SetStats();
		
		friendFSM.SetComboSpeed( Basic_AttackSpeed );
		Initialize();
		ReSetGuildWarHP();
		SetAudioSourceForGuilWar();	
		
		// Guild war skill effects are removed so none carry over into the new round.
		if( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR )
			Destroy_GuildWarSkillEffect();
	}
		
	private void OnResetAnimationSet()
	{
		SetAnimationByWeaponType( EquipData.WeaponType );
	}
	
	
	
	/// <summary>
	/// Resets the combo and skill state and reloads combo, prop and skill data for the current
	/// weapon type; it returns early and changes nothing when totalSet is missing.
	/// </summary>
	private void OnResetSetInfos()
	{
		if( null == MineProperty.totalSet ) return ;
		
		#region - 각종 Sequence 탈출 변수 -
		// -1 marks that no combo, skill or passive skill is running.
		MineProperty.curComboID			= -1;
		MineProperty.CurSkillID			= -1;
		MineProperty.curSkillNumber			= 0;
		MineProperty.curPassiveSkillID	= -1;
		
		MineProperty.skillControlSeq.Clear();
		
		if( null != MineProperty.movement )			MineProperty.movement.PreventMoving		= false;
		
		MineProperty.elapsedSkillTime	= 0.0f;
		MineProperty.SkillStartTime		= 0.0f;
		
		// Turns off every trail that exists, so none keeps drawing across the reset.
		if( null != MineProperty.weaponTrailEffectLeft )				MineProperty.weaponTrailEffectLeft.Emit	= false;
		if( null != MineProperty.weaponTrailEffectRight )				MineProperty.weaponTrailEffectRight.Emit	= false;
		if( null != MineProperty.weaponTrailEffectLeft2 )				MineProperty.weaponTrailEffectLeft2.Emit	= false;
		if( null != MineProperty.weaponTrailEffectRight2 )				MineProperty.weaponTrailEffectRight2.Emit	= false;
		if( null != MineProperty.weaponTrailEffectLeft3 )				MineProperty.weaponTrailEffectLeft3.Emit	= false;
		if( null != MineProperty.weaponTrailEffectRight3 )				MineProperty.weaponTrailEffectRight3.Emit	= false;
		
		ResetWeaponColliders();
		#endregion
		// SetDatas is indexed by the weapon type's numeric value, so that value must be a valid
		// index; the dash data is taken from the first entry only when DashInfo is set.
		if( null != MineProperty.totalSet.SetDatas[(int)EquipData.WeaponType].DashInfo )
		{ 
			// 더블점프 수정사항
			MineProperty.DashInfoData = MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].DashInfo.SkillInfoData[0];
		}
		
		MineProperty.comboInfo			= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].ComboInfo;
		MineProperty.comboEffectSet		= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].ComboEffectSet;
		MineProperty.weaponPropInfo		= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].WeaponPropInfo;
		MineProperty.weaponPropEffect	= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].WeaponPropEffect;
		
		// Slots 0 to 3 hold the model's own skill and effect prefabs for skills 1 to 4; the loop
		// below reads them with i-1.
		PlayerSkillInfo[ ] Skill_Set		= new PlayerSkillInfo[4];
		SkillEffectInfo[ ] Skill_EffectSet	= new SkillEffectInfo[4];
		
		Skill_Set[ 0 ]			= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill1Info;
		Skill_EffectSet[ 0 ]	= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill1Effect;
		
		Skill_Set[ 1 ]			= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill2Info;
		Skill_EffectSet[ 1 ]	= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill2Effect;
		
		Skill_Set[ 2 ]			= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill3Info;
		Skill_EffectSet[ 2 ]	= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill3Effect;
		
		Skill_Set[ 3 ]			= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill4Info;
		Skill_EffectSet[ 3 ]	= MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].Skill4Effect;
		
		
		#region - 서버에서 얻어온 스킬 -
		eCharacterCode	_customCharCode					= (eCharacterCode)EquipData.CharItemInfo.Character.Code;
		eRootWeaponType	_targetRootWeaponType			= EWeapon.ConvertWType_ToRootWT( EquipData.WeaponType );
		WeaponData_TorraLor	_weaponData = DataManager.Instance.GetWeaponData_Code( EquipData.CharItemInfo.Weapon.Code );
		
		CurrentWeaponClass					= 0;
		
		string	_skillPath	= ResourcePathFinder.Instance.GetSkillPath( EquipData.CharItemInfo.Character.Code, _weaponData.Type );
		
		// Slot 0 is the global rolling skill and slots 1 to 4 the weapon's skill IDs; the loop may
		// replace these IDs with table IDs.
		int[]	_totTempSkillSet	= new int[5]
		{
			GlobalVar.RollingSkillIndex,
			_weaponData.Skill1,
			_weaponData.Skill2,
			_weaponData.Skill3,
			_weaponData.Skill4
		};
		
		for( int i=0; i < _totTempSkillSet.Length; i++ )
		{	
			// 네이밍룰에 부합되는 클래스가 변경되는 캐릭터의 경우 변경되는 클래스명으로 실제 프리팹을 바꿔치기 한다.
			SkillData_TorraLor	skillData	= null;
			
			GameObject	changedPrefInfo		= null;
			GameObject	changedPrefEffect	= null;
			
			string	prefixClassName	= "";
			string	postfixClassName	= "";
			string	extraClassName		= "";
			
			if( _weaponData.Type == eWeaponType.DualSword ||
				_weaponData.Type == eWeaponType.GreatSword ||
				_weaponData.Type == eWeaponType.ShieldSword )
			{
				prefixClassName	= "Sw";
			}
			else if( _weaponData.Type == eWeaponType.DualAxe ||
					 _weaponData.Type == eWeaponType.GreatAxe ||
					_weaponData.Type == eWeaponType.ShieldAxe )
			{
				prefixClassName	= "Ax";
			}
			else if( _weaponData.Type == eWeaponType.DualKatar ||
					 _weaponData.Type == eWeaponType.GreatKatar ||
					 _weaponData.Type == eWeaponType.ShieldKatar )
			{
				prefixClassName	= "Ka";
			}
			
			// The rolling skill is always loaded by its global ID, and its info's ID and DBID at
			// CurrentWeaponClass, which is 0 here, are both set to that ID.
			if( i == 0 )
			{
				prefixClassName = "_";
				
				skillData		= DataManager.Instance.GetSkillDataBy_SID( GlobalVar.RollingSkillIndex );
				
				changedPrefInfo		= AssetBundleManager.Instance.GetSkillInfo( skillData.PrefabName, _customCharCode, _targetRootWeaponType ) as GameObject;
				changedPrefEffect	= AssetBundleManager.Instance.GetSkillEffect( skillData.PrefabName, _customCharCode, _targetRootWeaponType ) as GameObject;
				
				MineProperty.skillRollInfo	= changedPrefInfo.transform.GetComponent<PlayerSkillInfo>();
				
				MineProperty.skillRollInfo.SkillInfoData[ CurrentWeaponClass ].ID	= GlobalVar.RollingSkillIndex;
				MineProperty.skillRollInfo.SkillInfoData[ CurrentWeaponClass ].DBID	= GlobalVar.RollingSkillIndex;
				
				MineProperty.skillRollEffectInfo	= changedPrefEffect.transform.GetComponent<SkillEffectInfo>();
			}
			else
			{
				// When the model has its own prefab for the slot, the table prefab name is the
				// prefab name without its last underscore part, e.g. "A_B_C" gives "A_B"; a name
				// without an underscore stays whole.
				if( null != Skill_Set[i-1] )
				{
					changedPrefInfo		= AssetBundleManager.Instance.GetSkill( Skill_Set[i-1].name, _customCharCode, _targetRootWeaponType ) as GameObject;
					
					if( null != Skill_EffectSet[i-1] )
						changedPrefEffect	= AssetBundleManager.Instance.GetSkill( Skill_EffectSet[i-1].name, _customCharCode, _targetRootWeaponType ) as GameObject;
					
					string[]	splitedItems	= Skill_Set[i-1].name.Split( '_' );
					
					System.Text.StringBuilder	sb	= new System.Text.StringBuilder(128);
					
					sb.Append( splitedItems[0] );
					for( int n=1; n < splitedItems.Length-1; n++ )
					{
						sb.Append( "_" );
						sb.Append( splitedItems[n] );
					}
					
					skillData			= DataManager.Instance.GetSkillDataBy_PrefabName( sb.ToString() );
					// The slot's ID is replaced by the table's S_Id, so the DBID values below use
					// the table entry that matches the prefab.
					_totTempSkillSet[i]	= skillData.S_Id;
				}
				else
				{
					// Without a model prefab the weapon's skill ID is used; an ID of 0 means an
					// empty slot, and it is skipped.
					if( _totTempSkillSet[i] != 0 )
					{
						skillData			= DataManager.Instance.GetSkillDataBy_SID( _totTempSkillSet[i] );
						
						changedPrefInfo		= AssetBundleManager.Instance.GetSkillInfo( skillData.PrefabName, _customCharCode, _targetRootWeaponType ) as GameObject;
						changedPrefEffect	= AssetBundleManager.Instance.GetSkillEffect( skillData.PrefabName, _customCharCode, _targetRootWeaponType ) as GameObject;
					}
					else
					{
						continue;
					}
				}
				
				// Slots 1 to 4 fill skill1Info to skill4Info the same way; the table cooldown is
				// divided by 1000, e.g. 2500 becomes 2.5.
				if( i == 1 )
				{
					MineProperty.skill1Info	= changedPrefInfo.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill1Info.SkillInfoData[0].SkillCooltime	= skillData.Cooltime * 0.001f;
					
					// One maximum range is appended for each filled slot, in slot order.
					m_listSkillRange.Add( MineProperty.skill1Info.SkillInfoData[0].SkillRangeMax );
					
					// Every data entry of the skill gets the slot number as ID and the table ID as
					// DBID.
					foreach( PlayerSkillInfoSData skillItem in MineProperty.skill1Info.SkillInfoData )
					{
						skillItem.ID	= i;
						skillItem.DBID	= _totTempSkillSet[i];
					}
					
					
					if( null != changedPrefEffect )
						MineProperty.skill1EffectInfo	= changedPrefEffect.transform.GetComponent<SkillEffectInfo>();
					
					if( 1 >= MineProperty.skill1Info.SkillInfoData.Length )
						CurrentWeaponClass = 0;
				}
				else if( i == 2 )
				{
					MineProperty.skill2Info	= changedPrefInfo.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill2Info.SkillInfoData[0].SkillCooltime	= skillData.Cooltime * 0.001f;
					
					m_listSkillRange.Add( MineProperty.skill2Info.SkillInfoData[0].SkillRangeMax );
					
					foreach( PlayerSkillInfoSData skillItem in MineProperty.skill2Info.SkillInfoData )
					{
						skillItem.ID	= i;
						skillItem.DBID	= _totTempSkillSet[i];
					}
					
					if( null != changedPrefEffect )
						MineProperty.skill2EffectInfo	= changedPrefEffect.transform.GetComponent<SkillEffectInfo>();
			
					
					if( 1 >= MineProperty.skill2Info.SkillInfoData.Length )
						CurrentWeaponClass = 0;
					
				}
				else if( i == 3 )
				{
					MineProperty.skill3Info	= changedPrefInfo.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill3Info.SkillInfoData[0].SkillCooltime	= skillData.Cooltime * 0.001f;
					
					m_listSkillRange.Add( MineProperty.skill3Info.SkillInfoData[0].SkillRangeMax );
					
					foreach( PlayerSkillInfoSData skillItem in MineProperty.skill3Info.SkillInfoData )
					{
						skillItem.ID	= i;
						skillItem.DBID	= _totTempSkillSet[i];
					}
					
					if( null != changedPrefEffect )
						MineProperty.skill3EffectInfo	= changedPrefEffect.transform.GetComponent<SkillEffectInfo>();
			
					
					if( 1 >= MineProperty.skill3Info.SkillInfoData.Length )
						CurrentWeaponClass = 0;
					
				}
				else if( i == 4 )
				{
					MineProperty.skill4Info	= changedPrefInfo.transform.GetComponent<PlayerSkillInfo>();
					MineProperty.skill4Info.SkillInfoData[0].SkillCooltime	= skillData.Cooltime * 0.001f;
					
					m_listSkillRange.Add( MineProperty.skill4Info.SkillInfoData[0].SkillRangeMax );
					
					foreach( PlayerSkillInfoSData skillItem in MineProperty.skill4Info.SkillInfoData )
					{
						skillItem.ID	= i;
						skillItem.DBID	= _totTempSkillSet[i];
					}
					
					if( null != changedPrefEffect )
						MineProperty.skill4EffectInfo	= changedPrefEffect.transform.GetComponent<SkillEffectInfo>();
						
					if( 1 >= MineProperty.skill4Info.SkillInfoData.Length )
						CurrentWeaponClass = 0;
					
				}
			}
		}
		#endregion
		
		
		// 스킬 컨트롤러 설정
		if( MineProperty.comboInfo )
			MineProperty.skillControl	= MineProperty.comboInfo.GetComponent<SkillControlMapper>();
		
		#region - Skill Data Update -
		// Kept in step with the weapon type in case the caller changed it.
		RootWType		= EWeapon.ConvertWType_ToRootWT( EquipData.WeaponType );
		
		// 스킬 이펙트 생성 : ESkill_PoolType
		CreateSkillEffectPool();
		// The effect pools are built after all skill infos are bound.
		CreateSummonEffectPool();
		#endregion
		
		#region - Animation Set -
		// Skill animations follow the weapon type from the item table.
		OnResetSkillAnim( _weaponData.Type );
		#endregion
	}
	
	/// <summary>
	/// Returns the basic animation set for the current weapon type, using the same index rule as
	/// OnResetSetInfos.
	/// </summary>
	public override PlayerBasicAnimationSet GetCurBasicAnimSet()
	{
		return MineProperty.totalSet.SetDatas[ (int)EquipData.WeaponType ].BasicAnimation;
	}

	/// <summary>
	/// Zeroes every additive bonus, then sets OriginHP and HP to the total HP.
	/// </summary>
	private void SetStats()
	{
		Add_Defense = 0;
		Add_CriticalRate = 0.0f;;
		Add_AttackSpeed = 0.0f;
		Add_HP = 0;
		Add_HpRegen = 0;
		Add_HpSteal = 0;
		Add_SkillCooltimeDecrese = 0.0f;
		
		//Current HP & OriginHP Setting
		OriginHP = HP = Get_Total_HP();
		
		// In boss raid a friend weaker than the mob gets more HP; with a max level of 60 the
		// divisor is 15.
		if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID )
		{
			float HP_Ratio	= 1.0f;
			// Mob level 30 against friend level 20 gives 1 + (1 + 10) / 15 ≈ 1.733, so 1000 HP
			// becomes 1733; at equal or higher friend level the ratio stays 1.
			if( InGameData.nCurrentMobLevel > My_Level )
				HP_Ratio += (1.0f + (float)(InGameData.nCurrentMobLevel - My_Level) )/(float)( GlobalVar.MaxCharacterLevel / 4 );
			
			float _changedHP = OriginHP;
			_changedHP *= HP_Ratio;
			
			OriginHP = HP = (int)( _changedHP );
		}
	}

	/// <summary>
	/// LateUpdate runs after Update and animation evaluation in Unity, so root motion is computed
	/// from the pose of the current frame.
	/// </summary>
	private void LateUpdate()
	{
		ComputeRootMotion();	
	}
		
	#region - Public Methods -
	/// <summary>
	/// Applies hit-stop for the running combo entry, so curComboID must be a valid index, not the
	/// -1 that OnResetSetInfos leaves.
	/// </summary>
	public override void OnEnemyHit()
	{
		PlayerComboInfoData tempInfo = MineProperty.comboInfo.PlayerComboInfoDatas[ MineProperty.curComboID ];
		
		// A positive shift time sets the character clip to the shift ratio, e.g. 0.2 runs it at a
		// fifth of normal speed, and records the scale and the current time in MineProperty.
		if( 0.0f < tempInfo.CharTimeShiftTime )
		{
			float changedTimeScale	= tempInfo.CharTimeShiftRatio;
			
			// 캐릭터에 날려주고
			MineProperty.anim[ tempInfo.AnimClip.name ].speed		= changedTimeScale;
			
			MineProperty.LastCharTimeScale				= changedTimeScale;
			MineProperty.LastCharTimeScaleStartTime		= Time.time;
			
			// 해당 무기에도 날려준다.
			if( null != tempInfo.WeaponLAnimClip )
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ tempInfo.WeaponLAnimClip.name ].speed = tempInfo.CharTimeShiftRatio;
			
			if( null != tempInfo.WeaponRAnimClip )
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ tempInfo.WeaponRAnimClip.name ].speed = tempInfo.CharTimeShiftRatio;
		}
		else
		{
			// Without a time shift, every clip involved is set back to normal speed.
			MineProperty.anim[ tempInfo.AnimClip.name ].speed	= 1.0f;
			MineProperty.LastCharTimeScale						= 1.0f;
			
			// 해당 무기에도 날려준다.
			if( null != tempInfo.WeaponLAnimClip )
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ tempInfo.WeaponLAnimClip.name ].speed = 1.0f;
			
			if( null != tempInfo.WeaponRAnimClip )
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ tempInfo.WeaponRAnimClip.name ].speed = 1.0f;
		}
		
	}
	
	/// <summary>
	/// Same hit-stop logic as OnEnemyHit, driven by the running skill entry chosen by skill ID and
	/// skill number.
	/// </summary>
	public override void OnEnemyHitSkill()
	{
		PlayerSkillInfoSData _playerSkillInfoSData	= null;
		_playerSkillInfoSData					= MineProperty.getCurrentSkillInfo( MineProperty.CurSkillID, MineProperty.curSkillNumber );
		
		if( 0.0f < _playerSkillInfoSData.CharTimeShiftTime )
		{
			float changedTimeScale	= _playerSkillInfoSData.CharTimeShiftRatio;
			
			
			MineProperty.anim[ _playerSkillInfoSData.AnimClip.name].speed	= changedTimeScale;
			MineProperty.LastCharTimeScale									= changedTimeScale;
			MineProperty.LastCharTimeScaleStartTime							= Time.time;
			
			// 해당 무기에도 날려준다.
			if( null != _playerSkillInfoSData.WeaponLAnimClip )
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ _playerSkillInfoSData.WeaponLAnimClip.name ].speed
						= _playerSkillInfoSData.CharTimeShiftRatio;
			
			if( null != _playerSkillInfoSData.WeaponRAnimClip )
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ _playerSkillInfoSData.WeaponRAnimClip.name ].speed
						= _playerSkillInfoSData.CharTimeShiftRatio;
		}
		else
		{
			MineProperty.anim[ _playerSkillInfoSData.AnimClip.name].speed	= 1.0f;
			MineProperty.LastCharTimeScale									= 1.0f;
			
			
			// 해당 무기에도 날려준다.
			if( null != _playerSkillInfoSData.WeaponLAnimClip )
				MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ _playerSkillInfoSData.WeaponLAnimClip.name ].speed
						= 1.0f;
			
			if( null != _playerSkillInfoSData.WeaponRAnimClip )
				MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>( ).Model.animation[ _playerSkillInfoSData.WeaponRAnimClip.name ].speed
						= 1.0f;
		}
	}
	
	/// <summary>
	/// Order of checks: dead or ignoring damage, then the mode gate (AI dodge in boss raid, PvP
	/// collider elsewhere), then the stat dodge roll, then damage, shields, HP and reactions.
	/// </summary>
	public override void OnDamaged( EnemyActor enemyActor, EnemySkillInfoSData skillData, Vector3 position )
	{
		if( true == IsDead || true == IsIgnoreDamage() )
		{
			return ;
		}
		
		if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID )
		{
			// Only skills flagged as a player risk give the AI a chance to dodge; a successful
			// dodge skips all damage.
			if( skillData.PlayerRisk == true )
			{
				if( IsPossibleDodge( enemyActor, skillData ) )
					return ;
			}
		}
		else
		{
			// Outside boss raid, hits are ignored unless the PvP collider is alive.
			if( Is_PvP_ColliderAlive == false )
				return ;
		}
		
		// 회피확률 적용
		if( CombatFormula.Do_Hit_n_Dodge( enemyActor, this ) )
		{
			// 회피 UI 노출
			ShowActiveUIState( OptionType.DodgeRate );
			
			return ;
		}
		
		float fPower = enemyActor.Get_Total_AttackDamage( );
		float fDefence = Get_Total_Defence( );
		
		// With a mob level, damage comes from the skill formula; a zero-damage skill only applies
		// its condition and then returns.
		if( InGameData.nCurrentMobLevel > 0 )
		{
			fPower					= CombatFormula.GetTotalSkillDamege( enemyActor, skillData.SkillDamage, this );
			
			if( 0 >= skillData.SkillDamage )
			{
				if( ECondition.NoCondition != skillData.Conditions )
				{
					playerFSM.OnCondition( skillData, enemyActor.transform.position );
				}

				return ;
			}
		} else {
			// Otherwise, e.g. power 100 and defense 60 give 100 - 20 = 80; power 20 gives the
			// floor of 7 to 10, because Random.Range(6, 10) on integers returns 6 to 9.
			fPower = Mathf.Max( fPower - fDefence / 3.0f, Random.Range( 6, 10 ) + 1 );
		}
		
		// The divine shield cuts damage by its fraction, e.g. 0.3 keeps 70%; bDivineShield and the
		// protect fields are read through the PlayerActor type.
		if( PlayerActor.bDivineShield )	fPower *= 1 - fActiveSkillDivineShield;
		fPower *= enemyActor.DamagePowerValue;
		
		// 데미지 표기를 업데이트 한다.
		// ...만약 죽을 걸 예상하고 있다면 업데이트 하지 않는다.
		if( false == IsDead )	ShowActiveUIDamage( fPower );
		
		
		// The protect pool absorbs hits: with 50 left, a hit of 30 leaves 20 and no HP loss, while
		// a hit of 80 ends protect and removes 30 HP.
		if( PlayerActor.bProtect )
		{
			if( fPower > PlayerActor.fProtectValue )
			{
				PlayerActor.bProtect = false;
				HP -= (int)( fPower - PlayerActor.fProtectValue );
			}
			else
			{
				PlayerActor.fProtectValue -= fPower;
			}
		}
		else
		{
			// Make it not to die
			if( HP < (int)fPower && nInvincibleHpPercent != 0.0f )
				HP = (int)( HP * 0.1f );
			else				
				HP -= (int)fPower;
		}
		
			// In boss raid the friend HP display is updated and, if the attacker runs a boss FSM,
			// its battle point head is reassigned.
			if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID )
			{
				bossRaidFriendHpUpdate();
				
				EnemyAIFSMBoss _bossFSM = enemyActor.AIFSM as EnemyAIFSMBoss ;
				
				if( _bossFSM != null )
				{
					_bossFSM.BattlePointManager.ReassignHead();
				}
			}
		
			Update_GuildWar_HPGage();
			
			// At zero or less the death path runs and no hit reactions follow.
			if( 0 >= HP )
			{
				OnDieImmediatly();
				return ;
			}
			else
			{
				Coroutine crt = StartCoroutine( CrtHitShading( fPlayerShaderDurationFrame, 0) );
			
				// Outside the zero-damage case, conditions are applied here only in boss raid.
				if( skillData.Conditions != ECondition.NoCondition  )
				{
					if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID )
						playerFSM.OnCondition( skillData, enemyActor.transform.position );
				}
			
				// 맞을 때 시전되는 스킬발동 : 넉백은 Action에서 처리함
				bool	bRangedAttacked	= false;
				
				// Melee hits use effect slot 14; ranged hits use 18, or 19, 20 or 21 for fire, ice
				// and lightning attackers.
				if( skillData.ATKType == EAttackType.Range )
									bRangedAttacked	= true;
				
				if( false == bRangedAttacked )
				{
					PlayEffOneShotWithPos( MineProperty.animSet.AnimSetData[ 14 ], 0, position );
				}
				else
				{
					int nAttackEffectIndex = 18;
					switch( enemyActor.MineProperty.AISet.AbilityType )
					{
					case EnemyAISet.AIAbilityType.Fire:
						nAttackEffectIndex = 19;
						break;
		
					case EnemyAISet.AIAbilityType.Ice:
						nAttackEffectIndex = 20;
						break;
			
					case EnemyAISet.AIAbilityType.Lightning:
						nAttackEffectIndex = 21;
						break;
					}
				
					PlayEffOneShotWithPos( MineProperty.animSet.AnimSetData[ nAttackEffectIndex ], 0, position );
				}
				
				// Tells the AI which enemy hit it.
				friendFSM.OnCheckAttackEnemy( enemyActor.gameObject ) ;
			}
	}
	
	/// <summary>
	/// Reuses the HUD item still held by the weak reference and otherwise takes one from the pool,
	/// placing it at the actor and linking owner and item through weak references.
	/// </summary>
	private void ShowActiveUIDamage( float damage )
	{
		ActiveUIHUD item = null;
		
		
		if( MineProperty.damageTextRef != null && MineProperty.damageTextRef.IsAlive )
		{
			item	= MineProperty.damageTextRef.Target as ActiveUIHUD;
		}
		else
		{
			item	= ActiveUIPool.Instance.GetPlayerDamagedTextObject( );
			
			item.transform.localPosition	= Vector3.zero;
			item.transform.localScale		= Vector3.one;
			
			//UpdateHUDPosition
			item.transform.position = base.transform.position;
			item.owner = new System.WeakReference( this ) ;
			
			MineProperty.damageTextRef = new System.WeakReference( item );
		}
		
		GameObject _hudSprite = item.gameObject;
		// "F0" rounds to whole numbers, e.g. 79.6 shows as "80".
		item.Add( damage.ToString( "F0" ),  Color.gray, 0.0f);
	}
	
	/// <summary>
	/// Scales damage by 100 / (100 + defense), e.g. 200 damage against 100 defense deals 100;
	/// unlike OnDamaged it skips the dead, dodge and shield checks.
	/// </summary>
	public override void OnTrapDamaged( int _nDamage, EnemySkillInfoSData _skillData, Vector3 _vecPos)
	{
		float fPower	= _nDamage;
		float fDefence	= Get_Total_Defence( );

		fPower *= ( 100 / ( 100 + fDefence ) );
		
		HP -= (int)fPower;

		if( 0 >= HP )
		{
			OnDieImmediatly();
			return ;
		}

		PlayEffOneShotWithPos( MineProperty.animSet.AnimSetData[ 14 ], 0, _vecPos);
	}

	//update to InGame Ui
	public override void UpdateScoreGauge()
	{
		// Forwards to the main player actor except in boss raid.
		if( GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID )
		{
			InGameInitializer.Instance.PlayerActorInst.UpdateScoreGauge();
		}
	}

	/// <summary>
	/// Gold and EXP rewards are forwarded to the main player actor.
	/// </summary>
	public override void UpdateGoldLabel(int nRwdGold)
	{
		InGameInitializer.Instance.PlayerActorInst.UpdateGoldLabel( nRwdGold );
	}
	
	public override void UpdateEXP( int nRwdExp )
	{
		InGameInitializer.Instance.PlayerActorInst.UpdateEXP( nRwdExp );
	}
	
	/// <summary>
	/// Also clears the AI's target after the base reset.
	/// </summary>
	public override void ResetAgent()
	{
		base.ResetAgent();
		
		friendFSM.TargetAgent = null;
	}

	public override void UpdateCombo()
	{
	}

	/// <summary>
	/// Always reports success without changing any state.
	/// </summary>
	public override bool OnTakeRagePersent(float fPercent)
	{
		return true;
	}
	
	/// <summary>
	/// Removes the actor from the PvP or guild war bookkeeping, hides guild war UI and effects,
	/// then marks it dead, stops movement and lets the FSM play the death.
	/// </summary>
	public override void OnDieImmediatly()
	{
		switch( GlobalVar.GameMode )
		{
		case EGameMode.E_GM_PVP_1vs1:
			GameClient.Instance.pvpGameModeInfo.RemovePlayerActor( this );
			break;
		case EGameMode.E_GM_GUILD_WAR :
			GuildWar.GuildWarInfo_InGame.Instance.RemovePlayerActor( this );
			GuildWar_HP.Hide();
			Destroy_GuildWarSkillEffect();
			break;
		}
		
		IsDead = true;
		
		MineProperty.movement.movementDirection = Vector3.zero;

		// Velocity is zeroed only on non-kinematic bodies, since physics does not drive kinematic
		// ones.
		if( false == rigidbody.isKinematic )
		{
			rigidbody.velocity = Vector3.zero;
		}
		
		friendFSM.DieImmediatly();
	}
	
	/// <summary>
	/// Character level from the equipment; SetStats compares it with the mob level in boss raid.
	/// </summary>
	public override int My_Level
	{
		get
		{
			return EquipData.CharItemInfo.Character.Level;
		}
	}
	
	/// <summary>
	/// E.g. basic 100 plus 20 with a guild rate of 0.1 gives 132; the cast drops any fraction.
	/// </summary>
	public override int Get_Total_AttackDamage()
	{
		return (int)( ( Basic_AttackDamage + Add_AttackDamage ) * ( InGameData.GuildSkill_AttackUpRate + 1.0f ) );
	}
	
	/// <summary>
	/// Critical rate and damage decrease simply add the guild skill bonus to the base values.
	/// </summary>
	public override float Get_Total_CriticalRate()
	{
		return Basic_CriticalRate + Add_CriticalRate + InGameData.GuildSkill_CriticalRate;
	}
	
	public override float Get_Total_DecreaseDamage()
	{
		return Basic_DecreaseDamage + InGameData.GuildSkill_DamageDecreasesRate;
	}
	
	private void OnActionDodge()
	{
		playerFSM.OnAction( (int)eExAction.Double ) ;
	}
	
	private void OnActionHeal()
	{
	}
	
	/// <summary>
	/// Rolls 0 to 100 and dodges when the roll is at most character bonus plus weapon bonus, e.g.
	/// 20 + 15 = 35 succeeds on 36 of 101 rolls.
	/// </summary>
	private bool IsPossibleDodge( EnemyActor enemyActor, EnemySkillInfoSData skillInfoData )
	{
		// get Chance
		if( null == aiSet )
			aiSet = GameObject.Find( "[AI_SET]" ).GetComponent<PlayerAISet>( );
				
		int _currUpperBound = 0;
		
		int _dodgictree		= Random.Range( 0,101);

		switch( (eCharacterCode)EquipData.CharItemInfo.Character.Code )
		{
		case eCharacterCode.LUKE:
			_currUpperBound	+=	aiSet.luke;
			break;
		case eCharacterCode.BANGO:
			_currUpperBound	+=	aiSet.bango;
			break;
		case eCharacterCode.NILE:
			_currUpperBound	+=	aiSet.nyel;
			break;
		}

		switch( EquipData.WeaponType )
		{
		case eWeaponType.DualSword:
			_currUpperBound	+=	aiSet.dualSword;
			break;
		case eWeaponType.DualAxe:
			_currUpperBound	+=	aiSet.dualAxe;
			break;
		case eWeaponType.DualKatar:
			_currUpperBound	+=	aiSet.dualKatar;
			break;
		case eWeaponType.ShieldSword:
			_currUpperBound	+=	aiSet.shieldSword;
			break;
		case eWeaponType.ShieldAxe:
			_currUpperBound	+=	aiSet.shieldAxe;
			break;
		case eWeaponType.ShieldKatar:
			_currUpperBound	+=	aiSet.shieldKatar;
			break;
		case eWeaponType.GreatSword:
			_currUpperBound	+=	aiSet.greatSword;
			break;
		case eWeaponType.GreatAxe:
			_currUpperBound	+=	aiSet.greatAxe;
			break;
		case eWeaponType.GreatKatar:
			_currUpperBound	+=	aiSet.greatKatar;
			break;
		}

		// A failed roll returns false, and OnDamaged goes on with the hit.
		if( _currUpperBound < _dodgictree )
		{
			return false;
		}
		
		// do Action Dodge
		float _safeRange = 0.0f;
		
		// The escape distance is the largest radius among the enemy colliders the skill allows;
		// AllowCollNumber counts from 1, so entry 2 refers to colliders[1].
		for( int _nCollIndex = 0; _nCollIndex < enemyActor.MineProperty.colliders.Length; _nCollIndex++ )
		{
			bool _bPass = false;
			
			foreach( int _nAllowColl in skillInfoData.AllowCollNumber )
			{
				if( _nAllowColl - 1 == _nCollIndex )
				{
					_bPass = true;
				}
				
				if( true == _bPass )
				break;
			}
			
			if( true == _bPass )
			{
				if( enemyActor.MineProperty.colliders[_nCollIndex].radius > _safeRange )
				{
					_safeRange =enemyActor.MineProperty.colliders[_nCollIndex].radius;
				}
			}
		}
		
		// On success the FSM is forced into ForcedMove over that distance, as a dodge when the
		// rolling skill check passes and as a plain move otherwise; without the FSM component no
		// dodge happens.
		FriendAIFSMGeneral FSMComponent = GetComponent< FriendAIFSMGeneral >();
		
		if( null != FSMComponent )
		{
			if( true == FSMComponent.CheckRollingSkillCoolTime() )
			{
				aiPattern = PlayerAISet.ePattern.EP_DODGE ;
			}
			else
			{
				aiPattern = PlayerAISet.ePattern.EP_MOVE ;					
			}
			
			FSMComponent.ForcedMoveRange = _safeRange ;
			
			FSMComponent.ChangeState( PlayerStateFSMGeneral.FSMState.ForcedMove );
		}
		else
		{
			return false;
		}
		
		return true;
	}
	#endregion
}

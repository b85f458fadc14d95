using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NS_PlayerActor;

public partial class PlayerActor : Actor
{
	/// <summary>
	/// Returns false without touching icons or effects when the passive is switched off. Otherwise
	/// it shows the icon, starts the matching buff, and always spawns the passive effect, even for
	/// a type with no case here.
	/// </summary>
	public bool OnActiveSkill( SkillData_TorraLor _PassiveSkillData )
	{
		if( _PassiveSkillData.bUsePassiveSkill == false )
		{
			return false;
		}

		// Creates the buff icon holder the first time any passive fires. Later calls reuse it
		// through GetComponent.
		if( m_goBuffIconController == null )
		{
			m_goBuffIconController = new GameObject();
			m_goBuffIconController.name = "BuffIconController";

			BuffIconListController ControllerList = m_goBuffIconController.AddComponent<BuffIconListController>();
		}

		BuffIconListController BuffIconController = m_goBuffIconController.GetComponent<BuffIconListController>();
		switch( (ePassiveType)_PassiveSkillData.S_Type )
		{
			case ePassiveType.E_ATK_UP :				BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( AtkDamageUp( _PassiveSkillData ) ); break;
			case ePassiveType.E_PROTECT :				BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( Protect( _PassiveSkillData ) ); break;
			case ePassiveType.E_DEFENSE_UP :			BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( DivineShield( _PassiveSkillData ) ); break;
			case ePassiveType.E_DOT_HEAL_UP : 			BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( Heal( _PassiveSkillData ) ); break;
			case ePassiveType.E_CRI_PERCENT_UP : 		BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( CriticalRate( _PassiveSkillData ) ); break;
			case ePassiveType.E_ATK_SPEED_UP : 			BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( IncreaseAttackSpeed( _PassiveSkillData ) ); break;
			// Revive shows no icon. It empties the icon list, because the revived actor starts
			// without buffs.
			case ePassiveType.E_REVIVE :				BuffIconController.listBuff.Clear(); OnRevive( _PassiveSkillData ); break;
			case ePassiveType.E_HEAL_UP : 				BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); ActiveSkill_Heal( _PassiveSkillData ); break;
			case ePassiveType.E_VAMPIRE :				BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( Vampire( _PassiveSkillData ) ); break;
			case ePassiveType.E_CRI_DAMAGE_UP :			BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( CriticalDamage( _PassiveSkillData ) ); break;
			case ePassiveType.E_MOVE_SPEED_UP :			BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( MoveSpeed( _PassiveSkillData ) ); break;
			case ePassiveType.E_BUSERKER :				BuffIconController.ActivePassiveIcon( _PassiveSkillData.IconName, true ); StartCoroutine( Buserker( _PassiveSkillData ) ); break;
		}

		GetPassiveSkillPrefab( _PassiveSkillData );

		return true;
	}

	/// <summary>
	/// Returns only the entry whose Condition matches and whose S_Id is the character's equipped
	/// passive. Otherwise it returns null, so each trigger below quietly does nothing. Conditions
	/// used here: 1 low HP, 2 death, 3 and 4 critical, 5 combo, 6 unnamed.
	/// </summary>
	public SkillData_TorraLor GetConditionTypeSkillData( int nCondition )
	{
		foreach( SkillData_TorraLor _SkillData in listSkillData )
		{
			if( _SkillData.Condition == nCondition )
			{
				if (_SkillData.S_Id == MineProperty.passiveSkilldata.S_Id)
				{
					return _SkillData;
				}
			}
		}

		return null;
	}

	IEnumerator OnSkillCoolTime(SkillData_TorraLor _skillData)
	{
		yield return new WaitForSeconds(_skillData.CoolTick);
	}

	void PassiveInvokeLowerHP()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 1 );

		if( iSkillData == null )
		{
			return;
		}

		// C_Param1 is in 1/10000 of full HP. For example, 3000 fires only while the gauge is below
		// 0.3.
		if (HpSlider.fillAmount < iSkillData.C_Param1 * 0.0001f)
		{
			// Range(0, 101) yields 0..100. C_Param2 is scaled by 0.01, so 5000 gives a threshold
			// of 50, and rolls 0..50 pass: 51 of 101.
			int rand = UnityEngine.Random.Range(0, 101);
			if (rand <= iSkillData.C_Param2 * 0.01f)
			{
				if (OnActiveSkill(iSkillData))
				{
					playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Passive);
						
					StartCoroutine(OnSkillCoolTime(iSkillData));
				}
			}
		}
	}

	public void PassiveInvokeDeath()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 2 );

		if( iSkillData == null )
		{
			return;
		}

		int rand = UnityEngine.Random.Range(0, 101);
		if (rand <= iSkillData.C_Param2 * 0.01f)
		{
			// Death passive revives through the FSM instead of switching to the Passive state, and
			// starts no cooldown.
			if (OnActiveSkill(iSkillData))
			{
				playerFSM.ReviveImmediatly();
				playerFSM.PassiveEffect();
			}
		}
	}

	public void PassiveInvokeCriticalRate()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 3 );

		if( iSkillData == null )
		{
			return;
		}

		int rand = UnityEngine.Random.Range(0, 101);
		if (rand <= iSkillData.C_Param2 * 0.01f)
		{
			if (OnActiveSkill(iSkillData))
			{
				playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Passive);

				StartCoroutine(OnSkillCoolTime(iSkillData));
			}
		}
	}

	public void PassiveInvokeCriticalDamage()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 4 );

		if( iSkillData == null )
		{
			return;
		}

		int rand = UnityEngine.Random.Range(0, 101);
		if (rand <= iSkillData.C_Param2 * 0.01f)
		{
			if (OnActiveSkill(iSkillData))
			{
				playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Passive);

				StartCoroutine(OnSkillCoolTime(iSkillData));
			}
		}
	}

	void TestFun4()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 4 );

		if( iSkillData == null )
		{
			return;
		}

		int rand = UnityEngine.Random.Range(0, 101);
		if (rand <= iSkillData.C_Param2 * 0.01f)
		{
			OnActiveSkill(iSkillData);
		}
	}

	void PassiveInvokeComboCount()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 5 );

		if( iSkillData == null )
		{
			return;
		}

		// Fires only when the combo count is strictly above C_Param1. A combo equal to C_Param1
		// does not qualify.
		if (iSkillData.C_Param1 < nComboCount)
		{
			int rand = UnityEngine.Random.Range(0, 101);
			if (rand <= iSkillData.C_Param2 * 0.01f)
			{
				if (OnActiveSkill(iSkillData))
				{
					playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Passive);

					StartCoroutine(OnSkillCoolTime(iSkillData));
				}
			}
		}
	}

	void TestFun6()
	{
		SkillData_TorraLor iSkillData = GetConditionTypeSkillData( 6 );

		if( iSkillData == null )
		{
			return;
		}

		int rand = UnityEngine.Random.Range(0, 101);
		if (rand <= iSkillData.C_Param2 * 0.01f)
		{
			OnActiveSkill(iSkillData);
		}
	}

	/// <summary>
	/// Each buff waits 1/GameFrameTime seconds before applying its values. S_Duration is in 1/10000
	/// seconds, so 50000 lasts 5 s.
	/// </summary>
	IEnumerator DivineShield(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		bDivineShield = true;
		// S_Param1 is a percent; 30 becomes 0.3.
		fActiveSkillDivineShield = _PassiveSkillData.S_Param1 * 0.01f;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		bDivineShield = false;
		fActiveSkillDivineShield = 0f;
	}

	IEnumerator Protect(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		bProtect = true;
		fProtectValue = _PassiveSkillData.S_Param1;

		// Avatar defense is subtracted from the protect value, floored at 0. S_Param1 100 with
		// defense 30 leaves 70, and defense 120 leaves 0.
		float avatarDefSum = AvatarDefense();

		fProtectValue -= avatarDefSum;

		if(fProtectValue < 0)
			fProtectValue = 0;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		bProtect = false;
		fProtectValue = 0;
	}

	IEnumerator CriticalRate(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		fCriticalRate = _PassiveSkillData.S_Param1 * 0.01f;

		// Adds the avatar critical bonus to the passive rate and caps the sum at 1 (100%).
		float avatarCriSum = AvatarCritical();

		fCriticalRate += avatarCriSum;
		if( fCriticalRate > 1f )
			fCriticalRate = 1f;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		fCriticalRate = 0f;
	}

	IEnumerator CriticalDamage(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		fCriticalDamageRate = _PassiveSkillData.S_Param1 * 0.01f;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		fCriticalDamageRate = 0f;
	}

	IEnumerator AtkDamageUp(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds ((1.0f / GlobalVar.GameFrameTime) * 1);

		// The rate from before the buff is captured so the same value is restored when the
		// duration ends.
		float beforeRate = Get_Total_Atk_DmgRate();
		Set_PASSIVE_DmgRate( _PassiveSkillData.S_Param1 * 0.01f );

		float avatarATKDmgSum = AvatarStatus.GetEquipSum(AvatarStatus.OPTION.ATK_DMG);

		fTotal_Atk_DmgRate += avatarATKDmgSum;

		yield return new WaitForSeconds ((_PassiveSkillData.S_Duration * 0.0001f));
		Set_PASSIVE_DmgRate( beforeRate );
	}

	IEnumerator IncreaseAttackSpeed(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		fIncreaseAttackSpeed = _PassiveSkillData.S_Param1 * 0.01f;

		float avatarAtkSpeedSum = AvatarAtkSpeed();

		fIncreaseAttackSpeed += avatarAtkSpeedSum;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		fIncreaseAttackSpeed = 0f;
	}
	
	IEnumerator Heal(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		int totalDurationTime = _PassiveSkillData.S_Duration;
		int healingDotCondition = _PassiveSkillData.S_Param1;   
		int tickRate = _PassiveSkillData.TickRate;
		// healRate is OriginHP times S_Param1. Each tick adds healDotInfo.healing scaled by
		// 1/10000, capped at OriginHP.
		int healRate = OriginHP * (healingDotCondition);

		MineProperty.healDotInfo = new HealDotCalcData (totalDurationTime, tickRate, healRate);

		while (true)
		{
			// TickRate uses the same 1/10000-second unit as S_Duration; 10000 ticks once per
			// second.
			yield return new WaitForSeconds ((tickRate * 0.0001f));

			MineProperty.healDotInfo.remainingTime -= tickRate;

			HP = HP + (int)(MineProperty.healDotInfo.healing * 0.0001f);

			if ( HP > OriginHP )
			{
				HP = OriginHP;
			}
			 
			// The loop ends once remainingTime drops to zero or below. The gauge refresh below is
			// skipped on that final tick.
			if (MineProperty.healDotInfo.remainingTime <= 0)
			{
			break;
			}

			UpdateHPGauge();
		}
	}

	IEnumerator Vampire(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		fHpSteal = _PassiveSkillData.S_Param1 * 0.01f;

		float avatarHpStealSum = AvatarHpSteal();

		fHpSteal += avatarHpStealSum;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		fHpSteal = 0f;
	}

	IEnumerator MoveSpeed(SkillData_TorraLor _PassiveSkillData)
	{
		yield return new WaitForSeconds((1.0f/GlobalVar.GameFrameTime) * 1);

		// Speed bonus is 50 × S_Param1 / 10000, so S_Param1 2000 adds 10 to walk and run. The same
		// amount is subtracted afterwards, so overlapping casts each remove only their own share.
		MineProperty.movement.speedWalk +=
			  (50f * (_PassiveSkillData.S_Param1 * 0.0001f));
		MineProperty.movement.speedRun +=
			  (50f * (_PassiveSkillData.S_Param1 * 0.0001f));

		SetSlowRate(GetSlowRate());

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		MineProperty.movement.speedWalk -= (50f * (_PassiveSkillData.S_Param1 * 0.0001f));
		MineProperty.movement.speedRun -= (50f * (_PassiveSkillData.S_Param1 * 0.0001f));

		SetSlowRate(GetSlowRate());
	}

	IEnumerator Buserker(SkillData_TorraLor _PassiveSkillData)
	{
		// 버서커(광폭화) 이펙트 활성화
		GameObject effect = InGameInitializer.Instance.EffectPoolManager.PopEffect("EFF_Hero_Berserker", false);
		effect.SetParent(gameObject);
		effect.transform.localPosition = new Vector3(0, 0.4f, 0);
		effect.SetActive(true);

		MineProperty.Berserk = true;
		// fDuration_Skill2 is held at 0 during the one-frame delay. It then holds the duration in
		// seconds until the buff ends.
		fDuration_Skill2 = 0f;
		yield return new WaitForSeconds((1.0f / GlobalVar.GameFrameTime) * 1);
		fDuration_Skill2 = _PassiveSkillData.S_Duration * 0.0001f;

		yield return new WaitForSeconds((_PassiveSkillData.S_Duration * 0.0001f));

		fDuration_Skill2 = 0f;

		MineProperty.Berserk = false;
	}

	void ActiveSkill_Heal(SkillData_TorraLor _PassiveSkillData)
	{
		// S_Param1 is in 1/10000 of max HP. With OriginHP 1000 and S_Param1 2000, this heals 200.
		float healhp = (float)(OriginHP * _PassiveSkillData.S_Param1 * 0.0001f);

		// 체력을 회복시켜주고요
		HP += (int)healhp;

		if (HP > OriginHP)
		{
			HP = OriginHP;
		}

		UpdateHPGauge();
	}

	public void ActiveSkill_Vampire(float _fdamage)
	{
		// Uses the equipped passive's S_Param1, not the argument's skill. Damage 500 with S_Param1
		// 1000 returns 50 HP.
		float HpSteal = _fdamage * (MineProperty.passiveSkilldata.S_Param1 * 0.0001f);
		HP += (int)HpSteal;

		if (HP > OriginHP)
		{
			HP = OriginHP;
		}

		UpdateHPGauge();
	}

	public void OnTakeHP(float fBaseValue)
	{
		// Rolls 1..100 and continues only when the roll is at or below TestTakeHPRate, so that
		// value acts as a percent chance.
		int rand = UnityEngine.Random.Range(1, 101);

		if (rand > TestTakeHPRate)
		{
			return;
		}

		float HpSteal = Get_Total_HpSteal();
		if (HpSteal == 0)
		{
			return;
		}

		// HpSteal is a percent. A base of 1000 with 5 heals 50.
		float fDamageToHp = fBaseValue * HpSteal * 0.01f;

		HP += (int)fDamageToHp;
		if (HP > OriginHP)
		{
			HP = OriginHP;
		}

		UpdateHPGauge();
	}

	/// <summary>
	/// Clears the passive combat values so a reload starts without leftover buffs.
	/// </summary>
	public void InitPassiveValue()
	{
		bDivineShield = false;
		bImmortal = false;
		bProtect = false;
		fCriticalRate = 0;
		fProtectValue = 0;

		fActiveSkillDivineShield = 0;

		fIncreaseAttackSpeed = 0;
	}

	//-----------------------------------------------------------------
	public void Destroy_GuildWarSkillEffect()
	{
		// Only active effects carrying PushEffectToPool are returned to the pool. The list is
		// cleared regardless, so other entries are simply dropped.
		foreach( GameObject goEffect in GuildWarSkillEffect_List )
		{
			if( goEffect == null )
			{
				continue;
			}

			if( false == goEffect.activeSelf )
			{
				continue;
			}

			PushEffectToPool _PushEffectToPool = goEffect.GetComponent<PushEffectToPool>();

			if( _PushEffectToPool != null )
			{
				_PushEffectToPool.PushThisToPool();
			}
		}

		GuildWarSkillEffect_List.Clear();
	}

	//-----------------------------------------------------------------
	public GameObject Active_TeamSkillEffect( string _name )
	{
		GameObject goEffect = InGameInitializer.Instance.EffectPoolManager.PopEffect( _name, true );

		if( goEffect == null )
		{
			return null;
		}

		// The effect is parented to the player with zero offset and takes its rotation from the
		// pool's seed. It is added to GuildWarSkillEffect_List so Destroy_GuildWarSkillEffect can
		// release it.
		goEffect.transform.parent = this.gameObject.transform;
		goEffect.transform.localPosition = Vector3.zero;

		EffectPool _EffectPool = InGameInitializer.Instance.EffectPoolManager.GetEffectPool( _name );
		if( _EffectPool != null )
		{
			if( _EffectPool.EffectSeed != null )
			{
				goEffect.transform.localRotation = _EffectPool.EffectSeed.transform.localRotation;
			}
		}

		ParticleSystem psEffect = goEffect.GetComponent<ParticleSystem>();
		if( psEffect != null )
		{
			psEffect.Play();
		}

		GuildWarSkillEffect_List.Add( goEffect );

		return goEffect;
	}

	//-----------------------------------------------------------------
	public void GetPassiveSkillPrefab( SkillData_TorraLor _PassiveSkillData )
	{
		if( _PassiveSkillData == null )
		{
			return;
		}

		// PassiveInfo and PassiveEffectInfo stay set until CoPassiveRelease clears them when the
		// duration ends.
		MineProperty.PassiveInfo = _PassiveSkillData.SkillInfo;
		MineProperty.PassiveEffectInfo = _PassiveSkillData.SkillEffect;

		GameObject goPassive = PlayerEffectPool.PopEffect( _PassiveSkillData.EffectName );
		// CoPassiveRelease yields before touching goPassive, so the parenting and setup below
		// finish first.
		StartCoroutine( CoPassiveRelease( _PassiveSkillData,goPassive ) );

		playerFSM.ChangeState( PlayerStateFSMGeneral.FSMState.Passive );

		StartCoroutine( CoBuffMark( _PassiveSkillData ) );

		goPassive.transform.parent = this.transform;

		// This one effect sits 0.5 units higher on the character; every other effect is centered.
		if( _PassiveSkillData.EffectName == "EFF_T5_V6_Hero_Angelo" )
		{
			goPassive.transform.localPosition = new Vector3( 0, 0.5f, 0 );
		}
		else
		{
			goPassive.transform.localPosition = Vector3.zero;
		}

		goPassive.transform.localScale = Vector3.one;
		goPassive.transform.localRotation = Quaternion.identity;
		goPassive.SetActive( true );
	}

	IEnumerator CoPassiveRelease( SkillData_TorraLor _PassiveSkillData,GameObject _goPassive )
	{
		yield return new WaitForSeconds( _PassiveSkillData.S_Duration * 0.0001f );

		_goPassive.PushEffectToPool();

		MineProperty.PassiveInfo = null;
		MineProperty.PassiveEffectInfo = null;

		// When the passive ends, Angelo goes to Passive_End and every other character goes to
		// Idle.
		switch( (eCharacterCode)InGameData.CharItemInfo.Character.Code )
		{
			case eCharacterCode.Angelo :
				playerFSM.ChangeState( PlayerStateFSMGeneral.FSMState.Passive_End );
				break;
			default :
				playerFSM.ChangeState( PlayerStateFSMGeneral.FSMState.Idle );
				break;
		}
	}

	IEnumerator CoBuffMark( SkillData_TorraLor _PassiveSkillData )
	{
		string BuffString = base.name + " (버프 : " + _PassiveSkillData.Name + ")";
		Debug.Log( "++++++++++++ " + BuffString + " SETING ++++++++++++++++" );

		// Logs after two frames' worth of seconds. It needs Actor.MYInstance.currentSpawnPoint to
		// be set at that time.
		float fCheckFreq = (float)( 1.0f / GlobalVar.GameFrameTime ) * 2;

		yield return new WaitForSeconds( fCheckFreq );

		Debug.Log( "----------------- update" );

		SpawnPoint _spawnPoint = Actor.MYInstance.currentSpawnPoint;
		InGameFirebase.Instance.SaveFBLog( FirebaselogEnum.UPDATE, DummyDataManager.Instance.GameUser.m_GameUsn, _spawnPoint.gameObject.name, _spawnPoint.transform.position.ToString(), BuffString );
	}


	//-----------------------------------------------------------------
	public void ShowHeaingText(int healing)
	{
		ActiveUIHUD healingHUD = null;

		// One healing text object per actor is reused through a weak reference. A new one is taken
		// from the pool only when none exists or it has been collected.
		if (MineProperty.healingTextRef != null && MineProperty.healingTextRef.IsAlive)
		{
			healingHUD = MineProperty.healingTextRef.Target as ActiveUIHUD;
		}
		else
		{
			healingHUD = ActiveUIPool.Instance.GetHealingTextObejct();
			healingHUD.transform.localPosition = Vector3.zero;	// 플레이어 위치를 기준으로
			healingHUD.transform.localScale = Vector3.one;
			healingHUD.transform.position = transform.position;
			healingHUD.owner = new WeakReference(this);
			MineProperty.healingTextRef = new WeakReference(healingHUD);
		}
		healingHUD.Add(healing, Color.white, 0f);
	}

	//-----------------------------------------------------------------
	void ShowActiveUIDamage( float damage )
	{
		ActiveUIHUD damagedText = null;

		if (MineProperty.damageTextRef != null && MineProperty.damageTextRef.IsAlive)
		{
			damagedText = MineProperty.damageTextRef.Target as ActiveUIHUD;
		}
		else
		{
			damagedText = ActiveUIPool.Instance.GetPlayerDamagedTextObject();
			damagedText.transform.localPosition = Vector3.zero;	// 플레이어 위치를 기준으로
			damagedText.transform.localScale = new Vector3( 1,1,1 );
			damagedText.transform.position = transform.position;
			damagedText.owner = new WeakReference(this);
			MineProperty.damageTextRef = new WeakReference(damagedText);
		}

		damagedText.Add(damage.ToString(), Color.white, 0f);
	}

	protected void ShowActiveUIState( OptionType optionType )
	{
		ActiveUIHUD damagedText = null;

		if (MineProperty.damageTextRef != null && MineProperty.damageTextRef.IsAlive)
		{
			damagedText = MineProperty.damageTextRef.Target as ActiveUIHUD;
		}
		else
		{
			damagedText = ActiveUIPool.Instance.GetPlayerDamagedTextObject();
			damagedText.transform.localPosition = Vector3.zero;	// 플레이어 위치를 기준으로
			damagedText.transform.localScale = Vector3.one;
			damagedText.transform.position = transform.position;
			damagedText.owner = new WeakReference(this);
			MineProperty.damageTextRef = new WeakReference(damagedText);
		}

		string strOption = string.Empty;

		// Only DodgeRate has a text; any other option adds an empty string.
		switch( optionType )
		{
			case OptionType.DodgeRate :		strOption = GetDamageBMFontID(); break;
		}

		damagedText.Add( strOption, Color.white, 0f);
	}


	//-----------------------------------------------------------------
	public void SetPlayerMeshOffeScreenUpdate( bool bUpdate )
	{
		SkinnedMeshRenderer[] skinRenderers = MineProperty.totalSet.Model.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer smr in skinRenderers)
		{
			// Keeps skinned mesh bounds updating while the model is off camera.
			smr.updateWhenOffscreen = bUpdate;
		}
	}

	//-----------------------------------------------------------------
	public virtual void OnDamagedSkill(PlayerActor playerActor, PlayerSkillInfoSData skillData, Vector3 position, float rateSkill = 1.0f)
	{
		if (IsDead || IsIgnoreDamage())
		{
			return;
		}

		if( skillData == null )
		{
			return;
		}

		// A dodge shows the dodge text and ends the hit: no damage, critical or life steal.
		if(CombatFormula.Do_Hit_n_Dodge( playerActor, this))
		{
			ShowActiveUIState( OptionType.DodgeRate );
			return;
		}


		float hitFrame =  skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin;
		if (hitFrame < skillData.HitFrameRightEnd - skillData.HitFrameRightBegin)
		{
			hitFrame = (skillData.HitFrameRightEnd - skillData.HitFrameRightBegin) * (1f / 30f);
		}
		else
		{
			hitFrame = (skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin) * (1f / 30f);
		}
		
		int dbid_skill = skillData.DBID;

		SkillData_TorraLor SkillData_ = DataManager.Instance.GetSkillDataBy_SID( dbid_skill );

		bool isCritical = false;

		float fFinalDamage = CombatFormula.GetTotalSkillDamege(playerActor, SkillData_.Get_S_Param1(playerActor.My_Skill_Level) * rateSkill, this);

		// In real-time PVP, damage to the local team is zeroed, but critical and life-steal checks
		// still run on that zero.
		if( GlobalVar.IsPVPGameMode() )
		{
			if( PVPGameMode.Instance.RealTime )
			{
				if( playerFSM.MyTeam == true )
				{
					fFinalDamage = 0f;
				}
			}
		}

		// Critical is rolled only for damaging skills. IgnoreDamage skills deal 0 and cannot crit.
		if( false == skillData.IgnoreDamage )
		{
			if( CombatFormula.Do_CriticalDamage(playerActor, ref fFinalDamage) )
			{
				if (playerActor.bCriticalPassive)
				{
					playerActor.PassiveInvokeCriticalRate();
				}

				isCritical = true;
			}
		}
		else
		{
			fFinalDamage = 0f;
		}

		// Life steal goes to the attacker and is based on the damage after critical scaling.
		int nHpSteal = CombatFormula.Do_HpSteal(playerActor, fFinalDamage);

		if( nHpSteal > 0 )
		{
			playerActor.ShowHeaingText(nHpSteal);
			playerActor.UpdateHPGauge();
		}

		if (IsDead == false)
		{
			ShowActiveUIDamage( fFinalDamage );
		}

		//데미지를 계산합니다.
		HP -= (int)fFinalDamage;
		// HP never stays below 0.
		if(HP <= 0)
		{
			HP = 0;
		}

		Update_GuildWar_HPGage();

		UpdateHPGauge();

		bool bUseNormalPortion = OnTakeRagePersent( 2.0f );

		// IsDead is checked so the revive coroutine and kill count run only on the hit that takes
		// HP to 0. The kill is credited to PlayerActorInst when present, otherwise to the
		// attacker.
		if (HP <= 0)
		{
			if (IsDead == false)
			{
				playerActor.ResetAgent();
				StartCoroutine(WaitForRevive());

				if( InGameInitializer.Instance.PlayerActorInst != null )
				{
					InGameInitializer.Instance.PlayerActorInst.KillCount++;
				}
				else
				{
					playerActor.KillCount++;
				}
			}

			return;
		}

		StartCoroutine(CrtHitShading(fPlayerShaderDurationFrame));

		// AnimSetData indices: 14 to 17 for melee (none, fire, ice, thunder) and 18 to 21 for
		// ranged in the same order.
		int nWeaponType = 14;

		bool _isRangeType = false;
		if (skillData.ATKType == EAttackType.Range) _isRangeType = true;

		if (!_isRangeType)
		{
			switch (playerActor.WeaponAbilityProperty)
			{
			case WEAPON_ABILTY.FIRE:
				nWeaponType = 15;
				break;
			case WEAPON_ABILTY.ICE:
				nWeaponType = 16;
				break;
			case WEAPON_ABILTY.THUNDER:
				nWeaponType = 17;
				break;
			}
		}
		else
		{
			nWeaponType = 18;
			switch (playerActor.WeaponAbilityProperty)
			{
			case WEAPON_ABILTY.FIRE:
				nWeaponType = 19;
			break;
			case WEAPON_ABILTY.ICE:
				nWeaponType = 20;
			break;
			case WEAPON_ABILTY.THUNDER:
				nWeaponType = 21;
			break;
			}
		}

		// 치명타라면
		int _level = 0;
		// Level 1 plays the critical version of the hit effect.
		if (isCritical)
		{
			_level = 1;
		}

		PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[nWeaponType], _level, position);
	}
	
	public virtual void OnDamagedCombo(PlayerActor playerActor, PlayerComboInfoData comboData, Vector3 position)
	{
		if (IsDead || IsIgnoreDamage())
		{
			return;
		}

		if( comboData == null )
		{
			return;
		}

		if(CombatFormula.Do_Hit_n_Dodge( playerActor, this))
		{
			ShowActiveUIState( OptionType.DodgeRate );
			return;
		}


		float hitFrame =  comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin;
		if (hitFrame < comboData.HitFrameRightEnd - comboData.HitFrameRightBegin)
		{
			hitFrame = (comboData.HitFrameRightEnd - comboData.HitFrameRightBegin) * (1f / 30f);
		}
		else
		{
			hitFrame = (comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin) * (1f / 30f);
		}
		
		bool isCritical = false;
		float fFinalDamage = CombatFormula.GetTotalComboDamege(playerActor, this);

		if( GlobalVar.IsPVPGameMode() )
		{
			if( PVPGameMode.Instance.RealTime )
			{
				if( playerFSM.MyTeam == true )
				{
					fFinalDamage = 0f;
				}
			}
		}

		// Unlike skills, combo hits always roll a critical.
		if ( CombatFormula.Do_CriticalDamage( playerActor,ref fFinalDamage) )
		{
			if( playerActor.bCriticalPassive == true )
			{
				playerActor.PassiveInvokeCriticalRate();
			}

			isCritical = true;
		}

		int nHpSteal = CombatFormula.Do_HpSteal(playerActor, fFinalDamage);
		if (nHpSteal > 0)
		{
			playerActor.ShowHeaingText(nHpSteal);
			playerActor.UpdateHPGauge();
		}

		if (IsDead == false)
		{
			ShowActiveUIDamage( fFinalDamage );
		}

		//데미지를 계산합니다.
		HP -= (int)fFinalDamage;
		if(HP <= 0)
		{
			HP = 0;
		}

		Update_GuildWar_HPGage();

		UpdateHPGauge();

		bool bUseNormalPortion = OnTakeRagePersent( 2.0f );

		if (HP <= 0)
		{
			// Combo kills are credited only when PlayerActorInst exists; there is no fallback to
			// the attacker.
			if (IsDead == false)
			{
				playerActor.ResetAgent();
				StartCoroutine(WaitForRevive());

				if( InGameInitializer.Instance.PlayerActorInst != null )
				{
					InGameInitializer.Instance.PlayerActorInst.KillCount++;
				}
			}

			return;
		}

		StartCoroutine(CrtHitShading(fPlayerShaderDurationFrame));

		int _level = 0;
		if (isCritical)
		{
			_level = 1;
		}

		int nWeaponType = 14;
		switch (playerActor.WeaponAbilityProperty)
		{
			case WEAPON_ABILTY.FIRE:
				nWeaponType = 15;
				break;
			case WEAPON_ABILTY.ICE:
				nWeaponType = 16;
				break;
			case WEAPON_ABILTY.THUNDER:
				nWeaponType = 17;
				break;
		}

		PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[nWeaponType],_level,position);
	}

	protected void OnDieImmediatlyForPVP()
	{
		if( GameClient.Instance.pvpGameModeInfo == null )
		{
			return;
		}
		
		GameClient.Instance.pvpGameModeInfo.RemovePlayerActor( this );
	}

	public virtual void OnDieImmediatly()
	{
		// 1vs1 PVP only removes the actor from the match list. Guild war and every other mode also
		// drive the FSM into death.
		switch( GlobalVar.GameMode )
		{
			case EGameMode.E_GM_PVP_1vs1 :
			{
				OnDieImmediatlyForPVP();
			}
			break;
			case EGameMode.E_GM_GUILD_WAR :
			{
				GuildWar.GuildWarInfo_InGame.Instance.RemovePlayerActor( this );
				playerFSM.DieImmediatly();
			}
			break;
			default :
			{
				BossGameMode.Instance.RemovePlayerActor( this );

				playerFSM.DieImmediatly();
			}
			break;
		}

		IsDead = true;

		MineProperty.movement.movementDirection = Vector3.zero;

		// Velocity is written only on non-kinematic bodies.
		if( !rigidbody.isKinematic )
			rigidbody.velocity = Vector3.zero;

		playerDead = true;

		if (IsUserPlayer == true)
		{
			InGame.Instance.UserPlayerDie();
		}
	}

	void PushAllActiveUI(ActorProperty actorctorProperty)
	{
		ActiveUIPool.Instance.PushActiveUI(actorctorProperty.damageTextRef);
		ActiveUIPool.Instance.PushActiveUI(actorctorProperty.healingTextRef);
	}

#if UNBUILT_COPY
	// A second copy of WaitForFail: the one built is in PlayerActor.Death.cs (the fail flow).
	// 죽은 캐릭터의 체크
	public IEnumerator WaitForFail()
	{
		yield return new WaitForEndOfFrame();

		// While the actor stays dead, the flash and die effects are popped every frame. The loop
		// ends once IsDead clears.
		while(true)
		{
			if (IsDead == false)
			{
				break;
			}

			if (IsDead)
			{
                InGameInitializer.Instance.EffectPoolManager.PopEffect("EFF_Enemy_Flash", false);
                InGameInitializer.Instance.EffectPoolManager.PopEffect("EFF_Enemy_Die", false);
			}

			yield return new WaitForEndOfFrame();
		}
	}
#endif

	//Revive시간만큼 기다린 후  revive 실행
	public IEnumerator WaitForRevive()
	{
		if( IsBossMode_New() == false )
		{
			OnReStartAgent();
		}

		// Waits fPlayerRespawnWaitFrame frames converted to seconds; 90 frames at a GameFrameTime
		// of 30 is 3 s.
		yield return new WaitForSeconds((1.0f / GlobalVar.GameFrameTime) * fPlayerRespawnWaitFrame);


		IsDead = false;
		playerFSM.ReStart();



		// playerDead is reset here only in PVP modes.
		if (GlobalVar.IsPVPGameMode())
		{
			playerDead = false;
		}
	}

#if UNBUILT_COPY
	// A second copy of DeathingProc: the one built is in PlayerActor.Death.cs.
	IEnumerator DeathingProc()
	{
		yield return new WaitForEndOfFrame();

		MineProperty.animSet.Act_Die();
		HUDMessage.Instance.Add(MineProperty.name + " 님은 영원한 잠\n에 빠졌습니다.");
		yield return new WaitForEndOfFrame();

		while (true)
		{
			// Waits until the clip stops while the action is Die, then waits one more Hero_Die
			// length. Leaves early, clearing playerDead, if the actor is revived first.
			if (MineProperty.anim.isPlaying == false)
			{
				if (MineProperty.animSet.CurType == eActionType.Die)
				{
					yield return new WaitForSeconds( MineProperty.anim["Hero_Die"].clip.length );
					// 애니메이션이 끝났다.
					break;
				}
			}

			if (IsDead == false)
			{
				playerDead = false;
				break;
			}

			yield return new WaitForEndOfFrame();
		}
	}
#endif

	// 타격받은 쉐이더
	protected IEnumerator CrtHitShading(float _duration, float _beginframe = 0f)
	{
		yield return new WaitForEndOfFrame();

		// _beginframe only decides whether to wait; the wait length comes from
		// fPlayerShaderBeginFrame.
		if (_beginframe>0)
		{
			yield return new WaitForSeconds((1.0f / GlobalVar.GameFrameTime) * fPlayerShaderBeginFrame);
		}

		if (IsDead == false)
		{
			_ShaderController.SetEmissionColor(fPlayerShaderDamageColor, (_duration / GlobalVar.GameFrameTime) * 3.0f);
		}
	}

	/// <summary>
	/// Steps run in this order: combat data, weapon animations, set info, stats, AI, then
	/// Initialize. Each later step reads what the earlier ones set.
	/// </summary>
	public void OnReLoad()
	{
		InitPowerFullData();

		InitWeaponAnimSet();

		OnResetSetInfos();

		SetStats();

		InitAI();

		Initialize();
	}

	// 1)
	public void InitPowerFullData()
	{
		// 내 캐릭터 정보
		CombatPowerFullData _CombatPowerFullData = InGameData.GetCombatPower_MyCharacterTotalValue( false );

		// 아이템 파츠 합성 효과 적용
		_CombatPowerFullData.Calculate_BuffItem( DummyDataManager.Instance.GameUser.m_GameUsn );

		// Reuses the existing data object and resets it before loading the new totals.
		if( MineProperty._combatPowerFullData  == null  )
		{
			MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		}

		MineProperty._combatPowerFullData.Init();
		MineProperty._combatPowerFullData.SetData( _CombatPowerFullData );

		InitPassiveValue();

		WeaponAbilityProperty = DataManager.Instance.GetWeaponAblilty( InGameData.CharItemInfo.Weapon.Code );
	}

	// 2)
	public void InitWeaponAnimSet()
	{
		// 무기에 따른 애니메이션이 틀림
		InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code( InGameData.CharItemInfo.Weapon.Code ).Type;
		Set_BasicAnim_Dash_Combo( (eCharacterCode)InGameData.CharItemInfo.Character.Code,InGameData.WeaponType,true );

		if( null != MineProperty.anim )
		{
			OnResetAnimationSet();
		}
	}


	public void OnReviveImmediatly(bool isPassive = false, bool isPlayer = true)
	{
		IsDead = false;

		HP = OriginHP;

		// A passive revive restores HP but leaves the gauge refresh to the caller.
		if( isPassive == false )
		{
			HP = OriginHP;
			UpdateHPGauge();
		}

		MineProperty.movement.movementDirection = Vector3.zero;

		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;

		playerFSM.ReviveImmediatly();

		if (isPlayer == true)
			playerDead = false;
	}

	public void FindTarget()
	{
		playerFSM.OnCheckAttackEnemy(true);
	}
}

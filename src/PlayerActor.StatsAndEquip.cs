/*
 * Exposes the player's combat stats and passive-skill state, and adds helpers for party HP gauges,
 * passive procs, stopping, dressing armor, damage immunity and weapon visibility. Base stats are
 * read from MineProperty._combatPowerFullData on every get. Bonus values, passive flags and
 * counters pass through _TORRALOR_ holders, and the Get_Total_* methods add the two layers
 * together. Passive flags are stored as 1/0 integers behind bool properties, and several of them
 * are static, so they are shared by every PlayerActor. Clothe rebinds a loaded armor's skinned
 * meshes onto the model's own bones, and the comparison methods order SphereColliders by numeric
 * parts of their names.
 */
using System;
using System.Text;
using StaticHolders;
using UnityEngine;

public partial class PlayerActor : Actor
{
    /// <summary>
    /// Refreshes up to four party HP bars in the raid gauge UI from each friend's FriendActor HP. A
    /// slot is skipped when its friend object or gauge is not found.
    /// </summary>
    protected  void bossRaidFriendHpUpdate()
    {
        string cObjEnemyHpGauge = StringLookup.GetString2(61870);
        // Resolves the raid gauge container once, by finding a root object by name and walking
        // down two named children. Every per-slot gauge is then looked up under this container.
        Transform cTransformRaidGauge = GameObject.Find(cObjEnemyHpGauge).transform.FindChild(StringLookup.GetString2(62353)).transform.FindChild(StringLookup.GetString2(103674));

        //파티원 들의 HP바 정보를 update 합니당
        for ( int i = 0 ; i < 4 ; ++i )
        {
            // Slots are numbered from one: i runs 0 to 3, and i + 1 (1 to 4) is placed into both
            // the gauge name format and the friend name format.
            string isHpGaugeName = string.Format( StringLookup.GetString2(103715), i + 1 );
            GameObject friend = GameObject.Find( string.Format( StringLookup.GetString2(120993), i + 1 ) );
            // A missing friend object leaves that slot's bar as it was. A friend that exists but
            // is dead has its bar set to 0 below.
            if( null == friend )
                continue;

            GameObject isHpGauge = cTransformRaidGauge.transform.FindChild( isHpGaugeName ).gameObject;
            if( null == isHpGauge )
                continue;

            UISprite isHpFill = isHpGauge.transform.FindChild( StringLookup.GetString2(103796) ).GetComponent<UISprite>();
			if( null != isHpFill )
			{
				FriendActor fa = friend.GetComponent<FriendActor>();
				// A missing FriendActor, HP at or below zero, or IsDead each empty the bar.
				if( null == fa || fa.HP <= 0 || fa.IsDead )
				{
					isHpFill.fillAmount = 0;
				}
				else
				{
					// Both sides are cast to float so the ratio keeps its fraction. For example,
					// HP 300 of OriginHP 1200 gives 0.25, where integer division would give 0.
					float cHpRate = ( float )fa.HP / ( float )fa.OriginHP;
	                if ( false == fa.IsDead )
						isHpFill.fillAmount = cHpRate;
					else
						isHpFill.fillAmount = 0;	
				}
            }
        }
    }

    /// <summary>
    /// Rolls a passive proc. C_Param2 is scaled by 0.01 and truncated to an int chance, then
    /// compared with a random int from 0 to 100 inclusive, because the int overload of Range
    /// excludes its upper bound. For example, C_Param2 5000 gives 50, which succeeds on rolls 0 to
    /// 49, so 50 of 101 outcomes. Any C_Param2 below 100 truncates to 0, and that never succeeds.
    /// </summary>
    public bool PassiveRateExtract(SkillData_TorraLor _PassiveSkillData)
    {
        float fPassiveSkillValue = _PassiveSkillData.C_Param2 * 0.01f;

        int nGetRandomValue = UnityEngine.Random.Range(0, 101);

        bool bResult = (int)fPassiveSkillValue > nGetRandomValue ? true : false;

        return bResult;
    }

    //멈춤
    public void StopMove()
    {
        // The FSM is switched to Idle only once it has started. IsStop is set either way, so the
        // stop is still recorded before the FSM runs.
        if (playerFSM.IsStart)
            playerFSM.ChangeState(PlayerStateFSMGeneral.FSMState.Idle);

        IsStop = true;
    }

    public void ConnectPVP()
    {
    }

    public void DisconnectPVP()
    {
    }

    #region Member Variable

    /// <summary>
    /// Every _TORRALOR_ value is read and written only through its holder's get and set, never held
    /// in a plain field.
    /// </summary>
    public long USN
    {
        get
        {
            return _TORRALOR_USN.get();
        }
        set
        {
            _TORRALOR_USN.set(value);
        }
    }
    public int StageGold
    {
        get
        {
            return _TORRALOR_StageGold.get();
        }
        set
        {
            _TORRALOR_StageGold.set(value);
        }
    }
    public int KillCount
    {
        get
        {
            return _TORRALOR_KillCount.get();
        }
        set
        {
            _TORRALOR_KillCount.set(value);
        }
    }
    public int nTotalScore
    {
        get
        {
            return _TORRALOR_nTotalScore.get();
        }
        set
        {
            _TORRALOR_nTotalScore.set(value);
        }
    }

    /// <summary>
    /// Each Basic_ stat reads the combat data fresh on every call, with no cached copy, so updates
    /// to _combatPowerFullData show up on the next read. Several fields are cast to float here to
    /// fit the Actor overrides.
    /// </summary>
    public override int Basic_AttackDamage
    {
        get { return MineProperty._combatPowerFullData.InGame_AttackDamage; }
    }
    public override int Basic_AttackDamage_Max
    {
        get { return MineProperty._combatPowerFullData.InGame_Attack_Max; }
    }
    public override int Basic_Defence
    {
        get { return MineProperty._combatPowerFullData.InGame_Defense; }
    }
    public override float Basic_CriticalRate
    {
        get { return MineProperty._combatPowerFullData.InGame_CriticalRate; }
    }
    public override float Basic_AttackSpeed
    {
        get { return MineProperty._combatPowerFullData.InGame_AttackSpeed_Sec; }
    }
    public override float Basic_MoveSpeed
    {
        get { return MineProperty._combatPowerFullData.InGame_MoveSpeed_Sec; }
    }
    public override int Basic_HP
    {
        get { return MineProperty._combatPowerFullData.InGame_HP; }
    }
    public override int Basic_HpRegen
    {
        get { return MineProperty._combatPowerFullData.InGame_HpRegen; }
    }
    public override float Basic_HpSteal
    {
        get { return MineProperty._combatPowerFullData.InGame_HpSteal; }
    }
    public override float Basic_CriticalDamageRate
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_Cri_Damage; }
    }
    public override float Basic_DodgeRate
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_DodgeRate; }
    }
    public override float Basic_SkillCoolTimeDecreases
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_SkillCooltimeDecrese; }
    }
    public override float Basic_HitRate
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_HitRate; }
    }
    public override float Basic_DecreaseDamage
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_DecreaseDamage; }
    }
    public override int Basic_PenetrateDefence
    {
        get { return MineProperty._combatPowerFullData.InGame_PenetrateDefence; }
    }
    public override float Basic_ComboDamage
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_ComboDamage; }
    }
    public override float Basic_SkillDamage
    {
        get { return (float)MineProperty._combatPowerFullData.InGame_SkillDamage; }
    }

    /// <summary>
    /// Level comes from InGameData's character item info rather than the combat data, and is
    /// narrowed to int.
    /// </summary>
    public override int My_Level
    {
        get { return (int)InGameData.CharItemInfo.Character.Level; }
    }
    public int My_Skill_Level
    {
        get { return (int)MineProperty._combatPowerFullData.Skill_Level; }
    }
	
	//스킬 공격력 & 방어력확장치

	public override int Basic_FireAttack
	{
		// The elemental attack and resistance values come from the same combat data as the other
		// Basic_ stats.
		get { return MineProperty._combatPowerFullData.InGame_Ability_Fire; }
	}
	public override int Basic_FireDefence
	{
		get { return MineProperty._combatPowerFullData.InGame_Res_Fire; }
	}
	public override int Basic_IceAttack
	{
		get { return MineProperty._combatPowerFullData.InGame_Ability_Ice; }
	}
	public override int Basic_IceDefence
	{
		get { return MineProperty._combatPowerFullData.InGame_Res_Ice; }
	}
	public override int Basic_LightAttack
	{
		get { return MineProperty._combatPowerFullData.InGame_Ability_Lightning; }
	}
	public override int Basic_LightDefence
	{
		get { return MineProperty._combatPowerFullData.InGame_Res_Lightning; }
	}
	
    /// <summary>
    /// The Add_ values form the bonus layer that Get_Total_* adds onto the matching Basic_ stat.
    /// Add_MoveSpeed and Add_HpSteal are ints even though their base stats are floats.
    /// </summary>
    protected int Add_AttackDamage
    {
        get { return _TORRALOR_Add_AttackDamage.get(); }
        set { _TORRALOR_Add_AttackDamage.set(value); }
    }
    protected float Add_CriticalRate
    {
        get { return _TORRALOR_Add_CriticalRate.get(); }
        set { _TORRALOR_Add_CriticalRate.set(value); }
    }
    protected float Add_AttackSpeed
    {
        get { return _TORRALOR_Add_AttackSpeed.get(); }
        set { _TORRALOR_Add_AttackSpeed.set(value); }
    }
    protected int Add_Defense
    {
        get { return _TORRALOR_Add_Defense.get(); }
        set { _TORRALOR_Add_Defense.set(value); }
    }
    protected int Add_HP
    {
        get { return _TORRALOR_Add_HP.get(); }
        set { _TORRALOR_Add_HP.set(value); }
    }
    protected float Add_RageTake
    {
        get { return _TORRALOR_Add_RageTake.get(); }
        set { _TORRALOR_Add_RageTake.set(value); }
    }
    protected int Add_HpRegen
    {
        get { return _TORRALOR_Add_HpRegen.get(); }
        set { _TORRALOR_Add_HpRegen.set(value); }
    }
    protected int Add_MoveSpeed
    {
        get { return _TORRALOR_Add_MoveSpeed.get(); }
        set { _TORRALOR_Add_MoveSpeed.set(value); }
    }
    protected int Add_HpSteal
    {
        get { return _TORRALOR_Add_HpSteal.get(); }
        set { _TORRALOR_Add_HpSteal.set(value); }
    }
    protected float Add_SkillCooltimeDecrese
    {
        get { return _TORRALOR_Add_SkillCooltimeDecrese.get(); }
        set { _TORRALOR_Add_SkillCooltimeDecrese.set(value); }
    }
    protected float fDodgeRate
    {
        get { return _TORRALOR_fDodgeRate.get(); }
        set { _TORRALOR_fDodgeRate.set(value); }
    }
    protected float fHitRate
    {
        get { return _TORRALOR_fHitRate.get(); }
        set { _TORRALOR_fHitRate.set(value); }
    }
    public float nInvincibleHpPercent
    {
        get { return _TORRALOR_nInvincibleHpPercent.get(); }
        set { _TORRALOR_nInvincibleHpPercent.set(value); }
    }
    public float DamagePowerValue
    {
        get { return _TORRALOR_DamagePowerValue.get(); }
        set { _TORRALOR_DamagePowerValue.set(value); }
    }
    #region Passive


    /// <summary>
    /// Each passive flag is stored as an int: the setter writes 1 or 0, and the getter returns true
    /// only for exactly 1, so any other stored value reads as false.
    /// </summary>
    public bool bLowerHpPassive
    {
        get { return (1 == _TORRALOR_bLowerHpPassive.get()); }
        set { _TORRALOR_bLowerHpPassive.set(value ? 1 : 0); }
    }
    public bool bRevivalPassive
    {
        get { return (1 == _TORRALOR_bRevivalPassive.get()); }
        set { _TORRALOR_bRevivalPassive.set(value ? 1 : 0); }
    }
    public bool bCriticalPassive
    {
        get { return (1 == _TORRALOR_bCriticalPassive.get()); }
        set { _TORRALOR_bCriticalPassive.set(value ? 1 : 0); }
    }
    public bool bCriticalDamagePassive
    {
        get { return (1 == _TORRALOR_bCriticalDamagePassive.get()); }
        set { _TORRALOR_bCriticalDamagePassive.set(value ? 1 : 0); }
    }
    public bool bComboCountPassive
    {
        get { return (1 == _TORRALOR_bComboCountPassive.get()); }
        set { _TORRALOR_bComboCountPassive.set(value ? 1 : 0); }
    }
    public bool bCompleteComboPassive
    {
        get { return (1 == _TORRALOR_bCompleteComboPassive.get()); }
        set { _TORRALOR_bCompleteComboPassive.set(value ? 1 : 0); }
    }
    public bool bDamageCompletePassive
    {
        get { return (1 == _TORRALOR_bDamageCompletePassive.get()); }
        set { _TORRALOR_bDamageCompletePassive.set(value ? 1 : 0); }
    }
    public bool bVampirePassive
    {
        get { return (1 == _TORRALOR_bVampirePassive.get()); }
        set { _TORRALOR_bVampirePassive.set(value ? 1 : 0); }
    }
    public bool bBerserkPassive
    {
        get { return (1 == _TORRALOR_bBerserkPassive.get()); }
        set { _TORRALOR_bBerserkPassive.set(value ? 1 : 0); }
    }
    public bool bHitCompletePassive
    {
        get { return (1 == _TORRALOR_bHitCompletePassive.get()); }
        set { _TORRALOR_bHitCompletePassive.set(value ? 1 : 0); }
    }
    public bool bDodgeSkillUsePassive
    {
        get { return (1 == _TORRALOR_bDodgeSkillUsePassive.get()); }
        set { _TORRALOR_bDodgeSkillUsePassive.set(value ? 1 : 0); }
    }
    public bool bActiveSkillUsePassive
    {
        get { return (1 == _TORRALOR_bActiveSkillUsePassive.get()); }
        set { _TORRALOR_bActiveSkillUsePassive.set(value ? 1 : 0); }
    }
    /// <summary>
    /// These static properties hold one value shared by all PlayerActor instances, readable and
    /// settable without an instance.
    /// </summary>
    public static bool bDivineShield
    {
        get { return (1 == _TORRALOR_bDivineShield.get()); }
        set { _TORRALOR_bDivineShield.set(value ? 1 : 0); }
    }
    public static bool bImmortal
    {
        get { return (1 == _TORRALOR_bImmortal.get()); }
        set { _TORRALOR_bImmortal.set(value ? 1 : 0); }
    }
    public static bool bProtect
    {
        get { return (1 == _TORRALOR_bProtect.get()); }
        set { _TORRALOR_bProtect.set(value ? 1 : 0); }
    }
    public static float fCriticalRate
    {
        get { return _TORRALOR_fCriticalRate.get(); }
        set { _TORRALOR_fCriticalRate.set(value); }
    }
    public static float fCriticalDamage
    {
        get { return _TORRALOR_fCriticalDamage.get(); }
        set { _TORRALOR_fCriticalDamage.set(value); }
    }
    public static float fProtectValue
    {
        get { return _TORRALOR_fProtectValue.get(); }
        set { _TORRALOR_fProtectValue.set(value); }
    }
    public static float fIncreaseAttackSpeed
    {
        get { return _TORRALOR_fIncreaseAttackSpeed.get(); }
        set { _TORRALOR_fIncreaseAttackSpeed.set(value); }
    }
    public static float passiveAtkDamage
    {
        get { return _TORRALOR_passiveAtkDamage.get(); }
        set { _TORRALOR_passiveAtkDamage.set(value); }
    }
    public static int passiveHP
    {
        get { return _TORRALOR_passiveHP.get(); }
        set { _TORRALOR_passiveHP.set(value); }
    }
    public float PassiveBerserkATK
    {
        get { return _TORRALOR_PassiveBerserkATK.get(); }
        set { _TORRALOR_PassiveBerserkATK.set(value); }
    }
    public float PassiveBerserkDef
    {
        get { return _TORRALOR_PassiveBerserkDef.get(); }
        set { _TORRALOR_PassiveBerserkDef.set(value); }
    }
    #endregion
    #endregion

    #region Callback
    /// <summary>
    /// Unity calls this when the object is disabled. The level-up panel is cleared only if one was
    /// assigned.
    /// </summary>
    private void OnDisable()
    {
        if (objLevelUpPanel != null)
            objLevelUpPanel.Clear();
    }
    #endregion

    /// <summary>
    /// Convenience overload that turns the StringBuilder into a string and uses the string version.
    /// </summary>
    public static void Clothe(Transform pelvis, GameObject model, StringBuilder name, eCharacterCode _charCode)
    {
        Clothe(pelvis, model, name.ToString(), _charCode);
    }

    /// <summary>
    /// Loads an armor asset by name and character code and grafts its skinned meshes onto the
    /// model. For each SkinnedMeshRenderer in a temporary instance, a new child object of the model
    /// gets a renderer that uses the model's own bones, found by name, along with the armor's mesh
    /// and materials.
    /// </summary>
    public static void Clothe(Transform pelvis, GameObject model, string name, eCharacterCode _charCode)
    {
        UnityEngine.Object obj = AssetBundleManager.Instance.GetArmor_Ver2(name, _charCode);

        // When the asset is not found, nothing is instantiated and the model is left unchanged.
        if (obj == null) return;

        // This instance serves only as a source of renderers and bone names, and it is destroyed
        // at the end.
        GameObject armorObj = UnityEngine.Object.Instantiate(obj) as GameObject;

        SkinnedMeshRenderer[] armorAssets = armorObj.GetComponentsInChildren<SkinnedMeshRenderer>();

        GameObject cloth = null;

        foreach (SkinnedMeshRenderer armor in armorAssets)
        {
            // The root bone is set to pelvis before it is copied at the end of the loop, so every
            // new renderer ends up rooted at pelvis.
            armor.rootBone = pelvis;

            cloth = new GameObject(armor.gameObject.name);
            cloth.transform.parent = model.transform;

            SkinnedMeshRenderer meshRenderer = cloth.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
            // Bones are remapped by name into the model's hierarchy in the same index order, so
            // each entry still lines up with the mesh's bone weights.
            Transform[] bones = new Transform[armor.bones.Length];

            for (int i = 0; i < armor.bones.Length; i++)
            {
                bones[i] = InGameInitializer.Instance.FindChildByName(armor.bones[i].name, model.transform);
            }

            meshRenderer.bones = bones;
            meshRenderer.sharedMesh = armor.sharedMesh;
            meshRenderer.materials = armor.materials;
            meshRenderer.useLightProbes = true;
            meshRenderer.castShadows = true;
            meshRenderer.receiveShadows = true;
            meshRenderer.rootBone = armor.rootBone;
        }
        // Unity's Destroy runs at the end of the frame. The cloth objects made above carry their
        // own renderers, so they stay on the model.
        GameObject.Destroy(armorObj);
    }

    /// <summary>
    /// Returns true if any of three sources currently grants damage immunity, checked in this
    /// order: the roll skill's animation is playing, the current combo step has IgnoreDamage set,
    /// or the current skill for this weapon class has IgnoreDamage set. The first match returns
    /// true.
    /// </summary>
    protected bool IsIgnoreDamage()
    {
        if (null != MineProperty.skillRollInfo)
        {
            // Only the first SkillInfoData entry's clip is checked against the animation.
            if (MineProperty.anim.IsPlaying(MineProperty.skillRollInfo.SkillInfoData[0].AnimClip.name))
                return true;
        }

        // A curComboID of -1 means no combo is active. Otherwise it indexes PlayerComboInfoDatas
        // directly.
        if (MineProperty.curComboID != -1)
        {
            if (MineProperty.comboInfo.PlayerComboInfoDatas[MineProperty.curComboID].IgnoreDamage == true)
                return true;
        }

        #region some weapon with ignore damage skill ex) Elf bow
        // CurSkillID -1 means no skill is active. If no skill data is found for the current weapon
        // class, the flag stays false.
        if( MineProperty.CurSkillID != -1 )
        {
            bool bUseSkillIgnoreDamage = false;
            PlayerSkillInfoSData cSkillSData = MineProperty.getCurrentSkillInfo( CurrentWeaponClass );
            if( null != cSkillSData )
                bUseSkillIgnoreDamage = cSkillSData.IgnoreDamage;

            if( true == bUseSkillIgnoreDamage )
                return true;
        }        
        #endregion

        return false;
    }

	/// <summary>
	/// The flag goes straight to SetActive: true makes each present weapon active and false
	/// deactivates it. A null hand is skipped.
	/// </summary>
	public void OnEventHideWeapon(bool _bHide)
	{
		if ( null != MineProperty.weaponLeft )
			MineProperty.weaponLeft.gameObject.SetActive(_bHide);
		
		if ( null != MineProperty.weaponRight )
			MineProperty.weaponRight.gameObject.SetActive(_bHide);
	}

#region Get Stats.
    //공격력
    public override int Get_Total_AttackDamage()
    {
        // Each total adds the bonus layer onto the base stat with no clamping. For example, an
        // attack of 120 with an Add_AttackDamage of 30 gives 150.
        return Basic_AttackDamage + Add_AttackDamage;
    }
    //방어력
    public override int Get_Total_Defence()
    {
        return Basic_Defence + Add_Defense;
    }
    //체력
    public override int Get_Total_HP()
    {
        return Basic_HP + Add_HP;
    }
    //체력재생력
    public override int Get_Total_HpRegen()
    {
        return Basic_HpRegen + Add_HpRegen;
    }
    //흡혈
    public override float Get_Total_HpSteal()
    {
        // The int bonus is promoted to float before adding. For example, a Basic_HpSteal of 2.5
        // with an Add_HpSteal of 1 gives 3.5.
        return Basic_HpSteal + Add_HpSteal;
    }
    //이속
    public override float Get_Total_MoveSpeed()
    {
        // Move speed works the same way: a base of 3.5 with an Add_MoveSpeed of 1 gives 4.5.
        return Basic_MoveSpeed + Add_MoveSpeed;
    }
    //스킬쿨타임감소
    public override float Get_Total_SkillCooltimeDecrese()
    {
        return Basic_SkillCoolTimeDecreases + Add_SkillCooltimeDecrese;
    }
    //치명타율
    public override float Get_Total_CriticalRate()
    {
        return Basic_CriticalRate + Add_CriticalRate;
    }
#endregion

    #region Collider Sort
    /// <summary>
    /// Matches the Comparison&lt;SphereCollider&gt; shape and orders colliders by the
    /// second-to-last underscore-separated part of their object names, parsed as an int. For
    /// example, "Col_3_A" yields 3. A name with no underscore makes the index -1 and throws, and a
    /// non-numeric part makes int.Parse throw.
    /// </summary>
    private static int CompareSecondLastSuffixAscending(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 2]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 2]);
        return nLeft.CompareTo(nRight);
    }

    /// <summary>
    /// Uses the same second-to-last-part ordering as CompareSecondLastSuffixAscending.
    /// </summary>
    private static int CompareSecondLastSuffixCopy(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 2]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 2]);
        return nLeft.CompareTo(nRight);
    }

    /// <summary>
    /// Orders colliders by the last underscore-separated part of their names. For example, "Hit_12"
    /// yields 12. A name without an underscore parses the whole name, which throws unless the whole
    /// name is numeric.
    /// </summary>
    private static int CompareLastSuffixAscending(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 1]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 1]);
        return nLeft.CompareTo(nRight);
    }

    /// <summary>
    /// Uses the same last-part ordering as CompareLastSuffixAscending, and so do the two methods
    /// after it.
    /// </summary>
    private static int CompareLastSuffixCopy(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 1]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 1]);
        return nLeft.CompareTo(nRight);
    }

    private static int CompareLastSuffixAlternate(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 1]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 1]);
        return nLeft.CompareTo(nRight);
    }

    private static int CompareLastSuffixOther(SphereCollider left, SphereCollider right)
    {
        string[] leftParts = left.gameObject.name.Split('_');
        int nLeft = int.Parse(leftParts[leftParts.Length - 1]);
        string[] rightParts = right.gameObject.name.Split('_');
        int nRight = int.Parse(rightParts[rightParts.Length - 1]);
        return nLeft.CompareTo(nRight);
    }
    #endregion
}

/*
 * Combat handling for the player actor. It spawns pooled effects and sounds from animation-set
 * data, slows animations and shakes the camera when the player lands a hit, and tracks rage. It
 * also applies incoming enemy and trap damage, attaches grabbed objects to holding colliders, and
 * binds weapon models to their sockets. Damage handlers show the hit reaction through
 * PlayEffOneShotWithPos, and each enemy hit that reaches the HP update adds rage through
 * OnTakeRagePersent. State is shared through MineProperty (animations, combo and skill tables,
 * weapon references) and actor fields such as HP and Rage. SetWeaponDummy fills the weapon
 * references that the hit handlers later read.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using HutongGames.PlayMaker;
using NS_PlayerActor;

public partial class PlayerActor : Actor
{
    /// <summary>
    /// Plays slot effectIdx of an animation set: an optional random sound, then one pooled effect
    /// placed in one of four ways. The placement depends on effectFixed and on whether an anchor
    /// transform exists for that slot. The audio and effect arrays are indexed directly by
    /// effectIdx, so every per-slot array must be longer than effectIdx.
    /// </summary>
    public void PlayEffOneShotWithPos(PlayerBasicAnimationSetData animSetData, int effectIdx, Vector3 position)
    {
        // A null or empty audio array skips the sound but still lets the effect below play.
        if (null != animSetData.audioArr)
        {
            if (0 < animSetData.audioArr.Length)
            {
                if (IsEnableSound() == true)
                {
                    if (null != animSetData.audioArr[effectIdx].audio && 0 < animSetData.audioArr[effectIdx].audio.Length)
                    {
                        // The clip index comes from EXPHelper.Probability and is also used to read
                        // volume, so volume must be at least as long as audio.
                        int idx = EXPHelper.Probability(animSetData.audioArr[effectIdx].audio.Length);

                        // A per-slot audio source is used when one is assigned; otherwise the
                        // actor's own source plays the clip.
                        if (null != animSetData.audioSource[effectIdx])
                            animSetData.audioSource[effectIdx].PlayOneShot(animSetData.audioArr[effectIdx].audio[idx], animSetData.audioArr[effectIdx].volume[idx]);
                        else
                            MineProperty.AudSource.PlayOneShot(animSetData.audioArr[effectIdx].audio[idx], animSetData.audioArr[effectIdx].volume[idx]);
                    }
                }
            }
        }

        // From here on, every branch pops the effect from PlayerEffectPool by the prefab's name
        // rather than instantiating the prefab.
        if (null != animSetData.effect && 0 < animSetData.effect.Length)
        {
            if (null != animSetData.effect[effectIdx])
            {
                GameObject go = null;

                // Case one is a fixed effect with an anchor. The effect is placed at the anchor's
                // offset converted to world space through the actor, and faces the anchor's
                // forward direction in world space. It is then parented to the anchor, so it moves
                // with that part of the body.
                if (animSetData.effectFixed[effectIdx] == true)
                {
                    if (animSetData.effectTransform[effectIdx])
                    {
                        go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                        go.transform.localPosition = this.transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
                        go.transform.localRotation = Quaternion.LookRotation(transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward));
                        // The parent is set after the world placement, so Unity keeps the world
                        // pose and rewrites localPosition relative to the anchor; the jitter below
                        // therefore works in the anchor's space.
                        go.transform.parent = animSetData.effectTransform[effectIdx].transform;


                        SphereCollider sCollider;
                        CapsuleCollider cCollider;
                        BoxCollider bCollider;
                        float radius = 0f;


                        // The jitter radius comes from the first collider found on the anchor: a
                        // sphere's radius, then a capsule's radius, then half the box width along
                        // x. With no collider, the radius stays 0 and no jitter is applied.
                        if (null != (sCollider = animSetData.effectTransform[effectIdx].GetComponent<SphereCollider>()))
                        {
                            radius = sCollider.radius;
                        }
                        else if (null != (cCollider = animSetData.effectTransform[effectIdx].GetComponent<CapsuleCollider>()))
                        {
                            radius = cCollider.radius;
                        }
                        else if (null != (bCollider = animSetData.effectTransform[effectIdx].GetComponent<BoxCollider>()))
                        {
                            radius = bCollider.extents.x;
                        }


                        // Each axis gets its own random offset in [-radius, radius]; with a radius
                        // of 0.5, the effect lands anywhere inside a cube 1 unit wide around the
                        // anchor point.
                        Vector3 pos = go.transform.localPosition;
                        pos.x = pos.x + Random.Range(-radius, radius);
                        pos.y = pos.y + Random.Range(-radius, radius);
                        pos.z = pos.z + Random.Range(-radius, radius);

                        go.transform.localPosition = pos;
                        go.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
                        
                        return;
                    }
                }

                // Case two is a fixed effect with no anchor. After parenting, the effect is
                // snapped to the actor's origin with identity rotation and unit scale, so the
                // position argument has no lasting effect here.
                if (animSetData.effectFixed[effectIdx] == true)

                {
                    go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                    go.transform.localPosition = position;
                    go.transform.localRotation = animSetData.effect[effectIdx].transform.localRotation;
                    go.transform.parent = this.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                    return;
                }

                // Case three is a free effect with an anchor. Placement and collider jitter are
                // the same as in case one, but the effect stays unparented, so it remains where it
                // spawned while the actor moves on.
                if (animSetData.effectTransform[effectIdx])
                {
                    go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                    go.transform.localPosition = this.transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
                    go.transform.localRotation = Quaternion.LookRotation(transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward));
                    go.transform.parent = null;


                    SphereCollider sCollider;
                    CapsuleCollider cCollider;
                    BoxCollider bCollider;
                    float radius = 0f;


                    if (null != (sCollider = animSetData.effectTransform[effectIdx].GetComponent<SphereCollider>()))
                    {
                        radius = sCollider.radius;
                    }
                    else if (null != (cCollider = animSetData.effectTransform[effectIdx].GetComponent<CapsuleCollider>()))
                    {
                        radius = cCollider.radius;
                    }
                    else if (null != (bCollider = animSetData.effectTransform[effectIdx].GetComponent<BoxCollider>()))
                    {
                        radius = bCollider.extents.x;
                    }


                    Vector3 pos = go.transform.localPosition;
                    pos.x = pos.x + Random.Range(-radius, radius);
                    pos.y = pos.y + Random.Range(-radius, radius);
                    pos.z = pos.z + Random.Range(-radius, radius);

                    go.transform.localPosition = pos;
                    go.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
                }
                else
                {
                    // Case four is a free effect with no anchor. It is the only path that places
                    // the effect at the caller's world position, keeping the prefab's own rotation
                    // and scale.
                    go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                    go.transform.localPosition = position;
                    go.transform.localRotation = animSetData.effect[effectIdx].transform.localRotation;
                    go.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
                }
            }
        }
    }

    /// <summary>
    /// Like PlayEffOneShotWithPos, but positioned only from the slot's anchor transform, which is
    /// read without a null check, so every slot played here needs an anchor. This version tests the
    /// clip array before the sound setting, the reverse of the other method.
    /// </summary>
    public void PlayEffOneShot(PlayerBasicAnimationSetData animSetData, int effectIdx)
    {
        if (null != animSetData.audioArr)
        {
            if (0 < animSetData.audioArr.Length)
            {
                if (null != animSetData.audioArr[effectIdx].audio && 0 < animSetData.audioArr[effectIdx].audio.Length)
                {
                    if (IsEnableSound() == true)
                    {
                        int idx = EXPHelper.Probability(animSetData.audioArr[effectIdx].audio.Length);

                        if (null != animSetData.audioSource[effectIdx])
                            animSetData.audioSource[effectIdx].PlayOneShot(animSetData.audioArr[effectIdx].audio[idx], animSetData.audioArr[effectIdx].volume[idx]);
                        else
                            MineProperty.AudSource.PlayOneShot(animSetData.audioArr[effectIdx].audio[idx], animSetData.audioArr[effectIdx].volume[idx]);
                    }
                }
            }
        }

        if (null != animSetData.effect && 0 < animSetData.effect.Length)
        {
            if (null != animSetData.effect[effectIdx])
            {
                GameObject go = null;

                // A fixed effect is dropped into the world. It uses the actor's current rotation
                // with the anchor's local rotation added in the effect's own space, so it keeps
                // that orientation after the actor turns.
                if (animSetData.effectFixed[effectIdx] == true)
                {
                    go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                    go.transform.localPosition = this.transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
                    go.transform.localRotation = this.transform.rotation;
                    go.transform.parent = null;
                    go.transform.Rotate(animSetData.effectTransform[effectIdx].localRotation.eulerAngles, Space.Self);
                }
                else
                {
                    // A non-fixed effect is parented to the actor and then given the anchor's
                    // local position and rotation directly, so it follows the actor. The world
                    // placement just before is overwritten by these local values.
                    go = PlayerEffectPool.PopEffect(animSetData.effect[effectIdx].name);
                    go.transform.localPosition = this.transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
                    go.transform.localRotation = Quaternion.LookRotation(transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward));
                    go.transform.parent = this.transform;
                    go.transform.localPosition = animSetData.effectTransform[effectIdx].localPosition;
                    go.transform.localRotation = animSetData.effectTransform[effectIdx].localRotation;
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then returns the object to PlayerEffectPool under the given key, so the
    /// push happens after the current frame's work on it.
    /// </summary>
    IEnumerator CoEffectPush(GameObject _go, string _str)
    {
        yield return null;

        PlayerEffectPool.PushEffect(_go, _str);
    }
    
    #region OnEnemyHit
    /// <summary>
    /// Handles the player landing a combo hit: it may fire the passive skill, advances the combo,
    /// then applies that combo step's hit-stop and camera shake.
    /// </summary>
    public virtual void OnEnemyHit()
    {
        // The passive fires only while bHitCompletePassive is set and PassiveRateExtract succeeds
        // for the passive skill data.
        if(bHitCompletePassive)
        {
            if (PassiveRateExtract(MineProperty.passiveSkilldata) == true)
            {
                OnActiveSkill(MineProperty.passiveSkilldata);
            }
        }

        // UpdateCombo runs before the lookup, so the settings read below are those of the combo ID
        // after this hit updates it.
        UpdateCombo();

        PlayerComboInfoData comboInfoData = MineProperty.comboInfo.PlayerComboInfoDatas[MineProperty.curComboID];



        // A positive CharTimeShiftTime changes the body clip's speed to CharTimeShiftRatio, giving
        // a hit-stop. The ratio and Time.time are stored in MineProperty so the moment the speed
        // change began is on record. Weapon clips are set to the same ratio so they stay in step
        // with the body.
        if (0f < comboInfoData.CharTimeShiftTime)
        {
            float ratio = comboInfoData.CharTimeShiftRatio;

            MineProperty.anim[comboInfoData.AnimClip.name].speed = ratio;
            MineProperty.LastCharTimeScale = ratio;
            MineProperty.LastCharTimeScaleStartTime = Time.time;

            if (null != comboInfoData.WeaponLAnimClip)
            {
                MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfoData.WeaponLAnimClip.name].speed = comboInfoData.CharTimeShiftRatio;
            }

            if (null != comboInfoData.WeaponRAnimClip)
            {
                MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfoData.WeaponRAnimClip.name].speed = comboInfoData.CharTimeShiftRatio;
            }
        }
        else
        {
            // With no time shift, the body and weapon clips go back to normal speed 1.
            // LastCharTimeScaleStartTime is left untouched.
            float ratio = 1f;

            MineProperty.anim[comboInfoData.AnimClip.name].speed = ratio;
            MineProperty.LastCharTimeScale = ratio;


            if (null != comboInfoData.WeaponLAnimClip)
            {
                MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfoData.WeaponLAnimClip.name].speed = 1f;
            }

            if (null != comboInfoData.WeaponRAnimClip)
            {
                MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[comboInfoData.WeaponRAnimClip.name].speed = 1f;
            }
        }

        // The camera shake rotates the main camera by CharShakeCamForce on every axis for
        // CharShakeCamTime seconds; a zero time means no shake.
        if (0f < comboInfoData.CharShakeCamTime)
        {
            iTween.ShakeRotation(Camera.mainCamera.gameObject, Vector3.one * comboInfoData.CharShakeCamForce, comboInfoData.CharShakeCamTime);
        }
    }

    /// <summary>
    /// The skill counterpart of OnEnemyHit, with the same hit-stop and shake taken from the current
    /// skill step. It does not try the passive skill.
    /// </summary>
    public virtual void OnEnemyHitSkill()
    {
        UpdateCombo();

        PlayerSkillInfoSData skillInfoData = null;
        // If no skill info is found for the current skill ID and number, both the speed change and
        // the shake are skipped.
        skillInfoData = MineProperty.getCurrentSkillInfo(MineProperty.CurSkillID, MineProperty.curSkillNumber);
        

        if (skillInfoData != null)
        {
            if (0f < skillInfoData.CharTimeShiftTime)
            {
                float ratio = skillInfoData.CharTimeShiftRatio;

                MineProperty.anim[skillInfoData.AnimClip.name].speed = ratio;
                MineProperty.LastCharTimeScale = ratio;
                MineProperty.LastCharTimeScaleStartTime = Time.time;

                if (null != skillInfoData.WeaponLAnimClip)
                {
                    MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[skillInfoData.WeaponLAnimClip.name].speed = skillInfoData.CharTimeShiftRatio;
                }

                if (null != skillInfoData.WeaponRAnimClip)
                {
                    MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[skillInfoData.WeaponRAnimClip.name].speed = skillInfoData.CharTimeShiftRatio;
                }
            }
            else
            {
                float ratio = 1f;

                MineProperty.anim[skillInfoData.AnimClip.name].speed = ratio;
                MineProperty.LastCharTimeScale = ratio;


                if (null != skillInfoData.WeaponLAnimClip)
                {
                    MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[skillInfoData.WeaponLAnimClip.name].speed = 1f;
                }

                if (null != skillInfoData.WeaponRAnimClip)
                {
                    MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[skillInfoData.WeaponRAnimClip.name].speed = 1f;
                }
            }
        }

        if (skillInfoData != null && 0f < skillInfoData.CharShakeCamTime)
        {
            iTween.ShakeRotation(Camera.mainCamera.gameObject, Vector3.one * skillInfoData.CharShakeCamForce, skillInfoData.CharShakeCamTime);
        }
    }
    #endregion

    #region Rage
    /// <summary>
    /// Adds fPercent percent of MaxRage to Rage, plus the RageTake bonus from the combat power
    /// data. It returns whether any rage is left.
    /// </summary>
    public virtual bool OnTakeRagePersent(float fPercent)
    {
        // A zero request returns true at once, even when Rage is 0 and before the RageTake bonus
        // would be added.
        if (fPercent == 0f) return true;
        fPercent += MineProperty._combatPowerFullData.RageTake;

        float fC = (fPercent * MaxRage / 100f + Rage) / (float)MaxRage;
        // The gain is truncated to an int; with MaxRage 100, Rage 50 and a total of 2.5 percent,
        // Rage becomes 52. A negative percent lowers Rage instead.
        Rage = (int)(fPercent * MaxRage / 100f) + Rage;

        // The result is clamped to the range 0 to MaxRage.
        if (Rage < 0) { Rage = 0; fC = 0f; }
        if (MaxRage < Rage) { Rage = MaxRage; fC = 1f; }		// 임시 땜빵용

        return (Rage > 0) ? true : false;
    }

    /// <summary>
    /// Subtracts a flat amount of rage and floors the result at zero. It returns true while any
    /// rage remains, and returns true for a zero amount without changing anything.
    /// </summary>
    public bool OnConsumeRageAmount(int nAmount)
    {
        if (nAmount == 0) return true;

        float fC = (Rage - nAmount) / (float)MaxRage;
        Rage -= nAmount;
        if (Rage < 0) { Rage = 0; fC = 0f; }

        return (Rage > 0) ? true : false;
    }
    #endregion
    
    #region OnDamaged
    /// <summary>
    /// Applies one enemy hit in a fixed order: early exits and dodge, damage formula, scaling,
    /// shield, HP change, gauges and rage, death or revival, status conditions, hit effect,
    /// warning, FSM notification.
    /// </summary>
    public virtual void OnDamaged(EnemyActor enemyActor, EnemySkillInfoSData skillData, Vector3 position)
    {
        // Dead, immortal or reviving players, and those currently ignoring damage, take nothing
        // and show no effect.
        if(IsDead || bImmortal || Reviving || IsIgnoreDamage())
            return;

        // A successful dodge shows the dodge indicator and skips everything else, including the
        // rage gain.
        if(CombatFormula.Do_Hit_n_Dodge(enemyActor, this))
        {
            ShowActiveUIState(OptionType.DodgeRate);
            return;
        }


        float finalDamage = 0;
        // Daily adventure and leveled mobs both use the skill damage formula and ignore skills
        // whose SkillDamage is zero or less. Divine shield is not applied on these paths.
        if(GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
        {
        		if(0 >= skillData.SkillDamage) return;
            finalDamage = CombatFormula.GetTotalSkillDamege(enemyActor, skillData.SkillDamage, this);
        }
        else if(InGameData.nCurrentMobLevel > 0)
        {
        		if(0 >= skillData.SkillDamage) return;
            finalDamage = CombatFormula.GetTotalSkillDamege(enemyActor, skillData.SkillDamage, this);
        }
        else
        {
            // Otherwise the damage is attack minus one third of defence, floored at a random 7 to
            // 11. For example, attack 100 and defence 60 give 80, while attack 20 and defence 90
            // give the random floor.
            finalDamage = Mathf.Max(enemyActor.Get_Total_AttackDamage() - (Get_Total_Defence()/3f), Random.Range(6f, 10f) + 1);
            if(bDivineShield)
                finalDamage *= (1f - fActiveSkillDivineShield);

        }
        
        // The enemy's DamagePowerValue multiplies the result on every path.
        finalDamage *= enemyActor.DamagePowerValue;

        // HpSlider.fillAmount is the HP bar fill. Once it is at or below nInvincibleHpPercent,
        // hits deal 0 damage but still run the rest of the method.
        if (nInvincibleHpPercent >= HpSlider.fillAmount)
            finalDamage = 0;

        if (IsDead == false)
            ShowActiveUIDamage(finalDamage);
        
        // The protect shield absorbs damage first. With fProtectValue 30 and damage 50, the shield
        // breaks and HP drops by 20; with damage 20, the shield keeps 10 and HP is untouched.
        if (bProtect)
        {
            if (finalDamage > fProtectValue)
            {
                bProtect = false;
                HP = HP - (int)(finalDamage - fProtectValue);
            }
            else
                fProtectValue -= finalDamage;
        }
        else if (HP < (int)finalDamage)
        {
            // When a hit would exceed current HP and nInvincibleHpPercent is nonzero, HP drops to
            // 10 percent of its value instead, so HP 50 becomes 5 rather than dying.
            if (nInvincibleHpPercent != 0)
                HP = (int)(HP * 0.1f);
            else
                HP = HP - (int)finalDamage;
        }
        else
            HP = HP - (int)finalDamage;

        Update_GuildWar_HPGage();
        UpdateHPGauge();

        // Every hit that reaches this point grants 2 percent rage, plus the RageTake bonus.
        bool __tmp__ = OnTakeRagePersent(2f);


        // The SoundManager event fires when the HP ratio is below the threshold held in the global
        // FSM float variable.
        if(null != SoundManager.Instance)
        {
            if ((float)HP / (float)OriginHP < 
                FsmVariables.GlobalVariables.FindFsmFloat(DataTableFSM.StrParam01_float).Value)
                SoundManager.Instance.OnEventMsg(true);
        }

        // At zero HP, a pending revival passive gets one roll before death. An int Random.Range(0,
        // 101) gives 0 to 100, and 0 to 90 pass, so the chance is 91 in 101. On success, the
        // passive is consumed, the skill is activated, and the method returns.
        if(0 >= HP)
        {
            if(true == bRevivalPassive)
            {
                float probability = MineProperty.passiveSkilldata.C_Param2 * 0.001f;
                if(90 >= Random.Range(0, 101))
                {
                    bRevivalPassive = false;
                    OnActiveSkill(MineProperty.passiveSkilldata);
                    return;
                }
            }
        }

        // The user's hero dies into the fail flow (the revive popup); others wait to come back.
        if(0 >= HP)
            StartCoroutine(IsUserPlayer ? WaitForFail() : WaitForRevive());
        else
            StartCoroutine(CrtHitShading(fPlayerShaderDurationFrame));

        // Status conditions from the enemy skill apply only while the player is not using a skill.
        if(CurSkillID == -1 && EnemySkillInfoSData.EConditions.E_CONDITION_NO != skillData.Conditions)
            playerFSM.OnCondition(skillData, enemyActor.transform.position);


        // Melee hits play the normal attacked effect. Ranged hits play a blocked effect matched to
        // the enemy's fire, ice or lightning ability, with the plain blocked effect for any other
        // type. All use slot 0 at the hit position.
        bool isRanged = false;
        if(EAttackType.Range == skillData.ATKType)
            isRanged = true;

        if(false == isRanged)
            PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[(int)PlayerAniSetSData.AN_TYPE.NM_ATTACKED], 0, position);
        else
        {
            int aType = (int)PlayerAniSetSData.AN_TYPE.NM_BLOCKED;
            switch(enemyActor.MineProperty.AISet.AbilityType)
            {
            case EnemyAISet.AIAbilityType.Fire:			aType = (int)PlayerAniSetSData.AN_TYPE.FR_BLOCKED;		break;
            case EnemyAISet.AIAbilityType.Ice:			aType = (int)PlayerAniSetSData.AN_TYPE.IC_BLOCKED;		break;
            case EnemyAISet.AIAbilityType.Lightning:	aType = (int)PlayerAniSetSData.AN_TYPE.EC_BLOCKED;		break;
            default:																														break;
            }
            PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[aType], 0, position);
        }


        //! HP Warrning
        if(EnemyAISet.EAIFSMType.Normal == enemyActor.MineProperty.AISet.AIFSMType)
        {
            // The HP warning turns on only when a normal-type enemy is in its Attacking state and
            // its current skill has the Skill attribute. The cast assumes a normal-type enemy's
            // AIFSM is an EnemyAIFSMGeneral.
            EnemyAIFSMGeneral stateMotionFSM = (EnemyAIFSMGeneral)enemyActor.AIFSM;
            if(EnemyAIFSMGeneral.FSMState.Attacking == stateMotionFSM.GetCurrentState())
            {
                if(EAttribute.Skill == enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID].Attributes)
                {
                    HpWarning.SetActive(true);
                }
            }
        }


        // The FSM is told about the attacking enemy last, after HP and effects are already
        // updated.
        playerFSM.OnCheckAttackEnemy(enemyActor.gameObject);
    }
        

    /// <summary>
    /// Applies trap damage. Unlike OnDamaged, there is no dodge, no protect shield, no rage gain
    /// and no revival passive.
    /// </summary>
    public virtual void OnTrapDamaged(int _nDamage, EnemySkillInfoSData _skillData, Vector3 _vecPos)
    {
        // Below the invincible HP threshold, trap hits are ignored entirely, including their
        // effect and condition.
        if (nInvincibleHpPercent >= HpSlider.fillAmount)
            return;


        /// God Mode
        if (bImmortal)
            return;

        if (Reviving)
            return;

        float finalDamage = _nDamage;
        float finalDefence = Get_Total_Defence();

        // Defence scales damage by 100 / (100 + defence), so 200 damage against 100 defence
        // becomes 100.
        finalDamage *= (100f / (100f + finalDefence));

        if (bDivineShield)
            finalDamage *= (1f - fActiveSkillDivineShield);

        this.HP -= (int)finalDamage;
        UpdateHPGauge();


        // On death, the method returns before conditions and the hit effect are applied.
        if (0 >= this.HP)
        {
            StartCoroutine(IsUserPlayer ? WaitForFail() : WaitForRevive());
            return;
        }

        // Trap conditions affect only non-user players.
        if (EnemySkillInfoSData.EConditions.E_CONDITION_NO != _skillData.Conditions)
        {
            if (false == IsUserPlayer)
                playerFSM.OnCondition(_skillData, _vecPos);
        }

        PlayEffOneShotWithPos(MineProperty.animSet.AnimSetData[(int)PlayerAniSetSData.AN_TYPE.NM_ATTACKED], 0, _vecPos);
    }

    /// <summary>
    /// Marks the enemy as held and stores its offset from the nearest enabled holding collider,
    /// without reparenting it. IsHolding is set even when no collider is enabled, and then
    /// OffsetHold keeps its old value.
    /// </summary>
    public void AttachHoldingColliderEx(EnemyActor _enemy)
    {
        _enemy.IsHolding = true;

        float diffMag = 0f;

        // diffMag starts at 0 as "nothing chosen yet", so the first enabled collider seeds the
        // search, and later ones replace it only when strictly closer.
        for (int i = 0; i < MineProperty.colliderHolding.Length; ++i)
        {
            if (MineProperty.colliderHolding[i].enabled == true)
            {
                if (diffMag == 0f)
                {
                    Vector3 diffPos = MineProperty.colliderHolding[i].transform.position - _enemy.transform.position;
                    diffMag = diffPos.magnitude;

                    _enemy.OffsetHold = _enemy.transform.position - MineProperty.colliderHolding[i].transform.position;
                }

                if (diffMag > (MineProperty.colliderHolding[i].transform.position - _enemy.transform.position).magnitude)
                {
                    diffMag = (MineProperty.colliderHolding[i].transform.position - _enemy.transform.position).magnitude;

                    _enemy.OffsetHold = _enemy.transform.position - MineProperty.colliderHolding[i].transform.position;
                }
            }
        }
    }
    
    /// <summary>
    /// Parents a transform to the nearest enabled holding collider, keeping its current offset from
    /// that collider.
    /// </summary>
    public void AttachHoldingCollider(Transform _trans)
    {
        // If any object under any holding collider (including the colliders themselves) has the
        // same name, the call does nothing. This matches by name, not by object.
        foreach (SphereCollider coll in MineProperty.colliderHolding)
        {
            Transform[] holdedObjects = coll.GetComponentsInChildren<Transform>();

            foreach (Transform trans in holdedObjects)
            {
                if (trans.name == _trans.name)
                    return;
            }
        }

        // If no collider is enabled, backupI stays 0 and the offset stays zero, so the transform
        // is attached to the first collider at its origin.
        Vector3 offsetHold = Vector3.zero;

        float diffMag = 0f;
        int backupI = 0;

        for (int i = 0; i < MineProperty.colliderHolding.Length; ++i)
        {
            if (MineProperty.colliderHolding[i].enabled == true)
            {
                if (diffMag == 0f)
                {
                    Vector3 diffPos = MineProperty.colliderHolding[i].transform.position - _trans.position;
                    diffMag = diffPos.magnitude;

                    offsetHold = _trans.position - MineProperty.colliderHolding[i].transform.position;
                    backupI = i;
                }

                if (diffMag > (MineProperty.colliderHolding[i].transform.position - _trans.position).magnitude)
                {
                    diffMag = (MineProperty.colliderHolding[i].transform.position - _trans.position).magnitude;

                    offsetHold = _trans.position - MineProperty.colliderHolding[i].transform.position;
                    backupI = i;
                }
            }
        }

        // The world-space difference is assigned as localPosition. This keeps the offset exactly
        // only when the collider's transform has no rotation or scale.
        _trans.parent = MineProperty.colliderHolding[backupI].transform;
        _trans.localPosition = offsetHold;
    }

    /// <summary>
    /// Releases every EnemyActor under the collider to the scene root. A collider with no children
    /// is skipped.
    /// </summary>
    public void DetachHoldingCollider(SphereCollider _coll)
    {
        if (0 < _coll.transform.childCount)
        {
            EnemyActor[] e = _coll.transform.GetComponentsInChildren<EnemyActor>();

            foreach (EnemyActor enemy in e)
            {
                enemy.transform.parent = null;
            }
        }
    }
    #endregion

    #region Game Logic
    IEnumerator CoHitShading(float beginFrame, float frame)
    {
        yield return null;
    }
	#endregion
    
    #region SetDummy

    /// <summary>
    /// Chooses which socket holds each hand's weapon for the given weapon type, then caches that
    /// weapon and its trail components in MineProperty.
    /// </summary>
    public void SetWeaponDummy(eWeaponType _type)
    {
        PlayerModelInfo pmi = ModelPref.GetComponent<PlayerModelInfo>();

        // The left socket defaults to index 0. Shield types use index 1 and DualKatar uses index
        // 2, so WeaponL needs at least three entries for those types.
        Transform lWeaponTrans = pmi.WeaponL[0];
        {
            switch (_type)
            {
                case eWeaponType.ShieldSword:
                case eWeaponType.ShieldAxe:
                    lWeaponTrans = pmi.WeaponL[1];
                    break;

                case eWeaponType.DualKatar:
                    lWeaponTrans = pmi.WeaponL[2];
                    break;
            }
        }

        // The right socket follows the same pattern, except that GreatAxe also uses index 2 on
        // this side.
        Transform rWeaponTrans = pmi.WeaponR[0];
        {
            switch (_type)
            {
                case eWeaponType.ShieldSword:
                case eWeaponType.ShieldAxe:
                    rWeaponTrans = pmi.WeaponR[1];
                    break;

                case eWeaponType.DualKatar:
                case eWeaponType.GreatAxe:
                    rWeaponTrans = pmi.WeaponR[2];
                    break;
            }
        }

        // Only the socket's first child counts as the weapon. An empty socket leaves the previous
        // weapon and trail references in place.
        if (lWeaponTrans.childCount != 0)
        {
            MineProperty.weaponLeft = lWeaponTrans.GetChild(0);
            MineProperty.weaponTrailEffectLeft = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail>();
            MineProperty.weaponTrailEffectLeft2 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail2>();
            MineProperty.weaponTrailEffectLeft3 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail3>();
        }

        if (rWeaponTrans.childCount != 0)
        {
            MineProperty.weaponRight = rWeaponTrans.GetChild(0);
            MineProperty.weaponTrailEffectRight = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail>();
            MineProperty.weaponTrailEffectRight2 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail2>();
            MineProperty.weaponTrailEffectRight3 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail3>();
        }
    }
    #endregion
}

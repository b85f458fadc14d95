/*
 * Runs an item-type enemy built on EnemyActor: it sets up stats, animation layers and AI, plays
 * hit sounds and effects, and applies player skill and combo damage. Start is a coroutine that
 * reads the sibling EnemyTotalSet next to ModelPref. In story mode it also reads the stage monster
 * table to fill gold and HP, then starts the AI one frame later. OnDamagedSkill and OnDamagedCombo
 * share one flow. Each starts WaitCollisionTime to clear the current skill and combo IDs, computes
 * and subtracts damage, and on the first drop to zero HP tears the enemy down. They then pick a
 * hit row of AnimSetData and pass it to PlayEffOneShotWithPos. FireEffSyncAnim fires
 * PlayEffOneShot at set times within a looping animation.
 */
using NS_ItemActor;
using System.Collections;
using UnityEngine;

// enemy actor class
public class ItemActor : EnemyActor
{
    public static ItemActor Instance;
    /// <summary>
    /// The same object as Property, typed as ItemActorProperty so its extra fields (rwdGold,
    /// AudSource, Anim, AnimSet) can be used without casting each time.
    /// </summary>
    internal ItemActorProperty MineProperty;

    private void Awake()
    {
        // Gives Property a value before Start runs; Start later replaces it with a fresh instance
        // and repoints MineProperty.
        Property = new ItemActorProperty();
        MineProperty = (ItemActorProperty)Property;
    }

    private IEnumerator Start()
    {
        // Without ModelPref there is no parent EnemyTotalSet to read, so setup stops and the AI is
        // never started.
        if (null == ModelPref)
        {
            yield break;
        }

        totalSet = ModelPref.transform.parent.GetComponent<EnemyTotalSet>();

        string enemyModelFile = totalSet.name;
        // Keeps the text before the first '(' so a suffixed instance name maps back to its base
        // entry; for "Bat (2)" the key becomes "Bat ". A name with no '(' is kept whole.
        string[] cloneCheck = enemyModelFile.Split('(');
        enemyModelFile = cloneCheck[0];

        if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
        {
            // monsterData is filled only in story mode; in other modes it keeps whatever value it
            // already had.
            monsterData = DataManager.Instance.GetStageMonsterData(enemyModelFile);
        }

        // pointing property
        Property = new ItemActorProperty();
        MineProperty = (ItemActorProperty)Property;
        MineProperty.Anim = ModelPref.animation;
        MineProperty.AnimSet = totalSet.AnimationSet;
        MineProperty.AISet = totalSet.AISet;
        MineProperty.AudSource = GetComponentInChildren<AudioSource>();
        MineProperty.Mass = totalSet.AISet.Mass;

        int mobLevel = InGameData.nCurrentMobLevel;
        // A level of 0 is treated as level 1 so the per-level stats lookup always gets a level of
        // at least 1.
        if (mobLevel == 0)
        {
            mobLevel = 1;
        }
        if (monsterData != null)
        {
            // A nonzero AISet value wins; otherwise the table base is scaled by the level
            // multiplier and truncated. For example, RwdGold 10 with nRwdGold 1.5 gives 15, and Hp
            // 100 with nHP 2.3 gives 230.
            MineProperty.rwdGold = totalSet.AISet.rwdGold != 0 ? (totalSet.AISet.rwdGold) : (int)(monsterData.RwdGold * DataManager.Instance.GetMobStatsData_Level(mobLevel).nRwdGold);
            OriginHP = HP = totalSet.AISet.HP != 0 ? (totalSet.AISet.HP) : (int)(monsterData.Hp * DataManager.Instance.GetMobStatsData_Level(mobLevel).nHP);
        }
        else
        {
            // With no table entry, AISet values are used as they are, even when they are zero.
            MineProperty.rwdGold = totalSet.AISet.rwdGold;
            OriginHP = HP = totalSet.AISet.HP;
        }

        // animationt state layer set
        int i = 0;
        EnemyBasicAnimationSetData[] data = totalSet.AnimationSet.AnimSetData;
        // Only the clips of the first animation set row are put on layer 1; the loop needs
        // AnimSetData to have at least one row.
        while (data[0].animation.Length > i)
        {
            ModelPref.animation[data[0].animation[i].name].layer = 1;
            i++;
        }

        // AI
        AIFSM = GetComponent<EnemyAIFSM>();
        IsDead = false;

        // Waits one frame after setup, so StartAI runs a frame later than the rest of Start.
        yield return 0;

        AIFSM.StartAI();
        yield break;
    }

    /// <summary>
    /// Measures a clip by sampling its first and last frame, then restores the state. aState must
    /// already be in animInfoTable, added by AddAnimInfoToTable.
    /// </summary>
    public void SetupNewAnimInfo(AnimationState aState)
    {
        AnimInfo animInfo = animInfoTable[aState];

        // save state data
        bool stateEnabled = aState.enabled;
        WrapMode stateWrapMode = aState.wrapMode;

        // setup animation state 
        aState.weight = 1.0f;
        aState.enabled = true;
        aState.wrapMode = WrapMode.Once;
        aState.normalizedTime = 0.0f;

        // sample animation
        MineProperty.Anim.Sample();

        aState.normalizedTime = 1.0f;
        MineProperty.Anim.Sample();

        // Computed after sampling both ends; it is the rotation that carries startAxis onto
        // endAxis.
        animInfo.totalRotation = Quaternion.FromToRotation(animInfo.startAxis, animInfo.endAxis);

        // load state data
        aState.normalizedTime = 0.0f;
        aState.weight = 0.0f;
        aState.enabled = stateEnabled;
        aState.wrapMode = stateWrapMode;

        // sample
        MineProperty.Anim.Sample();

        // The updated copy is stored back under the same state key.
        animInfoTable[aState] = animInfo;
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// Records the state's current time and weight as a new table entry; SetupNewAnimInfo depends
    /// on this entry existing.
    /// </summary>
    public void AddAnimInfoToTable(AnimationState aState)
    {
        AnimInfo newAnimInfo = new AnimInfo();

        newAnimInfo.currentNormalizedTime = aState.normalizedTime;
        newAnimInfo.currentWeight = aState.weight;

        animInfoTable.Add(aState, newAnimInfo);
    }

    /// <summary>
    /// Plays the sound and spawns the effect at slot effectIdx of one animation set row. Placement
    /// depends on effectFixed and on whether an effectTransform is set, and position is used only
    /// when there is no effectTransform.
    /// </summary>
    public void PlayEffOneShotWithPos(EnemyBasicAnimationSetData animSetData, int effectIdx, Vector3 position)
    {
        // data check
        if (null != animSetData.audioArr)
        {
            if (0 < animSetData.audioArr.Length)
            {
                // if set off sound or nil sound play
                if (IsEnableSound() == false)
                {
                    return;
                }

                // each sound source set
                // if there is nil sourece, use default source
                if (null != animSetData.audioSource[effectIdx])
                {
                    GameClient.Instance.PlaySoundOneShotToEnemyAudioData(animSetData.audioSource[effectIdx], animSetData.audioArr, effectIdx);
                }
                else
                {
                    GameClient.Instance.PlaySoundOneShotToEnemyAudioData(MineProperty.AudSource, animSetData.audioArr, effectIdx);
                }
            }
        }
        // effect play
        if (null != animSetData.effect)
        {
            if (0 < animSetData.effect.Length)
            {
                if (null != animSetData.effect[effectIdx])
                {
                    GameObject effectObj = null;
                    // Fixed with an anchor: the effect is spawned at the anchor's offset, parented
                    // to the anchor, and jittered within the anchor collider's size.
                    if (animSetData.effectFixed[effectIdx] == true)
                    {
                        if( animSetData.effectTransform[effectIdx] )
                        {
                            effectObj = Instantiate(animSetData.effect[effectIdx], transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition), Quaternion.LookRotation(transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward))) as GameObject;
                            effectObj.transform.parent = animSetData.effectTransform[effectIdx].transform;
                            SphereCollider SC = null;
                            CapsuleCollider CC = null;
                            BoxCollider BC = null;
                            float effectCollidingWidth = 0.0f;
                            // The jitter half-width is the sphere or capsule radius, or else the
                            // box's extents.x, checked in that order. With no such collider it
                            // stays 0 and nothing moves.
                            if ( null != ( SC = animSetData.effectTransform[effectIdx].GetComponent<SphereCollider>() ) )
                            {
                                effectCollidingWidth = SC.radius;
                            }
                            else if ( null != ( CC = animSetData.effectTransform[effectIdx].GetComponent<CapsuleCollider>() ) )
                            {
                                effectCollidingWidth = CC.radius;
                            }
                            else if ( null != ( BC = animSetData.effectTransform[effectIdx].GetComponent<BoxCollider>() ) )
                            {
                                effectCollidingWidth = BC.extents.x;
                            }
                            Vector3 localPos = effectObj.transform.localPosition;
                            // Each axis moves by an independent random amount in the range from
                            // minus the width to plus the width. A radius of 0.5, for example,
                            // gives up to ±0.5 per axis.
                            localPos.x += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                            localPos.y += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                            localPos.z += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                            effectObj.transform.localPosition = localPos;
                            effectObj.transform.localScale = animSetData.effect[effectIdx].transform.localScale;

                            // Returns so the fixed-without-anchor branch below does not also
                            // spawn.
                            return;
                        }
                    }


                    // Reached only when effectFixed is true and there is no anchor. Here the given
                    // position is overridden, because the effect is snapped to this actor's origin
                    // with identity rotation and unit scale.
                    if (animSetData.effectFixed[effectIdx] == true)
                    {
                        effectObj = Instantiate(animSetData.effect[effectIdx], position, animSetData.effect[effectIdx].transform.localRotation) as GameObject;
                        effectObj.transform.parent = transform;

                        effectObj.transform.localPosition = Vector3.zero;
                        effectObj.transform.localRotation = Quaternion.identity;
                        effectObj.transform.localScale = Vector3.one;
                        return;
                    }

                    // Not fixed: with an anchor, the effect is placed and jittered as above but
                    // left unparented, so it stays in world space.
                    if( animSetData.effectTransform[effectIdx] )
                    {
                        effectObj = Instantiate( animSetData.effect[ effectIdx ], transform.TransformPoint( animSetData.effectTransform[effectIdx].localPosition ), Quaternion.LookRotation( transform.TransformDirection( animSetData.effectTransform[effectIdx].localRotation * Vector3.forward ) ) ) as GameObject;
                        effectObj.transform.parent = null;
                        SphereCollider SC = null;
                        CapsuleCollider CC = null;
                        BoxCollider BC = null;
                        float effectCollidingWidth = 0.0f;
                        if ( null != ( SC = animSetData.effectTransform[effectIdx].GetComponent<SphereCollider>() ) )
                        {
                            effectCollidingWidth = SC.radius;
                        }
                        else if ( null != ( CC = animSetData.effectTransform[effectIdx].GetComponent<CapsuleCollider>() ) )
                        {
                            effectCollidingWidth = CC.radius;
                        }
                        else if ( null != ( BC = animSetData.effectTransform[effectIdx].GetComponent<BoxCollider>() ) )
                        {
                            effectCollidingWidth = BC.extents.x;
                        }
                        Vector3 localPos = effectObj.transform.localPosition;
                        localPos.x += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                        localPos.y += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                        localPos.z += Random.Range(-effectCollidingWidth, effectCollidingWidth);
                        effectObj.transform.localPosition = localPos;
                        effectObj.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
                    }
                    else
                    {
                        // Not fixed and no anchor: the effect spawns at the given world position,
                        // using the prefab's own rotation and scale.
                        effectObj = Instantiate(animSetData.effect[effectIdx], position, animSetData.effect[effectIdx].transform.localRotation) as GameObject;
                        effectObj.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Like PlayEffOneShotWithPos but always uses the anchor transform, so
    /// effectTransform[effectIdx] must be set for any slot with an effect.
    /// </summary>
    public void PlayEffOneShot(EnemyBasicAnimationSetData animSetData, int effectIdx)
    {
        // data check
        if (null != animSetData.audioArr)
        {
            if (0 < animSetData.audioArr.Length)
            {
                // if set off sound or nil sound play
                if (IsEnableSound() == false)
                {
                    return;
                }

                // each sound source set
                // if there is nil sourece, use default source
                if (null != animSetData.audioSource[effectIdx])
                {
                    GameClient.Instance.PlaySoundOneShotToEnemyAudioData(animSetData.audioSource[effectIdx], animSetData.audioArr, effectIdx);
                }
                else
                {
                    GameClient.Instance.PlaySoundOneShotToEnemyAudioData(MineProperty.AudSource, animSetData.audioArr, effectIdx);
                }
            }
        }
        // effect play
        if (null != animSetData.effect)
        {
            if (0 < animSetData.effect.Length)
            {
                if (null != animSetData.effect[effectIdx])
                {
                    GameObject effectObj = null;
                    // Fixed effects are spawned unparented with this actor's rotation, then turned
                    // by the anchor's local Euler angles.
                    if (animSetData.effectFixed[effectIdx] == true)
                    {
                        effectObj = Instantiate(animSetData.effect[effectIdx], transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition), transform.rotation) as GameObject;
                        effectObj.transform.parent = null;
                        effectObj.transform.Rotate(animSetData.effectTransform[effectIdx].localRotation.eulerAngles, Space.Self);
                    }
                    else
                    {
                        // Other effects follow the actor. They are parented to this transform, and
                        // the anchor's local pose is then copied straight onto them.
                        effectObj = Instantiate(animSetData.effect[effectIdx], transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition), Quaternion.LookRotation(transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward))) as GameObject;
                        effectObj.transform.parent = transform;

                        effectObj.transform.localPosition = animSetData.effectTransform[effectIdx].localPosition;
                        effectObj.transform.localRotation = animSetData.effectTransform[effectIdx].localRotation;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires slots 0 and 1 once per animation loop when the looped clip time passes beginTime, and
    /// keeps elapsed as a per-slot loop counter. All three arrays need at least two entries and
    /// keep their state between calls.
    /// </summary>
    public void FireEffSyncAnim(
        ref EnemyBasicAnimationSetData animSetData,
        ref AnimationState animState,
        ref float[] elapsed,
        ref bool[] fired,
        ref float[] beginTime)
    {
        // Wraps the clip's running time into one loop. With length 2 and time 4.6, for example,
        // the result is 0.6.
        float timeByState = animState.time % animState.length;

        for (int idx = 0; 2 > idx; ++idx)
        {
            if (fired[idx] == false)
            {
                // A counter that has run past a loop is resynced to the current looped time minus
                // this frame's step, so the increment below brings it back to the current time.
                if (animState.length < elapsed[idx])
                {
                    elapsed[idx] = timeByState - Time.deltaTime * animState.speed;
                }

                // With beginTime 0.5 and a looped time of 0.6, slot idx fires and is marked, so it
                // does not fire again this loop.
                if (timeByState > beginTime[idx])
                {
                    PlayEffOneShot(animSetData, idx);
                    fired[idx] = true;
                }
            }
            // Advances by scaled frame time so the counter matches the clip's playback speed.
            elapsed[idx] += Time.deltaTime * animState.speed;

            // Once the counter passes the clip length, the slot is re-armed to fire on the next
            // loop.
            if (animState.length < elapsed[idx])
            {
                fired[idx] = false;
            }
        }
    }

    private IEnumerator WaitCollisionTime(float _delayTime)
    {
        // Starts one frame step below zero, so the first pass reads 0. A delay of 0 therefore
        // clears the IDs on the first pass, before any yield.
        float fWholeTime = -Time.deltaTime;

        while (true)
        {
            fWholeTime += Time.deltaTime;

            // loop exit
            if (_delayTime <= fWholeTime)
            {
                // Once the delay has passed, the current skill, next skill and combo IDs are reset
                // to -1.
                curPlayerSkillID = -1;
                curPlayerNextSkillID = -1;
                curPlayerComboID = -1;
                yield break;
            }

            yield return 0;
        }
    }

    public override void OnDamagedSkill(ColliderBase collider, PlayerActor playerActor, PlayerSkillInfoSData skillData, Vector3 position, float rateSkill = 1.0f)
    {
        if (IsDead == true)
        {
            return;
        }

        // shake feverbar hitcount check
        AIFSM.OnAttributeSkill(skillData);

        if (null == skillData)
            return;

        // Takes the longer of the left and right hit-frame spans and scales it by 1/30; a tie uses
        // the left span. For example, a left span of 6 and a right span of 3 give 6 × 0.0333,
        // which is about 0.2 seconds.
        float wholeTime = skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin;
        if (wholeTime < skillData.HitFrameRightEnd - skillData.HitFrameRightBegin)
        {
            wholeTime = (skillData.HitFrameRightEnd - skillData.HitFrameRightBegin) * 0.033333335f;
        }
        else
        {
            wholeTime = (skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin) * 0.033333335f;
        }
        Coroutine time = StartCoroutine(WaitCollisionTime(wholeTime));

        int skillSID = skillData.DBID;
        SkillData_TorraLor sData = DataManager.Instance.GetSkillDataBy_SID(skillSID);

        float totalDamage = CombatFormula.GetTotalSkillDamege(playerActor, sData.Get_S_Param1(playerActor.My_Skill_Level), this);
        // Sets a random minimum damage between 1 and 10, so even a computed 0 still does some
        // damage.
        totalDamage = Mathf.Max(totalDamage, Random.Range(0.0f, 9.0f) + 1.0f);

        bool critical = false;

        // When IgnoreDamage is set, no critical roll is made and HP is unchanged, but HP steal and
        // the player's gauge update below still run.
        if (skillData.IgnoreDamage == false)
        {
            if (CombatFormula.Do_CriticalDamage(playerActor, ref totalDamage) == true)
            {
                critical = true;
            }

            // hp
            HP -= (int)totalDamage;
        }

        int stealHp = CombatFormula.Do_HpSteal(playerActor, totalDamage);

        playerActor.UpdateHPGauge();

        if (HP <= 0)
        {
            // The IsDead check makes the teardown run only once. It turns the collider into a
            // trigger, clamps HP to 0, removes the path object, resets the player agent, kills the
            // AI, awards gold and unregisters the enemy by name.
            if (IsDead == false)
            {
                BoxCollider bC = ModelPref.GetComponentInChildren<BoxCollider>();
                bC.isTrigger = true;
                HP = 0;
                IsDead = true;

                PathObjectManager.Instance.RemovePathObject(gameObject);
                playerActor.ResetAgent();

                AIFSM.DieImmediatly();
                //gold label
                playerActor.UpdateGoldLabel(MineProperty.rwdGold);

                EnemyManager.Instance.DeleteEnemyActor(name);

                EnemyDeadListener eDeadListener = GetComponentInChildren<EnemyDeadListener>();
                // When a death listener exists, the method returns after notifying it, so no hit
                // effect plays; otherwise it falls through and plays the effect.
                if (null != eDeadListener)
                {
                    eDeadListener.OnEnemyDead();
                    return;
                }
            }
        }

        bool bRangeSkill = false;
        if (skillData.ATKType == EAttackType.Range)
        {
            bRangeSkill = true;
        }

        // Effect slot 1 is used on a critical hit and slot 0 otherwise.
        int eff = 0;
        if (true == critical)
        {
            eff = 1;
        }

        // Picks the AnimSetData row from the attack type and the player's WeaponAbilityProperty.
        // Melee uses row 4, or 5, 6 or 7 for values 2, 4 or 8; range uses row 8, or 9, 10 or 11.
        // Any other value keeps the base row.
        int animCategory = 4;

        if (false == bRangeSkill)
        {
            switch (playerActor.WeaponAbilityProperty)
            {
                case 2:
                    animCategory = 5;
                    break;
                case 4:
                    animCategory = 6;
                    break;
                case 8:
                    animCategory = 7;
                    break;
            }
        }
        else
        {
            animCategory = 8;

            switch (playerActor.WeaponAbilityProperty)
            {
                case 2:
                    animCategory = 9;
                    break;
                case 4:
                    animCategory = 10;
                    break;
                case 8:
                    animCategory = 11;
                    break;
            }
        }

        PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[animCategory], eff, position);
    }

    public override void OnDamagedCombo(ColliderBase collider, PlayerActor playerActor, PlayerComboInfoData comboData, Vector3 position)
    {
        if (IsDead == true)
        {
            return;
        }

        // shake feverbar hitcount check
        AIFSM.OnAttributeCombo(comboData);

        // Same hit-window rule as skills: the longer hit-frame span scaled by 1/30, using the left
        // span on a tie.
        float wholeTime = comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin;
        if (wholeTime < comboData.HitFrameRightEnd - comboData.HitFrameRightBegin)
        {
            wholeTime = (comboData.HitFrameRightEnd - comboData.HitFrameRightBegin) * 0.033333335f;
        }
        else
        {
            wholeTime = (comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin) * 0.033333335f;
        }

        Coroutine time = StartCoroutine(WaitCollisionTime(wholeTime));

        float totalDamage = CombatFormula.GetTotalComboDamege(playerActor, this);


        bool critical = false;
        // The integer Random.Range excludes its upper bound, so this minimum is 1 to 9, not the 1
        // to 10 used for skills.
        totalDamage = Mathf.Max(totalDamage, Random.Range(0, 9) + 1);

        // Unlike skills, combos always roll for a critical. HP steal and the player's gauge update
        // run before this enemy's HP is reduced.
        if (CombatFormula.Do_CriticalDamage(playerActor, ref totalDamage) == true)
        {
            critical = true;
        }

        int stealHp = CombatFormula.Do_HpSteal(playerActor, totalDamage);
        playerActor.UpdateHPGauge();

        // hp
        HP -= (int)totalDamage;

        if (HP <= 0)
        {
            if (IsDead == false)
            {
                BoxCollider bC = ModelPref.GetComponentInChildren<BoxCollider>();
                bC.isTrigger = true;
                HP = 0;
                IsDead = true;

                PathObjectManager.Instance.RemovePathObject(gameObject);
                playerActor.ResetAgent();
                AIFSM.DieImmediatly();

                //gold label
                playerActor.UpdateGoldLabel(MineProperty.rwdGold);

                EnemyManager.Instance.DeleteEnemyActor(name);

                EnemyDeadListener eDeadListener = GetComponentInChildren<EnemyDeadListener>();
                if (null != eDeadListener)
                {
                    eDeadListener.OnEnemyDead();
                    return;
                }
            }
        }

        int eff = 0;
        if (true == critical)
        {
            eff = 1;
        }

        int animCategory = 4;
        // Combos always use melee rows 4 to 7, chosen by the same WeaponAbilityProperty values as
        // skills.
        switch (playerActor.WeaponAbilityProperty)
        {
            case 2:
                animCategory = 5;
                break;
            case 4:
                animCategory = 6;
                break;
            case 8:
                animCategory = 7;
                break;
        }

        PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[animCategory], eff, position);
    }
}

/*
 * Drives a player character's combat behaviour inside this state machine: skill hits and crowd
 * control, skill data selection, target search for each game mode, projectile launch, potion
 * healing over time, and the automatic actions used in battle game modes. Target search fills
 * TargetAgent, which is then read by auto-move, by ranged skills in PvP or guild war, and by the
 * roll check in BattleGame_Update. BattleGame_Initialize has to run before the other BattleGame
 * methods. It creates the AI proxy and the reusable moveToPoint object that BattleGame_Update,
 * BattleGame_GetMoveToDestination and TurnDirection depend on. Skill readiness is tracked in
 * actorCoolTimes, keyed by the ID of each slot's first skill data set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
    public override void OnCondition(PlayerSkillInfoSData skillData, Vector3 playerPos)
    {
        // Random.Range with ints excludes the upper bound, so the roll is 0 to 9999 and
        // CCProbability is read out of 10000. For example, a value of 2500 succeeds on 2500 of the
        // 10000 rolls, which is 25%.
        int nProb = Random.Range(0, 10000);
        if (nProb < skillData.CCProbability)
        {
            // CCDuration is in milliseconds. For example, 1500 becomes 1.5 seconds.
            float fDuration = (float)skillData.CCDuration / 1000f;
            // Only Stun (code 1) and Fear (code 2) are applied. A successful roll with any other
            // condition does nothing.
            if (skillData.Conditions == ECondition.Stun)
                SetCloudControl(1, fDuration);
            else if (skillData.Conditions == ECondition.Fear)
                SetCloudControl(2, fDuration);
        }

        // The stun or fear roll above still runs while in the PvCondition state. Only the stored hit
        // data and the state change are skipped.
        if (state == FSMState.PvCondition)
        return;

        // These are set before ChangeState so they are already in place when the state change
        // runs. A player's skill runs the PvCondition state, which reads playerskillInfo.
        condEnemyPosition = playerPos;
        playerskillInfo = skillData;
        m_bIsEnemySkill = false;
        ChangeState(FSMState.PvCondition);    
    }
    /// <summary>
    /// Moves the transform onto the nearest NavMesh edge, searching every area because the mask is
    /// -1. If no edge is found, the position stays unchanged.
    /// </summary>
    void IndicateCoverPosition(Transform _tran)
    {
        NavMeshHit hit;

        if (NavMesh.FindClosestEdge(_tran.position, out hit, -1))
        {
            _tran.position = hit.position;
        }
    }
    /// <summary>
    /// _index 0 to 3 picks skill slot 1 to 4, and _setID indexes into that slot's data arrays. Any
    /// other _index writes nothing. When _bNextSkill is true, the nextSkill fields are filled.
    /// Otherwise Property.curSkillInfoData is filled, and a slot with no effect info leaves
    /// curSkillEffectData holding whatever it held before.
    /// </summary>
    private void _SetSkillInfoData(int _index, int _setID, bool _bNextSkill)
	{
		if( _bNextSkill )
		{
			switch( _index )
			{
			case 0:
				nextSkillInfoData = Property.skill1Info.SkillInfoData[_setID];
				nextSkillEffectData = Property.skill1EffectInfo.SkillEffectInfoDatas[_setID];
				break;
			case 1:
                nextSkillInfoData = Property.skill2Info.SkillInfoData[_setID];
				nextSkillEffectData = Property.skill2EffectInfo.SkillEffectInfoDatas[_setID];
				break;
			case 2:
                nextSkillInfoData = Property.skill3Info.SkillInfoData[_setID];
				nextSkillEffectData = Property.skill3EffectInfo.SkillEffectInfoDatas[_setID];
				break;
			case 3:
				nextSkillInfoData = Property.skill4Info.SkillInfoData[_setID];
				nextSkillEffectData = Property.skill4EffectInfo.SkillEffectInfoDatas[_setID];
				break;
			}
		}
		else
		{
			switch( _index )
			{
			case 0:
				Property.curSkillInfoData = Property.skill1Info.SkillInfoData[_setID];
				if( null != Property.skill1EffectInfo )
				{
					curSkillEffectData = Property.skill1EffectInfo.SkillEffectInfoDatas[_setID];
				}
				break;
			case 1:
                Property.curSkillInfoData = Property.skill2Info.SkillInfoData[_setID];
				if( null != Property.skill2EffectInfo)
				{
					curSkillEffectData = Property.skill2EffectInfo.SkillEffectInfoDatas[_setID];
				}
				break;
			case 2:
                Property.curSkillInfoData = Property.skill3Info.SkillInfoData[_setID];
				if( null != Property.skill3EffectInfo )
				{
					curSkillEffectData = Property.skill3EffectInfo.SkillEffectInfoDatas[_setID];
				}
				break;
			case 3:
                Property.curSkillInfoData = Property.skill4Info.SkillInfoData[_setID];
				if( null != Property.skill4EffectInfo )
				{
					curSkillEffectData = Property.skill4EffectInfo.SkillEffectInfoDatas[_setID];
				}
				break;
			}
		}
	}
	/// <summary>
	/// Returns the value the SkillButton at BtnHandlers[_nSkillID] reports from IsUseSkill, so
	/// _nSkillID is a button index.
	/// </summary>
	private bool _CheckSkillCoolTime(int _nSkillID)
	{
		SkillButton skillButton = InGameInitializer.Instance.BtnHandlers[_nSkillID].GetComponent<SkillButton>();
		if(skillButton.IsUseSkill())
			return true;
		
		return false;
	}
    private void _RemovePathObj()
    {
    }
    /// <summary>
    /// Returns the NPC- or Enemy-tagged object nearest the owner, or null when neither tag has any
    /// objects.
    /// </summary>
    private GameObject _FindSearchEnemy()
    {
        GameObject[] goMonster = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] goNPC = GameObject.FindGameObjectsWithTag("NPC");


        List<GameObject> goEnemys = new List<GameObject>();
        IEnumerator iterMonster = goNPC.GetEnumerator();
        IEnumerator iter = goMonster.GetEnumerator();

        float closestDistance = Mathf.Infinity;
        Vector3 curPosition = owner.transform.position;
        GameObject closestAgent = null;

        while (iterMonster.MoveNext())
        {
            // NPC objects go into the list before Enemy objects. Because the distance comparison
            // below is strict, an NPC wins a tie.
            goEnemys.Add( (GameObject)iterMonster.Current );
        }
        while (iter.MoveNext())
            goEnemys.Add((GameObject)iter.Current);

        foreach (var agent in goEnemys)
        {
            Vector3 distance = agent.transform.position - curPosition;
            // Squared distance gives the same ordering as true distance without a square root.
            float dist = distance.sqrMagnitude;
            if (dist < closestDistance)
            {
                closestAgent = agent;
                closestDistance = dist;
            }
        }

        return closestAgent;
    }
    /// <summary>
    /// Only Range-type skills launch anything. Every other attack type leaves this method with no
    /// effect.
    /// </summary>
    protected void UseSkill(Actor owner_actor, PlayerSkillInfoSData skillData)
    {
        if (skillData.ATKType == EAttackType.Range)
        {
            float frameRate = 30f;
            for (int i = 0; i < skillData.ProjectileSets.Length; ++i)
            {
                // Frames are converted to seconds at 30 per second. For example, frame 15 becomes
                // 0.5 seconds.
                float createTime = (float)skillData.ProjectileSets[i].ProjectileCreateFrame / frameRate;
                float fireTime = (float)skillData.ProjectileSets[i].ProjectileFireFrame / frameRate;
                Actor enemy = EnemyManager.Instance.GetClosedEnemy(owner_actor.transform.position, owner_actor.transform.forward);
                GameObject projObj = owner.PlayerEffectPool.PopEffect(skillData.ProjectileSets[i].Projectile.name, owner.RootWType);
                if(owner_actor != null)
                {                
                    // In guild war and PvP, a current TargetAgent replaces the closest-in-front
                    // enemy as the projectile's target, and the projectile type is set on the
                    // owner.
                    if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR || GlobalVar.IsPVPGameMode())
                    {
                        if(TargetAgent != null) enemy = TargetAgent.GetComponent<Actor>();
                        owner_actor.SetProjectileType(projObj);
                    }
                }
                // The set index i is passed along with both times, so each projectile set is
                // scheduled separately.
                ProjectileManager.Instance.Add(
                    owner_actor,
                    enemy,
                    i,
                    createTime,
                    fireTime,
                    projObj,
                    false);
            }
        }
    }
    /// <summary>
    /// Picks TargetAgent by game mode and then records its tag type. In modes other than PvP, guild
    /// war and boss raid, isEnemy true searches in front of the owner first, while false takes the
    /// plain nearest enemy.
    /// </summary>
    protected virtual void FindTarget(bool isEnemy = false) 
    {    
        if (GlobalVar.IsPVPGameMode())
        {
            TargetAgent = GameClient.Instance.pvpGameModeInfo.GetBTeamClosestTarget(owner.transform.position);
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
        {
            TargetAgent = GuildWar.GuildWarInfo_InGame.Instance.GetBTeamClosestTarget(owner.transform.position);
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // In boss raid, a hit from BossRaidPathObjectManager, when that manager exists and
            // returns something, overrides the PathObjectManager result.
            TargetAgent = PathObjectManager.Instance.GetDistance(owner.transform.position, true);

            GameObject temp = null;

            if (null != BossRaidPathObjectManager.Instance)
            {
                temp = BossRaidPathObjectManager.Instance.GetDistance(owner.transform.position, true);

                if (temp)
                {
                    TargetAgent = temp;
                 
                }
            }
        }
        else
        {
            if (isEnemy)
            {
                if (PathObjectManager.Instance)
                {
                    float fDistance = 0.0f;

                    if (Property.DashInfoData != null)
                        fDistance = Property.DashInfoData.MaxRange;


                    TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemyByAngle(owner.transform.position, owner.transform.forward, fDistance, owner.autoTargetAngle);

                    // When nothing lies inside the facing angle, the nearest active enemy in any
                    // direction is used instead.
                    if (null == TargetAgent)
                        TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemy(owner.transform.position);
                    if (TargetAgent)
                    {
                        SetTransTargetRune();
                        _SetTargetType(TargetAgent.tag);
                    }

                    // This is cleared whenever PathObjectManager exists, even if no target was
                    // found.
                    m_bFindEnemy = false;
                }
                // This return skips the _SetTargetType at the end, because this branch has already
                // called it when a target exists.
                return;
            }
            else
            {
                if (PathObjectManager.Instance != null)
                {
                    //가장 가까운 Enemy 태그로 설정 
                    TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemy(owner.transform.position);
                    if (TargetAgent == null)
                    {
                        // 가장 가까운 몬스터 Wave 혹은 PathObject
                        TargetAgent = PathObjectManager.Instance.GetClosestWaveWithTag(owner.transform.position, "Enemy");
                        // These two steps run whenever no active enemy was found, whether or not a
                        // wave was found.
                        SetTransTargetRune();
                        m_bFindEnemy = false;
                    } 

                    // The final fallback is PathObjectManager.GetDistance, the same call boss raid
                    // uses first.
                    if(TargetAgent == null)
                    TargetAgent = PathObjectManager.Instance.GetDistance(owner.transform.position, true);
                }
            }
        }

        if(TargetAgent != null)
        _SetTargetType(TargetAgent.tag);
    }
    public void SendPacketMove(Vector3 pos, int target, bool dash)
    {
    }
    public void SendPacketCombo(int combo, int target)
    {
    }
    public void SendPacketSkill(int skill, int target)
    {
    }
    public void SendPacketDamage( int hp )
    {
    }
    public virtual void OnMove( Vector3 pos ) 
    {
    }
    public virtual void OnDash()
    {
    }
    public virtual void OnCombo()
    {
    }
    public virtual void OnSkill( int skill ) 
    {
    }
    public virtual void OnSkillRolling() 
    {
    }
    /// <summary>
    /// hp is the new absolute health, not damage. Any value at or below zero is stored as 0 and
    /// starts the revive wait.
    /// </summary>
    public virtual void OnDamage( int hp ) 
    {
        if( hp <= 0 ) 
        {
            owner.HP = 0;
            StartCoroutine(owner.WaitForRevive());
        }
        else
        {
            owner.HP = hp;
        }
    }
    /// <summary>
    /// Returns the index of the first entry in m_listSkillRange that is strictly greater than
    /// fDist, or -1 when there is none. For example, with [2, 5, 9], a distance of 4 gives 1, and a
    /// distance of 9 gives -1.
    /// </summary>
    public int GetSkillRange(float fDist)
    {
        int nIndex = -1;
        for (int i = 0; i < owner.m_listSkillRange.Count; i++)
        {
            if (fDist < owner.m_listSkillRange[i])
            {
                nIndex = i;
                break;
            }
        }
        return nIndex;
    }
    /// <summary>
    /// True when either a skill or a combo is active, meaning either ID differs from -1.
    /// IsUsingSkill below checks only the skill.
    /// </summary>
    protected bool IsAttacking()
    {
        if( -1 == Property.CurSkillID )
        {
            if( -1 == Property.curComboID )
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// True when the owner is higher than the target by more than the target collider's height, and
    /// also inside a square of half-width radius around the target on x and z. A target with no
    /// Actor gives false. For example, with radius 0.5 and height 2 and the target at the origin,
    /// an owner at (0.3, 2.5, -0.2) gives true.
    /// </summary>
    protected bool IsClimbing( GameObject target )
    {
        Actor ownerInstance = target.GetComponent<Actor>();
        if(null == ownerInstance )
            return false;

        // The heights are the transform positions, so the measurement is taken from pivot to
        // pivot.
        float distY = owner.transform.position.y - ownerInstance.transform.position.y;

        CapsuleCollider mainCollider = ownerInstance.MainCollider;
        if( mainCollider.height < distY )
        {
            if( owner.transform.position.x > (ownerInstance.transform.position.x - mainCollider.radius) )
            {
                if( owner.transform.position.x < (ownerInstance.transform.position.x + mainCollider.radius) )
                {
                    if( owner.transform.position.z > (ownerInstance.transform.position.z - mainCollider.radius) )
                    {
                        if( owner.transform.position.z < (ownerInstance.transform.position.z + mainCollider.radius) )
                        {
                            return true;
                        }
                    }
                }
            }
        }


        return false;
    }

    /// <summary>
    /// Dash is turned off only in boss raid and in 1 vs 1 PvP.
    /// </summary>
    protected bool EnableDash()
    {
        if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID || GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
            return false;

        return true;
    }

    protected void ChangePhysicsInAttacking( bool attacking ) 
    {
        if( attacking )
        {
            Property.movement.FreezPosY = true;
            // Very large drag nearly stops the rigidbody while attacking. The other branch resets
            // drag to fixed values rather than to what it was before.
            owner.rigidbody.drag = 20000.0f;
            owner.rigidbody.angularDrag = 10000.0f;
        }
        else
        {
            Property.movement.FreezPosY = false;
            owner.rigidbody.drag = 1.0f;
            owner.rigidbody.angularDrag = 100.0f;
        }
    }
    protected void GetAnimSetData( PlayerBasicAnimationSetData.Type animType, string animName, out PlayerBasicAnimationSetData animSetData, out float[] effBeginTime, out AnimationState animState )
    {
        // Every out is nulled first, so each early return below leaves all of them null.
        animSetData = null; effBeginTime = null; animState = null;
        PlayerBasicAnimationSet curAnimSet = owner.GetCurBasicAnimSet();
        if( null == curAnimSet)
        {
            return;
        }
        if (null == curAnimSet.AnimSetData)
            return;

        // animType is used as an index, and out of range leaves every out null. beginFrame
        // needs two entries. Frame 15 becomes 0.5 seconds.
        if (curAnimSet.AnimSetData.Length <= (int)animType)
        {
            return;
        }

        animSetData = curAnimSet.AnimSetData[(int)animType];
        effBeginTime = new float[] 
        {
            animSetData.beginFrame[0] * (1.0f/30.0f),
            animSetData.beginFrame[1] * (1.0f/30.0f)
        };
        
        // animSetData and effBeginTime are already written when no clip of this name exists. Only
        // animState is left null.
        if( null == Property.anim[animName] )
        {
            return;
        }

        animState = Property.anim[animName];

    }
    public void Active_GuildMember(bool _bActive)
    {
        active_guildmember = _bActive;
    }
    IEnumerator StartResult_Sound(AnimationState animState)
    {
        yield return new WaitForSeconds(animState.length);
    }
    /// <summary>
    /// As the helper's potion (FriendAIFSMGeneral.useHealthPotion): refused while its cool-down runs
    /// or with none of the user's potions left; one drunk is counted for the stage's end.
    /// </summary>
    public void HealthPotionProxy()
    {
        if (Time.time < healthPotionCoolEnd || 0 >= DummyDataManager.Instance.GameUser.HealthPotion)
            return;
        // The cool-down comes from the potion button at BtnHandlers index 6 and is at least one
        // second. For example, a coolTimeMax of 0.5 gives 1 second.
        healthPotionCoolEnd = Time.time + Mathf.Max(InGameInitializer.Instance.BtnHandlers[6].GetComponent<HealthPotion>().coolTimeMax, 1.0f);
        DummyDataManager.Instance.GameUser.m_nHealthPotion--;
        InGameData.nPotionUseCnt++;
        StartCoroutine(HealthPotionProxyProc());
    }
    /// <summary>
    /// As the helper's potion (FriendAIFSMGeneral.UpdateEnemyHP): Health_Potion_Value is healed a
    /// second at a time over the potion button's cool-down, never above OriginHP.
    /// </summary>
    IEnumerator HealthPotionProxyProc()
    {
        // The heal ticks begin one frame after the potion is used.
        yield return new WaitForEndOfFrame();
        HealthPotion potion = InGameInitializer.Instance.BtnHandlers[6].GetComponent<HealthPotion>();
        float coolTime = Mathf.Max(potion.coolTimeMax, 1.0f);
        // The per-tick amount is truncated to an int. For example, a value of 1000 over 3 seconds
        // gives 333 per tick, and ticks at elapsed 0, 1 and 2 add 999 in total.
        int getHPValue = (int)(GlobalVar.Health_Potion_Value / coolTime);
        // The loop stops early once the owner is dead.
        for (float elapsed = 0.0f; elapsed < coolTime && !owner.IsDead; elapsed += 1.0f)
        {
            yield return new WaitForSeconds(1.0f);
            owner.HP = Mathf.Min(owner.HP + getHPValue, owner.OriginHP);
            owner.UpdateHPGauge();
        }
    }

    /// <summary>
    /// True for every PvP mode, guild war and boss raid.
    /// </summary>
    protected bool IsBattleGameMode()
    {
        if (GlobalVar.IsPVPGameMode() || GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR || GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
            return true;

        return false;
    }

    protected virtual void BattleGame_Initialize()
    {
        // When no proxy is created, the timers and moveToPoint are left untouched, and
        // BattleGame_Update returns at once from then on.
        battleGameAIProxy = BattleGameManager.Instance.CreateAIProxy(owner, Property, GlobalVar.GameMode, eBattleGameTarget.Player);

        if (battleGameAIProxy == null)
            return;

        usePotionTimeDecide = battleGameAIProxy.GetRandomizeUsePotionTime();
        usePotionTimeCurrent = 0.0f;

        // moveToPoint is created only once and then reused as the movement target.
        if (null == moveToPoint)
        {
            moveToPoint = new GameObject();
            moveToPoint.name = "moveToPoint";
        }
    }

    /// <summary>
    /// Runs on timers that add Time.deltaTime, so it is meant to be called every frame. Each action
    /// (potion, roll, move) has its own random wait drawn from the proxy, and on most paths at most
    /// one action starts per call.
    /// </summary>
    protected virtual void BattleGame_Update()
    {
        if (battleGameAIProxy == null)
            return;

        if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
        {
            // If the guild war manager is missing, the update proceeds without waiting for the
            // fight to begin.
            if(GuildWar_Manager.Instance != null)
            {
                if (GuildWar_Manager.Instance.fightBegin == false)
                    return;
            }
        }
    
        // pvp riskcondition이면 체력포션 먹음
        if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
        {
            if (!riskonlyenemy)
            {
                // This compares the health fraction. For example, 300 of 1000 gives 0.3, which
                // qualifies when riskCondition is 0.3.
                if ((float)owner.HP / (float)owner.OriginHP <= riskCondition )
                {
                    if (!decideRisk)
                    {
                        // The risk response is chosen only once per low-health episode, with an
                        // 80% chance.
                        risk = Random.Range(0.0f, 1.0f) < 0.8f ? true : false;

                        decideRisk = true;
                    }
                }
                // While risk is set, the potion, roll and move steps run one per call in that
                // order, and each step returns. The normal logic below is skipped until all three
                // flags are set.
                if (risk)
                {
                    // 체력포션 바로 먹고
                    if (!riskpotion)
                    {
                        usePotionTimeDecide = battleGameAIProxy.GetRandomizeUsePotionTime();
                        usePotionTimeCurrent = 0.0f;

                        OnAction((int)ActionType.TYPE_HEALTHPOTION);
                        riskpotion = true;
                        return;
                    }
                    // 구르기하고
                    if (!riskroll)
                    {
                        if (Property.CurSkillID <= -1)
                        {//스킬 중에는 사용하지 않는다. 
                            useRollTimeDecide = battleGameAIProxy.GetRandomizeUseRollTime();
                            useRollTimeCurrent = 0.0f;

                            _ResetCombo();
                            owner.transform.forward = -owner.transform.forward;
                            OnAction((int)ActionType.TYPE_ROLLING);
                            riskroll = true;
                            return;
                        }
                    }
                    if (!riskmove)
                    {
                        if (Property.CurSkillID <= -1)
                        {
                            moveCount = battleGameAIProxy.GetRandomizeMoveStepCount();
                            if (moveCount > 0)
                            {
                                _ResetCombo();
                                isMoveTo = true;
                                owner.transform.forward = -owner.transform.forward;
                                MoveRelay(moveToPoint.transform);
                            }
                            useMoveTimeDecide = battleGameAIProxy.GetRandomizeUseMoveTime();
                            useMoveTimeCurrent = 0.0f;
                            riskmove = true;
                            return;
                        }
                    }
                    // Clearing both flags lets a later call with low health draw the 80% roll
                    // again.
                    if (riskpotion && riskroll && riskmove)
                    {
                        decideRisk = false;
                        risk = false;
                    }
                    return;
                }
            }
        }

        // The potion timer runs only while health is at or below the proxy's threshold.
        if ((float)owner.HP / (float)owner.OriginHP <= battleGameAIProxy.EnableHPCondition)
        {
            usePotionTimeCurrent += Time.deltaTime;
            if (usePotionTimeCurrent >= usePotionTimeDecide)
            {
                usePotionTimeDecide = battleGameAIProxy.GetRandomizeUsePotionTime();
                usePotionTimeCurrent = 0.0f;

                // A declined potion returns here, so the roll and move checks are skipped for this
                // call.
                if (!battleGameAIProxy.GetDecideUsePotion())
                    return;

                OnAction((int)ActionType.TYPE_HEALTHPOTION);
            }
        }

        useRollTimeCurrent += Time.deltaTime;
        if (useRollTimeCurrent >= useRollTimeDecide)
        {
            // While a skill is active, the roll timer is not reset, so the roll is retried on each
            // later call.
            if (Property.CurSkillID <= -1)
            {
                bool canRoll = true;
                if (TargetAgent != null)
                {
                    PVPEnemyActor pvpEnemy = TargetAgent.transform.GetComponent<PVPEnemyActor>();
                    // Against a PVP enemy, rolling happens only while that enemy is in its
                    // Attacking state. A target without that component never blocks the roll.
                    if (pvpEnemy != null)
                        canRoll = pvpEnemy.PVPFSM.GetCurrentState() == FSMState.Attacking;
                }

                if (canRoll)
                {
                    useRollTimeDecide = battleGameAIProxy.GetRandomizeUseRollTime();
                    useRollTimeCurrent = 0.0f;

                    if (!battleGameAIProxy.GetDecideUseRoll())
                        return;

                    _ResetCombo();
                    // Facing is reversed before rolling, so the roll moves away from the current
                    // facing.
                    owner.transform.forward = -owner.transform.forward;
                    OnAction((int)ActionType.TYPE_ROLLING);
                }
            }
        }

        // The move timer does not advance while already in MoveTo.
        if (GetCurrentState() != FSMState.MoveTo)
        {
            useMoveTimeCurrent += Time.deltaTime;
            if (useMoveTimeCurrent >= useMoveTimeDecide)
            {
                if (Property.CurSkillID <= -1)
                {
                    if (battleGameAIProxy.GetDecideUseMove())
                    {
                        moveCount = battleGameAIProxy.GetRandomizeMoveStepCount();
                        if (moveCount > 0)
                        {
                            _ResetCombo();
                            isMoveTo = true;
                            owner.transform.forward = -owner.transform.forward;
                            MoveRelay(moveToPoint.transform);
                        }
                    }
                    // The next move wait is redrawn whether or not the proxy chose to move.
                    useMoveTimeDecide = battleGameAIProxy.GetRandomizeUseMoveTime();
                    useMoveTimeCurrent = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Draws a random angle off the current facing and a random range, then snaps that point to the
    /// NavMesh within 100 units. When no sample succeeds, the owner's position is returned. A
    /// rejection by TurnDirection flips the facing, so the next try is drawn around the opposite
    /// direction, and that second point is accepted.
    /// </summary>
    protected virtual Vector3 BattleGame_GetMoveToDestination()
    {
        NavMeshHit hit;
        bool bTurned = false;

        while (true)
        {
            float angle = battleGameAIProxy.GetRandomizeUseMoveAngle();
            // This rotates the facing by angle around the world Y axis. For example, a facing of
            // (0,0,1) at 90 degrees gives (1,0,0). With a range of 4 and the owner at (10,0,10),
            // the point becomes (14,0,10).
            moveToPoint.transform.position = Quaternion.AngleAxis(angle, Vector3.up) * owner.transform.forward;
            moveToPoint.transform.position = moveToPoint.transform.position.normalized * battleGameAIProxy.GetRandomizeUseMoveRange();
            moveToPoint.transform.position += owner.transform.position;

            // Finds the nearest NavMesh point within 100 units, in any area.
            if (NavMesh.SamplePosition(moveToPoint.transform.position, out hit, 100.0f, -1))
            {
                // bTurned limits this to one redraw, so the loop ends by the second pass at the
                // latest.
                if (!bTurned && TurnDirection(ref hit))
                {
                    bTurned = true;
                    continue;
                }

                moveToPoint.transform.position = hit.position;
                return hit.position;
            }

            moveToPoint.transform.position = owner.transform.position;
            return owner.transform.position;
        }
    }

    /// <summary>
    /// Returns true and reverses the owner's facing when the NavMesh point is much closer to the
    /// owner than the drawn point. It never does so in 1 vs 1 PvP. hitInfo is only read.
    /// </summary>
    protected virtual bool TurnDirection(ref NavMeshHit hitInfo)
    {
        if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
            return false;

        float pointDist = (owner.transform.position - moveToPoint.transform.position).sqrMagnitude;
        float hitDist = (owner.transform.position - hitInfo.position).sqrMagnitude;

        // The comparison uses squared distances. For example, with the drawn point 5 units away
        // (25 × 0.7 = 17.5), a hit 4 units away (16) turns, and a hit 4.5 units away (20.25) does
        // not.
        if (pointDist * 0.7f >= hitDist)
        {
            owner.transform.forward = -owner.transform.forward;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts the attack idle animation only when it isn't already playing and the owner isn't in a
    /// cinematic.
    /// </summary>
    private void AttackIdleBegin()
    {
        if (!Property.anim.IsPlaying(Property.animAttackIdle.name))
        {
            if (!owner.IsCinematic)
                Property.anim.Play(Property.animAttackIdle.name);
        }
    }
    private void AttackIdleEnd()
    {
    }
    protected virtual void AttackingBegin()
    {
    }
    private void AttackingEnd()
    {
    }

    /// <summary>
    /// The owner turns only when the target is within autoTargetRange. Y is zeroed after
    /// normalizing, so only the horizontal direction is used.
    /// </summary>
    protected void FaceTarget(Vector3 direction, float currentDistance)
    {
        if (currentDistance < owner.autoTargetRange)
        {
            Vector3 lookDir = direction.normalized;
            lookDir.y = 0.0f;
            owner.transform.forward = lookDir;
        }
    }

    /// <summary>
    /// Returns the dash's minimum range, but never less than the two collider radii plus 0.1. For
    /// example, with a minimum range of 0.5 and radii of 0.4 and 0.6, the result is 1.1.
    /// DashInfoData must be set.
    /// </summary>
    protected float GetContinuousDistance(float targetRadius)
    {
        float distance = Property.DashInfoData.MinRange;
        float minDistance = owner.MainCollider.radius + targetRadius + 0.1f;
        if (distance < minDistance)
            distance = minDistance;

        return distance;
    }

    /// <summary>
    /// Matches by reference against the four skill slots, and returns E_SKILLBTN_MAX when skillInfo
    /// is none of them.
    /// </summary>
    protected eSkillBtn GetSkillButton(PlayerSkillInfo skillInfo)
    {
        if (skillInfo == Property.skill1Info)
            return eSkillBtn.E_SKILL_1;
        if (skillInfo == Property.skill2Info)
            return eSkillBtn.E_SKILL_2;
        if (skillInfo == Property.skill3Info)
            return eSkillBtn.E_SKILL_3;
        if (skillInfo == Property.skill4Info)
            return eSkillBtn.E_SKILL_4;

        return eSkillBtn.E_SKILLBTN_MAX;
    }

    protected bool IsUsingSkill()
    {
        if (-1 == Property.CurSkillID)
            return false;

        return true;
    }

    /// <summary>
    /// Checks slots 1 to 4 in order and fires only the first one whose cool-down has run out,
    /// passing action 2 to 5. It starts that skill's reduced cool-down first. A call with every
    /// skill cooling down does nothing.
    /// </summary>
    protected void UseSkill()
    {
        if (Property.skill1Info != null)
        {
            float coolTime = CombatFormula.GetTotalSkillCoolTimeDecreases(owner, Property.skill1Info.SkillInfoData[0].SkillCooltime);
            int skillID = Property.skill1Info.SkillInfoData[0].ID;
            if (actorCoolTimes.GetLeftTime(skillID) <= 0.0f)
            {
                actorCoolTimes.SetTime(coolTime, skillID);
                OnActionSkill(2, false);
                return;
            }
        }
        if (Property.skill2Info != null)
        {
            float coolTime = CombatFormula.GetTotalSkillCoolTimeDecreases(owner, Property.skill2Info.SkillInfoData[0].SkillCooltime);
            int skillID = Property.skill2Info.SkillInfoData[0].ID;
            if (actorCoolTimes.GetLeftTime(skillID) <= 0.0f)
            {
                actorCoolTimes.SetTime(coolTime, skillID);
                OnActionSkill(3, false);
                return;
            }
        }
        if (Property.skill3Info != null)
        {
            float coolTime = CombatFormula.GetTotalSkillCoolTimeDecreases(owner, Property.skill3Info.SkillInfoData[0].SkillCooltime);
            int skillID = Property.skill3Info.SkillInfoData[0].ID;
            if (actorCoolTimes.GetLeftTime(skillID) <= 0.0f)
            {
                actorCoolTimes.SetTime(coolTime, skillID);
                OnActionSkill(4, false);
                return;
            }
        }
        if (Property.skill4Info != null)
        {
            float coolTime = CombatFormula.GetTotalSkillCoolTimeDecreases(owner, Property.skill4Info.SkillInfoData[0].SkillCooltime);
            int skillID = Property.skill4Info.SkillInfoData[0].ID;
            if (actorCoolTimes.GetLeftTime(skillID) <= 0.0f)
            {
                actorCoolTimes.SetTime(coolTime, skillID);
                OnActionSkill(5, false);
                return;
            }
        }
    }

    /// <summary>
    /// No cool-down check is made here. The cool-down is restarted and the selected skill fires
    /// once, then the selection is cleared so the next call does nothing.
    /// </summary>
    protected void UseSelectSkill()
    {
        if (selectSkillInfo != null)
        {
            float coolTime = CombatFormula.GetTotalSkillCoolTimeDecreases(owner, selectSkillInfo.SkillInfoData[0].SkillCooltime);
            int skillID = selectSkillInfo.SkillInfoData[0].ID;
            actorCoolTimes.SetTime(coolTime, skillID);

            eSkillBtn skillBtn = GetSkillButton(selectSkillInfo);
            OnActionSkill((int)skillBtn, false);
            selectSkillInfo = null;
        }
    }

    /// <summary>
    /// Acts only when no animation at all is playing. It then plays attack idle and zeroes the
    /// movement direction.
    /// </summary>
    protected void PrepareAttacking()
    {
        if (!Property.anim.isPlaying)
        {
            if (!Property.anim.IsPlaying(Property.animAttackIdle.name))
                Property.anim.Play(Property.animAttackIdle.name);

            Property.movement.movementDirection = Vector3.zero;
        }
    }

    /// <summary>
    /// Uses the non-angle target search when there is no target yet. The owner faces the target
    /// when it is an enemy or boss, or when this state was entered from a different state, but not
    /// during an attack. The facing vector keeps its vertical part.
    /// </summary>
    protected virtual void AutoMoveBegin()
    {
        InitializeMove();

        if (TargetAgent == null)
            FindTarget(false);

        if (TargetAgent != null)
        {
            _SetTargetType(TargetAgent.tag);

            if (eTargetType == TARGETTYPE.E_ENEMY || eTargetType == TARGETTYPE.E_BOSS)
            {
                if (!IsAttacking())
                    owner.transform.forward = TargetAgent.transform.position - owner.transform.position;
            }

            if (prevState != FSMState.AutoMove)
            {
                if (!IsAttacking())
                    owner.transform.forward = TargetAgent.transform.position - owner.transform.position;
            }
        }
    }

    protected virtual void AutoMoveEnd()
    {
        navMeshAgent.enabled = false;
    }

    /// <summary>
    /// A skill is usable when the slot exists, its first data set exists, and that set's cool-down
    /// has run out.
    /// </summary>
    protected bool IsUsable(PlayerSkillInfo skillInfo)
    {
        if (null == skillInfo)
            return false;

        PlayerSkillInfoSData skillData = skillInfo.SkillInfoData[0];
        if (skillData == null)
            return false;

        int skillID = skillData.ID;
        if (actorCoolTimes.GetLeftTime(skillID) <= 0.0f)
            return true;

        return false;
    }
}

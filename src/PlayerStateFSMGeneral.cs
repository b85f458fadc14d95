/*
 * Drives one player actor through a coroutine-based state machine. StartAI binds the owning
 * PlayerActor and its property, stops its animation, configures the NavMeshAgent and Rigidbody,
 * then picks the opening state from the game mode and auto-play flags. Every transition goes
 * through ChangeState, which applies its guards, calls the current state's End method and stops
 * its coroutine by name, then stores the new state, calls its Begin method and starts the
 * coroutine of the same name. Targeting shares TargetAgent, the boss-raid enemy dictionary and the
 * scene's target rune; SetCloudControl stamps the window that IsCCAfterConditionState reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

using NS_PlayerActor;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
    /// <summary>
    /// Tuning values declared static, so one value is shared by every instance of this class rather
    /// than set per actor.
    /// </summary>
    private static Single kWalkingSpeedMax;
    private static Single kRunningSpeedMax;
    private static Single MassInNormal;
    private static Single DragInNormal;
    private static Single AngularDragInNormal;
    private static Single DragInAttacking;
    private static Single AngularDragInAttacking;
    protected static Single rigidFriction;
    protected static Single rigidGravity;
    protected static Single DescendSpeedMultiple;
    private static Single BlockLimitedTime;
    private static Single MinimumAttackDistance;
    private static Single LimitAngle;

    /// <summary>
    /// Current state, read by ChangeState and End_CurState to choose which End method to call and
    /// which named coroutine to stop.
    /// </summary>
    protected FSMState state;
    /// <summary>
    /// State held just before the latest accepted ChangeState; OnStartAIState sets it equal to
    /// state in auto play so both begin the same.
    /// </summary>
    protected FSMState prevState;
    protected CAMState camState;

    // 외부에서 카메라를 움직일 경우
    public Boolean externalCamera;

    /// <summary>
    /// ChangeState reads owner.IsCinematic and owner.bFocedMoving, so owner must be assigned before
    /// any transition; StartAI assigns it from the PlayerActor on the same GameObject.
    /// </summary>
    public PlayerActor owner;
    /// <summary>
    /// The owner's MineProperty, cached in StartAI right after owner; its anim and movement members
    /// are used during start-up.
    /// </summary>
    protected PlayerActorProperty Property;

    /// <summary>
    /// Current target; set through SetTargetAgent or at start from the closest active enemy, and
    /// the target rune is moved to follow it.
    /// </summary>
    public GameObject TargetAgent;
    protected TARGETTYPE eTargetType;
    public Boolean MyTeam;
    /// <summary>
    /// Boss-raid enemies keyed 0, 1, 2 and so on in the order they were found; rebuilt by
    /// OnStartAIState in that mode, and entries that become null are skipped by
    /// GetCloseEnemyBossDist.
    /// </summary>
    private Dictionary<Int32, GameObject> dicBattleTarget = new Dictionary<Int32, GameObject>();
    protected ActorCoolTimes actorCoolTimes = new ActorCoolTimes();
    public ActorCoolTimes CoolTimes { get { return this.actorCoolTimes; } }

    private GUIStyle LabelStyle;

    /// <summary>
    /// Reads and writes _StartWait_Time, which starts at 3.
    /// </summary>
    public Single StartWait_Time { get { return this._StartWait_Time; }  set { this._StartWait_Time = value; } }

    /// <summary>
    /// Set true at the end of StartAI, after the opening state has already been entered.
    /// </summary>
    public Boolean IsStart { get; set; }

	// 콤보스피드 쉼표 조절
	public Single comboSpeed = 1f;
	public Boolean comboSpeed_ON = true;
	public Int32 DivisionFrame_animSpeed;
	public Single animSpeed_1 = 1f;
	public Single animSpeed_2 = 1f;
	protected Single elapsed_Combo_ScaleTime;
	public Boolean Division_Delay_On;

    private Boolean animPause;
    public Single animPauseTime;

    private StringBuilder TempLog = new StringBuilder();

    public Boolean _StartWait;
    protected Single _StartWait_Time = 3f;

    private Boolean m_bFindEnemy;
    private Single m_fFindEnemyInterval;

    public Transform CombackPoint;

	Vector3 m_vecFearForward;

    private Single m_fFearMoveChangeInterval;
    private Single m_fFearMoveSetTime;

    private GameObject m_goCCEffect;
    private Int32 m_nCloudControlType;
    /// <summary>
    /// Default window length, replaced on every SetCloudControl call.
    /// </summary>
    private Single m_fCCDurationTime = 5f;
    private Single m_fCCStartTime;

    Boolean m_bIsEnemySkill = false;
    /// <summary>
    /// Raised together with the end checker when a dash turns into an attack in auto play.
    /// </summary>
    private Boolean m_bSkipAttackFrame;
    private Boolean m_bSkipAttackFrameEndChecker;

    /// <summary>
    /// Records the control type with the current game time as its start; the window lasts
    /// fDurationTime seconds and is judged later by IsCCAfterConditionState. No state transition
    /// happens here.
    /// </summary>
    public void SetCloudControl(Int32 nType, Single fDurationTime)
    {
        this.m_nCloudControlType = nType;
        this.m_fCCStartTime = Time.time;
        this.m_fCCDurationTime = fDurationTime;
    }

    /// <summary>
    /// True while a type other than NONE is set and fewer than m_fCCDurationTime seconds have
    /// passed since SetCloudControl. Example: set at time 10 with duration 5 gives true at 14.9 and
    /// false from 15 on; the type itself is not cleared, only the time window closes.
    /// </summary>
    private Boolean IsCCAfterConditionState()
    {
        if (this.m_nCloudControlType != (Int32)EAbnormalCocditionID.NONE)
        {
            if (Time.time - this.m_fCCStartTime < this.m_fCCDurationTime)
            {
                return true;
            }
        }
        return false;
    }	

    /// <summary>
    /// Builds the 18-point white label style once, the first time gizmos are drawn; later passes
    /// find it already set.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (LabelStyle == null)
        {
            LabelStyle = new GUIStyle();
            LabelStyle.fontSize = 18;
            LabelStyle.normal.textColor = Color.white;
        }
    }

    public FSMState GetCurrentState()
    {
        return state;
    }

    public override void ReadyAI()
    {
    }

    /// <summary>
    /// Order matters: owner is bound before Property is read from it, and the agent and body are
    /// configured before OnStartAIState enters the first state, so that state's Begin runs against
    /// them. Battle-game setup runs last, after IsStart is already true.
    /// </summary>
    public override void StartAI()
    {
        // Filled only once per instance, since Dictionary.Add throws on a duplicate key if StartAI
        // runs a second time.
        if (this.constDictConditionPriority == null)
        {
            this.constDictConditionPriority = new Dictionary<ECondition, ConditionPriority>();
            this.constDictConditionPriority.Add(ECondition.BlowUp, ConditionPriority.BlowUp);
            this.constDictConditionPriority.Add(ECondition.KnockDown, ConditionPriority.KnockDown);
            this.constDictConditionPriority.Add(ECondition.KnockBack, ConditionPriority.KnockBack);
            this.constDictConditionPriority.Add(ECondition.Stiff, ConditionPriority.Stiff);
        }

        this.owner = this.GetComponent<PlayerActor>();
        this.Property = this.owner.MineProperty;

        // Stops whatever the property's anim is playing before the opening state starts its own.
        this.Property.anim.Stop();

        this._InitNavAgent();
        this._InitRigidBody();
        this.OnStartAIState();

        this.IsStart = true;

        if (IsBattleGameMode() == true)
            this.BattleGame_Initialize();
    }

    /// <summary>
    /// Chooses the opening state. Boss raid first collects enemies; PVP locks movement while auto
    /// play is on and picks Idle or AutoMove from owner.IsStop; other modes use AutoMove when auto
    /// play is on and the game has been entered, Idle during a cinematic, and otherwise target the
    /// closest active enemy and wait in Idle.
    /// </summary>
    private void OnStartAIState()
    {
        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // Keys restart at 0 on each run, so the dictionary is cleared first; without the
            // Clear, Add would throw on the repeated keys.
            var find = GameObject.FindGameObjectsWithTag("Enemy");
            this.dicBattleTarget.Clear();
            int i = 0;
            foreach (var tempGo in find)
            {
                if (tempGo.tag == "Enemy")
                {
                    this.dicBattleTarget.Add(i, tempGo);
                    ++i;
                }
            }
        }

        // PreventMoving mirrors AutoPlay: true in auto play, false under manual control.
        if (GlobalVar.IsPVPGameMode())
        {
            if (InGameData.AutoPlay == false)
            {
                this.Property.movement.PreventMoving = false;
            }
            else
            {
                this.Property.movement.PreventMoving = true;
            }

            if (this.owner.IsStop == true)
            {
                ChangeState(FSMState.Idle);
            }
            else if (this.owner.IsStop == false)
            {
                ChangeState(FSMState.AutoMove);
            }
        }
        else
        {
            if ((InGameData.AutoPlay == true && InGameData.bInGameEnter == true))
            {
                if (owner.IsCinematic)
                {
                    ChangeState(FSMState.Idle);
                }
                else
                {
                    ChangeState(FSMState.AutoMove);
                }
                // Makes prevState equal the opening state, so code comparing the two sees no
                // earlier state.
                this.prevState = this.state;
            }
            else
            {
                // If the lookup yields no object, SetTransTargetRune hides the rune instead of
                // attaching it.
                if (PathObjectManager.Instance != null)
                {
                    TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemy(this.transform.position);
                    SetTransTargetRune();
                }
                ChangeState(FSMState.Idle);
            }
        }
    }

    /// <summary>
    /// Moves the scene's target rune under TargetAgent, 0.2 units above its pivot with no local
    /// rotation, and shows it; with no target, or a destroyed one, which Unity's object truth test
    /// treats as false, the rune is hidden. Boss raid leaves the rune untouched.
    /// </summary>
    private void SetTransTargetRune()
    {
        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) return;

        if (InGameInitializer.Instance)
        {
            if (InGameInitializer.Instance.targetRuneObject)
            {
                if (TargetAgent)
                {
                    InGameInitializer.Instance.targetRuneObject.transform.parent = null;
                    InGameInitializer.Instance.targetRuneObject.transform.parent = TargetAgent.transform;
                    InGameInitializer.Instance.targetRuneObject.transform.localPosition = new Vector3(0, 0.2f, 0);
                    InGameInitializer.Instance.targetRuneObject.transform.localRotation = Quaternion.identity;
                    InGameInitializer.Instance.targetRuneObject.SetActive(true);
                }
                else
                {
                    InGameInitializer.Instance.targetRuneObject.SetActive(false);
                }
            }
        }
    }

    protected void _InitNavAgent()
    {
        // The stage adds the agent after this object woke (InGameInitializer.CreatePlayer).
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Pushes the auto-target range of 6 and the dash range of 30 onto the owner each time the
        // agent is set up.
        this.owner.autoTargetRange = 6f;
        this.owner.dashRange = 30.0f;

		// Outside guild war an enabled agent is stopped before being disabled; in guild war it is
		// only disabled.
		if( GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR )
		{
			if (navMeshAgent.enabled == true)
			{
				navMeshAgent.Stop(true);
			}
		}
		
        // The agent is left disabled with zero speed; ChangeState also disables it on every
        // transition, so a state that steers with it has to switch it on itself.
        navMeshAgent.enabled = false;

        navMeshAgent.speed = 0.0f;
        // Agent radius follows the owner's collider radius, keeping path clearance equal to the
        // physics shape.
        navMeshAgent.radius = this.owner.colliderRadius;
        navMeshAgent.acceleration = 100f;
        navMeshAgent.angularSpeed = 500f;
    }

    /// <summary>
    /// Starts from FreezeAll and clears four flags with XOR; because each of those flags is known
    /// to be set right after FreezeAll, the toggles act as removals, leaving only X and Z rotation
    /// frozen. Without the FreezeAll reset first, an XOR on an unset flag would set it instead of
    /// clearing it.
    /// </summary>
    protected void _InitRigidBody()
    {
        GetComponent<Rigidbody>().constraints =
        RigidbodyConstraints.FreezeAll;
        GetComponent<Rigidbody>().constraints = GetComponent<Rigidbody>().constraints ^ RigidbodyConstraints.FreezePositionY;
        GetComponent<Rigidbody>().constraints = GetComponent<Rigidbody>().constraints ^ RigidbodyConstraints.FreezePositionX;
        GetComponent<Rigidbody>().constraints = GetComponent<Rigidbody>().constraints ^ RigidbodyConstraints.FreezeRotationY;
        GetComponent<Rigidbody>().constraints = GetComponent<Rigidbody>().constraints ^ RigidbodyConstraints.FreezePositionZ;

        this.GetComponent<Rigidbody>().mass = 2000f;
        this.GetComponent<Rigidbody>().useGravity = true;
    }

    /// <summary>
    /// Scans dicBattleTarget, skipping null or destroyed entries, and compares squared distances so
    /// no square root is needed. An entry is taken when its squared distance is at most the running
    /// minimum, so on a tie the later entry wins. Example: enemies 3 and 4 units away give 9 and
    /// 16, and the first is returned. An empty dictionary, or one holding only null entries, yields
    /// null.
    /// </summary>
    private GameObject GetCloseEnemyBossDist()
    {
        GameObject result = null;
        Single mindist = 99999f;
        Single curdist = 0.0f;

        foreach (var go in this.dicBattleTarget)
        {
            if (null == go.Value)
                continue;

            curdist = (go.Value.transform.position - this.transform.position).sqrMagnitude;
            if (mindist == 10000f)
            {
                mindist = curdist;
            }
            else
            {
                if (mindist >= curdist)
                {
                    mindist = curdist;
                    result = dicBattleTarget[go.Key];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Entry point for other components; the request still passes ChangeState's guards and can be
    /// ignored, as can the Idle and Cinematic requests below.
    /// </summary>
    public void SetToStartMotion()
    {
        this.ChangeState(FSMState.StartMotion);
    }

    public void SetToIdle()
    {
        this.ChangeState(FSMState.Idle);
    }

    public void SetCinematicState()
    {
        this.ChangeState(FSMState.Cinematic);
    }

    /// <summary>
    /// Hands the actor back to physics for a cinematic: a live agent is switched off and the
    /// Rigidbody is made non-kinematic. A missing agent is tolerated.
    /// </summary>
    public void ResetPositionForCinematic()
    {
        if( this.navMeshAgent != null )
        {
            if (this.navMeshAgent.enabled == true)
            {
                this.navMeshAgent.enabled = false;
            }
        }

        this.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Keeps the target and the rune marker in step; passing null clears the target and hides the
    /// rune.
    /// </summary>
    public void SetTargetAgent(GameObject _go)
    {
        TargetAgent = _go;
        SetTransTargetRune();
    }

    /// <summary>
    /// Refuses a transition while the owner is force-moved, when ForcedMove or Dash is requested
    /// while already active, while dying unless Revival is asked for, and from Victory or Defeat.
    /// Any other request, including one for the current state, fully ends and restarts: End,
    /// StopCoroutine, Begin, StartCoroutine. Example: Idle to Idle runs IdleEnd, stops StateIdle,
    /// runs IdleBegin and starts StateIdle anew.
    /// </summary>
    public void ChangeState(FSMState stateWill)
    {
        // A cinematic turns AutoMove requests into Idle before any guard runs.
        if (stateWill == FSMState.AutoMove)
        {
            if (owner.IsCinematic)
            {
                stateWill = FSMState.Idle;
            }
        }
        

        if (owner.bFocedMoving)
        {// 강제 이동중에는 아무 상태로 넘어가지 않도록 스킵한다.
            return;
        }
        // Repeating ForcedMove or Dash while already in it is ignored, so neither restarts
        // part-way.
        if (this.state == FSMState.ForcedMove && stateWill == FSMState.ForcedMove)
        {
            return;
        }
        if (this.state == FSMState.Dash && stateWill == FSMState.Dash)
        {
            return;
        }
        // Deathing can only be left toward Revival.
        if (this.state == FSMState.Deathing && stateWill != FSMState.Revival)
        {
            return;
        }
        // Victory and Defeat accept no further transition through this method.
        if (this.state == FSMState.Victory || this.state == FSMState.Defeat)
            return;

        // Recorded only after every guard has passed, so refused requests leave prevState
        // unchanged.
        this.prevState = this.state;

        // The agent is switched off on entry to every state, whatever the source and target.
        if (navMeshAgent)
            navMeshAgent.enabled = false;

        // Coroutines are stopped by the same string they were started with; Unity's
        // StopCoroutine(string) only affects coroutines started by name, so renaming a state
        // coroutine means updating both switches.
        switch (this.state)
        {
            case FSMState.None:
                break;
            case FSMState.StartMotion:
                this.StartMotionEnd();
                this.StopCoroutine("StateStartMotion");
                break;
            case FSMState.Idle:
                this.IdleEnd();
                this.StopCoroutine("StateIdle");
                break;
            case FSMState.Walk:
                this.WalkEnd();
                this.StopCoroutine("StateWalk");
                break;
            case FSMState.Run:
                this.RunEnd();
                this.StopCoroutine("StateRun");
                break;
            case FSMState.Dash:
                this.DashEnd();
                this.StopCoroutine("StateDash");
                // A dash that turns into an attack while auto play is on raises both skip-attack
                // flags.
                if (stateWill == FSMState.Attacking)
                {
                    if (InGameData.AutoPlay == true)
                    {
                        this.m_bSkipAttackFrame = true;
                        this.m_bSkipAttackFrameEndChecker = true;
                    }
                }
                break;
            case FSMState.AutoMove:
                this.AutoMoveEnd();
                this.StopCoroutine("StateAutoMove");
                break;
            case FSMState.AutoRotate:
                this.AutoRotateEnd();
                this.StopCoroutine("StateAutoRotate");
                break;
            case FSMState.AttackIdle:
                this.AttackIdleEnd();
                this.StopCoroutine("StateAttackIdle");
                break;
            case FSMState.Attacking:
                this.AttackingEnd();
                this.StopCoroutine("StateAttacking");
                break;
            case FSMState.Condition:
                this.ConditionEnd();
                this.StopCoroutine("StateCondition");
                break;
            case FSMState.CloudControlled:
                this.CloudControlledEnd();
                this.StopCoroutine("StateCloudControlled");
                break;
            case FSMState.PvCondition:
                this.pvConditionEnd();
                this.StopCoroutine("StatePvCondition");
                break;
            case FSMState.Deathing:
                this.DeathingEnd();
                this.StopCoroutine("StateDeathing");
                break;
            case FSMState.Revival:
                this.RevivalEnd();
                this.StopCoroutine("StateRevival");
                break;
            case FSMState.Passive:
                this.PassiveEnd();
                this.StopCoroutine("StatePassive");
                break;
            case FSMState.Summon:
                this.SummonEnd();
                this.StopCoroutine("StateSummon");
                break;
            case FSMState.ForcedMove:
                this.ForcedMoveEnd();
                this.StopCoroutine("StateForcedMove");
                break;
            // Cinematic has no End method or coroutine, so leaving it performs no cleanup.
            case FSMState.Cinematic:
                break;
            case FSMState.Victory:
                this.VictoryEnd();
                this.StopCoroutine("StateVictory");
                break;
            case FSMState.Defeat:
                this.DefeatEnd();
                this.StopCoroutine("StateDefeat");
                break;
            case FSMState.MoveTo:
                this.MoveToEnd();
                this.StopCoroutine("StateMoveTo");
                break;
            case FSMState.MoveRelay:
                this.MoveRelayEnd();
                this.StopCoroutine("StateMoveRelay");
                break;
        }

        // Assigned before Begin runs, so the Begin method and the new coroutine already see the
        // new state.
        this.state = stateWill;

        switch (stateWill)
        {
            case FSMState.StartMotion:
                this.StartMotionBegin();
                Coroutine startMotion = this.StartCoroutine("StateStartMotion");
                break;
            case FSMState.Idle:
                this.IdleBegin();
                Coroutine idle = this.StartCoroutine("StateIdle");
                break;
            case FSMState.Walk:
                this.WalkBegin();
                Coroutine walk = this.StartCoroutine("StateWalk");
                break;
            case FSMState.Run:
                this.RunBegin();
                Coroutine run = this.StartCoroutine("StateRun");
                break;
            case FSMState.Dash:
                this.DashBegin();
                Coroutine dash = this.StartCoroutine("StateDash");
                break;
            case FSMState.AutoMove:
                this.AutoMoveBegin();
                Coroutine autoMove = this.StartCoroutine("StateAutoMove");
                break;
            case FSMState.AutoRotate:
                this.AutoRotateBegin();
                Coroutine autoRotate = this.StartCoroutine("StateAutoRotate");
                break;
            case FSMState.AttackIdle:
                this.AttackIdleBegin();
                Coroutine attackIdle = this.StartCoroutine("StateAttackIdle");
                break;
            case FSMState.Attacking:
                this.AttackingBegin();
                Coroutine attacking = this.StartCoroutine("StateAttacking");
                break;
            case FSMState.Condition:
                this.ConditionBegin();
                Coroutine condition = this.StartCoroutine("StateCondition");
                break;
            case FSMState.CloudControlled:
                this.CloudControlledBegin();
                Coroutine cloudControlled = this.StartCoroutine("StateCloudControlled");
                break;
            case FSMState.PvCondition:
                this.pvConditionBegin();
                Coroutine pvCondition = this.StartCoroutine("StatePvCondition");
                break;
            case FSMState.Deathing:
                this.DeathingBegin();
                Coroutine deathing = this.StartCoroutine("StateDeathing");
                break;
            case FSMState.Revival:
                this.RevivalBegin();
                Coroutine revival = this.StartCoroutine("StateRevival");
                break;
            case FSMState.Passive:
                this.PassiveBegin();
                Coroutine passive = this.StartCoroutine("StatePassive");
                break;
            case FSMState.Summon:
                this.SummonBegin();
                Coroutine summon = this.StartCoroutine("StateSummon");
                break;
            case FSMState.ForcedMove:
                this.ForcedMoveBegin();
                Coroutine forcedMove = this.StartCoroutine("StateForcedMove");
                break;
            // Entering Cinematic only records the state; no Begin method runs and no coroutine
            // starts.
            case FSMState.Cinematic:
                break;
            case FSMState.Victory:
                this.VictoryBegin();
                Coroutine Victory = this.StartCoroutine("StateVictory");
                break;
            case FSMState.Defeat:
                this.DefeatBegin();
                Coroutine Defeat = this.StartCoroutine("StateDefeat");
                break;
            case FSMState.MoveTo:
                this.MoveToBegin();
                Coroutine lveTo = this.StartCoroutine("StateMoveTo");
                break;
            case FSMState.MoveRelay:
                this.MoveRelayBegin();
                Coroutine MoveRelay = this.StartCoroutine("StateMoveRelay");
                break;
        }
    }

    /// <summary>
    /// Stops the current state without entering another and leaves state at None, so a later
    /// ChangeState skips exit work. Unlike ChangeState it applies no guards and touches neither
    /// prevState nor the agent; StartMotion, Revival, Passive, Summon, ForcedMove, Cinematic,
    /// Victory, Defeat, MoveTo and MoveRelay have no case here and are only reset to None.
    /// </summary>
    public void End_CurState()
    {
        switch (this.state)
        {
            case FSMState.None:
                break;
            case FSMState.Idle:
                this.IdleEnd();
                this.StopCoroutine("StateIdle");
                break;
            case FSMState.Walk:
                this.WalkEnd();
                this.StopCoroutine("StateWalk");
                break;
            case FSMState.Run:
                this.RunEnd();
                this.StopCoroutine("StateRun");
                break;
            case FSMState.Dash:
                this.DashEnd();
                this.StopCoroutine("StateDash");
                break;
            case FSMState.AutoMove:
                this.AutoMoveEnd();
                this.StopCoroutine("StateAutoMove");
                break;
            case FSMState.AutoRotate:
                this.AutoRotateEnd();
                this.StopCoroutine("StateAutoRotate");
                break;
            case FSMState.AttackIdle:
                this.AttackIdleEnd();
                this.StopCoroutine("StateAttackIdle");
                break;
            case FSMState.Attacking:
                this.AttackingEnd();
                this.StopCoroutine("StateAttacking");
                break;
            case FSMState.Condition:
                this.ConditionEnd();
                this.StopCoroutine("StateCondition");
                break;
            case FSMState.CloudControlled:
                this.CloudControlledEnd();
                this.StopCoroutine("StateCloudControlled");
                break;
            case FSMState.PvCondition:
                this.pvConditionEnd();
                this.StopCoroutine("StatePvCondition");
                break;
            case FSMState.Deathing:
                this.DeathingEnd();
                break;
        }

        this.state = FSMState.None;
    }

    protected Single useMoveTimeDecide;
    protected Single useMoveTimeCurrent;
    protected Single usePotionTimeDecide;
    protected Single usePotionTimeCurrent;
    protected Single healthPotionCoolEnd;
    protected Single useRollTimeDecide;
    protected Single useRollTimeCurrent;

    protected GameObject moveToPoint;
    protected Int32 moveCountMin = 1;
    protected Int32 moveCountMax = 3;
    protected Int32 moveCount;
    protected Boolean isMoveTo = false;

    protected Int32 enemyPotionCount = 2;

    protected Boolean risk;
    protected Boolean decideRisk;
    protected Single riskCondition = 0.4f;
    protected Boolean riskpotion;
    protected Boolean riskroll;
    protected Boolean riskmove;
    protected Boolean riskonlyenemy = true;
    protected Int32 riskPotionCount = 3;
    protected Int32 riskRecharge = 2;

    #region Combo

    protected PlayerStateFSMGeneral targetFSM;

    protected BattleGameAIProxy battleGameAIProxy;

    public float animSpeed = 1;

    public float animWalkSpeed = 1;

    public float animAttackSpeed = 1;

    #region rigidbody

    protected float rigidMass = 420.0f;
    protected float rigidDamping;

    protected Boolean rigidAwake;

    protected Vector3 rigidVelocity;

    protected Vector3 rigidForce;

    protected Vector3 rigidGravityForce;

    protected Vector3 rigidRevision;

    protected Single rigidYOffset;

    protected Single revSpeed;

    protected bool stuckAttackAnim = false;

    #endregion


    private AnimationState attackAnimState;

    // 다음 콤보 데이터 저장
    private PlayerComboInfoData curComboData;
    private PlayerComboEffectSetData curComboEffectData;
    private Boolean bIsNextCombo = false;

    // 소울 데이터 저장
    private SkillEffectInfoData curSkillEffectData;
    private Boolean bIsNextSkill = false;

    // 스킬 관련 데이터 저장
    private PlayerSkillInfoSData nextSkillInfoData;
    private SkillEffectInfoData nextSkillEffectData;

    protected float[] reviveEffElapsed;
    protected Boolean[] reviveEffFired;

    private float[] startMotionEffElapsed;
    private Boolean[] startMotionEffFired;

    private float[] victoryEffElapsed;
    private Boolean[] victoryEffFired;

    private float[] defeatEffElapsed;
    private Boolean[] defeatEffFired;

    private float[] idleEffElapsed;
    private Boolean[] idleEffFired;

    private float[] walkEffElapsed;
    private Boolean[] walkEffFired;

    protected float[] runEffElapsed;
    protected Boolean[] runEffFired;

    private Vector3 pendingPosition;

    // 방어력, 공격력 아머셋 저장
    public List<ArmorSetPair> ArmorSetIDs = new List<ArmorSetPair>();

    // 콤보 분석할때 적용할 공격속도
    public Int32 attackSpeedForCombo = 0;

    private String PetFuncName_AttackSpeed = "AttackSpeed";
    private Single origin_attackSpeed = 1f;
    private Single plus_attackSpeed = 0;

    // 그룹의 이전 아이디
    protected Int32 nPreGroupID = -1;
    protected Int32 nCurAutoComboID;

    // 이전 액션 아이디
    private Int32 nPrevActionID;

    protected Transform destination;

    protected PlayerSkillInfo selectSkillInfo;

    protected Single selectSkillRange;

    #endregion


    private bool bAutoPlay = true;
    public Single AIRecalcTime = 1.0f;
    private Boolean active_guildmember = false;

    private List<PlayerSkillInfo> usableSkillList = new List<PlayerSkillInfo>();
    private List<PlayerSkillInfo> skillListInRange = new List<PlayerSkillInfo>();

    private GameObject shakeCameraDummy;


    #region Gauge

    private Boolean isDashing = false;

    #endregion



    private string strFirstTarget;

    /// <summary>
    /// Filled once in StartAI: BlowUp, KnockDown, KnockBack and Stiff each map to the priority of
    /// the same name.
    /// </summary>
    protected Dictionary<ECondition, ConditionPriority> constDictConditionPriority;

    private Boolean isBlock = false;
    private Single blockedTime = 0.0f;
    private Single lastDistance = 0.0f;


    private InGameResultSoundGroupData.Type nResultState;

    private Boolean animationEnded;

    protected EnemySkillInfoSData enemySkillInfo;


    protected Single beginTimeCondition;
    protected Boolean isConditionAnim;
    protected AnimationClip[] animCondition;
    protected Int32 animConditionIdx;

    private Vector3 condEnemyPosition;

    protected PlayerSkillInfoSData playerskillInfo;
}

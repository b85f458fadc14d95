/*
 * Sub-states for a boss enemy's sub state machine. Each state drives one step of an attack loop by
 * calling into the actor's EnemyAIFSMBoss and then polling that boss's state. A target search
 * moves to RotateToTargetState once a PlayerActor is found. Rotation then hands off to whichever
 * state type was registered. A failed skill attempt falls back to PursuitState, and pursuit ends
 * in NoneState, which does nothing. The decisions come from delegates set through each state's
 * Initialize, so Initialize must run before the state is entered, or OnEnter returns early.
 */
using UnityEngine;
using System;

public class UseSkillState : SubState
{
    /// <summary>
    /// Returns true when the skill was used; a false result sends the machine to PursuitState.
    /// </summary>
    private Func<bool> useSkillFunc;

    public UseSkillState( SubFSM fsm ) : base( fsm ) { }
    public override void OnEnter()
    {
        // With no delegate registered, the state sits here doing nothing, because UpdateState is
        // empty.
        if( null == useSkillFunc )
        {
            return;
        }

        // When the attempt returns true, no transition is made here.
        if( false == useSkillFunc() )
        {
            fsm.SetNextState<PursuitState>();
        }
    }
    public override void OnLeave() { }

    public override void UpdateState() { }
    /// <summary>
    /// 스킬 사용 시도용 함수 등록합니다.
    /// </summary>
    /// <param name="useSkillFunc"></param>
    public void Initialize( Func<bool> useSkillFunc )
    {
        this.useSkillFunc = useSkillFunc;
    }
}

/// <summary>
/// 추적 상태입니다.
/// </summary>
public class PursuitState : SubState
{
    private Func<int> findSkillFunc;
    private Action pursuitEndAction;
    private Action defaultAction;

    /// <summary>
    /// A value of -1 means no usable skill was found; any other value is handed to the boss as the
    /// skill to pursue for.
    /// </summary>
    int skillID = -1;

    public PursuitState( SubFSM fsm ) : base( fsm ) { }
    public override void OnEnter()
    {
        if( null == findSkillFunc )
        {
            return;
        }
        // Example: if the delegate returns -1, defaultAction runs when set and the machine goes
        // idle in NoneState; if it returns 3, the boss is told Pursuit(3).
        skillID = findSkillFunc();
        if (skillID == -1)
        {
            if (null != defaultAction)
                defaultAction();
            fsm.SetNextState<NoneState>();
            return;
        }

        // The cast below requires the actor's AIFSM to be an EnemyAIFSMBoss.
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }
        // 실제로 이동 시작
        EnemyAIFSMBoss ai = (EnemyAIFSMBoss)enemy.AIFSM;

        // 스킬 사용 선언
        // 스킬 ID를 보낸다
        ai.Pursuit( skillID );
    }
    public override void OnLeave() { }
    public override void UpdateState()
    {
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }

        // Pursuit counts as finished once the boss has left its Pursuit state; until then this
        // check repeats on every update.
        EnemyAIFSMBoss ai = (EnemyAIFSMBoss)enemy.AIFSM;

        // 추적상태가 끝나면 다음상태로 넘어갑니다.
        if( EnemyAIFSMBoss.FSMState.Pursuit != ai.GetCurrentState() )
        {
            // With no end action registered, the state never reaches NoneState and keeps polling.
            if( null == pursuitEndAction )
            {
                return;
            }
            pursuitEndAction();
            fsm.SetNextState<NoneState>();
        }
    }
    /// <summary>
    /// 스킬 선택용 함수를 등록합니다.
    /// </summary>
    /// <param name="findSkillFunc"></param>
    public void Initialize( Func<int> findSkillFunc, Action pursuitEndAction, Action defaultAction = null )
    {
        this.findSkillFunc = findSkillFunc;
        this.pursuitEndAction = pursuitEndAction;

        this.defaultAction = defaultAction;
    }
}

/// <summary>
/// 타겟을 바라보도록 회전하는 상태입니다.
/// </summary>
public class RotateToTargetState : SubState
{
    /// <summary>
    /// The state type to switch to once rotation ends; it must be registered in MyFSM or the switch
    /// is skipped.
    /// </summary>
    System.Type nextState;

    public RotateToTargetState( SubFSM fsm ) : base( fsm ) { }
    public override void OnEnter()
    {
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }

        EnemyAIFSMBoss ai = (EnemyAIFSMBoss)enemy.AIFSM;

        // The boss performs the turn; UpdateState waits for it to leave the Rotate state.
        ai.Rotate();
    }
    public override void OnLeave() { }
    public override void UpdateState()
    {
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }

        EnemyAIFSMBoss ai = (EnemyAIFSMBoss)enemy.AIFSM;
        if( EnemyAIFSMBoss.FSMState.Rotate != ai.GetCurrentState() )
        {
            SetNextState();
        }
    }
    /// <summary>
    /// 회전이 완료되면, 넘어갈 상태를 등록합니다.
    /// </summary>
    public void Initialize( System.Type nextState )
    {
        this.nextState = nextState;
    }

    void SetNextState()
    {
        FSM.State state = MyFSM.GetState( nextState );
        // A null or unregistered type leaves the machine in this state, and the check runs again
        // on the next update.
        if( null == state )
        {
            return;
        }

        MyFSM.SetNextState( nextState );
    }
}

/// <summary>
/// 대기 상태입니다.
/// </summary>
public class NoneState : SubState
{
    public NoneState( SubFSM fsm ) : base( fsm ) { }
    public override void OnEnter() { }
    public override void OnLeave() { }

    public override void UpdateState() { }
}

/// <summary>
/// 타겟을 찾는 상태입니다.
/// </summary>
public class FindTargetState : SubState
{
    /// <summary>
    /// Returns the target player, or null when none is found.
    /// </summary>
    private Func<PlayerActor> findTargetFunc;
    public FindTargetState( SubFSM fsm ) : base( fsm ) { }
    public override void OnEnter()
    {
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }

        // 타겟 용 함수 등록확인
        if( null == findTargetFunc )
        {
            return;
        }

        // 찾으면 Rotate로 갑니다
        if( null != findTargetFunc() )
        {
            MyFSM.SetNextState<RotateToTargetState>();
        }
        // 못찾으면 Idle로 갑니다
        else
        {
            // Only the boss drops to AttackIdle; this sub-state stays active, so UpdateState
            // retries the search on each update.
            EnemyAIFSMBoss ai = (EnemyAIFSMBoss)enemy.AIFSM;
            ai.ChangeState( EnemyAIFSMBoss.FSMState.AttackIdle );
        }
    }
    public override void OnLeave() { }
    public override void UpdateState()
    {
        EnemyActor enemy = fsm.Actor;
        if( null == enemy )
        {
            return;
        }

        if( null == findTargetFunc )
        {
            return;
        }

        // 찾으면 Rotate로 갑니다
        if( null != findTargetFunc() )
        {
            MyFSM.SetNextState<RotateToTargetState>();
        }
    }

    // 타겟을 찾는 함수 입니다.
    public void Initialize( Func<PlayerActor> findTargetFunc )
    {
        this.findTargetFunc = findTargetFunc;
    }
}

/// <summary>
/// Enemy FSM을 제어하는 Sub FSM입니다.
/// </summary>
public class SubFSM : FSM
{
    public SubFSM( EnemyActor actor )
    {
        Actor = actor;
    }

    /// <summary>
    /// The enemy whose AIFSM these sub-states drive; it is set at construction but can be replaced
    /// later.
    /// </summary>
    public EnemyActor Actor { get; set; }
}

/// <summary>
/// Enemy FSM의 Sub FSM에서 사용되는 Sub state 입니다.
/// 모든 서브 상태로 부터 상속받길 권장 합니다.
/// </summary>
public abstract class SubState : FSM.State
{
    /// <summary>
    /// Held as a SubFSM alongside the base reference, so states can reach Actor without a cast.
    /// </summary>
    protected SubFSM fsm;
    public SubState( SubFSM fsm ) : base( fsm ) { this.fsm = fsm; }

    public override void Awake() { }
}

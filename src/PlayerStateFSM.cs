using UnityEngine;

/// <summary>
/// Base for player state machines. Subclasses supply the AI steps and the state commands.
/// </summary>
public abstract class PlayerStateFSM : MonoBehaviour
{
	// 액터 타겟 유형
	public enum TARGETTYPE : int
    {
		// 플레이어
		E_PLAYER = 0,
		// 적
		E_ENEMY = 1,
		// 보스
		E_BOSS = 2,
		// 트리거
		E_TRIGGER = 3,
		// 경로
		E_WAYPOINT = 4,
		// 도착지
		E_BATTLEPOINT = 5,
	}

	// 네비게이션 메시 에이전트
    protected NavMeshAgent navMeshAgent;

    //----- 각 행위 -----

	/// <summary>
	/// 행위 준비를 실시한다.
	/// </summary>
	public abstract void ReadyAI();

	/// <summary>
	/// 행위를 시작한다.
	/// </summary>
	public abstract void StartAI();

	/// <summary>
	/// 즉시 죽는 것을 실시한다.
	/// </summary>
	public abstract void DieImmediatly();

	/// <summary>
	/// 즉시 부활하는 것을 실시한다.
	/// </summary>
	public abstract void ReviveImmediatly();

	/// <summary>
	/// 특정 상태 행위에 대한 명령을 실시한다.
	/// </summary>
	public abstract void OnAction(int aActionID);

	/// <summary>
	/// 특정 상태 속성에 대한 명령을 실시한다.
	/// </summary>
    public abstract void OnAttribute(EnemySkillInfoSData skillData);

	/// <summary>
	/// 특정 상태 조건에 대한 명령을 실시한다.
	/// </summary>
    public abstract void OnCondition(EnemySkillInfoSData skillData, Vector3 enemyPos);
    /// <summary>
    /// PvP form: takes player skill data and the opponent's position.
    /// </summary>
    public abstract void OnCondition(PlayerSkillInfoSData skillData, Vector3 PvPos);

    void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        // The agent, if present, starts disabled and stays off until other code turns it on. With
        // no agent, navMeshAgent stays null.
        if (navMeshAgent)
        {
            navMeshAgent.enabled = false;
        }
    }
}

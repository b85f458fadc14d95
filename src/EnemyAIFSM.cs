/*
 * Abstract base for enemy AI components. Awake finds the Player-tagged object, caches the
 * NavMeshAgent and halts it. Subclasses start their behaviour through StartAI and react to player
 * skills, combos, dashes and enemy skills through the abstract hooks. The virtual skill and
 * counter-attack checks default to doing nothing or returning false. The protected helpers read
 * the actor's property data by index and return false or null for out-of-range input rather than
 * indexing past the arrays.
 */
using UnityEngine;

/// <summary>
/// DEVNOTE : 응용해서 AI의 근본으로 만들수 있을것 같기도 하지만,
/// 일단 보류 합니다
/// </summary>
public abstract class EnemyAIFSM : MonoBehaviour
{
    protected PlayerActor playerActor;
    protected NavMeshAgent navMeshAgent;

    /// <summary>
    /// Stays false until a subclass's StartAI sets it.
    /// </summary>
    public bool isStartAI;
    /// <summary>
    /// Not assigned in this class; the protected helpers below need a subclass to set it before
    /// they are called.
    /// </summary>
    protected EnemyActor enemyActor;

    public virtual void Action_NoDamageCounterAttack()
    {
    }

    public virtual void Action_DamageCounterAttack()
    {
    }

    public virtual bool Action_Escape( float fHPRatio )
    {
        return false;
    }

    public virtual bool Action_HPCounterAttack( float fHPRatio )
    {
        return false;
    }

    public virtual bool CheckPossibleSkill(int idx)
    {
        return false;
    }

    public virtual bool CheckPossibleSkill(int idx, float dist)
    {
        return false;
    }

    public virtual void SetCoolTime(int idx, float coolTime)
    {
    }

    public virtual bool CheckNotAttackState()
    {
        return false;
    }

    public virtual void OnActionSkill(int idx)
    {

    }

    void Awake()
    {
        // Requires an object tagged Player with a PlayerActor component to exist in the scene when
        // this component wakes.
        this.playerActor = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<PlayerActor>();
        this.navMeshAgent = this.transform.GetComponent<NavMeshAgent>();
        this.navMeshAgent.Stop( true );
        this.isStartAI = false;
    }

    public abstract void StartAI();

    public abstract void DieImmediatly();
    public abstract void OnAttributeSkill(PlayerSkillInfoSData skillData);
    public abstract void OnConditionSkill(PlayerSkillInfoSData skillData);
    public abstract void OnAttributeCombo(PlayerComboInfoData skillData);
    public abstract void OnConditionCombo( PlayerComboInfoData skillData, bool isCritical );
    public abstract void OnConditionDash( PlayerDashInfoData dashData, bool isCritical );
    public abstract void OnEnemyCondition( EnemySkillInfoSData skillData );
    public abstract void PushTest( Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame );


    protected bool IsValidSkillData(int skillIndex)
    {
        // The index must be valid for both the skill info array and the skill effect array; for
        // example, 3 skill infos and 2 effect entries make index 2 invalid.
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length <= skillIndex || skillIndex < 0)
        {
            return false;
        }

        if (enemyActor.MineProperty.SkillEffectSet.SkillEffectDatas.Length <= skillIndex || skillIndex < 0)
        {
            return false;
        }

        return true;
    }

    protected EnemyBasicAnimationSetData GetAnimSetData(EnemyBasicAnimationSetData.Type aType)
    {
        if (null == enemyActor.MineProperty.AnimSet)
        {
            return null;
        }

        // The enum value is used directly as the index into AnimSetData.
        int idx = (int)aType;

        if (enemyActor.MineProperty.AnimSet.AnimSetData.Length <= idx || idx < 0)
        {
            return null;
        }

        return enemyActor.MineProperty.AnimSet.AnimSetData[idx];
    }

    // 호출할 때는 timelength체크를 해주어야 함
    protected AnimationClip GetAnimationInAnimSet(EnemyBasicAnimationSetData.Type aType, EnemyBasicAnimationSetData animSetData, int index)
    {
        // Each missing level (the set, the clip array, the index range or the clip itself) returns
        // null, so callers only need to check the one result.
        if (null == animSetData)
        {
            return null;
        }

        int idx = (int)aType;
        if (null == animSetData.animation)
        {
            return null;
        }

        if (animSetData.animation.Length <= index || index < 0)
        {
            return null;
        }

        if (null == animSetData.animation[index])
        {
            return null;
        }

        return animSetData.animation[index];
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Small members the general monster AI's parts use and no part declares: the navmesh moves of
/// the chase states, the fear timer, the destroy event, and names some parts give to existing
/// values (thisObj, the rigidbodies, the current wander clip).
/// </summary>
public partial class EnemyAIFSMGeneral
{
    private Vector3 wanderingMovePos;
    private Texture2D[] texture2DArray;
    private int skillMovingIdx;
    private Vector3 startPosition;
    private string strAfterImageEffectName = "AfterImage";

    // dissolve of a ragdoll body (CoRagdollShading)
    private Shader _deathingShader;
    private Texture cachingTexture;

    private GameObject thisObj { get { return gameObject; } }
    private Rigidbody thisRigidbody { get { return rigidbody; } }
    private Rigidbody playerRigidbody { get { return null != playerActor ? playerActor.rigidbody : null; } }
    private EnemyAIProbSet probSet { get { return aiProbSet; } }

    /// <summary>
    /// The clip of the wander slot in use.
    /// </summary>
    private string currWanderingType
    {
        get { return enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Wander].animation[wanderAnimationIdx].name; }
    }

    /// <summary>
    /// How long the death clip plays before a non-ragdoll enemy starts to dissolve.
    /// </summary>
    private float fRecordTime
    {
        get { return enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx].length; }
    }

    /// <summary>
    /// Raises OnEmenyDestroy (the HUD items are given back when the enemy goes away).
    /// </summary>
    private void onEnemyDestroyHandler()
    {
        if (null != OnEmenyDestroy)
            OnEmenyDestroy();
    }

    /// <summary>
    /// A chase ends when either side is gone or dead.
    /// </summary>
    private bool Terminated(PlayerActor player, Rigidbody playerBody, EnemyActor enemy, Rigidbody enemyBody)
    {
        return null == player || null == enemy || player.IsDead || enemy.IsDead;
    }

    private bool IsInPlayerSequence()
    {
        return null != playerActor && playerActor.IsCinematic;
    }

    /// <summary>
    /// Seconds left of the crowd control set by SetCloudControl (0 once over).
    /// </summary>
    private float GetRemainTime()
    {
        return Mathf.Max(0.0f, m_fCCDurationTime - (Time.time - m_fCCStartTime));
    }

    /// <summary>
    /// A feared enemy stops and stands in one of its idle clips.
    /// </summary>
    private void StartFearIdle()
    {
        navMeshAgent.Stop(true);
        ChangeAnimRandomArray(0.0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation, out idleAnimationIdx, true);
    }

    /// <summary>
    /// Runs toward the target at run speed.
    /// </summary>
    private void RecognitionNavMesh(Actor target)
    {
        if (null == target)
            return;

        navMeshAgent.speed = aiSet.SpeedRun;
        navMeshAgent.SetDestination(target.transform.position);
        navMeshAgent.Resume();
    }

    /// <summary>
    /// Only moves the destination to the target; speed and running state stay as they are.
    /// </summary>
    private void NavMeshOnlyDestinationSetting(Actor target)
    {
        if (null == target)
            return;

        navMeshAgent.SetDestination(target.transform.position);
    }

    /// <summary>
    /// Runs to the point behind the player.
    /// </summary>
    private void RearChasingNavMesh(Vector3 destination)
    {
        navMeshAgent.speed = aiSet.SpeedRun;
        navMeshAgent.SetDestination(destination);
        navMeshAgent.Resume();
    }

    /// <summary>
    /// Keeps a move clip of the slot playing for one frame.
    /// </summary>
    private IEnumerator PlayEnemyMoveAnimation(EnemyBasicAnimationSetData.Type moveType)
    {
        AnimationClip[] clips = enemyActor.MineProperty.AnimSet.AnimSetData[(int)moveType].animation;
        if (null != clips && 0 < clips.Length)
        {
            if (chaseAnimationIdx >= clips.Length)
                chaseAnimationIdx = 0;

            if (!anim.IsPlaying(clips[chaseAnimationIdx].name))
                anim.CrossFade(clips[chaseAnimationIdx].name);
        }

        yield return null;
    }

    /// <summary>
    /// Shows the distance to the target on the debug label, when there is one.
    /// </summary>
    private void UpdateUINameLabelBar(UILabel label, float distance)
    {
        if (null != label)
            label.text = distance.ToString("F2");
    }
}

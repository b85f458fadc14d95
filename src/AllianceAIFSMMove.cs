/*
 * Moves an enemy along the waypoints of its EnemyZone and handles its death. It uses a two-state
 * machine in which each state runs as a named coroutine. StartAI configures the NavMeshAgent,
 * stops the model's animation, records the spawn position and enters MoveTrigger. ChangeState ends
 * the old state before beginning the new one, and DieImmediatly switches to Deathing. Movement
 * plays a randomly chosen move clip, steps the transform toward the current waypoint and fires
 * effects in sync with the animation. Separately, Update integrates a simple rigid-body model, but
 * only while rigidAwake is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Class enemyAI.
/// 이동형 AI.
/// </summary>
public class AllianceAIFSMMove : EnemyAIFSM
{
	/// <summary>
	/// ChangeState runs entry steps only for Deathing and MoveTrigger.
	/// </summary>
	enum FSMState
	{
		None			= 0,
		Deathing		,
        MoveTrigger		,
        MAX_
	}

    #region - variable -

    /// <summary>
    /// /////////////// 이하 설정값 //////////////////
    /// </summary>
    static float kDeathFadingTime;
    /// <summary>
    /// Mass scales the gravity force and also divides the total force in Update, so the
    /// acceleration from gravity does not depend on mass.
    /// </summary>
    float rigidMass = 1.0f;
    static float rigidFriction;
    static float rigidGravity;

    FSMState state;
    EnemyActor owner;
    Animation anim;

    EnemyAISet aiSet;

    Vector3 createdPosition;

    // deathing attributes
    int deathingAnimIdx;
    float deathingStartTime;

    FadingEnemyRecur fadingRecur;
    bool isDeathingFade;
    float deathingFadeStartTime;

    // for rigid body
    float rigidDamping;
    /// <summary>
    /// Update runs the rigid-body step only while this is true; Update clears it once the velocity
    /// reaches exactly zero.
    /// </summary>
    bool rigidAwake;
    Vector3 rigidVelocity;
    Vector3 rigidForce;
    Vector3 rigidGravityForce;
    Vector3 rigidRevision;
    /// <summary>
    /// Height above the ground, built up from vertical velocity and clamped at zero.
    /// </summary>
    float rigidYOffset;
    EnemyZone EnemySpawnPoints;


	/// <summary>
	/// Two slots in each array, matching the two effect begin frames read in MoveTriggerProc; both
	/// arrays are passed by ref to FireEffSyncAnim.
	/// </summary>
	float[] MoveTriggerEffElapsed; //이펙트 키용
	bool[] MoveTriggerEffFired    ;
	/// <summary>
	/// Index of the move clip picked in MoveTriggerBegin; MoveTriggerProc keeps replaying that same
	/// clip.
	/// </summary>
	int MoveTriggerAnimationIdx   ;
    #endregion

    #region - public functions -

    public override void StartAI()
    {
        owner = GetComponent<EnemyActor>();
        aiSet = owner.MineProperty.AISet;

        this.navMeshAgent.updateRotation = true;
        // Maximum turn speed and acceleration make the agent turn and reach speed at once, and a
        // zero stopping distance lets it go right up to its destination.
        this.navMeshAgent.angularSpeed = float.MaxValue;
        this.navMeshAgent.acceleration = float.MaxValue;
        this.navMeshAgent.stoppingDistance = 0f;
        this.navMeshAgent.radius = 0.5f;


        this.anim = owner.ModelPref.animation;
        // Clears any playing clip before MoveTrigger picks its own.
        anim.Stop();


        this.createdPosition = owner.transform.position;

        // isStartAI is set only after the first state has begun.
        ChangeState(FSMState.MoveTrigger);
        this.isStartAI = true;
    }

    /// <summary>
    /// Runs the exit step of the state being left, then the begin step and coroutine of the state
    /// being entered. Switching to the current state restarts it.
    /// </summary>
    void ChangeState(FSMState stateWill)
    {
        FSMState stateWas = state;
        switch (stateWas)
        {
            case FSMState.None:
                break;
           
            case FSMState.MoveTrigger:
                MoveTriggerEnd();
                // The coroutines are started and stopped by name, which StopCoroutine(string)
                // needs in order to find them.
                StopCoroutine("MoveTriggerProc");
                break;
				
			// Deathing has no exit step, and its coroutine is not stopped here.
			case FSMState.Deathing:
				break;
        }

        state = stateWill;
        switch (stateWill)
        {
            case FSMState.Deathing:
                DeathingBegin();
                StartCoroutine("DeathingProc");
                break;
            
            case FSMState.MoveTrigger:
                MoveTriggerBegin();
                StartCoroutine("MoveTriggerProc");
                break;
        }
    }

    //^
    void ChangeAnimRandomArray( float firstProb, AnimationClip[] anims, out int index )
    {
        // firstProb is the chance of clip 0, and the remainder is split evenly among the other
        // clips; a value of 0 gives every clip equal odds.
        float _firstProb = 0.0f;
        if ( 0 == firstProb )
        {
            // init prob for your self
            // div probability for Number of anim
            _firstProb = 1.0f / anims.Length;
        }
        else
        {
            _firstProb = firstProb;
        }


        // index 0 means the first probability
        // other's probability are equal amang rest
        float[] arrArray = new float[1 + anims.Length - 1];
        // Builds cumulative thresholds. Example: 3 clips with firstProb 0 give 0.33, 0.67, 1.0;
        // with firstProb 0.5 they give 0.5, 0.75, 1.0.
        for ( int i=0;i < arrArray.Length;i++)
        {
            if ( 0 == i )
            {
                arrArray[i] = _firstProb;
            }
            else
            {
                arrArray[i] = (1.0f - _firstProb) / (anims.Length - 1);

                // 이전것을 누적시킨다
                arrArray[i] += arrArray[i - 1];
            }
        }
        
        // Defaulting to the last clip covers a draw that no threshold exceeds, such as exactly
        // 1.0.
        int idx = anims.Length - 1;
        float prob = (float)UnityEngine.Random.value;
        for (int j=0;j < arrArray.Length; j++ )
        {
            // The first threshold above the draw wins; with thresholds 0.33, 0.67, 1.0, a draw of
            // 0.5 gives index 1.
            if (arrArray[j] > prob)
            {
                idx = j;
                break;
            }
        }

        index = idx;

        // Stopping the clip first makes Play start it from the beginning if it was already
        // running.
        if (anim.IsPlaying(anims[idx].name))
        {
            anim.Stop( anims[idx].name );
        }

        anim.Play( anims[idx].name );
    }
    
    void OnDrawGizmos()
    {
    }

    void Update()
    {
        //rigid 정보가 없으면 update 하지 않는다
        if( false == rigidAwake )
        {
            return;
        }

        // 속도에 대한 보정
        // 벨로시티가 없는 경우, 0으로 넣어준다
        if (0.01f > rigidVelocity.magnitude && rigidYOffset == 0.0f)
        {
            // Small drift while grounded is cut to zero so the body can settle and go to sleep.
            rigidVelocity = Vector3.zero;
        }

        
        // gravity 적용
        this.rigidGravityForce.x = 0;
        // Gravity is added as force times mass and then divided by mass, so velocity changes by
        // 2.98 times deltaTime downward each frame, whatever the mass.
        this.rigidGravityForce.y = -2.98f;
        this.rigidGravityForce.z = 0;
        this.rigidForce += this.rigidGravityForce * this.rigidMass;


        rigidVelocity += rigidForce / rigidMass * Time.deltaTime;

        // damping 적용
        this.rigidDamping *= Mathf.Pow(this.rigidDamping, Time.deltaTime);

        // Damping multiplies the whole velocity vector once per frame.
        rigidVelocity *= rigidDamping;

        float currentYForce;

        currentYForce = rigidVelocity.y;

        // The height grows by velocity.y directly, without scaling by deltaTime; falling below
        // zero counts as landing, which zeroes both the height and the vertical velocity.
        rigidYOffset += rigidVelocity.y;
        if( 0 > rigidYOffset )
        {
            rigidYOffset = 0;
            currentYForce = 0;
        }

        // Vertical velocity is removed before Move so the agent slides only horizontally; the
        // stored vertical value is put back afterwards.
        rigidVelocity.y = 0;
        navMeshAgent.Move(rigidVelocity);

        NavMeshHit hit1;
        // If the nav mesh point under the agent is higher than the tracked height, the body is
        // treated as grounded.
        if (navMeshAgent.SamplePathPosition(-1, 0.0f, out hit1))
        {
            if (hit1.position.y > rigidYOffset)
            {
                rigidYOffset = 0;
                currentYForce = 0;
            }
        }
        rigidVelocity.y = currentYForce;

        // Forces last for a single frame, so anything pushing the body must add to rigidForce
        // again every frame.
        rigidForce = Vector3.zero;

        // Exact zero is reached when the small-velocity snap above coincides with a grounded
        // vertical velocity.
        if( Vector3.zero == rigidVelocity )
        {
            rigidAwake = false;
        }
    }
     public override void DieImmediatly()
     {
        // The owner is marked dead before the Deathing coroutine starts.
        owner.IsDead = true;
        ChangeState(FSMState.Deathing);
    }

    public override void OnAttributeSkill( PlayerSkillInfoSData skillData )
    {
    }
    
    public override void OnAttributeCombo( PlayerComboInfoData comboData )
    {
    }

    public override void OnConditionCombo( PlayerComboInfoData comboData, bool isCritical )
    {
    }

    public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
    {
    }

    public override void OnConditionSkill( PlayerSkillInfoSData skillData )
    {

    }

    public override void OnEnemyCondition(EnemySkillInfoSData skillData)
    {

    }

    public override void PushTest( Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame )
    {
    }
    
    #endregion


    //^ deathing state begin ~ end
    void DeathingBegin()
    {
        this.deathingStartTime = Time.time;

        // The fader is looked up on the owner first, then on the ragdoll object.
        fadingRecur = owner.GetComponent<FadingEnemyRecur>();
        if( null == fadingRecur )
        {
            fadingRecur = owner.RagdollObj.GetComponent<FadingEnemyRecur>();
        }

        this.isDeathingFade = false;
    }
    
    /// <summary>
    /// The one-time death setup runs on the first pass only; once isDeathingFade is set, the loop
    /// just yields each frame.
    /// </summary>
    IEnumerator DeathingProc()
    {
        while (true)
        {
            if (false == isDeathingFade)
            {
                // activate ragdoll
                if (null != owner.RagdollObj)
                {
                    // Removes every child whose name contains TotalSet_Collider, then the live
                    // model, before activating the ragdoll.
                    Transform[] tf = owner.ModelPref.transform.parent.GetComponentsInChildren<Transform>();
                    foreach (Transform t in tf)
                    {
                        if (t.name.Contains("TotalSet_Collider"))
                        {
                            Destroy(t.gameObject);
                        }
                    }

                    Destroy(owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().Model);
                    // model 은 지워 버린다
                    this.owner.RagdollObj.SetActive(true);

                    // addorce
                    GameObject ragdolls = owner.RagdollObj;
                    // 힘을 가해줄 방향 설정
                    Vector3 forceDir = playerActor.transform.TransformDirection(Vector3.forward);


                    if (null != ragdolls)
                    {
                        // Every ragdoll rigidbody gets the same push along the player's facing
                        // direction, scaled by the set's RegdollForce.
                        Rigidbody[] arrRagdoll = ragdolls.transform.GetComponentsInChildren<Rigidbody>();

                        // 힘의 세기를 설정
                        float regdoolForce = owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().RegdollForce;

                        for (int i = 0; i < arrRagdoll.Length; i++)
                        {
                            arrRagdoll[i].AddForce(forceDir * regdoolForce);
                        }
                    }
                   
                    fadingRecur.PrepareForFading();

                    isDeathingFade = true;
                    deathingFadeStartTime = Time.time;
                }
                else if (null != owner.ModelPref.transform.parent.GetComponentInChildren<Rigidbody>())
                {
                    // With no ragdoll but with rigidbodies present in the set, those bodies are
                    // woken so physics moves them while the enemy fades.
                    Rigidbody[] rgbds = owner.ModelPref.transform.parent.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rgbd in rgbds)
                    {
                        rgbd.WakeUp();
                    }
                    fadingRecur.PrepareForFading();

                    this.isDeathingFade = true;
                    this.deathingFadeStartTime = Time.time;
                }
                else
                {
                    // fade only
                    fadingRecur.PrepareForFading();

                    this.isDeathingFade = true;
                    this.deathingFadeStartTime = Time.time;
                }
            }

            // Yielding 0 waits one frame, the same as yield return null.
            yield return 0;
        }
    }

    void DeathingEnd()
    {
    }
    
    void MoveTriggerBegin()
    {
		// A first probability of 0 gives each move clip equal odds.
		ChangeAnimRandomArray(0, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Move].animation, out MoveTriggerAnimationIdx);
		
		// The arrays are allocated once and reset on every entry: elapsed times start at
		// float.MaxValue and no effect is marked as fired.
		if (MoveTriggerEffElapsed == null)
			MoveTriggerEffElapsed = new float[2];
		for (int i = 0; i < 2; i++)
			MoveTriggerEffElapsed[i] = float.MaxValue;
		
		if (MoveTriggerEffFired == null)
			MoveTriggerEffFired = new bool[2];
		for (int i = 0; i < 2; i++)
			MoveTriggerEffFired[i] = false;

        EnemySpawnPoints = owner.enemyZone;

        // Each waypoint in the zone is snapped onto the nav mesh if a nav mesh point lies within 5
        // units; this moves the waypoint objects themselves, and waypoints with no such point stay
        // where they are.
        for (int i = 0; i < EnemySpawnPoints.WayPoints.Length; i++)
        {
            WayPointMoveZone temp = EnemySpawnPoints.WayPoints[i];
            NavMeshHit hit;
            if (NavMesh.SamplePosition(temp.transform.position, out hit, 5.0f, NavMesh.AllAreas))
            {
                temp.transform.position = hit.position;
            }
        }
	}

    IEnumerator MoveTriggerProc()
    {
        EnemyBasicAnimationSetData basicAnimData = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Move];
        // Converts the two effect begin frames to seconds at 30 frames per second; for example,
        // frame 15 becomes 0.5 s.
        float[] vFiredtime = { basicAnimData.beginFrame[0] / 30.0f, basicAnimData.beginFrame[1] / 30.0f };

        AnimationState ani = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Move].animation[MoveTriggerAnimationIdx].name];

        int currentPointIdx = 0;
        int pointLoop = 0;
        Vector3 beginPoint = owner.transform.position;

        while (true)
        {
            // Replays the chosen clip whenever it stops, so the walk animation loops.
            if (!anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Move].animation[MoveTriggerAnimationIdx].name))
            {
                bool ret = anim.Play(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Move].animation[MoveTriggerAnimationIdx].name);
            }

            float distance = (beginPoint - EnemySpawnPoints.WayPoints[currentPointIdx].Waypoint.transform.position).magnitude;
            // The direction is taken from where the current leg began, not from the current
            // position, so the heading stays fixed for the whole leg.
            Vector3 direction = (EnemySpawnPoints.WayPoints[currentPointIdx].Waypoint.transform.position - beginPoint).normalized;
            owner.transform.forward = direction;
            // Each step is capped at the remaining distance so the enemy cannot overshoot the
            // waypoint. Example: speed 3 over 0.02 s gives a step of 0.06, which is cut to 0.04 if
            // only 0.04 remains.
            owner.transform.position += owner.transform.forward * Mathf.Min(aiSet.SpeedWalk * Time.deltaTime, (EnemySpawnPoints.WayPoints[currentPointIdx].Waypoint.transform.position - owner.transform.position).magnitude);
            
            // A waypoint counts as reached inside its WayPointsCheckRange, and the next leg then
            // starts from the current position.
            if (EnemySpawnPoints.WayPoints[currentPointIdx].WayPointsCheckRange > (owner.transform.position - EnemySpawnPoints.WayPoints[currentPointIdx].Waypoint.transform.position).magnitude)
            {
                // LoopMove 0 repeats the route forever. A positive value sets the number of
                // passes, and the enemy is destroyed at the end of the last pass. Example: with
                // LoopMove 2, the first arrival at the last waypoint sets pointLoop to 1, and the
                // second arrival destroys the enemy.
                if ( currentPointIdx == EnemySpawnPoints.WayPoints.Length - 1 && 0 == EnemySpawnPoints.LoopMove)
                {
                    beginPoint = owner.transform.position;
                    currentPointIdx = 0;
                }
                else if(currentPointIdx == EnemySpawnPoints.WayPoints.Length - 1 && 0 != EnemySpawnPoints.LoopMove)
                {
                    if (pointLoop + 1 == EnemySpawnPoints.LoopMove)
                    {
                        Destroy(owner.gameObject);
                        yield return null;
                    }
                    else
                    {
                        beginPoint = owner.transform.position;
                        currentPointIdx = 0;
                        ++pointLoop;
                    }
                   
                }
                else
                {
                    beginPoint = owner.transform.position;
                    ++currentPointIdx;
                }
            }

            // Fires the move effects at their timed points in the clip and updates the shared
            // elapsed and fired arrays.
            owner.FireEffSyncAnim(ref basicAnimData, ref ani, ref MoveTriggerEffElapsed, ref MoveTriggerEffFired, ref vFiredtime);

            yield return null;
        }
    }

    void MoveTriggerEnd()
    {
    }
}

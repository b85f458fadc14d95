/*
 * Moves a spawned enemy along its zone's waypoints and, when it dies, runs a ragdoll-and-fade
 * sequence, using a small two-state machine. StartAI sets up the nav agent, caches the owner and
 * its animation, and enters MoveTrigger. ChangeState runs the exit step of the state being left,
 * then the begin method and named coroutine of the state being entered. MoveTriggerProc moves the
 * transform directly toward each waypoint every frame, while Update runs a separate velocity
 * simulation through the nav agent whenever rigidAwake is set. DieImmediatly switches to Deathing,
 * which schedules the owner's destruction and hands the body to FadingEnemyRecur.
 */
using UnityEngine;
using System.Collections;

public class EnemyAIFSMMove : EnemyAIFSM
{
	/// <summary>
	/// Only Deathing and MoveTrigger have begin steps and coroutines in ChangeState; None is the
	/// value held before StartAI runs.
	/// </summary>
	enum FSMState
	{
		None,
		Deathing,
		MoveTrigger,

		MAX_
	};

	// Data.
	static float kDeathFadingTime;

	static float rigidFriction;
	static float rigidGravity;
	FSMState state = FSMState.None;
	EnemyActor owner;
	Animation anim;
	EnemyAISet aiSet;
	float rigidMass = 1.0f;

	// Common.
	Vector3 createdPosition;

	// Deathing.
	int deathingAnimIdx;
	float deathingStartTime;
	FadingEnemyRecur fadingRecur;
	bool isDeathingFade;
	float deathingFadeStartTime;

	float rigidDamping;
	bool rigidAwake = false;
	Vector3 rigidVelocity = Vector3.zero;
	Vector3 rigidForce = Vector3.zero;
	Vector3 rigidGravityForce = Vector3.zero;
	Vector3 rigidRevision = Vector3.zero;
	float rigidYOffset = 0.0f;


	// Move Trigger.
	EnemyZone EnemySpawnPoints;
	/// <summary>
	/// One slot per effect, sized 2 in MoveTriggerBegin to match the two beginFrame entries read in
	/// MoveTriggerProc, and passed by ref to FireEffSyncAnim each frame.
	/// </summary>
	float[] MoveTriggerEffElapsed;
	bool[] MoveTriggerEffFired;
	int MoveTriggerAnimationIdx;

	public override void StartAI()
	{
		owner = GetComponent<EnemyActor>();
		aiSet = owner.MineProperty.AISet;

		navMeshAgent.updateRotation = true;

		// Maximum turning speed and acceleration let the agent rotate and reach full speed within
		// a single step.
		navMeshAgent.angularSpeed = float.MaxValue;
		navMeshAgent.acceleration = float.MaxValue;
		navMeshAgent.stoppingDistance = 0.00f;
		navMeshAgent.radius = 0.5f;

		anim = owner.ModelPref.animation;
		anim.Stop();

		createdPosition = owner.transform.position;

		// Entering MoveTrigger starts MoveTriggerProc, so the owner begins walking the waypoints
		// as soon as the AI starts.
		ChangeState(FSMState.MoveTrigger);
		isStartAI = true;
	}

	void ChangeState(FSMState stateWill)
	{
		// ----- Exit
		switch (state)
		{
		case FSMState.None:
			{
			}
			break;

		case FSMState.Deathing:
			{
			}
			break;

		case FSMState.MoveTrigger:
			{
				MoveTriggerEnd();
				// A coroutine started by its string name can only be stopped by that name, so
				// entry and exit both use the string form.
				StopCoroutine("MoveTriggerProc");
			}
			break;
		}

		// ----- Update
		state = stateWill;

		// ----- Enter
		switch (stateWill)
		{
		case FSMState.Deathing:
			{
				DeathingBegin();
				StartCoroutine("DeathingProc");
			}
			break;

		case FSMState.MoveTrigger:
			{
				MoveTriggerBegin();
				StartCoroutine("MoveTriggerProc");
			}
			break;
		}
	}

	/// <summary>
	/// Builds cumulative thresholds and picks the first one above a random value. With firstProb 0
	/// and 4 clips the thresholds are 0.25, 0.5, 0.75 and 1.0. A roll at or above the last
	/// threshold keeps the default last index.
	/// </summary>
	void ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index)
	{
		// first prob : applied only first element
		// other elements : 1 - first probe / (n - 1)
		float firstProbDivision = 0.0f;
		// A zero firstProb means equal weights for every clip, for example 1/3 each when there are
		// three clips.
		if (0.0f == firstProb)
		{
			firstProbDivision = 1.0f / anims.Length;
		}
		else
		{
			firstProbDivision = firstProb;
		}

		float[] alhpas = new float[1 + (anims.Length - 1)];
		for (int i = 0; i < alhpas.Length; i++)
		{
			if (0 == i)
			{
				alhpas[i] = firstProbDivision;
			}
			else
			{
				// Each later slot adds an equal share of the remaining probability. With firstProb
				// 0.4 and 4 clips the share is 0.6/3 = 0.2, so the thresholds are 0.4, 0.6, 0.8
				// and 1.0.
				alhpas[i] = (1.0f - firstProbDivision) / (anims.Length - 1);
				alhpas[i] += alhpas[i - 1];
			}
		}

		int rUndex = alhpas.Length - 1;
		float runtimeProb = UnityEngine.Random.value;
		for (int i = 0; i < alhpas.Length; i++)
		{
			if (alhpas[i] > runtimeProb)
			{
				rUndex = i;
				break;
			}
		}
		index = rUndex;
		// Stopping a clip that is already playing rewinds it, so Play starts it again from the
		// beginning.
		if (anim.IsPlaying(anims[rUndex].name))
		{
			anim.Stop(anims[rUndex].name);
		}
		anim.Play(anims[rUndex].name);
	}

	void OnDrawGizmos()
	{
	}

	void Update()
	{
		// While asleep the simulation is skipped entirely; the check at the end of this method
		// puts it to sleep.
		if (!rigidAwake)
		{
			return;
		}

		// Small velocities are snapped to zero only while the body rests at ground height, which
		// lets it fall asleep at the end of this frame.
		if (0.01f > rigidVelocity.magnitude &&
			0.0f == rigidYOffset)
		{
			rigidVelocity = Vector3.zero;
		}


		// Gravity
		rigidGravityForce.x = 0.0f;
		rigidGravityForce.y = -2.98f;
		rigidGravityForce.z = 0;
		rigidForce += rigidGravityForce * rigidMass;
		
		// Update
		rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;
		// The factor is raised to deltaTime and multiplied into itself, so the damping compounds
		// from frame to frame rather than staying constant.
		rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
		rigidVelocity *= rigidDamping;


		// Position update : with GetNormalizedPath Y check
		NavMeshHit comparegHit;
		float rigidYVelocity = rigidVelocity.y;

		// Vertical velocity is accumulated into a height offset instead of being applied to the
		// agent. The offset is clamped at zero, and the vertical speed is dropped when it lands.
		rigidYOffset += rigidVelocity.y;
		if (0 > rigidYOffset)
		{
			rigidYOffset = 0.0f;
			rigidYVelocity = 0.0f;
		}
		// Zeroing y before Move keeps the nav agent's motion horizontal; the saved vertical speed
		// is put back afterwards.
		rigidVelocity.y = 0;

		navMeshAgent.Move(rigidVelocity);
		
		// Area mask -1 covers all areas. If the sampled path point lies higher than the current
		// offset, the body is treated as grounded.
		if (navMeshAgent.SamplePathPosition(-1, 0.0f, out comparegHit))
		{
			if (comparegHit.position.y > rigidYOffset)
			{
				rigidYOffset = 0.0f;
				rigidYVelocity = 0.0f;
			}
		}
		rigidVelocity.y = rigidYVelocity;


		// Force init
		rigidForce = Vector3.zero;

		// An exact zero vector, usually produced by the snap above, stops the simulation until
		// rigidAwake is set again.
		if (Vector3.zero == rigidVelocity)
		{
			rigidAwake = false;
		}
	}

	public override void DieImmediatly()
	{
		// IsDead is set before the Deathing state begins.
		owner.IsDead = true;
		ChangeState(FSMState.Deathing);
	}		

	public override void OnAttributeSkill(PlayerSkillInfoSData skillData)
	{
	}

	public override void OnAttributeCombo(PlayerComboInfoData comboData)
	{
	}

	 public override void PushTest(Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame) 
	 { 
	 }

    public override void OnConditionSkill(PlayerSkillInfoSData skillData)
    {
    }

    public override void OnConditionCombo(PlayerComboInfoData comboData, bool isCritical)
    {
    }

    public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
    {
    }

    public override void OnEnemyCondition(EnemySkillInfoSData skillData)
    {
    }

	void DeathingBegin()
	{
		// @ Destroy
		DestroyObject(owner.gameObject);
		
		
		deathingStartTime = Time.time;

		// 죽었으니 후후후... 이 몹은 못쓴다.

		fadingRecur = owner.GetComponent<FadingEnemyRecur>();

        // The fading component is looked up on the owner first and on the ragdoll object second.
        if (null == fadingRecur)
            fadingRecur = owner.RagdollObj.GetComponent<FadingEnemyRecur>();
		

		isDeathingFade = false;
	}

	IEnumerator DeathingProc()
	{
		do
		{
			// Every branch below sets isDeathingFade, so the death handling runs once; later
			// iterations only yield.
			if (isDeathingFade)
			{
			}
			else
			{
				
                if (null != owner.RagdollObj)
                {
                    // 1. 렙돌 활성화
                    // 2. 리모델링이 있으면 리모델링 되기전 몸통 삭제.
                    Transform[] remodelTe = owner.ModelPref.transform.parent.GetComponentsInChildren<Transform>();
                    foreach (Transform te in remodelTe)
                    {
                        // The name match is case-sensitive and removes every child transform whose
                        // name contains this text, along with its subtree.
                        if (te.name.Contains("weapon"))
                            DestroyObject(te.gameObject);
                    }
                    DestroyObject(owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().Model);

                    owner.RagdollObj.SetActive(true);

                    // For Sound
                    RegdollRandomSound regdollRandomSound = owner.RagdollObj.GetComponent<RegdollRandomSound>();
                    if (regdollRandomSound)
                    {
                        regdollRandomSound.OutputRagdollRandomSound();
                    }


                    // Direction
                    GameObject ragDollObj = owner.RagdollObj;
                    // The ragdoll is pushed along the player's facing, scaled by RegdollForce and
                    // applied equally to every rigidbody.
                    Vector3 pushDir = playerActor.transform.TransformDirection(Vector3.forward);

                    if (null != ragDollObj)
                    {
                        Rigidbody[] enemyRagdollRigid = ragDollObj.transform.GetComponentsInChildren<Rigidbody>();
                        float regdollForce = owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().RegdollForce;

                        for (int i = 0; i < enemyRagdollRigid.Length; i++)
                        {
                            enemyRagdollRigid[i].AddForce(pushDir * regdollForce);
                        }
                    }



                    fadingRecur.PrepareForFading();

                    isDeathingFade = true;
                    deathingFadeStartTime = Time.time;
                }
                else if (null != owner.ModelPref.transform.parent.GetComponentInChildren<Rigidbody>())
                {
                    Rigidbody[] enemyRagdollRigid = owner.ModelPref.transform.parent.GetComponentsInChildren<Rigidbody>();
                    for (int i = 0; i < enemyRagdollRigid.Length; i++)
                    {
                        enemyRagdollRigid[i].WakeUp();
                    }

                    fadingRecur.PrepareForFading();





                    isDeathingFade = true;
                    deathingFadeStartTime = Time.time;
                }
                else
                {
                    fadingRecur.PrepareForFading();

                    isDeathingFade = true;
                    deathingFadeStartTime = Time.time;
                }
				
			}
			yield return 0;
		}while (true);
	}

	void DeathingEnd()
	{
	}

    void MoveTriggerBegin()
    {
        // Idle Ani Update
        ChangeAnimRandomArray(0.0f, owner.MineProperty.AnimSet.AnimSetData[3].animation, out MoveTriggerAnimationIdx);


        // Effect
        if (null == MoveTriggerEffElapsed)
        {
            MoveTriggerEffElapsed = new float[2];
        }
        for (int i = 0; i < MoveTriggerEffElapsed.Length; i++)
        {
            // MaxValue elapsed and unfired flags mark both effects as not yet triggered.
            MoveTriggerEffElapsed[i] = float.MaxValue;
        }
        if (null == MoveTriggerEffFired)
        {
            MoveTriggerEffFired = new bool[2];
        }
        for (int i = 0; i < MoveTriggerEffFired.Length; i++)
        {
            MoveTriggerEffFired[i] = false;
        }
        

        // To Way Points
        EnemySpawnPoints = owner.enemyZone;

        // Valid point process
        WayPointMoveZone way;
        NavMeshHit comparegHit;
        for (int i = 0; i < EnemySpawnPoints.WayPoints.Length; i++)
        {
            way = EnemySpawnPoints.WayPoints[i];
            // Waypoints within 5 units of the nav mesh are snapped onto it; points farther away
            // keep their position. This moves the shared waypoint transforms themselves.
            if (NavMesh.SamplePosition(way.transform.position, out comparegHit, 5.0f, -1))
            {
                way.transform.position = comparegHit.position;
            }
        }

    }


    IEnumerator MoveTriggerProc()
    {
        do
        {
			EnemyBasicAnimationSetData animSetData = owner.MineProperty.AnimSet.AnimSetData[3];
			// Frame numbers are converted to seconds at 30 per second, so frame 15 becomes 0.5.
			float[] beginEffFrame = {
				animSetData.beginFrame[0] * (1.0f / 30.0f), animSetData.beginFrame[1] * (1.0f / 30.0f)
			}; // new animation가 30 frame based라는 가정

			AnimationState currentAnimationState = anim[owner.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name];

			int curWayIdx = 0;
			int curLoopCnt = 0;

			// Heading is measured from the position where the previous waypoint was reached, not
			// from the current position, so the owner keeps to the line between points.
			Vector3 priorPos = owner.transform.position;
			Vector3 moveDir = Vector3.zero;

			while (true)
			{
				if (!anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name))
				{
					anim.Play(owner.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name);
				}

				// @@@@@ Direction
				moveDir = (EnemySpawnPoints.WayPoints[curWayIdx].Waypoint.transform.position - priorPos).normalized;
				owner.transform.forward = moveDir;

				// @@@@@ Excute
				owner.transform.position += owner.transform.forward * aiSet.SpeedRun * Time.deltaTime;

				// @@@@@ New Point?
				if (EnemySpawnPoints.WayPoints[curWayIdx].WayPointsCheckRange > (owner.transform.position - EnemySpawnPoints.WayPoints[curWayIdx].Waypoint.transform.position).magnitude)
				{
					// @@@@@ Last Point
					if (curWayIdx == EnemySpawnPoints.WayPoints.Length - 1)
					{
						// @@@@@ One ?
						if (EnemySpawnPoints.LoopMove == 0)
						{
							priorPos = owner.transform.position;
							curWayIdx = 0;
						}
						else
						{
							// @@@@ last index && Loop
							if (curLoopCnt + 1 == EnemySpawnPoints.LoopMove)
							{
								DestroyObject(owner.gameObject);
								yield return 0;
							}
							else
							{
								priorPos = owner.transform.position;
								curWayIdx = 0;
								curLoopCnt++;
							}
						}
					}
					else
					{
						priorPos = owner.transform.position;
						curWayIdx++;
					}
				}

				owner.FireEffSyncAnim(ref animSetData, ref currentAnimationState, ref MoveTriggerEffElapsed, ref MoveTriggerEffFired, ref beginEffFrame);

				yield return 0;
			}
        }
        while (false);
    }

    void MoveTriggerEnd()
    {
    }
}

/*
 * Partial coroutine bodies for a boss enemy's finite-state machine. Each state runs as a per-frame
 * loop that animates and moves the boss, then calls ChangeState and ends with yield break.
 * Waypoint following leads to Chasing or Wandering; Wandering leads to Idle or Chasing; Pursuit
 * and Rotate end in AttackIdle; Condition and Search return to Chasing. State is shared through
 * fields on the partial class, such as rotateAngle, the per-state effect timers, wanderingFoward
 * and CurrentTargetActor. Several states call FireEffSyncAnim each frame with frame offsets
 * converted to seconds.
 */
using UnityEngine;
using System.Collections;


public partial class EnemyAIFSMBoss : EnemyAIFSM
{
  #region Enums
  public enum AggressiveType
  {
    None = 0,
    AttackHigh,
    AttackLow,
    DefenseHigh,
    DefenseLow,
    LevelHigh,
    HPFull,
    HPHigh,
    HPLow,
    BattlePointHead,
  }

  /// <summary>
  /// States the machine can be switched to with ChangeState; MAX_ follows the last real state, so
  /// its value equals the number of entries before it, including None.
  /// </summary>
  public enum FSMState
  {
    None = 0,
    Idle,
    Wandering,
    Chasing,
    Attacking,
    AttackIdle,
    Fleeing,
    Deathing,
    Condition,
    MoveTrigger,
    PostAttack_Away,    
    Escape,
    ScenarioCondition,
    Search,
    MoveDestination,
    Pursuit,
    Rotate,

    MAX_
  }

  private enum ConditionPriority
  {
    BlowUp = 0,
    KnockDown = 1,
    KnockBack = 2,
    Stiff = 3
  }

  /// <summary>
  /// Boss tuning values held as enum constants; MAX_ is larger than BossSkillLock.
  /// </summary>
  private enum eBOSSConditions
  {
    BossInitHPPercent = 100,
    BossSkillLock = 9999999,
    MAX_ = 10000000
  }

  private enum AttackingState
  {
    LookAt = 0,
    Attacking = 1,
  }

  #endregion

  #region MoveTriggerSearch
  public IEnumerator MoveTriggerSearch()
  {
    // Animation set slot 3 supplies both the looping clip and the effect timing for this state;
    // the same slot is used by ChasingState and PursuitState.
    EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[3];
    
    //시작스파크이펙트용 데이타(지연후 발생용)
    float[] timeInfo = { animSet.beginFrame[0] / 30.0f,
                         animSet.beginFrame[1] / 30.0f };
    
    
    // 애니메이션
    AnimationState animFrame = anim[enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name];
    
	
    // Index of the next waypoint to reach in EnemySpawnPoints.WayPoints, visited in array order.
    int wayPointIdx = 0;
		
    // Start point of the current leg: it is updated only on reaching a waypoint, so each frame
    // steers from the last reached point toward the next one.
    Vector3 currPos = enemyActor.transform.position;
    float targetDist = 0.0f;
    
    // Chooses the distance used for the player check in the loop: player distance when the player
    // is inside PlayerSeachRange, alive and not in a cinematic, otherwise GetTargetDist. Without
    // the priority flag, the smaller of the two is used. It is computed once, on entry.
    if (aiSet.isSearchPriorityPlayer)
    {
      if (GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && 
              ((playerActor.IsDead == false && playerActor.IsCinematic == false) || 
              (enemyActor.MineProperty.AISet.isWaypointIgnore == true && playerActor.IsDead == false && playerActor.IsCinematic == false)))
      {
        targetDist = GetPlayerDist();
      }
      else targetDist = GetTargetDist();
    }
    else
    {
      if (GetPlayerDist() > GetTargetDist()) targetDist = GetTargetDist();
      else targetDist = GetPlayerDist();
    }
    
    while (true)
    {
      if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name) == false)
      {
        anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[MoveTriggerAnimationIdx].name);
      }

      // Heading is recomputed every frame from the fixed leg start, so the boss moves in a
      // straight line toward the waypoint at SpeedRun.
      Vector3 dir = (EnemySpawnPoints.WayPoints[wayPointIdx].Waypoint.transform.position - currPos).normalized;
      enemyActor.transform.forward = dir;
			
      enemyActor.transform.position += enemyActor.transform.forward * aiSet.SpeedRun * Time.deltaTime;
		
			// A waypoint counts as reached once the boss is within its WayPointsCheckRange; the
			// next leg then begins from the current position.
			if (EnemySpawnPoints.WayPoints[wayPointIdx].WayPointsCheckRange > (enemyActor.transform.position - EnemySpawnPoints.WayPoints[wayPointIdx].Waypoint.transform.position).magnitude)
			{                
        currPos = enemyActor.transform.position;
        ++wayPointIdx;
			}

      // Player Search
      if ((targetDist <= enemyActor.MineProperty.AISet.PlayerSeachRange && (playerActor.IsDead == false && playerActor.IsCinematic == false)) || 
              (enemyActor.MineProperty.AISet.isWaypointIgnore == true && GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange && playerActor.IsDead == false && playerActor.IsCinematic == false))
      {
        ChangeState(FSMState.Chasing);
        yield break;
      }

      // Wander State로 이동
      if (wayPointIdx == EnemySpawnPoints.WayPoints.Length)
      {
        ChangeState(FSMState.Wandering);
        yield break;
      }
      
      // Drives the delayed start effect from the elapsed time of the looping clip; the elapsed and
      // fired values are fields, so they persist across frames.
      enemyActor.FireEffSyncAnim(ref animSet, ref animFrame, ref this.MoveTriggerEffElapsed, ref this.MoveTriggerEffFired, ref timeInfo);
      yield return null;
    }
  }
  #endregion

  #region ChasingState
  public IEnumerator ChasingState()
  {
    EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[3];
    
    //시작스파크이펙트용 데이타(지연후 발생용)
    float[] timeInfo = { animSet.beginFrame[0] / 30.0f,
                         animSet.beginFrame[1] / 30.0f };
    
    // 애니메이션
    AnimationState animFrame = anim[enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[chaseAnimationIdx].name];

    Vector3 dirToPos = Vector3.zero;
    Vector3 targetPos = Vector3.zero;
    float offsetRadius = 0.0f;

    // Picks the actor to measure from: the player when fight priority is set, else
    // CurrentTargetActor, else the player as a fallback.
    if (aiSet.isFightPriorirtyPlayer == true)
    {
      dirToPos = (enemyActor.transform.position - playerActor.transform.position).normalized;
      targetPos = playerActor.transform.position;
    }
    else if (this.CurrentTargetActor != null)
    {
      dirToPos = (enemyActor.transform.position - CurrentTargetActor.transform.position).normalized;
      targetPos = CurrentTargetActor.transform.position;
    }
    else
    {
      dirToPos = (enemyActor.transform.position - playerActor.transform.position).normalized;
      targetPos = playerActor.transform.position;
    }

    dirToPos.y = 0.0f;
    // The destination lies PostAttack_AwayDistance from the boss, along the flattened direction
    // from that actor toward the boss.
    offsetRadius = enemyActor.MineProperty.AIProbSet.PostAttack_AwayDistance;

    Vector3 afterFightDir = dirToPos;
    afterFightDir.y = 0.0f;
    Vector3 destination = enemyActor.transform.position + afterFightDir * offsetRadius;

    NavMeshHit hit;
    // Accepts the destination only if the NavMesh has a point within 0.1 units; otherwise the
    // state restarts itself through ChangeState.
    if (NavMesh.SamplePosition(destination, out hit, 0.1f, NavMesh.AllAreas))
    {
      destination = hit.position;
    }
    else
    {
      ChangeState(FSMState.Chasing);
      yield break;
    }

    if (!navMeshAgent.pathPending && destination.x != Mathf.Infinity)
    {
      navMeshAgent.destination = destination;
    }

    float rayTraceTime = 0.0f;
    bool isChounsulSoundSet = false;
    int randomValue = -1;
    while (true)
    {
      // Within 0.5 units of the agent destination the boss is treated as arrived: it picks a
      // random clip from set 1 once, then keeps turning to face the player.
      if ((enemyActor.transform.position - navMeshAgent.destination).magnitude <= 0.5f)
      {
        // destination에 도착했으면..        
        if(isChounsulSoundSet == false)
        {
          isChounsulSoundSet = true;
          randomValue = -1;
          ChangeAnimRandomArray(0.0f, enemyActor.MineProperty.AnimSet.AnimSetData[1].animation, out randomValue);
        }
        
        Vector3 dirToPlayer = playerActor.transform.position - enemyActor.transform.position;
        dirToPlayer.Normalize();
        dirToPlayer.y = 0.0f;
        enemyActor.transform.forward = dirToPlayer.normalized;
        // After 0.5 s spent at the destination the state restarts, so a new destination is
        // computed from fresh positions.
        rayTraceTime += Time.deltaTime;
        if(rayTraceTime >= 0.5f)
        {
          ChangeState(FSMState.Chasing); 
          yield break;
        }
      }
      
      // MoveVibration runs once per skill whose condition is Move, so two such skills trigger it
      // twice in the same frame.
      for (int idx = 0; idx < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++idx)
      {
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[idx].Conditions == ECondition.Move)
        {
          MoveVibration();
        }
      }
      
      // A dead player or a cinematic ends the chase in Idle before the effect update for this
      // frame.
      if (InGameInitializer.Instance.PlayerActorInst.IsDead == true || playerActor.IsCinematic == true)
      {
        ChangeState(FSMState.Idle);
        yield break;
      }

      enemyActor.FireEffSyncAnim(ref animSet, ref animFrame, ref this.chaseEffElapsed, ref this.chaseEffFired, ref timeInfo);
      yield return null;
    }
  }
  #endregion

  #region PursuitState
  public IEnumerator PursuitState()
  {
    EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[3];
    
    //시작스파크이펙트용 데이타(지연후 발생용)
    float[] timeInfo = { animSet.beginFrame[0] / 30.0f,
                         animSet.beginFrame[1] / 30.0f };
    
    // 애니메이션
    AnimationState animFrame = anim[enemyActor.MineProperty.AnimSet.AnimSetData[3].animation[animationIdx].name];
    
    Vector3 dirToPos = Vector3.zero;
    float distance = 0.0f;
    
    while (true)
    {
      distance = 0.0f;
      
      if (this.CurrentTargetActor != null)
      {
        distance = (this.CurrentTargetActor.transform.position - this.transform.position).magnitude;
      }
      else
      {
        distance = GetTargetDist();
      }
      
      // Pursuit ends in AttackIdle when the target is closer than pursuitRange, or when more than
      // 5 seconds have passed since pursuitStartTime, whichever comes first.
      if (pursuitRange > distance || Time.time - pursuitStartTime > 5.0f)
      {
        ChangeState(FSMState.AttackIdle);
        yield break;
      }
      
      enemyActor.FireEffSyncAnim(ref animSet, ref animFrame, ref this.effElapsed, ref this.effFired, ref timeInfo);
      // Movement only happens with a CurrentTargetActor; without one the boss stays in place while
      // the distance is read from GetTargetDist.
      if (this.CurrentTargetActor != null)
      {
        dirToPos = this.CurrentTargetActor.transform.position - this.transform.position;
        dirToPos.Normalize();
        dirToPos.y = 0.0f;
        this.transform.forward = dirToPos;
        transform.position += (dirToPos * Time.deltaTime * enemyActor.MineProperty.AISet.SpeedRun);
      }
      yield return null;
    }
  }
  #endregion

  #region RotateState
  public IEnumerator RotateState()
  {
    bool isRotateDone = false;
    // Degrees per frame for a full turn in RotateTime seconds; for example, RotateTime 2 at 0.02 s
    // frames gives 360 / 2 * 0.02 = 3.6 degrees.
    float deltaTotalAngle = 360.0f / enemyActor.MineProperty.AISet.RotateTime * Time.deltaTime;
    
    while (true)
    {
      isRotateDone = false;
      
      deltaTotalAngle = 360.0f / enemyActor.MineProperty.AISet.RotateTime * Time.deltaTime;
      
      // The turn clip is played only when the set index and clip index are in range; the rotation
      // itself runs either way.
      if (enemyActor.MineProperty.AnimSet.AnimSetData.Length > rotateAnimSetIndex && animationIdx >= 0)
      {
        if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[rotateAnimSetIndex].animation[animationIdx].name) == false)
        {
          anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[rotateAnimSetIndex].animation[animationIdx].name);
        }
      }
      
      // When the remaining rotateAngle is smaller than one step, the step is clamped to it and
      // this frame finishes the turn.
      if (deltaTotalAngle > Mathf.Abs(rotateAngle))
      {
        deltaTotalAngle = Mathf.Abs(rotateAngle);
        isRotateDone = true;
      }
      
      Vector3 dirToPos = Vector3.zero;
      // Set 18 is the right-turn clip slot, as in SearchState, and rotates by a positive yaw; any
      // other set rotates the other way.
      if (this.rotateAnimSetIndex == 18)
      {
        dirToPos = Quaternion.Euler(0, deltaTotalAngle, 0) * this.transform.forward;
      }
      else
      {
        dirToPos = Quaternion.Euler(0, -deltaTotalAngle, 0) * this.transform.forward;
      }
      
      dirToPos.Normalize();
      this.transform.forward = dirToPos;
      // rotateAngle holds the degrees still to turn, so it drops by each applied step; with 90 and
      // 3.6-degree steps it reaches the clamp after about 25 frames.
      this.rotateAngle -= deltaTotalAngle;
      
      if (isRotateDone == true)
      {
        ChangeState(FSMState.AttackIdle);
        yield break;
      }
      
      yield return null;
    }
  }
  #endregion

  #region ConditionState
  public IEnumerator ConditionState()
  {
    // isPartsAni stays true while the parts condition clip plays and is cleared once that clip
    // ends.
    isPartsAni = true;
    bool isPartsAnimPlaying = false;

    AnimationClip conditionAnim = enemyActor.MineProperty.AnimSet.AnimSetData[14].animation[0];

    // Attack anim을 partsAni를 끄고, conditionAni를 켬.    
    while (true)
    {
      // The parts clip is started once; on later frames the loop only waits for it to stop
      // playing.
      if (isPartsAnimPlaying == false)
      {
        if (anim.IsPlaying(parts.ConditionAni.name) == false)
        {
          anim.Play(parts.ConditionAni.name);
          isPartsAnimPlaying = true;
        }
      }

      if (isPartsAnimPlaying)
      {
        if (anim.IsPlaying(parts.ConditionAni.name) == false)
        {
          isPartsAni = false;

          anim.Play(conditionAnim.name);

          // The body condition clip from set 14 plays for its full length before the boss returns
          // to Chasing.
          yield return new WaitForSeconds(conditionAnim.length);

          ChangeState(FSMState.Chasing);
          yield break;
        }
      }

      yield return null;
    }
  }
  #endregion

  #region SearchState
  public IEnumerator SearchState()
  {
    AnimationClip turnLeftClip = enemyActor.MineProperty.AnimSet.AnimSetData[17].animation[0];
    AnimationClip turnRightClip = enemyActor.MineProperty.AnimSet.AnimSetData[18].animation[0];
    AnimationClip currentTurnClip = null;
    bool isTurning = false;

    float turnAngle = 0.0f;
    float turnDegrees = 0.0f;
    // Turn timing runs from frame 0 to frame 40 of the clip, converted to seconds; at 30 fps the
    // window ends at 40 / 30 ≈ 1.33 s.
    float clipFrameRate = turnLeftClip.frameRate;
    float turnStartTime = 0.0f / clipFrameRate;
    float turnEndTime = 40.0f / clipFrameRate;
    Quaternion startRotation = this.transform.rotation;

    // Random.Range on ints excludes the upper bound, so turnChoice is 0 to 4 and the turn branch
    // runs for 2 of 5 values; the rest go straight to Chasing.
    int turnChoice = Random.Range(0, 5);
    // Called before CurrentTargetActor is read below.
    GetSearchUserDistance();

    Vector3 targetForward = CurrentTargetActor.transform.forward;
    Vector3 selfForward = enemyActor.transform.forward;

    // Vector3.Angle gives 0 to 180 degrees; when AngleDir reports the other side it is mapped to
    // 360 minus that, so 90 becomes 270, giving a 0 to 360 range.
    turnAngle = Vector3.Angle(targetForward, selfForward);
    if (AngleDir(selfForward, targetForward, Vector3.up) == -1)
    {
      turnAngle = 360.0f - turnAngle;
      // Wraps a value that rounds to 360 back to about 0, so it falls into the right-turn range.
      if (turnAngle > 359.9999f)
      {
        turnAngle -= 360.0f;
      }
    }
    
    while (true)
    {
      if (turnChoice <= 1)
      {
        // A turn clip is chosen only once no animation is playing: angles 0 to 180 use the right
        // turn (set 18), others the left turn (set 17).
        if (anim.isPlaying == false)
        {
          if (0.0f <= turnAngle && 180.0f >= turnAngle)
          {
            anim.CrossFade(turnRightClip.name);
            currentTurnClip = enemyActor.MineProperty.AnimSet.AnimSetData[18].animation[0];
            isTurning = true;
          }
          else if (181.0f <= turnAngle || 360.0f >= turnAngle)
          {
            anim.CrossFade(turnLeftClip.name);
            currentTurnClip = enemyActor.MineProperty.AnimSet.AnimSetData[17].animation[0];
            isTurning = true;
          }
        }

        if (isTurning)
        {
          if (enemyActor.MineProperty.Anim[currentTurnClip.name].time >= turnStartTime)
          {
            if (enemyActor.MineProperty.Anim[currentTurnClip.name].time - 1.0f <= turnEndTime - 0.1f)
            {
              // Yaw is applied as a fraction of the turn window: halfway through a 1.33 s window
              // with a right turn gives 0.5 * 45 = 22.5 degrees from startRotation.
              float clipElapsed = enemyActor.MineProperty.Anim[currentTurnClip.name].time - turnStartTime;
              float clipDuration = turnEndTime - turnStartTime;

              if (currentTurnClip.name.Equals(turnLeftClip.name))
              {
                turnDegrees = -45.0f;
              }
              else if (currentTurnClip.name.Equals(turnRightClip.name))
              {
                turnDegrees = 45.0f;
              }

              this.transform.rotation = startRotation * Quaternion.AngleAxis(clipElapsed / clipDuration * turnDegrees, Vector3.up);
            }
          }
        }

        if (isTurning)
        {
          // Within 0.1 s of the window end the rotation snaps to the full ±45 degrees, so frame
          // timing cannot leave the turn short, and the boss returns to Chasing.
          if (turnEndTime - 0.1f <= enemyActor.MineProperty.Anim[currentTurnClip.name].time)
          {
            this.transform.rotation = startRotation * Quaternion.AngleAxis(turnDegrees, Vector3.up);
            ChangeState(FSMState.Chasing);
            yield break;
          }
        }
      }
      else
      {
        ChangeState(FSMState.Chasing);
        yield break;
      }

      yield return null;
    }
  }
  #endregion

  #region WanderingState
  public IEnumerator WanderingState()
  {
    // Wandering uses animation set slot 2 for both its looping clip and its effect timing.
    EnemyBasicAnimationSetData animSet = enemyActor.MineProperty.AnimSet.AnimSetData[2];
    
    //시작스파크이펙트용 데이타(지연후 발생용)
    float[] timeInfo = { animSet.beginFrame[0] / 30.0f,
                         animSet.beginFrame[1] / 30.0f };  

    // 애니메이션
    AnimationState animFrame = anim[enemyActor.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name];
	
    // Starting at minus one frame time makes the first loop increment bring the accumulator to
    // zero.
    wanderingAccTime = -Time.deltaTime;        
    
    float targetDist = 0.0f;
    // Same distance choice as MoveTriggerSearch, made once on entry, so the chase check below uses
    // the distance measured at entry.
    if (aiSet.isSearchPriorityPlayer)
    {
      if (GetPlayerDist() <= enemyActor.MineProperty.AISet.PlayerSeachRange &&
              (playerActor.IsDead == false && playerActor.IsCinematic == false))
      {
        targetDist = GetPlayerDist();
      }
      else targetDist = GetTargetDist();
    }
    else
    {
      if (GetPlayerDist() > GetTargetDist()) targetDist = GetTargetDist();
      else targetDist = GetPlayerDist();
    }
        
    while (true)
    {
      if (anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name) == false)
      {
        anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[2].animation[wanderAnimationIdx].name);
      }
		
      wanderingAccTime += Time.deltaTime;
      
      for (int idx = 0; idx < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++idx)
      {
        if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[idx].Conditions == ECondition.Move)
        {
          MoveVibration();
        }
      }
      
      // Wandering ends in Idle after randDuration seconds.
      if (wanderingAccTime >= randDuration)
      {
        ChangeState(FSMState.Idle);
        yield break;
      }

      // The boss leaves wandering for Chasing when the entry distance is within AttackRangeMax and
      // the player is alive and not in a cinematic.
      if (targetDist <= enemyActor.MineProperty.AISet.AttackRangeMax && (this.playerActor.IsDead == false && this.playerActor.IsCinematic == false))
      {
        ChangeState(FSMState.Chasing);
        yield break;
      }

      // Random Position으로 이동      
      Vector3 currToDestinationSpeed = wanderingFoward * aiSet.SpeedWalk * Time.deltaTime;

      // The step along wanderingFoward at SpeedWalk is applied through the agent, so the agent's
      // own next position can be checked against the NavMesh.
      navMeshAgent.Move(currToDestinationSpeed);

      NavMeshHit hit;
      // With a zero search radius, the sample succeeds only on the NavMesh itself; a miss, or any
      // positive hit distance, means the boss walked off the mesh and it stops in Idle.
      if (NavMesh.SamplePosition(navMeshAgent.nextPosition, out hit, 0f, NavMesh.AllAreas))
      {
        if (0.0f < hit.distance)
        {
          ChangeState(FSMState.Idle);
          yield break;
        }
      }
      else
      {
        ChangeState(FSMState.Idle);
        yield break;
      }
      
      enemyActor.transform.forward = wanderingFoward;
      // The sampled NavMesh point is stored as the last valid wandering position.
      wanderingPrevPos = hit.position;

      enemyActor.FireEffSyncAnim(ref animSet, ref animFrame, ref this.wanderEffElapsed, ref this.wanderEffFired, ref timeInfo);
      yield return null;
    }
  }
  #endregion
}

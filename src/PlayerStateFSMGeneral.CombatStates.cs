/*
 * Coroutines act as the combat states of the player's finite state machine: defeat, an AI dodge
 * move, combat idle, scripted moves, a passive skill and hit conditions such as knockdown. Each
 * one loads the animation-set data for its state and then loops once per frame. It fires one-shot
 * effects as the clip time passes stored begin times, and it leaves through ChangeState or yield
 * break. The states share fields of the partial class, such as the effect-fired flags, moveCount,
 * destination, animConditionIdx and beginTimeCondition, which are set before the state starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	/// <summary>
	/// In guild war mode it first waits for the current clip to stop, hides the shadow and runs a
	/// 2-second fade-out. When the defeat clip stops playing, it cross-fades to the defeat idle
	/// clip and ends without calling ChangeState.
	/// </summary>
	IEnumerator Defeat()
	{
		if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
		{
			FadeInOut fade = GetComponent<FadeInOut>();

			if (fade == null)
				fade = gameObject.AddComponent<FadeInOut>();

			while (Property.anim.isPlaying)
			{
				yield return null;
			}

			DisAppearShadow(false);
			fade.FadeOut(2.0f);

			while (fade.IsProgress)
			{
				yield return null;
			}
		}

		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Defeat, Property.animDefeat.name, out animSetData, out effAnimationFrames, out animState);

		// defeatEffElapsed and defeatEffFired are fields passed by ref, so flags set inside
		// FireEffSyncAnim carry over to the per-frame check below.
		FireEffSyncAnim(ref animSetData, ref animState, ref defeatEffElapsed, ref defeatEffFired, ref effAnimationFrames);

		bool bResultMovieMode = false;

		// The result sound coroutine starts only for the user's own player with sound enabled. It
		// runs alongside this one and receives the defeat animation state.
		if (owner.IsUserPlayer)
		{
			if (owner.IsEnableSound())
			{
				bResultMovieMode = true;
			}
		}

		if (bResultMovieMode)
		{
			StartCoroutine(StartResult_Sound(animState));
		}

		while (true)
		{
			if (!Property.anim.IsPlaying(Property.animDefeat.name))
			{
				Property.anim.CrossFade(Property.animDefeatIdle.name);
				yield break;
			}
			else
			{
				if (owner.IsUserPlayer)
				{
					// Only slots 0 and 1 are checked, so effAnimationFrames and defeatEffFired
					// need at least two entries. Each slot fires once, on the first frame where
					// the clip time reaches its value. For example, with frames {0.5, 1.2} slot 0
					// fires at time 0.5 or later.
					for (int i = 0; 2 > i; ++i)
					{
						if (!defeatEffFired[i])
						{
							if (animState.time >= effAnimationFrames[i])
							{
								owner.PlayEffOneShot(animSetData, i);
								defeatEffFired[i] = true;
							}
						}
					}
				}

				yield return null;
			}
		} // End of while(true)
	} // End of Defeat()

	/// <summary>
	/// Does the same setup as Defeat but has no fade and no per-frame loop: the effect times are
	/// checked once and the coroutine ends at once.
	/// </summary>
	IEnumerator ObserverDefeat()
	{
		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Defeat, Property.animDefeat.name, out animSetData, out effAnimationFrames, out animState);

		FireEffSyncAnim(ref animSetData, ref animState, ref defeatEffElapsed, ref defeatEffFired, ref effAnimationFrames);

		bool bResultMovieMode = false;

		if (owner.IsUserPlayer)
		{
			if (owner.IsEnableSound())
			{
				bResultMovieMode = true;
			}
		}

		if (bResultMovieMode)
		{
			StartCoroutine(StartResult_Sound(animState));
		}

		if (owner.IsUserPlayer)
		{
			for (int i = 0; 2 > i; ++i)
			{
				if (!defeatEffFired[i])
				{
					if (animState.time >= effAnimationFrames[i])
					{
						owner.PlayEffOneShot(animSetData, i);
						defeatEffFired[i] = true;
					}
				}
			}
		}

		yield break;
	}

	/// <summary>
	/// Only a FriendActor owner runs this; any other owner goes straight to AttackIdle. The owner
	/// turns by aiSet.avoidAngle to a random side and keeps running that way. It stops once it is
	/// farther than ForcedMoveRange from the target and aiSet.movingTime has then passed.
	/// </summary>
	IEnumerator Skill()
	{
		FriendActor fp = owner as FriendActor;

		if (fp == null)
		{
			ChangeState(FSMState.AttackIdle);
			yield break;
		}
		// bFocedMoving stays true for the whole state and is cleared on both exits, death and
		// timeout.
		owner.bFocedMoving = true;
		PlayerAISet.ePattern m = fp.aiPattern;

		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out animSetData, out effAnimationFrames, out animState);

		int rand = Random.Range(0, 2);

		// With int arguments, Random.Range leaves out the upper bound, so rand is 0 or 1. 0 gives
		// -1 and 1 gives +1.
		float fRotation = rand <= 0 ? -1.0f : 1.0f;


		// Rotates forward around world up. For example, avoidAngle 60 with fRotation -1 turns it
		// by -60 degrees. lastRotF is applied again every frame, so the agent's steering cannot
		// change the heading.
		Vector3 lastRotF = Quaternion.AngleAxis(fp.aiSet.avoidAngle * fRotation, new Vector3(0.0f, 1.0f, 0.0f)) * owner.transform.forward;
		lastRotF.Normalize();

		owner.transform.forward = lastRotF;
		bool bSkillEvasionAnimMode = false;

		// For the dodge pattern, the skill runs only if its cooldown for this ID has expired. The
		// cooldown is set to 5 seconds before OnActionSkill runs. While that skill plays, the
		// manual movement below is paused.
		if (m == PlayerAISet.ePattern.EP_DODGE)
		{
			int skillSlot = -1;

			PlayerSkillInfoSData skilldata = Property.getCurrentSkillInfo(skillSlot, 0);

			float cool = 5.0f;

			int id = skilldata.ID;

			float left = actorCoolTimes.GetLeftTime(id);

			if (left <= 0.0f)
			{
				actorCoolTimes.SetTime(cool, id);

				OnActionSkill(1, false);

				bSkillEvasionAnimMode = true;
			}
		}

		Vector3 destPosition = owner.transform.position;

		float enterTime = 0.0f;
		float distanceFromOtherCharacter;
		bool forcedSet = true;

		while (true)
		{
			if (owner.IsDead)
			{
				owner.bFocedMoving = false;
				ChangeState(FSMState.Deathing);
				yield break;
			}
			else
			{
				if (forcedSet)
				{
					if (TargetAgent == null)
						FindTarget(true);

					// The distance is rechecked each frame until it exceeds ForcedMoveRange. Only
					// then does the movingTime timer start, so time spent closer than that range
					// does not count.
					distanceFromOtherCharacter = (TargetAgent.transform.position - owner.transform.position).magnitude;

					if (ForcedMoveRange < distanceFromOtherCharacter)
					{
						enterTime = Time.time;
						forcedSet = false;
					}
				}
				else
				{
					// 일정 시간이 지나야 idle 로 돌아간다. 다만, 이 경우의 체크는 절대적인 시간의 의존을 갖기 때문에, 도중에 명령이 들어오는 경우 FSM 이 변경 될 가능성이 있다.
					if ((Time.time - enterTime) > fp.aiSet.movingTime)
					{
						owner.bFocedMoving = false;
						ChangeState(FSMState.AttackIdle);
						yield break;
					}
				}
				if (bSkillEvasionAnimMode)
				{
					// Evasion mode ends once the current skill is no longer the rolling skill; the
					// run clip then plays and movement resumes.
					if (owner.MineProperty.CurSkillID != GlobalVar.RollingSkillIndex)
					{
						bSkillEvasionAnimMode = false;
						bool RunAnimationPlaySuccess = Property.anim.Play(Property.animRun.name);
					}
				}

				if (!bSkillEvasionAnimMode)
				{
					// The destination moves forward by speed units every frame and keeps adding
					// up, so it runs ahead of the owner. SetDestination is called only when no
					// path is still being computed.
					destPosition += owner.transform.forward * navMeshAgent.speed;

					if (!navMeshAgent.pathPending)
					{
						bool bPandingSucceed = navMeshAgent.SetDestination(destPosition);
					}

					owner.transform.forward = lastRotF;


					FireEffSyncAnim(ref animSetData, ref animState, ref runEffElapsed, ref runEffFired, ref effAnimationFrames);
				}
				yield return 0;
			}
		}
	} // End of Skill()

	/// <summary>
	/// Does nothing until in-game entry is done. In auto play it sets the search range to 20 and
	/// the max attack range to 5; otherwise it finds a target if none is held. After that it fires
	/// idle effects each frame until a cinematic starts.
	/// </summary>
	IEnumerator AttackIdle()
	{
		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Idle, Property.animAttackIdle.name, out animSetData, out effAnimationFrames, out animState);

		if (!InGameData.bInGameEnter)
		{
			yield break;
		}

		if (InGameData.AutoPlay)
		{
			Property.enemySearchRange		= 20.0f;
			Property.AttackRangeMax			= 5.0f;
		}
		else if (null == TargetAgent)
		{
			FindTarget(false);
		}

		while (true)
		{
			if (owner.IsCinematic) yield break;

			if (animState != null)
			{
				FireEffSyncAnim(ref animSetData, ref animState, ref idleEffElapsed, ref idleEffFired, ref effAnimationFrames);
			}

			yield return null;
		}
	} // End of AttackIdle()

	/// <summary>
	/// Waits for any attack to end, then walks through moveCount waypoints, each taken from
	/// BattleGame_GetMoveToDestination. A waypoint counts as reached within sqrt(0.3), about 0.55
	/// units. After the last one, isMoveTo is cleared, the owner faces destination.forward, and the
	/// state becomes AttackIdle.
	/// </summary>
	IEnumerator MoveToState()
	{
		while (IsAttacking())
		{
			yield return null;
		}

		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out animSetData, out effAnimationFrames, out animState);

		if (!Property.anim.IsPlaying(Property.animRun.name))
		{
			bool RunAnimationNow = Property.anim.Play(Property.animRun.name);
		}

		while (moveCount > 0)
		{
			destination.position = BattleGame_GetMoveToDestination();
			navMeshAgent.destination = destination.position;

			while (true)
			{
				// An attack can pause the move on any frame, and the run clip is restarted
				// afterwards.
				while (IsAttacking())
				{
					yield return null;
				}

				if (!Property.anim.IsPlaying(Property.animRun.name))
				{
					Property.anim.Play(Property.animRun.name);
				}

				// Samples the navmesh 1.5 units ahead within a 10-unit radius; an area mask of -1
				// sets every bit. If the nearest navmesh point lies more than sqrt(0.3) from that
				// probe, the destination is requested again.
				Vector3 atPosition = owner.transform.position + owner.transform.forward * 1.5f;
				NavMeshHit nmFoundPos;
				if (NavMesh.SamplePosition(atPosition, out nmFoundPos, 10.0f, -1))
				{
					Vector3 AfterFoundPos = atPosition - nmFoundPos.position;

					if (AfterFoundPos.sqrMagnitude > 0.3f)
					{
						destination.position = BattleGame_GetMoveToDestination();

						navMeshAgent.destination = destination.position;
					}
				}

				Vector3 d = destination.position - owner.transform.position;
				if (d.sqrMagnitude < 0.3f)
				{
					moveCount--;
					// If waypoints remain, the break returns to the outer loop, which fetches the
					// next destination.
					if (moveCount > 0) { }
					else
					{
						isMoveTo = false;
						owner.transform.forward = destination.forward;

						ChangeState(FSMState.AttackIdle);
					}
					break;
				}

				yield return null;
			}
		}
	} // End of MoveToState()

	/// <summary>
	/// Moves to a single destination and ends in AttackIdle facing destination.forward once within
	/// the same squared distance of 0.3.
	/// </summary>
	IEnumerator MoveTo()
	{
		while (IsAttacking())
		{
			yield return null;
		}

		PlayerBasicAnimationSetData animSetData;
		AnimationState animState;
		float[] effAnimationFrames;

		GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out animSetData, out effAnimationFrames, out animState);

		if (!Property.anim.IsPlaying(Property.animRun.name))
		{
			bool RunAnimationNow = Property.anim.Play(Property.animRun.name);
		}

		// Maps revSpeed to a clip speed of 0.5 + (revSpeed - 0.5) * 2, clamped to [0.5,
		// animWalkSpeed]. For example, revSpeed 0.75 gives 1.0, and 0.5 or lower gives 0.5.
		animState.speed = Mathf.Clamp(0.5f + (revSpeed - 0.5f) / 0.5f, 0.5f, animWalkSpeed);

		FireEffSyncAnim(ref animSetData, ref animState, ref runEffElapsed, ref runEffFired, ref effAnimationFrames);

		navMeshAgent.destination = destination.position;

		while (true)
		{
			Vector3 d = destination.position - owner.transform.position;
			if (d.sqrMagnitude < 0.3f)
			{
				owner.transform.forward = destination.forward;

				ChangeState(FSMState.AttackIdle);
				yield break;
			}

			yield return null;
		}
	} // End of MoveTo()

	IEnumerator PassiveSkill()
	{
		PlayerSkillInfoSData skillData = Property.PassiveInfo.SkillInfoData[0];
		SkillEffectInfoData effinfoData = Property.PassiveEffectInfo.SkillEffectInfoDatas[0];
		// Only the first skill and effect entries are used. BeginFrame1 is converted to seconds
		// with the clip's frame rate, so frame 15 at 30 fps gives 0.5 s.
		float animTime = effinfoData.BeginFrame1 / Property.anim[skillData.AnimClip.name].clip.frameRate;

		while (true)
		{
			// When the clip stops, every passive flag is reset (movement allowed, collider off,
			// passive id -1, immortality off) before going to Idle.
			if (!Property.anim.IsPlaying(skillData.AnimClip.name))
			{
				Property.movement.PreventMoving = false;
				Property.colliderPassive.enabled = false;
				animationEnded = false;
				Property.curPassiveSkillID = -1;
				PlayerActor.bImmortal = false;
				ChangeState(FSMState.Idle);
				yield break;
			}
			// Here animationEnded marks that the begin time has passed, so the collider and the
			// delayed effect start once per activation.
			if (!animationEnded && animTime <= Property.anim[skillData.AnimClip.name].time)
			{
				Property.colliderPassive.enabled = true;
				animationEnded = true;
				Property.curPassiveSkillID = 0;
				StartCoroutine(PlayDelayedSkillEff(effinfoData));
			}
			yield return 0;
		}

	}

	/// <summary>
	/// Skipped entirely while bImmortal is set. Stiff uses the KnockBack animation set.
	/// </summary>
	IEnumerator Condition()
	{
		if (PlayerActor.bImmortal)
		{
			yield break;
		}

		bool StandUpState = false;

		bool[] soundPlayed = new bool[2];
		float[] FrameToSoundPlay = new float[2];

		PlayerBasicAnimationSetData.Type specificAnim = PlayerBasicAnimationSetData.Type.MAX_;
		switch (playerskillInfo.Conditions)
		{
		case ECondition.Stiff:
		case ECondition.KnockBack:
			specificAnim = PlayerBasicAnimationSetData.Type.KnockBack;
			break;
		case ECondition.KnockDown:
			specificAnim = PlayerBasicAnimationSetData.Type.KnockDown;
			break;
		case ECondition.Stun:
			specificAnim = PlayerBasicAnimationSetData.Type.Condition_Stun;
			break;
		case ECondition.Fear:
			specificAnim = PlayerBasicAnimationSetData.Type.Condition_Fear;
			break;
		default:
			break;
		}

		PlayerBasicAnimationSetData animSetData = GetCurrentAnimSetData(specificAnim);
		AnimationState animState = Property.anim[animSetData.animation[this.animConditionIdx].name];

		for (int i = 0; FrameToSoundPlay.Length > i; ++i)
		{
			soundPlayed[i] = false;
			// Begin frames are turned into seconds at a fixed 1/30 s per frame, so frame 15
			// becomes 0.5 s. Only the first two beginFrame entries are read.
			FrameToSoundPlay[i] = animSetData.beginFrame[i] * 0.033333335f;
		}

		while (true)
		{
			switch (playerskillInfo.Conditions)
			{
			case ECondition.KnockDown:
				{
					// Knockdown has two phases. When the knockdown clip's length has passed, the
					// StandUp set is loaded with a random clip index, and the timer and sound
					// flags are reset. When the stand-up clip's length has also passed, the state
					// goes to Idle.
					if (isConditionAnim)
					{
						if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)	// 넉다운 모션이 끝났다.
						{
							if (!StandUpState)
							{
								specificAnim = PlayerBasicAnimationSetData.Type.StandUp;
								animCondition = Property.animSet.AnimSetData[(int)specificAnim].animation;
								ChangeAnimRandomArray(0.0f, animCondition, out animConditionIdx);
								beginTimeCondition = Time.time;

								animSetData = GetCurrentAnimSetData(specificAnim);
								animState = Property.anim[animSetData.animation[this.animConditionIdx].name];

								for (int i = 0; FrameToSoundPlay.Length > i; ++i)
								{
									soundPlayed[i] = false;
									FrameToSoundPlay[i] = animSetData.beginFrame[i] * 0.033333335f;
								}

								StandUpState = true;
							}
							else
							{
								ChangeState(FSMState.Idle);
								yield break;
							}
						}
					}

					for (int i = 0; i < soundPlayed.Length; ++i)
					{
						if (!soundPlayed[i])
						{
							if (animState.time >= FrameToSoundPlay[i])
							{
								owner.PlayEffOneShot(animSetData, i);
								soundPlayed[i] = true;
							}
						}
					}
					break;
				}

			case ECondition.KnockBack:
				{
					// Knockback ends when rigidAwake is false; rigidVelocity is cleared first.
					if (!rigidAwake)
					{
						rigidVelocity = Vector3.zero;
						ChangeState(FSMState.Idle);
						yield break;
					}
					for (int i = 0; i < soundPlayed.Length; ++i)
					{
						if (!soundPlayed[i])
						{
							if (animState.time >= FrameToSoundPlay[i])
							{
								owner.PlayEffOneShot(animSetData, i);
								soundPlayed[i] = true;
							}
						}
					}
					yield return 0;
					break;
				}

			default:
				{
					// Other conditions end once the chosen clip's length has passed since
					// beginTimeCondition, but only while isConditionAnim is true.
					if (isConditionAnim)
					{
						if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)	// 동작이 끝났다.
						{
							ChangeState(FSMState.Idle);
							yield break;
						}
					}

					for (int i = 0; i < soundPlayed.Length; ++i)
					{
						if (!soundPlayed[i])
						{
							if (animState.time >= FrameToSoundPlay[i])
							{
								owner.PlayEffOneShot(animSetData, i);
								soundPlayed[i] = true;
							}
						}
					}
					break;
				}
			}

			yield return 0;
		}

	} // End of Condition()
}

/*
 * Drives a legacy Animation component from two inputs: a target AnimState and clip name set
 * through the public AnimStateWill and AnimStringWill, and the joystick axis or rigidbody speed.
 * Update compares the current state with the wanted one; on a change it crossfades once, otherwise
 * it keeps choosing idle, walk or run in Normal state, or follows new clip names in Attack state.
 * Each locomotion choice restarts StatePlayLoop, a coroutine that ticks two wrapping frame timers
 * for the chosen clip until it is stopped by name. Awake builds the state map and sets both states
 * to None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;



public class PlayerAnimController : MonoBehaviour
{
    public enum AnimState
    {
        None = 0,
        Normal,
        Attack,
        MAX_
    }


    /// <summary>
    /// Its walkingSpeed and walkingSnappyness scale rigidbody speed into the move factor used when
    /// the joystick is centered.
    /// </summary>
    public MovementFree movement;

    public GameObject character;

    public UIJoystickListener Joystick;


    public AnimationClip animIdle;
    public AnimationClip animWalk;
    public AnimationClip animRun;

    public AnimationClip animRolling;

    public AnimationClip[] animDamaged; // 피격.

    public AnimationClip[] animKnockDown; // 넉다운 연결모션.
    public AnimationClip[] animBlowUp;// 넉다운 상승.
    public AnimationClip[] animBlowDrop; // 넉다운 체공.
    public AnimationClip[] animBlowDown; // 넉다운 낙하.
	public AnimationClip[] animStandUp; // 넉다운 기상.
	public AnimationClip[] animStun; // 스턴

    public AnimationClip animDeath;

	[HideInInspector]
	public PlayerBasicAnimationSet BasicAnimSet = null;

    // 현재 Animation에 활성화 여부.
    bool isAnimating = false;
    bool isWalking = false;

    /// <summary>
    /// A move factor up to this value picks walk and above it run; exactly 0 picks idle.
    /// </summary>
    readonly float WalkingMax = 0.5f;// 걷기/달리기 한계치는 프레임 개별 처리해주기로함
    readonly float RunningMax = 0.5f;//프레임 개별 처리

    Animation playerAnim = null;//무조건 이것이 기본이니 리소스 멤버로 가지고 루프에서하자.

    //캐릭터 최대 애니메이션 스테이트에 대한 맵핑 처리.
    //응용성을 위해 따로 빼자.
    public Dictionary<PlayerActor.PlayerState, AnimState> StateMapToAnimState = null;//스테이트 맵핑
    /// <summary>
    /// StateMapToAnimState, filled in Awake, maps Idle, Moving and Jumping to Normal and Attacking
    /// to Attack. Update applies AnimStateWill whenever it differs from this field, then copies it
    /// over.
    /// </summary>
    AnimState AnimStateNow = AnimState.None;
    public AnimState AnimStateWill = AnimState.None;
    /// <summary>
    /// In Attack state the clip with this name is crossfaded, and AnimStringPrev lets Update redo
    /// that only when the name changes. The transition case does not update AnimStringPrev, so the
    /// next frame repeats the crossfade unless the name already matched.
    /// </summary>
    public string AnimStringWill = string.Empty;
    //[계속 비교한다.]
    string AnimStringPrev = string.Empty;//가장 최근 input 결과.

    void Awake()
    {
        StateMapToAnimState = new Dictionary<PlayerActor.PlayerState, AnimState>();
        StateMapToAnimState.Add(PlayerActor.PlayerState.Idle, AnimState.Normal);
        StateMapToAnimState.Add(PlayerActor.PlayerState.Moving, AnimState.Normal);
        StateMapToAnimState.Add(PlayerActor.PlayerState.Jumping, AnimState.Normal);
        StateMapToAnimState.Add(PlayerActor.PlayerState.Attacking, AnimState.Attack);

        AnimStateNow = AnimStateWill = AnimState.None;
    }

    IEnumerator StatePlayLoop(PlayerBasicAnimationSetData.Type type)
    {
		// Reads the player's current basic animation set, indexed by type, so PlayerActorInst must
		// exist.
		var animData = InGameInitializer.Instance.PlayerActorInst.GetCurBasicAnimSet().AnimSetData[(int)type];

        if (animData.animation == null || 1 != animData.animation.Length)
        {// 모션이 둘 이상이면 발동 안함.
            yield break;
        }

        // FrameOffset의 부호의 처리를 위한 길이 저장.
        float[] animTime = new float[2];
        // Both timers wrap at the single clip's length.
        for (int i = 0; animTime.Length > i; ++i)
            animTime[i] = animData.animation[0].length;

        float[] animTimerFrame = new float[2];
        for (int i = 0; animTimerFrame.Length > i; ++i)
        {
            // Each timer starts beginFrame/30 s below zero, so beginFrame 15 gives -0.5 s; one
            // more deltaTime is taken off because the loop adds a deltaTime before any frame has
            // passed.
            animTimerFrame[i] = -(animData.beginFrame[i] * (1.0f / 30.0f));
            // timeFromStart의 0회차 문제
            animTimerFrame[i] -= Time.deltaTime;
        }

        //loop
        while (true)
        {
			float animSpeedRatio = 1.0f;
			
			if (type == PlayerBasicAnimationSetData.Type.Run)
			{
				// Run timers advance at the run clip's playback speed; Idle and Walk use 1.
				animSpeedRatio = playerAnim[animRun.name].speed;
			}

            for (int i = 0; 2 > i; ++i)
            {
				animTimerFrame[i] += Time.deltaTime * animSpeedRatio;
                // Wraps by one clip length: length 1.0 and timer 1.02 give 0.02. The loop runs
                // until stopped by name.
                if (animTime[i] < animTimerFrame[i])
                    animTimerFrame[i] -= animTime[i];
            }
            yield return 0;
        }
    }

    void Update()
    {
        if (AnimStateNow != AnimStateWill)
        {
            switch (AnimStateWill)
            {
                case AnimState.Normal:
                    this.StopCoroutine("StatePlayLoop");
                    // Move factor: the joystick magnitude, or when it is centered, horizontal
                    // rigidbody speed over walkingSpeed + 0.02 × walkingSnappyness. With speed 4
                    // and snappyness 50 the divisor is 5, so 2 units/s gives 0.4 (walk), 3 gives
                    // 0.6 (run), and 0.05 or less counts as idle.
                    float magnitudeWill = this.Joystick.normalizedAxis.magnitude;
                    if (0 >= magnitudeWill)
                    {
                        Vector3 moveCheck = this.rigidbody.velocity;
                        moveCheck.y = 0;

                        float velFactor = moveCheck.magnitude /
                            (this.movement.walkingSpeed + 0.02f * this.movement.walkingSnappyness);
                        if (0.01f >= velFactor)
                            magnitudeWill = 0;
                        else
                            magnitudeWill = velFactor;
                    }

                    if (0 == magnitudeWill)
                    {//idle			
                        playerAnim.CrossFade(animIdle.name);
                        playerAnim[animIdle.name].speed = 1.0f;

                        // Started by name so StopCoroutine("StatePlayLoop") can stop it.
                        Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Idle);
                    }
                    else if (WalkingMax >= magnitudeWill)
                    {//walk
                        playerAnim.CrossFade(animWalk.name);
                        playerAnim[animWalk.name].speed = 1.0f;

                        Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Walk);

                    }
                    else
                    {//run
                        playerAnim.CrossFade(animRun.name);
                        playerAnim[animRun.name].speed =
                            Mathf.Clamp(.5f + (magnitudeWill - .5f) / .5f, .5f, 1.0f);
                        playerAnim[animRun.name].speed = 1.0f;

                        Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Run);
                    }

                    break;

                // Unlike Normal, this case leaves any running StatePlayLoop going.
                case AnimState.Attack:
                    playerAnim.CrossFade(AnimStringWill);
                    playerAnim[AnimStringWill].speed = 1.0f;
                    break;
            }

            AnimStateNow = AnimStateWill;
        }
        else
        {
            // 위는 공통으로 한번만 처리하면 되고, 아래는 경우하는 수만큼 있다고 생각하자.

            if (AnimState.Normal == AnimStateNow)
            {// normal state
                // Same move factor as the transition case, recomputed every frame.
                float magnitudeWill = this.Joystick.normalizedAxis.magnitude;
                if (0 >= magnitudeWill)
                {
                    Vector3 moveCheck = this.rigidbody.velocity;
                    moveCheck.y = 0;

                    float velFactor = moveCheck.magnitude /
                        (this.movement.walkingSpeed + 0.02f * this.movement.walkingSnappyness);
                    if (0.01f >= velFactor)
                        magnitudeWill = 0;
                    else
                        magnitudeWill = velFactor;
                }

                if (0 == magnitudeWill)
                {//idle
                    // The loop restarts only when the target clip isn't already playing; a clip
                    // being faded in counts as playing, so this happens once per switch.
                    if (false == playerAnim.IsPlaying(animIdle.name))
                    {
                        this.StopCoroutine("StatePlayLoop");

                        Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Idle);
                    }

                    // Idle is crossfaded every frame, while walk and run crossfade only on a
                    // switch.
                    playerAnim.CrossFade(animIdle.name);
                    playerAnim[animIdle.name].speed = 1.0f;
                }
                else if (WalkingMax >= magnitudeWill)
                {//walk
                    if (false == playerAnim.IsPlaying(animWalk.name))
                    {
						this.StopCoroutine("StatePlayLoop");

						Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Walk);

                        playerAnim.CrossFade(animWalk.name);
                    }
                    playerAnim[animWalk.name].speed = 1.0f;
                }
                else
                {//run
                    if (false == playerAnim.IsPlaying(animRun.name))
                    {
						this.StopCoroutine("StatePlayLoop");

						Coroutine playType = StartCoroutine("StatePlayLoop", PlayerBasicAnimationSetData.Type.Run);

                        playerAnim.CrossFade(animRun.name);
                    }
                    playerAnim[animRun.name].speed =
                        Mathf.Clamp(.5f + (magnitudeWill - .5f) / .5f, .5f, 1.0f);
                    playerAnim[animRun.name].speed = 1.0f;
                }
            }
            else if (AnimState.Attack == AnimStateNow)
            {// battle state
                // Only a changed clip name triggers a new crossfade.
                if (AnimStringWill != AnimStringPrev)
                {
                    playerAnim.CrossFade(AnimStringWill);
                    playerAnim[AnimStringWill].speed = 1.0f;

                    // 새 스트링으로 비교해주자.
                    AnimStringPrev = AnimStringWill;
                }
            }
        }
    }

    public void ResetToIdle()
    {
        // Queues idle with no fade behind the clips now playing instead of cutting them off.
        AnimationState animState = playerAnim.CrossFadeQueued(animIdle.name, 0.0f);
        playerAnim[animIdle.name].speed = 1.0f;
    }





    public void OnResetAnimationSet()
    {

    }



}

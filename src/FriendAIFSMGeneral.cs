/*
 * Runs an AI-controlled companion as a state machine. StartAI picks the first state for the
 * current game mode. Coroutine procs (AttackIdleProc, AttackingProc, AutoMoveProc, SummonProc)
 * loop each frame until they call ChangeState. Update runs the combat step every frame, applies
 * battle-mode decisions, turns the actor toward its target and runs a small gravity and damping
 * integrator. OnActionCombo picks a combo by matching the control sequence against the skill
 * control table. _UpdateCombo then times trails, hit colliders, movement windows and chained
 * combos against the animation clock, and _ResetCombo clears that shared combo state. Effect
 * coroutines poll the same scaled combo clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FriendAIFSMGeneral : PlayerStateFSMGeneral {
	/// <summary>
	/// Taken from InGameInitializer in StartAI. The idle and move procs use it to follow the
	/// player, and SummonBegin and SummonProc use it to raise and clear IsSummonFriend.
	/// </summary>
	PlayerActor playerActor = null;
	FriendActor friendActor = null;
	
	/// <summary>
	/// The combo now playing. Null means no combo, and _UpdateCombo returns at once in that case.
	/// OnActionCombo sets it together with curComboEffectData from the same index, and _ResetCombo
	/// nulls both, so code that reads one assumes the other is set too.
	/// </summary>
	PlayerComboInfoData curComboData = null;
	PlayerComboEffectSetData curComboEffectData = null;
	
	/// <summary>
	/// Set when input lands inside the combo window or when the combo has a NextSkillID.
	/// _UpdateCombo uses it once, when the scaled clock reaches SkillFrame, to call
	/// OnActionCombo(true).
	/// </summary>
	bool	bIsNextCombo = false;
	
	SkillEffectInfoData curSkillEffectData = null;
	bool	bIsNextSkill = false;
	
	PlayerSkillInfoSData nextSkillInfoData = null;
	SkillEffectInfoData nextSkillEffectData = null;
	
	/// <summary>
	/// GetCloseEnemyBossDist sets it from any target whose name contains "TAGENEMY". In boss raid,
	/// AttackingProc reads its IsDead to decide whether to drop back to AttackIdle.
	/// </summary>
	EnemyActor EnemyBossActor = null;
	
	/// <summary>
	/// Holds the weapon animation state that OnActionCombo last restarted. When a combo has both
	/// weapon clips, the right one overwrites the left.
	/// </summary>
	AnimationState attackAnimState = null;
	
	/// <summary>
	/// Filled only in boss raid by StartAI, with keys 0, 1, 2 and so on in the order added.
	/// GetCloseEnemyBossDist scans it.
	/// </summary>
	Dictionary<int, GameObject> dicBattleTarget = new Dictionary<int, GameObject>();
	
	// @ Combat Info
	GUIStyle LabelStyle;
	GUIStyle LabelStyle1;

	/// <summary>
	/// Once a target exists, lazily builds two 18-point label styles, white and blue, and keeps
	/// them for later frames. The method itself draws nothing.
	/// </summary>
	void OnDrawGizmos()
	{
		if (TargetAgent == null)
			return;
			
		if (LabelStyle == null)
		{
			LabelStyle = new GUIStyle();
			LabelStyle.fontSize = 18;
			LabelStyle.normal.textColor = Color.white;
		}
		if (LabelStyle1 == null)
		{
			LabelStyle1 = new GUIStyle();
			LabelStyle1.fontSize = 18;
			LabelStyle1.normal.textColor = Color.blue;
		}
	}
	
	/// <summary>
	/// AttackingBegin sets this in boss raid. BattleGame_Update makes no boss-raid decisions until
	/// it is true.
	/// </summary>
	bool fightBegin = false;
	
	// Friend Health Potion
	float _HealthPotionCoolTime				= 0.0f;
	
	/// <summary>
	/// SummonBegin fills it from the equipped weapon type. SummonProc plays it and waits for it to
	/// finish.
	/// </summary>
	string strSummonAniname = string.Empty;
	
	#region イニシャライズ関連
	/// <summary>
	/// Looks up owner early so it exists before StartAI runs. StartAI does the same lookup again.
	/// </summary>
	public override void ReadyAI()
	{
		// プレイヤー情報を取得するためのルート
		owner = GetComponent<FriendActor>();
	}
	
	/// <summary>
	/// The order matters here. owner and Property must be set before the nav agent and rigidbody
	/// are set up, and before any state change, because the procs and Update read Property.
	/// </summary>
	public override void StartAI()
	{
		// The priority table is a shared field, so it is built only while it is still null and
		// later calls reuse it.
		if (constDictConditionPriority == null)
		{
			constDictConditionPriority = new Dictionary<ECondition, ConditionPriority>();
			constDictConditionPriority.Add(ECondition.BlowUp, ConditionPriority.BlowUp);
			constDictConditionPriority.Add(ECondition.KnockDown, ConditionPriority.KnockDown);
			constDictConditionPriority.Add(ECondition.KnockBack, ConditionPriority.KnockBack);
			constDictConditionPriority.Add(ECondition.Stiff, ConditionPriority.Stiff);
		}
		
		owner = GetComponent<FriendActor>();
		Property 			= owner.MineProperty;
		// Stops every animation on the model so the first state starts from a clean animation.
		Property.anim.Stop();

		// The player actor is cached here. Summon, follow and run-speed syncing later read it.
		playerActor 		= InGameInitializer.Instance.PlayerActorInst;
		
		_InitNavAgent();
		_InitRigidBody();
		
		// Boss Raid
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			// Objects tagged EnemyBoss are collected, skipping any named "FriendActor" so this
			// companion never targets itself.
			GameObject[] listObj = GameObject.FindGameObjectsWithTag("EnemyBoss");
			
			dicBattleTarget.Clear();
			// i advances only when an entry is added, so the keys stay 0, 1, 2 and so on even when
			// objects are skipped.
			int i = 0;
			foreach (var item in listObj)
			{
				if (item.tag == "EnemyBoss")
				{
					if (item.gameObject.name.Equals("FriendActor"))
					{
						continue;
					}
				
					dicBattleTarget.Add(i, item);
					i++;
				}
			}
		}
		
		// Target 초기화
		EnemyManager.Instance.ChangeTargetActor(owner);
		
		// In story mode the summon plays only once. bUseFriend is set afterwards, so a later
		// StartAI goes straight to AutoMove.
		if(GlobalVar.GameMode == EGameMode.E_GM_STORY) {
			// For normal story mode
			if(InGameData.bUseFriend == false) {
				// Summon state
				ChangeState(FSMState.Summon);
				InGameData.bUseFriend 	= true;
			} else {
				ChangeState(FSMState.AutoMove);
			}
		}
		// Guild Battle.
		else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
		{
			// Guild war clears every cooldown and arms a 3-second start wait. AttackIdleProc uses
			// the wait once, and Update will not force AutoMove while it is set.
			actorCoolTimes.ClearAll();
			
			_StartWait = true;
			_StartWait_Time = 3.0f;
			
			stuckAttackAnim = false;

			ChangeState(FSMState.Summon);
		}
		else
		{
			ChangeState(FSMState.AutoMove);
		}
		// Records the state chosen above as the previous state, so the first later transition has
		// a valid prevState.
		prevState = state;
		
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1  ||  GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
		{
			// In PvP and guild war, a coroutine that never ends re-picks the target every
			// AIRecalcTime seconds, on top of FindTarget.
			StartCoroutine(FindTargetProc());
		}

		// Battle modes create the AI proxy here. BattleGame_Update does nothing until that proxy
		// exists.
		if (IsBattleGameMode())
		{
			BattleGame_Initialize();
		}
	}
    #endregion
	
#region combat 관련
	/// <summary>
	/// Runs once per frame from _CombatUpdate while a combo is active. Every window below compares
	/// a frame range, turned into seconds, with the current time of the body animation clip.
	/// </summary>
	void _UpdateCombo()
	{
		// While PlayerActor.bImmortal is set, the combo clock does not advance and no windows
		// change.
		if (PlayerActor.bImmortal)
			return;
	
		if (curComboData == null)
			return;

		// Turns authored frame numbers into clip seconds. For example, frame 15 at 30 fps gives
		// 0.5 s, which is then compared with the animation state's time.
		float frameRate = curComboData.AnimClip.frameRate;

		// When CharTimeShiftTime is positive, normal speed comes back only after that many seconds
		// since LastCharTimeScaleStartTime. For example, a shift of 0.3 started at 10.0 is
		// restored after 10.3. The body clip adds fIncreaseAttackSpeed, but the weapon clips use
		// plain animSpeed.
		if (0 < curComboData.CharTimeShiftTime) {
			if (Time.time - Property.LastCharTimeScaleStartTime > curComboData.CharTimeShiftTime) {
				Property.LastCharTimeScale = 1f + PlayerActor.fIncreaseAttackSpeed;

				Property.anim[curComboData.AnimClip.name].speed			= animSpeed + PlayerActor.fIncreaseAttackSpeed;
				if (null != curComboData.WeaponLAnimClip)
					Property.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[curComboData.WeaponLAnimClip.name].speed = animSpeed;
				if (null != curComboData.WeaponRAnimClip)
					Property.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[curComboData.WeaponRAnimClip.name].speed = animSpeed;
			}
		} else {
			Property.LastCharTimeScale = 1f + PlayerActor.fIncreaseAttackSpeed;

			Property.anim[curComboData.AnimClip.name].speed			= animSpeed + PlayerActor.fIncreaseAttackSpeed;
			if (null != curComboData.WeaponLAnimClip)
				Property.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[curComboData.WeaponLAnimClip.name].speed = animSpeed;
			if (null != curComboData.WeaponRAnimClip)
				Property.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[curComboData.WeaponRAnimClip.name].speed = animSpeed;
		}

		// Two clocks move forward here. elapsedComboTime is scaled by LastCharTimeScale.
		// elapsed_Combo_ScaleTime is scaled by animSpeed and drives chaining, the end of the combo
		// and the effect coroutines.
		var deltaTime = Time.deltaTime * Property.LastCharTimeScale;

		Property.elapsedComboTime 	+= deltaTime;
		// Nothing resets this scaled clock except _ResetCombo, which the effect coroutines also
		// depend on.
		elapsed_Combo_ScaleTime		+= Time.deltaTime * animSpeed;

		#region 웨퍼 트레일 이펙트
		// A trail emits only while the clip time is inside the half-open window from begin to end.
		// For example, frames 6 to 18 at 30 fps emit from 0.2 s up to but not including 0.6 s. If
		// both frames are zero, the trail is forced off.
		if (null != Property.weaponTrailEffectLeft && (0 < curComboEffectData.WeaponTrailLeftFrameBegin || 0 < curComboEffectData.WeaponTrailLeftFrameEnd))
		{
			// The integer frame is cast to float before dividing, so the result keeps its
			// fraction.
			float beginFrame = (float)curComboEffectData.WeaponTrailLeftFrameBegin / frameRate;
			float endFrame = (float)curComboEffectData.WeaponTrailLeftFrameEnd / frameRate;
			if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
			{
				Property.weaponTrailEffectLeft.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectLeft.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectLeft)
			{
				Property.weaponTrailEffectLeft.Emit = false;
			}
		}
		
		// The right trail follows the same window rule as the left one, using its own begin and
		// end frames.
		if (null != Property.weaponTrailEffectRight && (0 < curComboEffectData.WeaponTrailRightFrameBegin || 0 < curComboEffectData.WeaponTrailRightFrameEnd))
		{
			float beginFrame = (float)curComboEffectData.WeaponTrailRightFrameBegin / frameRate;
			float endFrame = (float)curComboEffectData.WeaponTrailRightFrameEnd / frameRate;
			if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
			{
				Property.weaponTrailEffectRight.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectRight.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectRight)
			{
				Property.weaponTrailEffectRight.Emit = false;
			}
		}
		
		
		// Add 2
		if (null != Property.weaponTrailEffectLeft2 && (0 < curComboEffectData.WeaponTrailLeftFrameBegin2 || 0 < curComboEffectData.WeaponTrailLeftFrameEnd2))
		{
			// The second and third trail pairs repeat the same window rule with their own frame
			// fields.
			float beginFrame2 	= (float)curComboEffectData.WeaponTrailLeftFrameBegin2 / frameRate;
			float endFrame2 	= (float)curComboEffectData.WeaponTrailLeftFrameEnd2 / frameRate;
			
			if (beginFrame2 <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame2)
			{
				Property.weaponTrailEffectLeft2.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectLeft2.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectLeft2)
			{
				Property.weaponTrailEffectLeft2.Emit = false;
			}
		}
		
		if (null != Property.weaponTrailEffectRight2 && (0 < curComboEffectData.WeaponTrailRightFrameBegin2 || 0 < curComboEffectData.WeaponTrailRightFrameEnd2))
		{
			float beginFrame2 	= (float)curComboEffectData.WeaponTrailRightFrameBegin2 / frameRate;
			float endFrame2		= (float)curComboEffectData.WeaponTrailRightFrameEnd2 / frameRate;
			
			if (beginFrame2 <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame2)
			{
				Property.weaponTrailEffectRight2.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectRight2.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectRight2)
			{
				Property.weaponTrailEffectRight2.Emit = false;
			}
		}
		
		
		// add 3
		if (null != Property.weaponTrailEffectLeft3 && (0 < curComboEffectData.WeaponTrailLeftFrameBegin3 || 0 < curComboEffectData.WeaponTrailLeftFrameEnd3))
		{
			float beginFrame3 	= (float)curComboEffectData.WeaponTrailLeftFrameBegin3 / frameRate;
			float endFrame3 	= (float)curComboEffectData.WeaponTrailLeftFrameEnd3 / frameRate;

			if (beginFrame3 <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame3)
			{
				Property.weaponTrailEffectLeft3.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectLeft3.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectLeft3)
			{
				Property.weaponTrailEffectLeft3.Emit = false;
			}
		}
		
		if (null != Property.weaponTrailEffectRight3 && (0 < curComboEffectData.WeaponTrailRightFrameBegin3 || 0 < curComboEffectData.WeaponTrailRightFrameEnd3))
		{
			float beginFrame3 	= (float)curComboEffectData.WeaponTrailRightFrameBegin3 / frameRate;
			float endFrame3 	= (float)curComboEffectData.WeaponTrailRightFrameEnd3 / frameRate;

			if (beginFrame3 <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame3)
			{
				Property.weaponTrailEffectRight3.Emit = true;
			}
			else
			{
				Property.weaponTrailEffectRight3.Emit = false;
			}
		}
		else
		{
			if (null != Property.weaponTrailEffectRight3)
			{
				Property.weaponTrailEffectRight3.Emit = false;
			}
		}
		#endregion
		
		#region 콜라이더 조작
		// Inside the hit window, collider cx is switched on only when the combo's list contains cx
		// + 1, because the numbers are 1-based. For example, {1, 3} enables colliderL[0] and
		// colliderL[2] and disables every other collider.
		if (null != Property.weaponLeft)
		{
			if (0f < curComboData.HitFrameLeftBegin || 0f < curComboData.HitFrameLeftEnd)
			{
				// Hit frames are already floats, so no cast is needed before dividing by the frame
				// rate.
				float beginFrame = curComboData.HitFrameLeftBegin / frameRate;
				float endFrame = curComboData.HitFrameLeftEnd / frameRate;
				if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
				{
					for (int cx = 0; cx < Property.colliderL.Length; cx++)
					{
						bool enable = false;
						foreach (int i in curComboData.HitLeftCollNumber)
						{
							if (i - 1 == cx)
							{
								enable = true;
								break;
							}
						}
						Property.colliderL[cx].enabled = enable;
					}
					// The additional left colliders use their own 1-based list under the same
					// window.
					if (null != Property.colliderAddL)
					{
						for (int cx = 0; cx < Property.colliderAddL.Length; cx++)
						{
							bool enable = false;
							foreach (int i in curComboData.HitLeftAddCollNumber)
							{
								if (i - 1 == cx)
								{
									enable = true;
									break;
								}
							}
							Property.colliderAddL[cx].enabled = enable;
						}
					}
				}
				else
				{
					// Outside the window, every left collider is switched off. Null entries are
					// skipped in colliderL but not in colliderAddL.
					foreach (SphereCollider sc in Property.colliderL)
					{
						if (null != sc)
							sc.enabled = false;
					}
					if (null != Property.colliderAddL)
					{
						foreach (SphereCollider sc in Property.colliderAddL)
						{
							sc.enabled = false;
						}
					}
				}
			}
			else
			{
				foreach (SphereCollider sc in Property.colliderL)
				{
					if (null != sc)
						sc.enabled = false;
				}
				if (null != Property.colliderAddL)
				{
					foreach (SphereCollider sc in Property.colliderAddL)
					{
						sc.enabled = false;
					}
				}
			}
		}
		if (null != Property.weaponRight)
		{
			if (0f < curComboData.HitFrameRightBegin || 0f < curComboData.HitFrameRightEnd)
			{
				float beginFrame = curComboData.HitFrameRightBegin / frameRate;
				float endFrame = curComboData.HitFrameRightEnd / frameRate;
				if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
				{
					for (int cx = 0; cx < Property.colliderR.Length; cx++)
					{
						bool enable = false;
						foreach (int i in curComboData.HitRightCollNumber)
						{
							if (i - 1 == cx)
							{
								enable = true;
								break;
							}
						}
						Property.colliderR[cx].enabled = enable;
					}
					if (null != Property.colliderAddR)
					{
						for (int cx = 0; cx < Property.colliderAddR.Length; cx++)
						{
							bool enable = false;
							foreach (int i in curComboData.HitRightAddCollNumber)
							{
								if (i - 1 == cx)
								{
									enable = true;
									break;
								}
							}
							Property.colliderAddR[cx].enabled = enable;
						}
					}
				}
				else
				{
					foreach (SphereCollider sc in Property.colliderR)
					{
						if (null != sc)
							sc.enabled = false;
					}
					if (null != Property.colliderAddR)
					{
						foreach (SphereCollider sc in Property.colliderAddR)
						{
							sc.enabled = false;
						}
					}
				}
			}
			else
			{
				foreach (SphereCollider sc in Property.colliderR)
				{
					if (null != sc)
						sc.enabled = false;
				}
				if (null != Property.colliderAddR)
				{
					foreach (SphereCollider sc in Property.colliderAddR)
					{
						sc.enabled = false;
					}
				}
			}
		}

		// Holding colliders use the same 1-based selection. Outside the window, they are disabled
		// and EnemyManager releases any held enemy on every frame.
		if (0f < curComboData.HoldingStartFrame || 0f < curComboData.HoldingEndFrame)
		{
			float beginFrame = curComboData.HoldingStartFrame / frameRate;
			float endFrame = curComboData.HoldingEndFrame / frameRate;
			if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
			{
				for (int cx = 0; cx < Property.colliderHolding.Length; cx++)
				{
					bool enable = false;
					foreach (int i in curComboData.HoldingCollNumber)
					{
						if (i - 1 == cx)
						{
							enable = true;
							break;
						}
					}
					Property.colliderHolding[cx].enabled = enable;
				}
			}
			else
			{
				foreach (SphereCollider sc in Property.colliderHolding)
				{
					sc.enabled = false;
				}
				// This releases the hold on every frame outside the window, not just once when the
				// window closes.
				EnemyManager.Instance.DetachHoldingCollider();
			}
		}
		else
		{
			foreach (SphereCollider sc in Property.colliderHolding)
			{
				sc.enabled = false;
			}
			EnemyManager.Instance.DetachHoldingCollider();
		}
		#endregion
		
		// Movement is allowed only inside the AbleMove window and blocked outside it. When
		// AbleMove is false, this block is skipped and PreventMoving keeps the value OnActionCombo
		// gave it.
		if (curComboData.AbleMove) {
			var beginFrame = curComboData.AbleMoveBeginFrame / frameRate;
			var endFrame = curComboData.AbleMoveEndFrame / frameRate;
			if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
			{
				Property.movement.PreventMoving = false;
			}
			else
			{
				Property.movement.PreventMoving = true;
			}
		}

		// Inside the AbleDirection window, the actor turns to face any non-zero movement input.
		if(curComboData.AbleDirection)
		{
			var beginFrame = curComboData.AbleDirectionBeginFrame / frameRate;
			var endFrame = curComboData.AbleDirectionEndFrame / frameRate;
			if (beginFrame <= Property.anim[curComboData.AnimClip.name].time && Property.anim[curComboData.AnimClip.name].time < endFrame)
			{
				if (Vector3.zero != Property.movement.movementDirection)
					owner.transform.forward = Property.movement.movementDirection.normalized;
			}
		}

		// This is the animSpeed-scaled combo time. OnActionCombo uses the same value to test the
		// combo input window.
		var elapsed = Property.elapsedComboTime * animSpeed / 1f;

		// The chained combo fires once. The flag is cleared before OnActionCombo runs, so the call
		// is not repeated on the next frame.
		if (bIsNextCombo) {
			var beginFrame = curComboData.SkillFrame / curComboData.AnimClip.frameRate;
			if (elapsed_Combo_ScaleTime >= beginFrame)
			{
				bIsNextCombo = false;
				OnActionCombo(true);
			}
		}

		// allowTime is the clip length minus MovingAllowTimeMinus frames. For example, 1.2 s minus
		// 6 frames at 30 fps gives 1.0 s. After that point, movement input cancels the rest of the
		// attack.
		var playTime 	= curComboData.AnimClip.length;
		var allowTime 	= curComboData.AnimClip.length - curComboData.MovingAllowTimeMinus / curComboData.AnimClip.frameRate;
		
		if (allowTime <= elapsed)
		{
			if (0f < Property.movement.movementDirection.magnitude) {
				Property.movement.PreventMoving = false;
				// Setting stuckAttackAnim lets Update switch back to AutoMove once no combo or
				// skill is active.
				stuckAttackAnim = true;

				if (null != Property.weaponTrailEffectLeft) {
					Property.weaponTrailEffectLeft.Emit = false;
				}
				if (null != Property.weaponTrailEffectRight) {
					Property.weaponTrailEffectRight.Emit = false;
				}
			}
		}
		
		// The combo ends when the scaled clock reaches the full clip length. Attack physics is
		// switched off and all combo state is reset.
		if(playTime <= elapsed_Combo_ScaleTime)
		{
			ChangePhysicsInAttacking(false);			
			_ResetCombo();
		}
	}

	/// <summary>
	/// Does nothing while a skill is active. Otherwise it appends an ActionA input and looks for a
	/// ControlDatas entry whose MapToControll equals the whole sequence, element by element and at
	/// the same length. The first match becomes the new combo and drives the animation, rage cost,
	/// step force and effects. With no match, the sequence is returned to what it was before the
	/// call.
	/// </summary>
	public void OnActionCombo(bool _bIsNextCombo)
	{
		if (Property.CurSkillID != -1)
			return;
		// Skill
		SkillControlData.SkillControllType action_type = SkillControlData.SkillControllType.ActionA;
		
		if (Property.curComboID > -1)
		{
			SkillControlData suggestedComboSkill = null;
			
			// Input between ComboAllowTimeMinus and ComboAllowTimePlus frames marks the combo to
			// chain. For example, 9 to 20 frames at 30 fps gives 0.3 s to about 0.667 s of scaled
			// combo time.
			float beginFrame		= curComboData.ComboAllowTimeMinus / curComboData.AnimClip.frameRate;
			float endFrame 			= curComboData.ComboAllowTimePlus / curComboData.AnimClip.frameRate;
			float elapsed			= Property.elapsedComboTime * animSpeed / 1f;
			
			if (beginFrame <= elapsed && elapsed <= endFrame )
			{
				bIsNextCombo = true;
			}
				
			// A follow-up input is added to the sequence only once the scaled clock reaches
			// SkillFrame. Earlier presses only set the chain flag.
			float beginFrameSkill =	(float)curComboData.SkillFrame / (float)curComboData.AnimClip.frameRate;
			
			if (elapsed_Combo_ScaleTime >= beginFrameSkill)
			{
				// The new input is appended before matching. Each failure path below removes it
				// again.
				Property.skillControlSeq.Add(action_type);
				
				// An entry matches only if its length equals the sequence length and every
				// position agrees. The break at the last index ends the scan on the first match.
				foreach (var item in Property.skillControl.ControlDatas)
				{
					int count = Property.skillControlSeq.Count;
					if (count == item.MapToControll.Length) 
					{
						for (int forCount = 0; forCount < count; ++forCount) {
							if (item.MapToControll[forCount] == Property.skillControlSeq[forCount]) {
								if (count - 1 == forCount) {
									suggestedComboSkill = item;
									break;
								}
							}
							else {
								break;
							}
						}
					}
					if (suggestedComboSkill != null)
						break;
				}
				if(suggestedComboSkill != null)
				{
					// An active dash and the previous combo are cleared first. _ResetCombo sets
					// curComboID to -1 and nulls the combo data, so the new values must be
					// assigned after it.
					if (Property.curDashID != -1)
						ResetDash();
					
					_ResetCombo();
					
					// SkillInfoID indexes both the combo info list and the effect set list, so
					// both need an entry at that index.
					Property.curComboID 	= suggestedComboSkill.SkillInfoID;
					curComboData			= Property.comboInfo.PlayerComboInfoDatas[Property.curComboID];
					curComboEffectData		= Property.comboEffectSet.ComboEffectSetDatas[Property.curComboID];
					
					// Runs after _ResetCombo has set animSpeed to 1 and before animSpeed is
					// applied to the clips below.
					Apply_ComboSpeed_ToAnimSpeed(curComboData);

					// Use Rage
					if (!owner.OnConsumeRageAmount(curComboData.ConsumeRage)) {
						Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
						_ResetCombo();
						return;
					}
					
					// A non-zero NextSkillID chains the next combo automatically, without any
					// further input.
					if (curComboData.NextSkillID != 0)
						bIsNextCombo = true;
					
					ChangePhysicsInAttacking(true);
					
					// Play Combo
					Property.anim[curComboData.AnimClip.name].speed = animSpeed;
					bool bIsPlay = Property.anim.Play(curComboData.AnimClip.name);
					
					Property.ComboStartTime = Time.time;
					
					// Weapon clips are rewound to time 0 so they stay in step with the body clip,
					// which has just been restarted.
					if (null != curComboData.WeaponLAnimClip)
					{
						attackAnimState = Property.animWeaponL[curComboData.WeaponLAnimClip.name];
						attackAnimState.time = 0f;
						attackAnimState.speed = animSpeed;
						bool bIsPlayL = Property.animWeaponL.Play(curComboData.WeaponLAnimClip.name);
					}
					
					if (null != curComboData.WeaponRAnimClip)
					{
						attackAnimState = Property.animWeaponR[curComboData.WeaponRAnimClip.name];
						attackAnimState.time = 0f;
						attackAnimState.speed = animSpeed;
						bool bIsPlayR = Property.animWeaponR.Play(curComboData.WeaponRAnimClip.name);
					}
					
					Property.movement.PreventMoving = (!curComboData.AbleMove);
					
					// The rigidbody is made dynamic with zero velocity so that StepForce starts
					// from rest.
					owner.rigidbody.isKinematic = false;
					owner.rigidbody.velocity = Vector3.zero;
					
					// For point target
					if(Vector3.zero != Property.movement.movementDirection)
						owner.transform.forward = Property.movement.movementDirection.normalized;
					
					// When GetClosedDistance returns a non-zero point, the actor faces that point
					// on the horizontal plane. This overrides the input direction set just above.
					Vector3 closed = EnemyManager.Instance.GetClosedDistance(owner.transform.position, owner.transform.forward);
					if (Vector3.zero != closed)
					{
						Vector3 tf = owner.transform.position;
						tf.y = 0f;
						
						closed.y = 0f;
						
						owner.transform.forward = (closed - tf).normalized;
					}
					
					// Step 추가
					if (0 < curComboData.StepForce.x || 0 < curComboData.StepForce.z)
					{
						// The step is built on local axes: z along forward, x along right, y along
						// up. For example, a step force of (0, 0, 5) pushes 5 along forward. The
						// step starts only if x or z is positive.
						Vector3 vf = Vector3.zero;

						vf += owner.transform.forward * curComboData.StepForce.z;
						vf += owner.transform.right * curComboData.StepForce.x;
						vf += owner.transform.up * curComboData.StepForce.y;

						StartCoroutine(StepForce(vf, curComboData.StepBeginFrame, curComboData.StepFreeFrame, curComboData.StepEndFrame));
					}
					
					// Time Shift
					if(0 < curComboData.FrameTimeShiftTime)
					{
						// Records the time that _UpdateCombo measures CharTimeShiftTime from. Zero
						// means no shift is pending.
						Property.LastCharTimeScaleStartTime = Time.time;
					}
					else
					{
						Property.LastCharTimeScaleStartTime	= 0f;
					}
					
					// WeaponProp
					if(Property.weaponPropInfo)
					{
						// wpLevel indexes both WPInfoDatas and WPEffectDatas. Each combo plays
						// either the weapon-prop effects or the normal combo effects, never both.
						int wpLevel = InGameData.CurrentWeaponPropLevel;

						if(Property.weaponPropInfo.WPInfoDatas[wpLevel].Rate == 0)
						{	
							StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
						}
						else
						{
							if( true == Property.comboInfo.PlayerComboInfoDatas[Property.curComboID].WeaponPropHit )
							{
								// Random.Range on ints excludes the upper bound, so this rolls 0
								// to 99. For example, a Rate of 30 passes on 30 of 100 outcomes.
								int wpRate = Random.Range (0, 100);
								if (wpRate < Property.weaponPropInfo.WPInfoDatas[wpLevel].Rate)
								{
									WeaponPropEffectData wpEffectData = Property.weaponPropEffect.WPEffectDatas[wpLevel];
									
									StartCoroutine( PlayDelayedWeaponPropEff( wpEffectData ) );
								}
								else
								{
									StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
								}
							}
							else
							{
								StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
							}
						}
					}
					else
					{
						StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
					}
				}
				else
				{
					Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
				}
			}
		}
		else
		{
			// A fresh combo starts from an empty sequence plus one ActionA, so only entries of
			// length one can match.
			Property.skillControlSeq.Clear();
			Property.skillControlSeq.Add(action_type);
			
			// Skill
			SkillControlData	suggestedSkill = null;
			
			foreach (var item in Property.skillControl.ControlDatas)
			{
				int count = Property.skillControlSeq.Count;
				if (count == item.MapToControll.Length)
				{
					for (int forCount = 0; forCount < count; ++forCount) {
						if (item.MapToControll[forCount] == Property.skillControlSeq[forCount])
						{
							if (count - 1 == forCount)
							{
								suggestedSkill = item;
								break;
							}
						}
						else {
							break;
						}
					}
				}
				
				if(suggestedSkill != null)
					break;
			}
			
			// This mirrors the continuing path. The shared reset order, rage check, animation,
			// facing, step and effect choice all apply here too.
			if(suggestedSkill != null)
			{
				if (Property.curDashID != -1)
					ResetDash();
					
				_ResetCombo();
				
				Property.curComboID 	= suggestedSkill.SkillInfoID;
				
				curComboData			= Property.comboInfo.PlayerComboInfoDatas[Property.curComboID];
				curComboEffectData		= Property.comboEffectSet.ComboEffectSetDatas[Property.curComboID];
				
				Apply_ComboSpeed_ToAnimSpeed(curComboData);
				
				// Use Rage
				if (!owner.OnConsumeRageAmount(curComboData.ConsumeRage)) {
					Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
					_ResetCombo();
					return;
				}
				
				if (curComboData.NextSkillID != 0)
					bIsNextCombo = true;
				
				ChangePhysicsInAttacking(true);
				
				// Play Combo
				bool bIsPlay = false;
				
				Property.anim[curComboData.AnimClip.name].speed = animSpeed;
				bIsPlay = Property.anim.Play(curComboData.AnimClip.name);
				
				Property.ComboStartTime = Time.time;
				
				if (null != curComboData.WeaponLAnimClip)
				{
					attackAnimState = Property.animWeaponL[curComboData.WeaponLAnimClip.name];
					attackAnimState.time = 0f;
					attackAnimState.speed = animSpeed;
					bool bIsPlayL = Property.animWeaponL.Play(curComboData.WeaponLAnimClip.name);
				}
				
				if (null != curComboData.WeaponRAnimClip)
				{
					attackAnimState = Property.animWeaponR[curComboData.WeaponRAnimClip.name];
					attackAnimState.time = 0f;
					attackAnimState.speed = animSpeed;
					bool bIsPlayR = Property.animWeaponR.Play(curComboData.WeaponRAnimClip.name);
				}
				
				Property.movement.PreventMoving = (!curComboData.AbleMove);
				
				owner.rigidbody.isKinematic = false;
				owner.rigidbody.velocity = Vector3.zero;

				// For point target
				if(Vector3.zero != Property.movement.movementDirection)
					owner.transform.forward = Property.movement.movementDirection.normalized;
				
				Vector3 closed = EnemyManager.Instance.GetClosedDistance(owner.transform.position, owner.transform.forward);
				if (Vector3.zero != closed)
				{
					Vector3 tf = owner.transform.position;
					tf.y = 0f;
					
					closed.y = 0f;
					
					owner.transform.forward = (closed - tf).normalized;
				}
				
				// Step 추가
				if (0 < curComboData.StepForce.x || 0 < curComboData.StepForce.z)
				{
					Vector3 vf = Vector3.zero;
	
					vf += owner.transform.forward * curComboData.StepForce.z;
					vf += owner.transform.right * curComboData.StepForce.x;
					vf += owner.transform.up * curComboData.StepForce.y;
					
					StartCoroutine(StepForce(vf, curComboData.StepBeginFrame, curComboData.StepFreeFrame, curComboData.StepEndFrame));

				}
				
				// Time Shift
				if(0 < curComboData.FrameTimeShiftTime)
				{
					Property.LastCharTimeScaleStartTime = Time.time;
				}
				else
				{
					Property.LastCharTimeScaleStartTime	= 0f;
				}
				
				// WeaponProp
				if(Property.weaponPropInfo)
				{
					int wpLevel = InGameData.CurrentWeaponPropLevel;
					
					if(Property.weaponPropInfo.WPInfoDatas[wpLevel].Rate == 0)
					{	
						StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
					}
					else
					{
						if( true == Property.comboInfo.PlayerComboInfoDatas[Property.curComboID].WeaponPropHit )
						{
							int wpRate = Random.Range (0, 100);
							if (wpRate < Property.weaponPropInfo.WPInfoDatas[wpLevel].Rate)
							{
								WeaponPropEffectData wpEffectData = Property.weaponPropEffect.WPEffectDatas[wpLevel];
								
								StartCoroutine( PlayDelayedWeaponPropEff( wpEffectData ) );
							}
							else
							{
								StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
							}
						}
						else
						{
							StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
						}
					}
				}
				else
				{
					StartCoroutine( PlayDelayedComboEff ( curComboEffectData ) );
				}
			}
			else
			{
				// With no single-input match, the sequence is left empty.
				Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
			}
		}
	}
	
	/// <summary>
	/// Returns all combo state to idle. Only the body clip is stopped, both clocks are zeroed, the
	/// combo id becomes -1 and animSpeed becomes 1. Every combo end, cancel and failed start goes
	/// through here.
	/// </summary>
	void _ResetCombo()
	{
		if (curComboData != null)
			Property.anim.Stop(curComboData.AnimClip.name);
		
		Property.elapsedComboTime		= 0f;
		Property.ComboStartTime			= 0f;
		Property.curComboID				= -1;

		curComboData					= null;
		curComboEffectData				= null;

		Property.movement.PreventMoving 	= false;
		// Marks the attack as finished so Update can move the actor back to AutoMove.
		stuckAttackAnim						= true;

		animSpeed						= 1f;
		elapsed_Combo_ScaleTime			= 0f;

		// Clears any speed-change data that was applied for this combo.
		ReSet_ChangingAnimSpeedData();

		if (null != Property.weaponTrailEffectLeft) {
			Property.weaponTrailEffectLeft.Emit = false;
		}
		if (null != Property.weaponTrailEffectRight) {
			Property.weaponTrailEffectRight.Emit = false;
		}
	}
	
	/// <summary>
	/// A skill takes priority over a combo. With neither active, holding colliders are disabled and
	/// any hold is released on every frame.
	/// </summary>
	protected override void _CombatUpdate()
	{
		if (Property == null)
			return;

		if (Property.curComboID < 0 && Property.CurSkillID < 0)
		{
			foreach (var item in Property.colliderHolding)
			{
				item.enabled = false;
			}
			EnemyManager.Instance.DetachHoldingCollider();
			return;
		}
			
		if (Property.CurSkillID != -1)
		{
			_UpdateSkill();
		}
		else if (Property.curComboID != -1)
		{
			if (Property.CurSkillID == -1)
			{
				_UpdateCombo();
			}
		}
			
	}

	/// <summary>
	/// Has an effect only during AutoMove. It swaps the target for the path object that matches _go
	/// and requests AutoMove again.
	/// </summary>
	public void OnCheckAttackEnemy(GameObject _go)
	{
		if(state == FSMState.AutoMove)
		{
			TargetAgent = PathObjectManager.Instance.FindGameObject(_go);
			ChangeState(FSMState.AutoMove);
		}
	}

	/// <summary>
	/// Each frame runs in this order: combat windows, battle-mode decisions, facing or state
	/// recovery, then the integrator for knock motion.
	/// </summary>
	void Update()
	{
		if(Property == null || owner.IsStop) {
			return;
		}
		
		_CombatUpdate();

		if (!owner.IsDead)
		{
			if (IsBattleGameMode())
			{
				BattleGame_Update();
			}

			if(0 <= Property.curComboID || 0 <= Property.CurSkillID)
			{
				// While attacking, the actor turns toward the target on the flat plane. Trigger
				// and waypoint targets and ForcedMove are excluded.
				if(null != TargetAgent && eTargetType != TARGETTYPE.E_TRIGGER && eTargetType != TARGETTYPE.E_WAYPOINT && state != FSMState.ForcedMove)
				{
					var direction = TargetAgent.transform.position - owner.transform.position;
					var dirNorm = direction.normalized;
					dirNorm.y = 0;
					owner.transform.forward = dirNorm;
				}
			}
			else if(Property.movement.PreventMoving == false)
			{
				// change_attack_idle is true for any state outside AutoMove, Attacking, Dash and
				// AttackIdle, for example Condition. Summon, MoveTo and MoveRelay are forced back
				// to false.
				bool change_attack_idle = !(state == FSMState.AutoMove ||
										state == FSMState.Attacking ||
										state == FSMState.Dash ||
										state == FSMState.AttackIdle);
				
				if(state == FSMState.Summon ||
					state == FSMState.MoveTo ||
					state == FSMState.MoveRelay)
					change_attack_idle =false;
				
				// In scripted movement states the leftover flag from _ResetCombo is cleared, so it
				// cannot pull the actor out of them.
				if (state == FSMState.ForcedMove ||
				state == FSMState.MoveTo ||
				state == FSMState.MoveRelay)
					stuckAttackAnim = false;
					
				if (change_attack_idle || stuckAttackAnim == true)
				{
					// During the guild war start wait, the switch to AutoMove is held back.
					if (_StartWait == false)
					{
						ChangeState(FSMState.AutoMove);
						stuckAttackAnim = false;
					}
				}
			}
		}
		
		// Moves the actor with a hand-written integrator while rigidAwake is set. Horizontal
		// velocity is passed straight to the nav agent as a per-frame offset, without scaling by
		// deltaTime. Height is tracked separately in rigidYOffset.
		if (rigidAwake)
		{
			// On the ground, a velocity below 0.01 is snapped to zero so the simulation can go to
			// sleep.
			if (rigidVelocity.magnitude < 0.01f && rigidYOffset == 0.0f)
			{
				rigidVelocity = Vector3.zero;
			}
			
			rigidGravityForce.x = 0;
			rigidGravityForce.y = -2.98f;
			rigidGravityForce.z = 0;
			
			// The force is gravity times mass and is then divided by mass again. The net result
			// adds (0, -2.98, 0) times deltaTime to the velocity.
			rigidForce += rigidGravityForce * rigidMass;
			rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;
			
			// The damping factor compounds itself every frame. For example, 0.9 at a deltaTime of
			// 0.02 becomes about 0.9 × 0.9979 ≈ 0.898, so the slowdown grows stronger over time.
			rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
			rigidVelocity *= rigidDamping;
			
			NavMeshHit h;
			
			// The vertical speed builds up the height offset. A negative offset counts as landing,
			// which clears both the offset and the vertical speed.
			float rigidY = rigidVelocity.y;
			rigidYOffset += rigidVelocity.y;
			if (rigidYOffset < 0.0f) {rigidYOffset = 0.0f; rigidY = 0.0f;}
			rigidVelocity.y = 0.0f;
			
			if(navMeshAgent)
			{
				if(navMeshAgent.enabled)
				{
					// Only the horizontal part moves the agent, because the vertical speed was
					// zeroed just above.
					navMeshAgent.Move(rigidVelocity);
					
					// If the navmesh height under the agent is above the tracked offset, the actor
					// is treated as landed.
					if (navMeshAgent.SamplePathPosition (-1, 0.00f, out h))
					{
						if (h.position.y > rigidYOffset) {rigidYOffset = 0.0f; rigidY = 0.0f;}
					}
				}
				else
				{
					owner.transform.position = owner.transform.position + rigidVelocity;
				}
			}

			// The vertical speed is put back so the next frame continues the arc.
			rigidVelocity.y = rigidY;
			
			rigidForce = Vector3.zero;
			
			// The simulation sleeps once all components of the velocity are exactly zero.
			if (Vector3.zero == rigidVelocity) {
				rigidAwake = false;
			}
		}

	}
#endregion

#region 유틸리티 함수들
	/// <summary>
	/// Returns true when the distance is greater than the range. For example, points 3 apart with a
	/// range of 2.5 give true. Callers treat true as being too far from the player.
	/// </summary>
	private bool IsEffectiveRange(Vector3 vPos1, Vector3 vPos2, float fEffectiveRange)
	{
		float fDis = Vector3.Distance(vPos1, vPos2);
        return fEffectiveRange < fDis;
    }
#endregion
	
#region step forward routine
	/// <summary>
	/// A per-frame coroutine that pushes the rigidbody from the begin frame to the free frame. From
	/// the free frame on, the opposite push cancels the forward push, so the actor coasts. At the
	/// end frame the velocity is set to zero. For example, frames 3, 9 and 15 push from 0.1 s,
	/// coast from 0.3 s and stop at 0.5 s.
	/// </summary>
	IEnumerator StepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		// Frame counts are turned into seconds at 30 frames per second, whatever the clip's own
		// frame rate is.
		float beginFrameSeconds = beginFrame * 0.033333335f;
		float freeFrameSeconds = freeFrame * 0.033333335f;
		float endFrameSeconds = endFrame * 0.033333335f;
		
		Vector3 vDest = Vector3.zero;
		
		Vector3 vDir = Vector3.zero;
		
		if (Vector3.zero != owner.rigidbody.velocity)
			vDir = owner.rigidbody.velocity.normalized;
		else
			vDir = owner.transform.forward;
		
		bool isAddingForce = false;
		
		// Starting at minus deltaTime makes the first loop pass see an elapsed time of 0.
		float elapsedTime = -Time.deltaTime;

		// The push is a unit direction (velocity or facing) plus the step force. For example,
		// forward (0, 0, 1) plus (0, 0, 5) gives (0, 0, 6).
		vDest.x = vDir.x + force.x;
		vDest.y = vDir.y + force.y;
		vDest.z = vDir.z + force.z;
		
		while (true)
		{
			elapsedTime += Time.deltaTime;
		
			// Zeroing the velocity at the end stops any sliding the push left behind.
			if (endFrameSeconds <= elapsedTime)
			{
				// @ 강제 정지시킨다. 즉, 관성을 제거하기 위해..
				owner.rigidbody.velocity = Vector3.zero;
				
				break;
			}
			else if (freeFrameSeconds <= elapsedTime)
			{
				// The force is scaled by deltaTime over fixedDeltaTime so each rendered frame
				// pushes about as much as a physics step.
				owner.rigidbody.AddForce(-vDest * (Time.deltaTime / Time.fixedDeltaTime), ForceMode.Force);
			}
			else if (false == isAddingForce && beginFrameSeconds <= elapsedTime)
			{
				isAddingForce = true;
			}
			
			// Once the push has started it keeps being applied. In the free phase both this and
			// the opposite push act, so they cancel.
			if (true == isAddingForce)
			{
				owner.rigidbody.AddForce(vDest * (Time.deltaTime / Time.fixedDeltaTime), ForceMode.Force);
			}
			
			yield return 0;
		}
	}
#endregion

	/// <summary>
	/// Eight effect slots each fire once, when the shared scaled combo clock reaches their begin
	/// frame at 30 fps. A slot with begin frame 0 fires on the first pass. The coroutine ends only
	/// after all eight have fired.
	/// </summary>
	IEnumerator PlayDelayedComboEff(PlayerComboEffectSetData comboEffectSetData)
	{
		bool[] effectPlayed = new bool[8];
		float[] effectBeginTimes = new float[8] {
			comboEffectSetData.BeginFrame1 * 0.033333335f,
			comboEffectSetData.BeginFrame2 * 0.033333335f,
			comboEffectSetData.BeginFrame3 * 0.033333335f,
			comboEffectSetData.BeginFrame4 * 0.033333335f,
			comboEffectSetData.BeginFrame5 * 0.033333335f,
			comboEffectSetData.BeginFrame6 * 0.033333335f,
			comboEffectSetData.BeginFrame7 * 0.033333335f,
			comboEffectSetData.BeginFrame8 * 0.033333335f
		};
		GameObject[] effectPrefabs = new GameObject[8] {
			comboEffectSetData.EffDefault1, comboEffectSetData.EffDefault2, comboEffectSetData.EffDefault3, comboEffectSetData.EffDefault4,
			comboEffectSetData.EffDefault5, comboEffectSetData.EffDefault6, comboEffectSetData.EffDefault7, comboEffectSetData.EffDefault8
		};
		string[] effectTransformNames = new string[8] {
			comboEffectSetData.EffTransName1, comboEffectSetData.EffTransName2, comboEffectSetData.EffTransName3, comboEffectSetData.EffTransName4,
			comboEffectSetData.EffTransName5, comboEffectSetData.EffTransName6, comboEffectSetData.EffTransName7, comboEffectSetData.EffTransName8
		};
		Transform[] effectTransforms = new Transform[8] {
			comboEffectSetData.EffTransDefault1, comboEffectSetData.EffTransDefault2, comboEffectSetData.EffTransDefault3, comboEffectSetData.EffTransDefault4,
			comboEffectSetData.EffTransDefault5, comboEffectSetData.EffTransDefault6, comboEffectSetData.EffTransDefault7, comboEffectSetData.EffTransDefault8
		};
		bool[] effectFixedPositions = new bool[8] {
			comboEffectSetData.FixedPosition1, comboEffectSetData.FixedPosition2, comboEffectSetData.FixedPosition3, comboEffectSetData.FixedPosition4,
			comboEffectSetData.FixedPosition5, comboEffectSetData.FixedPosition6, comboEffectSetData.FixedPosition7, comboEffectSetData.FixedPosition8
		};
		AudioClip[][] effectSounds = new AudioClip[8][] {
			comboEffectSetData.SndDefault1, comboEffectSetData.SndDefault2, comboEffectSetData.SndDefault3, comboEffectSetData.SndDefault4,
			comboEffectSetData.SndDefault5, comboEffectSetData.SndDefault6, comboEffectSetData.SndDefault7, comboEffectSetData.SndDefault8
		};
		float[][] effectSoundVolumes = new float[8][] {
			comboEffectSetData.SndDefaultVol1, comboEffectSetData.SndDefaultVol2, comboEffectSetData.SndDefaultVol3, comboEffectSetData.SndDefaultVol4,
			comboEffectSetData.SndDefaultVol5, comboEffectSetData.SndDefaultVol6, comboEffectSetData.SndDefaultVol7, comboEffectSetData.SndDefaultVol8
		};
		
		GameObject spawnedEffect = null;
		
		while (true)
		{
			bool allEffectsPlayed = true;
			
			for (int i = 0; i < 8; i++)
			{
				// A slot with a null prefab still plays its sound and counts as fired.
				if (effectBeginTimes[i] <= elapsed_Combo_ScaleTime && !effectPlayed[i])
				{
					// The effect is taken from the owner's pool by prefab name.
					if (null != effectPrefabs[i])
					{
						spawnedEffect = owner.PlayerEffectPool.PopEffect(effectPrefabs[i].name, owner.RootWType);
						
						// A fixed effect is parented to the first child whose name contains the
						// slot's transform name. If none matches, it is parented to the owner at
						// the template transform's local offset and rotation.
						if (effectFixedPositions[i])
						{
							bool attachedToNamedChild = false;
							if (effectTransformNames[i] != null)
							{
								foreach (Transform child in owner.transform.GetComponentsInChildren<Transform>())
								{
									if (child.name.Contains(effectTransformNames[i]))
									{
										attachedToNamedChild = true;
										spawnedEffect.transform.parent = child;
										spawnedEffect.transform.localPosition = Vector3.zero;
										spawnedEffect.transform.localRotation = Quaternion.identity;
										break;
									}
								}
							}
							
							// The fallback placement needs effectTransforms[i], unlike the
							// child-name path above.
							if (!attachedToNamedChild)
							{
								spawnedEffect.transform.parent = owner.transform;
								spawnedEffect.transform.position = owner.transform.TransformPoint(effectTransforms[i].localPosition);
								spawnedEffect.transform.rotation = owner.transform.rotation;
								// Outside the game scene, spawned effects are shrunk to 0.6 scale.
								if (!InGameData.bInGameEnter)
									spawnedEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								spawnedEffect.transform.Rotate(effectTransforms[i].localRotation.eulerAngles, Space.Self);
							}
						}
						else if (null != effectTransforms[i])
						{
							// A non-fixed effect is left unparented at a matching child's world
							// pose, or failing that at the template transform's world pose. It
							// then stays where it was spawned.
							bool attachedToTargetTransform = false;
							if (effectTransformNames[i] != null)
							{
								foreach (Transform child in owner.transform.GetComponentsInChildren<Transform>())
								{
									if (child.name.Contains(effectTransformNames[i]))
									{
										attachedToTargetTransform = true;
										spawnedEffect.transform.parent = null;
										spawnedEffect.transform.position = child.position;
										spawnedEffect.transform.rotation = child.rotation;
										break;
									}
								}
							}
							
							if (!attachedToTargetTransform)
							{
								spawnedEffect.transform.parent = null;
								spawnedEffect.transform.position = effectTransforms[i].position;
								spawnedEffect.transform.rotation = effectTransforms[i].rotation;
								if (!InGameData.bInGameEnter)
									spawnedEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								spawnedEffect.transform.Rotate(effectTransforms[i].localRotation.eulerAngles, Space.Self);
							}
						}
					}
					
					// The clip is picked with EXPHelper.Probability over the clip count. The same
					// index reads the volume array, so that array must be at least as long as the
					// clip array.
					if (effectSounds[i] != null && 0 < effectSounds[i].Length)
					{
						int soundIndex = EXPHelper.Probability(effectSounds[i].Length);
						if (null != effectSounds[i][soundIndex] && OptionManager.Instance._isEnabledEffect)
							Property.AudSource.PlayOneShot(effectSounds[i][soundIndex], effectSoundVolumes[i][soundIndex]);
					}
					
					effectPlayed[i] = true;
				}
				
				allEffectsPlayed &= effectPlayed[i];
			}
			
			if (allEffectsPlayed)
				break;
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Uses the same eight-slot scheduling on the shared clock as PlayDelayedComboEff. Placement
	/// always uses the template transform's local offset relative to the owner.
	/// </summary>
	IEnumerator PlayDelayedWeaponPropEff(WeaponPropEffectData wpEffectData)
	{
		bool[] effectPlayed = new bool[8];
		float[] effectBeginTimes = new float[8] {
			wpEffectData.BeginFrame1 * 0.033333335f,
			wpEffectData.BeginFrame2 * 0.033333335f,
			wpEffectData.BeginFrame3 * 0.033333335f,
			wpEffectData.BeginFrame4 * 0.033333335f,
			wpEffectData.BeginFrame5 * 0.033333335f,
			wpEffectData.BeginFrame6 * 0.033333335f,
			wpEffectData.BeginFrame7 * 0.033333335f,
			wpEffectData.BeginFrame8 * 0.033333335f
		};
		GameObject[] effectPrefabs = new GameObject[8] {
			wpEffectData.EffDefault1, wpEffectData.EffDefault2, wpEffectData.EffDefault3, wpEffectData.EffDefault4,
			wpEffectData.EffDefault5, wpEffectData.EffDefault6, wpEffectData.EffDefault7, wpEffectData.EffDefault8
		};
		Transform[] effectTransforms = new Transform[8] {
			wpEffectData.EffTransDefault1, wpEffectData.EffTransDefault2, wpEffectData.EffTransDefault3, wpEffectData.EffTransDefault4,
			wpEffectData.EffTransDefault5, wpEffectData.EffTransDefault6, wpEffectData.EffTransDefault7, wpEffectData.EffTransDefault8
		};
		bool[] effectFixedPositions = new bool[8] {
			wpEffectData.FixedPosition1, wpEffectData.FixedPosition2, wpEffectData.FixedPosition3, wpEffectData.FixedPosition4,
			wpEffectData.FixedPosition5, wpEffectData.FixedPosition6, wpEffectData.FixedPosition7, wpEffectData.FixedPosition8
		};
		AudioClip[][] effectSounds = new AudioClip[8][] {
			wpEffectData.SndDefault1, wpEffectData.SndDefault2, wpEffectData.SndDefault3, wpEffectData.SndDefault4,
			wpEffectData.SndDefault5, wpEffectData.SndDefault6, wpEffectData.SndDefault7, wpEffectData.SndDefault8
		};
		float[][] effectSoundVolumes = new float[8][] {
			wpEffectData.SndDefaultVol1, wpEffectData.SndDefaultVol2, wpEffectData.SndDefaultVol3, wpEffectData.SndDefaultVol4,
			wpEffectData.SndDefaultVol5, wpEffectData.SndDefaultVol6, wpEffectData.SndDefaultVol7, wpEffectData.SndDefaultVol8
		};
		
		GameObject spawnedEffect = null;
		
		while (true)
		{
			bool allEffectsPlayed = true;
			
			for (int i = 0; i < 8; i++)
			{
				if (effectBeginTimes[i] <= elapsed_Combo_ScaleTime && !effectPlayed[i])
				{
					if (null != effectPrefabs[i])
					{
						spawnedEffect = owner.PlayerEffectPool.PopEffect(effectPrefabs[i].name, owner.RootWType);
						
						// Here the fixed flag only decides whether the effect follows the owner.
						// The position is set the same way in both cases.
						if (effectFixedPositions[i])
							spawnedEffect.transform.parent = owner.transform;
						else
							spawnedEffect.transform.parent = null;
						
						// A null template transform in a slot that has a prefab would fail here,
						// since there is no fallback.
						spawnedEffect.transform.position = owner.transform.TransformPoint(effectTransforms[i].localPosition);
						spawnedEffect.transform.rotation = owner.transform.rotation;
						spawnedEffect.transform.Rotate(effectTransforms[i].localRotation.eulerAngles, Space.Self);
					}
					
					if (effectSounds[i] != null && 0 < effectSounds[i].Length)
					{
						int soundIndex = EXPHelper.Probability(effectSounds[i].Length);
						if (null != effectSounds[i][soundIndex] && OptionManager.Instance._isEnabledEffect)
							Property.AudSource.PlayOneShot(effectSounds[i][soundIndex], effectSoundVolumes[i][soundIndex]);
					}
					
					effectPlayed[i] = true;
				}
				
				allEffectsPlayed &= effectPlayed[i];
			}
			
			if (allEffectsPlayed)
				break;
			
			yield return 0;
		}
	}

	/// <summary>
	/// Looks up the skill info for (101, 0) and reports it ready when its remaining cooldown is
	/// zero or less.
	/// </summary>
	public bool CheckRollingSkillCoolTime()
	{
		PlayerSkillInfoSData skilldata = Property.getCurrentSkillInfo(101, 0);
		int skillId = skilldata.ID;
		if (actorCoolTimes.GetLeftTime(skillId) <= 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Returns the boss-raid target with the smallest squared distance. Ties go to the later entry,
	/// and null entries are skipped. For example, targets 4 and 2 units away give 16 and 4, so the
	/// second is chosen. EnemyBossActor is updated separately from the last entry whose name
	/// contains "TAGENEMY".
	/// </summary>
	GameObject GetCloseEnemyBossDist()
	{
		GameObject go = null;
		
		float dist = 99999f;
		float curDist = 0f;
		
		foreach (var item in dicBattleTarget)
		{
			if (null == item.Value)
				continue;
		
			// The name test is independent of distance, so the boss actor may differ from the
			// object returned.
			if (((GameObject)item.Value).name.Contains("TAGENEMY"))
			{
				EnemyBossActor = dicBattleTarget[item.Key].GetComponent<EnemyActor>();
			}
			
			// Squared distances avoid a square root and keep the same order.
			curDist = (item.Value.transform.position - transform.position).sqrMagnitude;
			if (dist == 10000f)
			{
				dist = curDist;
			}
			else if(dist >= curDist)
			{
				dist = curDist;
				go = dicBattleTarget[item.Key];
			}
			
		}
		
		return go;
	}
	
	/// <summary>
	/// Never exits. In PvP it also updates the target type, and in guild war it only replaces the
	/// target.
	/// </summary>
	IEnumerator FindTargetProc()
	{
		while (true)
		{
			if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
			{
				// A null result leaves the target type as it was.
				TargetAgent = GameClient.Instance.pvpGameModeInfo.GetBTeamClosestTarget(owner.transform.position);
				if (null != TargetAgent)
					_SetTargetType(TargetAgent.tag);
			}
			else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
			{
				TargetAgent = GuildWar.GuildWarInfo_InGame.Instance.GetBTeamClosestTarget(owner.transform.position);
			}
		
			yield return new WaitForSeconds(AIRecalcTime);
		}
	}
	
	/// <summary>
	/// Chooses a target according to the game mode, then sets the target type from the target's
	/// tag.
	/// </summary>
	protected override void FindTarget(bool isEnemy = false)
	{
		// @ 로컬 PVP
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
		{
			TargetAgent = GameClient.Instance.pvpGameModeInfo.GetBTeamClosestTarget(owner.transform.position);
		}
		// @ 길드 전투 (by pvp)
		else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
		{
			TargetAgent = GuildWar.GuildWarInfo_InGame.Instance.GetBTeamClosestTarget(owner.transform.position);
		}
		// Boss Raid
		else if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			// In boss raid, isEnemy true keeps the raw nearest enemy. False may swap a boss for an
			// assigned battle point.
			TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemy(owner.transform.position);
			
			if (isEnemy == false)
			{
				if (null != TargetAgent)
				{
					if (TargetAgent.tag == "EnemyBoss")
					{
						EnemyAIFSMBoss boss = TargetAgent.GetComponent<EnemyAIFSMBoss>();
						if (null == boss)
							return;
							
						FriendActor player = owner as FriendActor;
						if (null == player)
							return;

						// >> 배틀 포인트에서 할당된 포인트를 찾는다.
						BattlePoint battlePoint = boss.BattlePointManager.FindBattlePoint(player);
						
						// In boss raid the friend heads for its assigned battle point rather than
						// the boss itself, when a point is free.
						if (null != battlePoint)
							TargetAgent = battlePoint.gameObject;
					}
				}
			}
		}
		// @ Normal 
		else
		{
			// With no target, the nearest object tagged TAGENEMY is taken. A target with another
			// tag is replaced by the nearest active enemy. An enemy target is replaced by
			// GetDistance(position, true).
			if (TargetAgent == null)
			{
				if (null != PathObjectManager.Instance)
					TargetAgent = PathObjectManager.Instance.GetClosestWithTag(transform.position, "TAGENEMY");
			}
			else if (TargetAgent.tag != "TAGENEMY")
			{
				TargetAgent = PathObjectManager.Instance.GetClosestActiveEnemy(transform.position);
			}
			else
			{
				TargetAgent = PathObjectManager.Instance.GetDistance(transform.position, true);
			}
		}
		
		if (null != TargetAgent)
		{
			_SetTargetType(TargetAgent.tag);
		}
	}
	
	/// <summary>
	/// Runs once from StartAI in battle modes. Every battle decision in BattleGame_Update depends
	/// on the proxy this creates.
	/// </summary>
	protected override void BattleGame_Initialize()
	{
		battleGameAIProxy = BattleGameManager.Instance.CreateAIProxy(owner, Property, GlobalVar.GameMode, eBattleGameTarget.Friend);
		if (null == battleGameAIProxy)
			return;
		
		usePotionTimeDecide = battleGameAIProxy.GetRandomizeUsePotionTime();
		usePotionTimeCurrent = 0.0f;
		
		// One marker object is created and reused as the destination for every random move.
		if (null == moveToPoint)
		{
			moveToPoint = new GameObject();
			moveToPoint.name = "MoveToPoint";
		}
		
		// The potion count is capped at the user's real potion stock. For example, a proxy count
		// of 5 with 3 owned gives 3.
		enemyPotionCount = battleGameAIProxy.PotionCount;
		if (enemyPotionCount > DummyDataManager.Instance.GameUser.HealthPotion)
			enemyPotionCount = DummyDataManager.Instance.GameUser.HealthPotion;
	}
	
	/// <summary>
	/// Runs every frame in battle modes. Each decision has its own timer, which is re-rolled from
	/// the proxy after it fires. An early return in one section skips every section after it for
	/// that frame.
	/// </summary>
	protected override void BattleGame_Update()
	{
		if (null == battleGameAIProxy)
			return;
		
		// In guild war, nothing happens until the manager reports that the fight has begun.
		if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
			if (null != GuildWar_Manager.Instance) {
				if (!GuildWar_Manager.Instance.fightBegin)
					return;
			}
		}
		
		// The potion cooldown is counted down here. UpdateEnemyHP watches it to know when to stop
		// healing.
		if (_HealthPotionCoolTime > 0.0f)
		{
			_HealthPotionCoolTime -= Time.deltaTime;
			if (_HealthPotionCoolTime <= 0.0f)
			{
				_HealthPotionCoolTime = 0.0f;
			}
		}

		// In boss raid, no decisions are made before the first attack or during a forced move.
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
			if (!fightBegin)
				return;
			if (owner.bFocedMoving)
				return;
		}
			
		// @ Use Move.
		if (GetCurrentState() != FSMState.MoveTo) {
			// The move timer advances only outside MoveTo. While a skill is active it keeps
			// running, so it fires as soon as the skill ends.
			useMoveTimeCurrent += Time.deltaTime;
			if (useMoveTimeCurrent >= useMoveTimeDecide)
			{
				if (Property.CurSkillID <= -1)
				{
					if (battleGameAIProxy.GetDecideUseMove())
					{
						// The move is taken only if the proxy's step count is positive.
						moveCount = battleGameAIProxy.GetRandomizeMoveStepCount();
						if (moveCount > 0)
						{
							_ResetCombo();
							isMoveTo = true;
							// The actor turns around before MoveRelay toward the marker.
							transform.forward = -transform.forward;
							MoveRelay(moveToPoint.transform);
						}
					}
					
					useMoveTimeDecide = battleGameAIProxy.GetRandomizeUseMoveTime();
					useMoveTimeCurrent = 0.0f;
				}
			}
		}

		// @ Use Health Portion.
		if (enemyPotionCount > 0)
		{
			// The potion check arms when the HP ratio is at or below the proxy's threshold. For
			// example, 300 out of 1000 gives 0.3, which passes a threshold of 0.35. The timer is
			// re-rolled before the decision, so a "no" waits for the full new interval.
			if (((float)owner.HP / (float)owner.OriginHP) <= battleGameAIProxy.EnableHPCondition)
			{
				usePotionTimeCurrent += Time.deltaTime;
				if (usePotionTimeCurrent >= usePotionTimeDecide)
				{
					// A "no" from the proxy returns from the whole method, which skips the roll
					// check on this frame.
					usePotionTimeDecide = battleGameAIProxy.GetRandomizeUsePotionTime();
					usePotionTimeCurrent = 0.0f;
				
					if (!battleGameAIProxy.GetDecideUsePotion())
						return;
					
					useHealthPotion();
				}
			}
		}
			
		// @ Use Roll
		useRollTimeCurrent += Time.deltaTime;
		if (useRollTimeCurrent >= useRollTimeDecide)
		{
			if (Property.CurSkillID <= -1)
			{
				if (null != TargetAgent)
				{
					// Against a PvP enemy, a roll is considered only while that enemy is
					// attacking. Any other target or no target always qualifies.
					var pvpEnemyActor = TargetAgent.transform.GetComponent<PVPEnemyActor>();

					if (null != pvpEnemyActor)
					{
						if (pvpEnemyActor.PVPFSM.GetCurrentState() == FSMState.Attacking)
						{
							useRollTimeDecide = battleGameAIProxy.GetRandomizeUseRollTime();
							useRollTimeCurrent = 0.0f;
							
							if (!battleGameAIProxy.GetDecideUseRoll())
								return;
								
							_ResetCombo();
							// Faces a random yaw from the proxy before OnAction(1) starts the
							// roll.
							transform.rotation = Quaternion.Euler(0, battleGameAIProxy.GetRandomizeUseRollAngle(), 0);
							OnAction(1);
						}
					}
					else
					{
						useRollTimeDecide = battleGameAIProxy.GetRandomizeUseRollTime();
						useRollTimeCurrent = 0.0f;
							
						if (!battleGameAIProxy.GetDecideUseRoll())
							return;
							
						_ResetCombo();
						transform.rotation = Quaternion.Euler(0, battleGameAIProxy.GetRandomizeUseRollAngle(), 0);
						OnAction(1);
					}
				}
				else
				{
					useRollTimeDecide = battleGameAIProxy.GetRandomizeUseRollTime();
					useRollTimeCurrent = 0.0f;
							
					if (!battleGameAIProxy.GetDecideUseRoll())
						return;
						
					_ResetCombo();
					transform.rotation = Quaternion.Euler(0, battleGameAIProxy.GetRandomizeUseRollAngle(), 0);
					OnAction(1);
				}
			}
		}
	}
	
	#region 체력포션
	/// <summary>
	/// Turns on the HActive/PHEALTH child under totalSet and starts every particle system inside
	/// it.
	/// </summary>
	private void CreateParticle()
	{
		owner.MineProperty.totalSet.transform.FindChild("HActive").FindChild("PHEALTH").gameObject.SetActive(true);
		ParticleSystem[] particleCont = owner.MineProperty.totalSet.transform.FindChild("HActive").FindChild("PHEALTH").GetComponentsInChildren<ParticleSystem>();
		
		foreach (var item in particleCont)
		{
			item.Play();
		}
	}
	
	
	/// <summary>
	/// Drinks a potion only if the cooldown has run out, time is running, the actor is alive and
	/// not under a condition, and (outside guild war) the stage has not ended. The cooldown length
	/// comes from the HealthPotion component on button handler 6.
	/// </summary>
	void useHealthPotion()
	{
		// @ 시간 지난 이후에 사용할 수 있다.
		if (_HealthPotionCoolTime > 0.0f) {
			return;
		}
		
		// @ Normal 일 경우만 처리.
		// 길드 매치 시에는 사용.
		if (GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR)
		{
			if( null != InGamePause.Instance && true == InGamePause.Instance.bStageEnd )
				return;	
		}
	
		if (Time.timeScale == 0.0f)
			return;
		
		if (state == FSMState.Condition) {
			return;
		}
		
		if (owner.IsDead)
			return;
		
		// Using HP Potion
		HealthPotion potion = InGameInitializer.Instance.BtnHandlers[6].GetComponent<HealthPotion>();
		if (null == potion)
			return;
		
		// The cooldown also sets the heal duration that UpdateEnemyHP divides by.
		_HealthPotionCoolTime = potion.coolTimeMax;
		
		// A near-zero cooldown is raised to 1 second. This keeps the heal division in
		// UpdateEnemyHP finite and gives at least one tick.
		if (_HealthPotionCoolTime < 0.00001f)
		{
			_HealthPotionCoolTime = 1;
		}
		
		// The count drops before healing starts, so it is spent even if the actor dies during the
		// heal.
		enemyPotionCount--;
		CreateParticle();
		StartCoroutine(UpdateEnemyHP());
 	}

	/// <summary>
	/// Heals once per second while the potion cooldown is above zero. The per-tick amount is the
	/// potion value divided by the cooldown, so the total is roughly the potion value.
	/// BattleGame_Update is what counts the cooldown down and so ends the loop.
	/// </summary>
	IEnumerator UpdateEnemyHP()
	{
		int getHPTotalValue = 0;
		
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1) {
			// PvP and guild war scale the potion value by their HP factor first. For example, a
			// value of 300, a factor of 2 and a 5-second cooldown give 120 per tick.
			getHPTotalValue = (int)(GlobalVar.Health_Potion_Value * GlobalVar.PvP_Player_HP_Value / _HealthPotionCoolTime);
		} else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
			getHPTotalValue = (int)(GlobalVar.Health_Potion_Value * GlobalVar.GuildBattle_Player_HP_Value / _HealthPotionCoolTime);
		} else {
			getHPTotalValue = (int)(GlobalVar.Health_Potion_Value / _HealthPotionCoolTime);
		}
					
		// The cooldown is checked before each wait, so the last tick can land one second after it
		// runs out.
		while (true)
		{
			// 쿨다운을 체크
			if (_HealthPotionCoolTime <= 0.0f)
				break;
				
			// Waiting first means the first heal arrives one second after the potion is used.
			yield return new WaitForSeconds(1.0f);
			
			if (owner.IsDead)
			{
				// Apply
				owner.HP = 0;
				
				// HP Gauge
				owner.UpdateHPGauge();
				break;
			}
			else
			{
				// Healing is capped at OriginHP.
				owner.HP += getHPTotalValue;
				if (owner.HP > owner.OriginHP)
				{
					owner.HP = owner.OriginHP;
				}
				
				// HP Gauge
				owner.UpdateHPGauge();
			}
			
		}
	}
	#endregion
	
	#region 랜덤 이동 지점 계산
	/// <summary>
	/// Rotates the facing direction by a random angle, scales it to a random range and offsets it
	/// from the actor. For example, 90° and 4 gives a point 4 units to the side. The point is
	/// snapped to the navmesh within 100 units, or the current position is used if that fails. The
	/// loop always returns on its first pass.
	/// </summary>
	protected override Vector3 BattleGame_GetMoveToDestination()
	{
		Vector3 orgPos = transform.position;
		Vector3 orgRot = transform.rotation.eulerAngles;
		
		NavMeshHit hit;
		float angle;
		
		while (true)
		{
			angle = battleGameAIProxy.GetRandomizeUseMoveAngle();
			// Only the direction matters here. It is normalised and rescaled on the next line.
			moveToPoint.transform.position = Quaternion.AngleAxis(angle, Vector3.up) * transform.forward;
			moveToPoint.transform.position = moveToPoint.transform.position.normalized * battleGameAIProxy.GetRandomizeUseMoveRange();
			moveToPoint.transform.position += transform.position;
			
			// @ 네비 매쉬 체크.
			if (NavMesh.SamplePosition(moveToPoint.transform.position, out hit, 100.0f, NavMesh.AllAreas))
			{
				// The marker is moved to the snapped point so MoveRelay heads for a reachable
				// spot.
				moveToPoint.transform.position = hit.position;
				
				return hit.position;
			}

			// If sampling fails, the marker falls back to the actor's own position, which gives a
			// zero-length move.
			moveToPoint.transform.position = transform.position;
			return transform.position;
		}
	}
	#endregion
	
	/// <summary>
	/// Starts the attack-idle loop if it is not already playing.
	/// </summary>
	protected override void AttackingBegin()
	{
		// @ Attack idle animation play.
		if(!Property.anim.IsPlaying(Property.animAttackIdle.name)) {
			Property.anim.Play(Property.animAttackIdle.name);
		}

		if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
			// In boss raid the target is cleared so AttackingProc picks the nearest boss target
			// itself. This also marks the fight as begun for BattleGame_Update.
			TargetAgent = null;
			fightBegin = true;
		}
	}
	
	/// <summary>
	/// Resets movement and then picks a fresh target, which AutoMoveProc depends on.
	/// </summary>
	protected override void AutoMoveBegin()
	{
		InitializeMove();
		
		FindTarget();
	}

	/// <summary>
	/// With the nav agent disabled, the integrator in Update moves the transform directly.
	/// </summary>
	protected override void AutoMoveEnd()
	{
		navMeshAgent.enabled = false;
	}
	
	/// <summary>
	/// Marks the player as summoning and picks the summon clip from the weapon type. The local
	/// owner shadows the field.
	/// </summary>
	protected override void SummonBegin()
	{
		if (null != playerActor)
			playerActor.IsSummonFriend = true;
	
		// Looks the FriendActor up directly, so its EquipData can be read.
		var owner = GetComponent<FriendActor>();
		strSummonAniname = GetSummonAnimationName(owner.EquipData.WeaponType);
	}
	
	#region Coroutine
	/// <summary>
	/// Waits while no usable target exists. It leaves for AutoMove when a target appears or when
	/// the player is more than 2.5 units away.
	/// </summary>
	IEnumerator AttackIdleProc()
	{
		// If any animation is still playing, it waits one frame before starting the idle clip.
		if (Property.anim.isPlaying)
			yield return 0;
			
		if(!Property.anim.IsPlaying(Property.animAttackIdle.name))
			Property.anim.Play(Property.animAttackIdle.name);
	
		Property.movement.movementDirection = Vector3.zero;
		
		while (true)
		{
			if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
				FindTarget();
			}
			
			// The guild war start wait runs once. After it, this side reports ready to the
			// manager.
			if (_StartWait == true)
			{
				_StartWait = false;
				yield return new WaitForSeconds(_StartWait_Time);
				
				if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
					GuildWar_Manager.Instance.Check_Ready(GuildWar_Manager.TeamType._USER_TEAM);
				}
			}
			
			// Outside PvP and guild war, the target is refreshed on every pass.
			if (GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1 && GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR)
				TargetAgent = PathObjectManager.Instance.GetDistance(transform.position);

			if (null != TargetAgent && eTargetType != PlayerStateFSM.TARGETTYPE.E_TRIGGER && eTargetType != PlayerStateFSM.TARGETTYPE.E_WAYPOINT)
			{
				// @ Normal Monster, Trigger Monster 인 경우
				ChangeState(FSMState.AutoMove);
				break;
			}
			else
			{
				if (playerActor != null)
				{
					Vector3 tempVec = playerActor.transform.position;
					Vector3 tempVec2 = transform.position;
					// True here means the player is more than 2.5 units away, so the companion
					// goes back to moving.
					if (IsEffectiveRange(tempVec, tempVec2, 2.5f))
					{
						ChangeState(FSMState.AutoMove);
						break;
					}
				}
				
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Runs once per frame while attacking. It re-acquires or drops the target and faces it. If the
	/// target is too far it chases or waits; if in range it uses a skill or continues the combo.
	/// </summary>
	IEnumerator AttackingProc()
	{
		Vector3 targetDir = Vector3.zero;
		
		while (true) {
			PrepareAttacking();
			
			// The target is re-acquired by mode. Boss raid uses the nearest entry from
			// dicBattleTarget.
			if(null == TargetAgent)
			{
				if (GlobalVar.IsPVPGameMode())	// pvp
				{
					TargetAgent = GameClient.Instance.pvpGameModeInfo.GetBTeamClosestTarget(owner.transform.position);
				}
				else if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)	// guild war.
				{
					TargetAgent = GuildWar.GuildWarInfo_InGame.Instance.GetBTeamClosestTarget(owner.transform.position);
				}
				else if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
				{
					// In boss raid, the nearest entry comes from dicBattleTarget.
					TargetAgent = GetCloseEnemyBossDist();
				}

				if(null == TargetAgent)
				{
					ChangeState(FSMState.AttackIdle);
					nPreGroupID = -1;
					break;
				}
				else
				{
					// A freshly acquired target restarts the auto combo, so the first call starts
					// a new combo.
					nCurAutoComboID = 0;
				}
			}
			if(null != TargetAgent)
			{
				// In boss raid the nearest target is picked again every frame. Death is judged
				// only by EnemyBossActor.
				if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
					TargetAgent = GetCloseEnemyBossDist();
				}
					
				if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
					if (EnemyBossActor.IsDead) {
						TargetAgent = null;
						ChangeState(FSMState.AttackIdle);
						break;
					}
				}
				
				if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
					if (TargetAgent.GetComponent<Actor>().IsDead) {
						TargetAgent = null;
						ChangeState(FSMState.AttackIdle);
						break;
					}
				}
				
				#region 트리거나 웨이 포인트인 경우
				// Trigger and waypoint targets only wait one frame, then processing continues.
				if (eTargetType == PlayerStateFSM.TARGETTYPE.E_TRIGGER || eTargetType == PlayerStateFSM.TARGETTYPE.E_WAYPOINT)
				{
					yield return null;
				}
				#endregion
				
				if(TargetAgent.tag == "TAGENEMY")
				{
					Actor actor = TargetAgent.GetComponent<Actor>();
					if (null != actor)
					{
						if(actor.IsDead == true)
						{
							TargetAgent = null;
							ChangeState(FSMState.AttackIdle);
							break;
						}
					}
				}
				
				#region 목표 방향
				targetDir = TargetAgent.transform.position - owner.transform.position;
				Vector3 targetDirectionNromalized = targetDir.normalized;
				targetDirectionNromalized.y = 0f;
				owner.transform.forward = targetDirectionNromalized;
				Property.movement.movementDirection = Vector3.zero;
				#endregion
				
				#region Attack Start/Dash Start
				float dist = targetDir.magnitude;

				// The chase distance is autoTargetRange in guild war and the dash minimum range
				// elsewhere. In boss raid it is set equal to dist, so the actor never chases and
				// always attacks.
				float chaseDist = owner.continuousAttackRange;

				if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
				{
					// @ guild war는 원거리몹이 없으므로 그냥 세팅.
					chaseDist = owner.autoTargetRange; 
				}
				else
				{
					chaseDist = Property.DashInfoData.MinRange;
				}
				
				// With chaseDist equal to dist, the out-of-range test below can never be true in
				// boss raid.
				if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID) {
					chaseDist = dist;
				}
				
				// Out of range, guild war just waits in place. Other modes hand control to
				// AutoMove.
				if (dist > chaseDist) {
					if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
						yield return 0;
					} else {
						ChangeState(FSMState.AutoMove);
						break;
					}
				} else {
					if (!IsUsingSkill()) {
						UseSkill();
					}
					
					if (!IsUsingSkill()) {
						// The first call after acquiring a target starts a combo with a single
						// input. Later calls continue the sequence.
						if (nCurAutoComboID != 0) {
							OnActionCombo(true);
						} else {
							OnActionCombo(false);
						}
						
						++nCurAutoComboID;
					}
				}
				#endregion
			}
			else
			{
				// idle
				if (TargetAgent == null) {
					ChangeState(FSMState.AttackIdle);
					break;
				}
			}
			
			yield return 0;
		}
	}

	/// <summary>
	/// Runs once per frame while moving. It re-finds the target, handles climbing, plays the run
	/// clip and checks whether the target is dead. It then switches to Dash or Attacking by
	/// distance, or otherwise steers the nav agent. With a trigger or waypoint target, it follows
	/// the player instead.
	/// </summary>
	IEnumerator AutoMoveProc()
	{
		PlayerBasicAnimationSetData runAnimSet = null;
		float[] runFrames = null;
		AnimationState runAnimState = null;
		
		GetAnimSetData(PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out runAnimSet, out runFrames, out runAnimState);
		Vector3 vMoveDir = Vector3.zero;
		
		while (true)
		{
			if(TargetAgent == null)
				FindTarget();

			if(TargetAgent == null)
			{
				ChangeState(FSMState.AttackIdle);
				break;
			}
			else
			{
				_SetTargetType(TargetAgent.tag);
				vMoveDir 					= TargetAgent.transform.position - owner.transform.position;
				
				// While climbing, a flat input of three times the unit direction is pushed into
				// movement instead.
				if(IsClimbing(TargetAgent))
				{
					Vector3 direction = vMoveDir;
					direction.y 					= 0f;
					direction.Normalize();
					Property.movement.movementDirection = direction * 3f;
					yield return 0;
					continue;
				}
				// While an attack is still running, the run logic waits.
				if(IsAttacking())
				{
					yield return 0;
					continue;
				}

				if(!Property.anim.IsPlaying(Property.animRun.name)) {
					Property.anim.Play(Property.animRun.name);
				}
				
				// Time Scale:
				if (playerActor != null)
				{
					// The run clip speed follows the player's animSpeed, so both move at the same
					// pace.
					runAnimState.speed = playerActor.playerFSM.animSpeed;
				}

				FireEffSyncAnim(ref runAnimSet, ref runAnimState, ref runEffElapsed, ref runEffFired, ref runFrames);
				
				if(null != TargetAgent)
				{
					if(eTargetType != PlayerStateFSM.TARGETTYPE.E_TRIGGER && eTargetType != PlayerStateFSM.TARGETTYPE.E_WAYPOINT)
					{
						float targetRadius = 0.0f;
						bool isDead = false;
						// A battle point counts as dead when its owner is dead. Its radius is used
						// instead of the actor's collider radius.
						if (eTargetType == PlayerStateFSM.TARGETTYPE.E_BATTLEPOINT)
						{
							BattlePoint battlePoint = TargetAgent.GetComponent<BattlePoint>();
							if (null != battlePoint.owner  &&  battlePoint.owner.IsDead)
								isDead = true;
							targetRadius = battlePoint.radius;
						}
						else
						{
							Actor targetActor = TargetAgent.GetComponent<Actor>();
							if (targetActor.IsDead)
								isDead = true;
							targetRadius = targetActor.MainCollider.radius;
						}
						
						if (isDead)
						{
							TargetAgent = null;
							ChangeState(FSMState.AttackIdle);
							break;
						}
						
						vMoveDir = TargetAgent.transform.position - owner.transform.position;
						float distance = vMoveDir.magnitude;

						// Without valid dash info, the actor drops to AttackIdle.
						if (false == IsDashInfoValid())
						{
							ChangeState(FSMState.AttackIdle);
							break;
						}
						
						// When dashing is allowed, a distance between MinRange and MaxRange starts
						// a Dash. Otherwise a distance under autoTargetRange starts an attack. For
						// example, MinRange 3, MaxRange 8 and a distance of 5 give Dash.
						if (EnableDash())
						{
							if (Property.DashInfoData.MinRange <= distance && Property.DashInfoData.MaxRange >= distance)
							{
								ChangeState(FSMState.Dash);
								break;
							}
							else
							{
								if (distance < owner.autoTargetRange)
								{
									ChangeState(FSMState.Attacking);
									break;
								}
							}
						}
						else
						{
							// Without a dash, the attack distance comes from
							// GetContinuousDistance, which takes the target's radius.
							float attackDist = GetContinuousDistance(targetRadius);
							if (distance < attackDist)
							{
								ChangeState(FSMState.Attacking);
								break;
							}
						}
						
						// The destination is updated every frame so the agent keeps up with a
						// moving target.
						if (navMeshAgent)
							navMeshAgent.destination = TargetAgent.transform.position;
					}
					else
					{
						#region battle points
						Vector3 ownerPos;
						Vector3 playerPos;
						
						
						// The companion follows the player. More than 10 units away it jumps to
						// the player's position offset by (-1, 0, +1). Between 2 and 10 it heads
						// toward the player. Within 2 it idles.
						if (playerActor != null)
						{
							playerPos = playerActor.transform.position;
							ownerPos = transform.position;
							
							// In PvP a trigger or waypoint target idles at once.
							if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
							{
								ChangeState(FSMState.AttackIdle);
								break;
							}
							
							// IsEffectiveRange is true beyond the range, so the 10-unit check has
							// to come before the 2-unit one.
							if (IsEffectiveRange(playerPos, ownerPos, 10.0f) == true)
								transform.position = playerPos - new Vector3(1f, 0f, -1f);
							else if (IsEffectiveRange(playerPos, ownerPos, 2.0f) == true)
								vMoveDir = playerPos - ownerPos;
							else
							{
								ChangeState(FSMState.AttackIdle);
								break;
							}
						}
						else
						{
							ChangeState(FSMState.AttackIdle);
							break;
						}
						#endregion
					}
				}
				else
				{
					#region friend boss controller
					// With no target at all, the same follow-the-player rules apply as for trigger
					// and waypoint targets.
					if(playerActor != null)
					{
						Vector3 playerPos = playerActor.transform.position;
						Vector3 ownerPos = transform.position;
						
						if(IsEffectiveRange(playerPos, ownerPos, 10.0f) == true)
						{
							transform.position = playerPos - new Vector3(1f, 0f, -1f);
						}
						else if (IsEffectiveRange(playerPos, ownerPos, 2.0f) == true)
						{
							vMoveDir = playerPos - ownerPos;
						} 
						else
						{
							ChangeState(FSMState.AttackIdle);
							break;
						}
					}
					else
					{
						ChangeState(FSMState.AttackIdle);
						break;
					}
					#endregion
				}
				
				vMoveDir.y = 0f;
				vMoveDir.Normalize();
				yield return null;
			}
		}
	}

	/// <summary>
	/// Plays the summon: the effect first, then the model lifted 100 units out of view for 0.2 s.
	/// Movement is then locked for the summon clip and nearby enemies are pushed away. After that
	/// the time scale is restored and the state moves on.
	/// </summary>
	IEnumerator SummonProc()
	{
		SummonFriendEffect();
		
		// The model's parent is raised so the effect plays before the body appears.
		owner.ModelPref.transform.parent.localPosition = new Vector3(0f, 100f, 0f);
		yield return new WaitForSeconds(0.2f);
		
		owner.ModelPref.transform.parent.localPosition = Vector3.zero;
		
		// Movement stays locked until the summon clip finishes.
		Property.movement.PreventMoving = true;
			
		if (HasSummonAnimation(strSummonAniname))
			Property.anim.Play(strSummonAniname);
				
		// PushTest is called with the summon position and a value of 10.
		EnemyManager.Instance.PushTest(transform.position, 10f);

		// If no summon clip played, this loop exits on the first check.
		while(Property.anim.IsPlaying(strSummonAniname))
		{
			yield return 0;
		}
		
		Property.movement.PreventMoving = false;
		// The global time scale is reset to 1 when the summon finishes.
		Time.timeScale = 1f;
		
		if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) {
			ChangeState(FSMState.AttackIdle);
		}
		else {
			ChangeState(FSMState.AutoMove);
		}
		
		// The player's summon flag is cleared only after the next state has been requested.
		if (null != playerActor)
			playerActor.IsSummonFriend = false;
	}
	#endregion
}

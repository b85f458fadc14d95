using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NS_PlayerActor;

/// <summary>
/// The running part of the player state machine: the per-frame update of the combo and skill in
/// play (clocks, weapon trails, hit colliders, chaining and ending), the button actions, the resets
/// of combo, skill and dash, the delayed effect players and the small helpers the states use.
/// </summary>
public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	// 애니메이션 경과 시간 (초): the clock the timed run, swing and rotation effects are measured on.
	protected float animElapsed;

	// animElapsed when each swing effect slot started; float.MaxValue while it has not.
	protected float[] attackEffElapsed = new float[(int)PlayerActorProperty.AttackEffectType.MAX_];

	// Whether each rotation effect slot has fired in the current passive.
	protected bool[] rotationEffectFired = new bool[(int)PlayerActorProperty.RotationEffectType.MAX_];

	// The direction toward RotationEnemy, on which the passive turns the character.
	protected Vector3 desiredDirection;

	// The effect object shown while dashing, and whether it is turned toward the target.
	protected GameObject dashFX;
	protected bool rotationDash = true;

	// The point the character runs to on a RunningToTargetPos command, created once and reused.
	private GameObject runToPoint;

	// The last message handed to TransactFSM.
	private KeyMessage lastMessage;

	/// <summary>
	/// The position the character turns to: the target's position, or, without a target, the point
	/// straight ahead, so that no turn happens.
	/// </summary>
	protected Vector3 RotationEnemy
	{
		get
		{
			if (null != TargetAgent)
				return TargetAgent.transform.position;

			return owner.transform.position + owner.transform.forward;
		}
	}

	public PlayerActor Owner
	{
		get { return owner; }
	}

	#region Update
	void Update()
	{
		if (Property == null || owner == null || owner.IsStop)
			return;

		animElapsed += Time.deltaTime;

		if (-1 != Property.curDashID)
			Property.elapsedDashTime += Time.deltaTime;

		_CombatUpdate();

		if (!owner.IsDead)
		{
			if (IsBattleGameMode())
				BattleGame_Update();
			if (InGameData.AutoPlay && owner.bMyCharacter && FSMState.AttackIdle == state)
				_AutoAttack();
		}

		_UpdateRigid();
	}

	/// <summary>
	/// Runs the skill in play, else the combo in play. With neither, the holding colliders are off
	/// and any held enemy is let go.
	/// </summary>
	protected virtual void _CombatUpdate()
	{
		if (Property == null)
			return;

		if (Property.curComboID < 0 && Property.CurSkillID < 0)
		{
			if (null != Property.colliderHolding)
			{
				foreach (SphereCollider item in Property.colliderHolding)
				{
					if (null != item)
						item.enabled = false;
				}
			}
			if (null != EnemyManager.Instance)
				EnemyManager.Instance.DetachHoldingCollider();
			return;
		}

		if (Property.CurSkillID != -1)
			_UpdateSkill();
		else if (Property.curComboID != -1)
			_UpdateCombo();
	}

	/// <summary>
	/// One frame of the combo in play: its two clocks, the speed split at the division frame, the
	/// weapon trails and hit colliders of its windows, free movement and turning, the chained next
	/// combo, and the end of the combo when its clip has played.
	/// </summary>
	private void _UpdateCombo()
	{
		if (null == curComboData)
			return;

		AnimationClip clip = curComboData.AnimClip;
		float frameRate = clip.frameRate;

		// The second speed takes over from the division frame on.
		if (Division_Delay_On && (DivisionFrame_animSpeed / frameRate) <= elapsed_Combo_ScaleTime)
		{
			Division_Delay_On = false;
			animSpeed = (comboSpeed_ON ? comboSpeed : 1f) * animSpeed_2;
		}

		Property.LastCharTimeScale = 1f + PlayerActor.fIncreaseAttackSpeed;
		if (0f >= curComboData.CharTimeShiftTime || Time.time - Property.LastCharTimeScaleStartTime > curComboData.CharTimeShiftTime)
		{
			Property.anim[clip.name].speed = animSpeed + PlayerActor.fIncreaseAttackSpeed;
			if (null != curComboData.WeaponLAnimClip && null != Property.animWeaponL)
				Property.animWeaponL[curComboData.WeaponLAnimClip.name].speed = animSpeed;
			if (null != curComboData.WeaponRAnimClip && null != Property.animWeaponR)
				Property.animWeaponR[curComboData.WeaponRAnimClip.name].speed = animSpeed;
		}

		// elapsedComboTime follows the character time scale; elapsed_Combo_ScaleTime follows
		// animSpeed and drives the chaining, the end and the delayed effects.
		Property.elapsedComboTime += Time.deltaTime * Property.LastCharTimeScale;
		elapsed_Combo_ScaleTime += Time.deltaTime * animSpeed;

		float clipTime = Property.anim[clip.name].time;

		if (null != curComboEffectData)
		{
			_SetTrail(Property.weaponTrailEffectLeft, curComboEffectData.WeaponTrailLeftFrameBegin, curComboEffectData.WeaponTrailLeftFrameEnd, frameRate, clipTime);
			_SetTrail(Property.weaponTrailEffectRight, curComboEffectData.WeaponTrailRightFrameBegin, curComboEffectData.WeaponTrailRightFrameEnd, frameRate, clipTime);
		}

		_UpdateHitColliders(curComboData, frameRate, clipTime);

		_UpdateMoveAndDirection(curComboData.AbleMove, curComboData.AbleMoveBeginFrame, curComboData.AbleMoveEndFrame,
			curComboData.AbleDirection, curComboData.AbleDirectionBeginFrame, curComboData.AbleDirectionEndFrame, frameRate, clipTime);

		if (bIsNextCombo)
		{
			if (curComboData.SkillFrame / frameRate <= elapsed_Combo_ScaleTime)
			{
				bIsNextCombo = false;
				OnActionCombo(true);
				return;
			}
		}

		if (clip.length <= elapsed_Combo_ScaleTime)
		{
			ChangePhysicsInAttacking(false);
			_ResetCombo();
		}
	}

	/// <summary>
	/// One frame of the skill in play: its clock, the hit colliders and trails of its hit windows,
	/// free movement and turning, the chained next skill at its skill frame, and the end of the
	/// skill when its clip has played.
	/// </summary>
	protected void _UpdateSkill()
	{
		PlayerSkillInfoSData skillData = Property.curSkillInfoData;
		if (null == skillData || null == skillData.AnimClip)
		{
			_ResetSkill();
			return;
		}

		AnimationClip clip = skillData.AnimClip;
		float frameRate = clip.frameRate;

		Property.elapsedSkillTime += Time.deltaTime * Property.LastCharTimeScale;
		float skillTime = Property.elapsedSkillTime * animSpeed;

		AnimationState animState = Property.anim[clip.name];
		float clipTime = (null != animState) ? animState.time : skillTime;

		_SetTrail(Property.weaponTrailEffectLeft, skillData.HitFrameLeftBegin, skillData.HitFrameLeftEnd, frameRate, clipTime);
		_SetTrail(Property.weaponTrailEffectRight, skillData.HitFrameRightBegin, skillData.HitFrameRightEnd, frameRate, clipTime);

		_UpdateHitColliders(skillData, frameRate, clipTime);

		_UpdateMoveAndDirection(skillData.AbleMove, skillData.AbleMoveBeginFrame, skillData.AbleMoveEndFrame,
			skillData.AbleDirection, skillData.AbleDirectionBeginFrame, skillData.AbleDirectionEndFrame, frameRate, clipTime);

		// A chained skill starts by itself at the skill frame of the one in play.
		if (bIsNextSkill && null != nextSkillInfoData)
		{
			if (skillData.SkillFrame / frameRate <= skillTime)
			{
				bIsNextSkill = false;
				OnActionSkill(Property.CurSkillID + 2, true);
				return;
			}
		}

		if (clip.length <= skillTime || (null != animState && !Property.anim.IsPlaying(clip.name) && 0f < Property.elapsedSkillTime))
		{
			ChangePhysicsInAttacking(false);
			_ResetSkill();
			_ResetNextSkill();
		}
	}

	/// <summary>
	/// Emits the trail only inside its window (frames turned into seconds by frameRate, begin
	/// included, end excluded); a window of 0 to 0 keeps it off.
	/// </summary>
	private void _SetTrail(MeleeWeaponTrail trail, float beginFrame, float endFrame, float frameRate, float clipTime)
	{
		if (null == trail)
			return;

		if (0f < beginFrame || 0f < endFrame)
			trail.Emit = (beginFrame / frameRate <= clipTime && clipTime < endFrame / frameRate);
		else
			trail.Emit = false;
	}

	/// <summary>
	/// Inside a hand's hit window only the colliders listed for it (numbers from 1) are on; outside
	/// it all of that hand's colliders are off. The holding colliders follow the holding window.
	/// </summary>
	private void _UpdateHitColliders(SkillInfoData data, float frameRate, float clipTime)
	{
		bool leftOn = (0f < data.HitFrameLeftBegin || 0f < data.HitFrameLeftEnd)
			&& data.HitFrameLeftBegin / frameRate <= clipTime && clipTime < data.HitFrameLeftEnd / frameRate;
		bool rightOn = (0f < data.HitFrameRightBegin || 0f < data.HitFrameRightEnd)
			&& data.HitFrameRightBegin / frameRate <= clipTime && clipTime < data.HitFrameRightEnd / frameRate;

		if (null != Property.weaponLeft)
		{
			_EnableColliders(Property.colliderL, leftOn ? data.HitLeftCollNumber : null);
			_EnableColliders(Property.colliderAddL, leftOn ? data.HitLeftAddCollNumber : null);
		}
		if (null != Property.weaponRight)
		{
			_EnableColliders(Property.colliderR, rightOn ? data.HitRightCollNumber : null);
			_EnableColliders(Property.colliderAddR, rightOn ? data.HitRightAddCollNumber : null);
		}

		float holdBegin = 0f;
		float holdEnd = 0f;
		PlayerComboInfoData comboData = data as PlayerComboInfoData;
		PlayerSkillInfoSData skillData = data as PlayerSkillInfoSData;
		if (null != comboData)
		{
			holdBegin = comboData.HoldingStartFrame;
			holdEnd = comboData.HoldingEndFrame;
		}
		else if (null != skillData)
		{
			holdBegin = skillData.HoldingStartFrame;
			holdEnd = skillData.HoldingEndFrame;
		}

		bool holdOn = (0f < holdBegin || 0f < holdEnd) && holdBegin / frameRate <= clipTime && clipTime < holdEnd / frameRate;
		_EnableColliders(Property.colliderHolding, holdOn ? data.HoldingCollNumber : null);
		if (!holdOn && null != EnemyManager.Instance)
			EnemyManager.Instance.DetachHoldingCollider();
	}

	/// <summary>
	/// Collider cx is on when cx + 1 is among numbers; a null list turns them all off.
	/// </summary>
	private void _EnableColliders(SphereCollider[] colliders, int[] numbers)
	{
		if (null == colliders)
			return;

		for (int cx = 0; cx < colliders.Length; cx++)
		{
			if (null == colliders[cx])
				continue;

			bool enable = false;
			if (null != numbers)
			{
				foreach (int n in numbers)
				{
					if (n - 1 == cx)
					{
						enable = true;
						break;
					}
				}
			}
			colliders[cx].enabled = enable;
		}
	}

	/// <summary>
	/// Inside the move window the character may walk; inside the direction window it turns to the
	/// stick.
	/// </summary>
	private void _UpdateMoveAndDirection(bool ableMove, float moveBegin, float moveEnd,
		bool ableDirection, float dirBegin, float dirEnd, float frameRate, float clipTime)
	{
		if (ableMove)
			Property.movement.PreventMoving = !(moveBegin / frameRate <= clipTime && clipTime < moveEnd / frameRate);

		if (ableDirection)
		{
			if (dirBegin / frameRate <= clipTime && clipTime < dirEnd / frameRate)
			{
				if (Vector3.zero != Property.movement.movementDirection)
					owner.transform.forward = Property.movement.movementDirection.normalized;
			}
		}
	}

	/// <summary>
	/// The hand-made body physics of knock-backs: force and gravity move the character through the
	/// agent (or the transform), damped each frame, until it lies still on the ground.
	/// </summary>
	private void _UpdateRigid()
	{
		if (!rigidAwake)
			return;

		if (rigidVelocity.magnitude < 0.01f && rigidYOffset == 0.0f)
			rigidVelocity = Vector3.zero;

		rigidGravityForce = new Vector3(0f, -2.98f, 0f);

		rigidForce += rigidGravityForce * rigidMass;
		rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;

		rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
		rigidVelocity *= rigidDamping;

		float rigidY = rigidVelocity.y;
		rigidYOffset += rigidVelocity.y;
		if (rigidYOffset < 0.0f)
		{
			rigidYOffset = 0.0f;
			rigidY = 0.0f;
		}
		rigidVelocity.y = 0.0f;

		if (navMeshAgent && navMeshAgent.enabled)
			navMeshAgent.Move(rigidVelocity);
		else
			owner.transform.position = owner.transform.position + rigidVelocity;

		rigidVelocity.y = rigidY;
		rigidForce = Vector3.zero;

		if (Vector3.zero == rigidVelocity)
			rigidAwake = false;
	}
	#endregion

	#region State coroutines
	// ChangeState starts and stops each state's coroutine by the name "State" + state; these are
	// those coroutines, each running the body written for its state.
	IEnumerator StateStartMotion()		{ return Start_Motion(); }
	IEnumerator StateIdle()				{ return IdleProc(); }
	IEnumerator StateWalk()				{ return Walk(); }
	IEnumerator StateRun()				{ return Run(); }
	IEnumerator StateDash()				{ return UpdateDash(); }
	IEnumerator StateAutoMove()			{ return UpdateIdle(); }
	IEnumerator StateAutoRotate()		{ return AutoRotateProc(); }
	IEnumerator StateAttackIdle()		{ return AttackIdle(); }
	IEnumerator StateAttacking()		{ return UpdateAttack(); }
	IEnumerator StateCondition()		{ return UpdateCondition(); }
	IEnumerator StateCloudControlled()	{ return UpdateCC(); }
	IEnumerator StatePvCondition()		{ return Condition(); }
	IEnumerator StateDeathing()			{ return DeathingProc(); }
	IEnumerator StateRevival()			{ return Revival(); }
	IEnumerator StatePassive()			{ return PassiveSkill(); }
	IEnumerator StateSummon()			{ return SummonProc(); }
	IEnumerator StateForcedMove()		{ return ForcedMoveProc(); }
	IEnumerator StateVictory()			{ return Victory(); }
	IEnumerator StateDefeat()			{ return Defeat(); }
	IEnumerator StateMoveTo()			{ return MoveTo(); }
	IEnumerator StateMoveRelay()		{ return MoveToState(); }
	#endregion

	#region Actions
	/// <summary>
	/// A button or AI action: 0 attacks (combo), 1 and the rolling/dodge actions roll, 2 to 5 use
	/// skill slots 1 to 4, the health actions drink a potion, and AUTO switches auto play.
	/// </summary>
	public override void OnAction(int aActionID)
	{
		if (null == Property || owner.IsDead)
			return;

		switch (aActionID)
		{
		case (int)EOurHeroActionID.ATTACKnMOVE:
			OnActionCombo(false);
			break;

		case (int)EOurHeroActionID.RECALL:
		case (int)ActionType.TYPE_ROLLING:
		case (int)eExAction.Double:
			OnActionSkill(1, false);
			break;

		case (int)EOurHeroActionID.SKILL:
		case (int)EOurHeroActionID.SKILL1:
		case (int)EOurHeroActionID.SKILL2:
		case (int)EOurHeroActionID.SKILL3:
			// As UseSkill does for auto play: the slot's skill casts only off its cool-down, which
			// the cast starts (the skill button shows it by the skill's ID).
			PlayerSkillInfoSData skillData = Property.getCurrentSkillInfo(aActionID - 2, 0);
			if (null != skillData && actorCoolTimes.GetLeftTime(skillData.ID) <= 0.0f)
			{
				actorCoolTimes.SetTime(CombatFormula.GetTotalSkillCoolTimeDecreases(owner, skillData.SkillCooltime), skillData.ID);
				OnActionSkill(aActionID, false);
			}
			break;

		case (int)EOurHeroActionID.HEALTH:
		case (int)ActionType.TYPE_HEALTHPOTION:
			HealthPotionProxy();
			break;

		case (int)EOurHeroActionID.AUTO:
			// As the auto button does: the flag flips, and the target arrow shows in manual play.
			InGameData.AutoPlay = InGameInitializer.Instance.bCurrentAutoFlag = !InGameData.AutoPlay;
			InGameInitializer.Instance.SetAutoPlay(!InGameData.AutoPlay);
			ChangeState(InGameData.AutoPlay ? FSMState.AutoMove : FSMState.Idle);
			break;
		}
	}

	/// <summary>
	/// An enemy hit the player: while moving on its own the player turns to that enemy.
	/// </summary>
	public void OnCheckAttackEnemy(GameObject _go)
	{
		if (state == FSMState.AutoMove && null != PathObjectManager.Instance)
		{
			TargetAgent = PathObjectManager.Instance.FindGameObject(_go);
			ChangeState(FSMState.AutoMove);
		}
	}

	/// <summary>
	/// Auto play switched on (InGameInitializer.SetAutoPlay): looks for a new target (an enemy when
	/// isEnemy) and sets off after it.
	/// </summary>
	public void OnCheckAttackEnemy(bool isEnemy)
	{
		FindTarget(isEnemy);
		ChangeState(FSMState.AutoMove);
	}

	/// <summary>
	/// Auto play in attack idle, as the helper's attack (FriendAIFSMGeneral.AttackingProc): a skill
	/// off its cool-down, else the combo; a target gone, dead or beyond the dash's least reach sends
	/// the hero after the next one.
	/// </summary>
	void _AutoAttack()
	{
		Actor target = null != TargetAgent ? TargetAgent.GetComponent<Actor>() : null;
		if (null == target || target.IsDead || Property.DashInfoData.MinRange < (TargetAgent.transform.position - owner.transform.position).magnitude)
		{
			ChangeState(FSMState.AutoMove);
			return;
		}
		if (!IsUsingSkill())
			UseSkill();
		if (!IsUsingSkill())
			OnActionCombo(true);
	}

	/// <summary>
	/// Back in play after the revive wait: nothing of the old attack is left and the revive motion
	/// plays.
	/// </summary>
	public void ReStart()
	{
		_ResetSkill();
		_ResetCombo();
		ResetDash();
		_ResetNextSkill();

		owner.bFocedMoving = false;
		ChangeState(FSMState.Revival);
	}

	/// <summary>
	/// A message for the state machine. A RunningToTargetPos command makes the character run to the
	/// command's point and face its direction there.
	/// </summary>
	public void TransactFSM(KeyMessage msg)
	{
		lastMessage = msg;
		if (null == msg)
			return;

		StateAction_RunningToTargetPos action = msg.Param as StateAction_RunningToTargetPos;
		if (null == action)
			return;

		if (null == runToPoint)
		{
			runToPoint = new GameObject();
			runToPoint.name = "runToPoint";
		}
		runToPoint.transform.position = action.TargetPosition;
		if (Vector3.zero != action.Direction)
			runToPoint.transform.forward = action.Direction;

		MoveTo(runToPoint.transform);
	}

	/// <summary>
	/// After a chain node moved on: a chain still running is played as an attack, otherwise the
	/// character goes back to idle.
	/// </summary>
	protected void _ChangeFSMChainSkill()
	{
		if (0.0f < Property.Node.get_curChain())
			ChangeState(FSMState.Attacking);
		else
			ChangeState(FSMState.Idle);
	}
	#endregion

	#region Reset
	protected void _ResetCombo()
	{
		if (null != curComboData && null != curComboData.AnimClip)
			Property.anim.Stop(curComboData.AnimClip.name);

		Property.elapsedComboTime = 0f;
		Property.ComboStartTime = 0f;
		Property.curComboID = (int)PlayerActorProperty.eComboID.NONE;

		curComboData = null;
		curComboEffectData = null;
		bIsNextCombo = false;

		Property.movement.PreventMoving = false;

		animSpeed = 1f;
		elapsed_Combo_ScaleTime = 0f;
		ReSet_ChangingAnimSpeedData();

		_TrailsOff();
		_EnableColliders(Property.colliderL, null);
		_EnableColliders(Property.colliderR, null);
		_EnableColliders(Property.colliderAddL, null);
		_EnableColliders(Property.colliderAddR, null);
	}

	protected void _ResetSkill()
	{
		PlayerSkillInfoSData skillData = Property.curSkillInfoData;
		if (null != skillData && null != skillData.AnimClip)
			Property.anim.Stop(skillData.AnimClip.name);

		// The roll made the body kinematic; it is released with the roll.
		if (GlobalVar.RollingSkillIndex == Property.CurSkillID && null != owner.rigidbody)
			owner.rigidbody.isKinematic = false;

		Property.CurSkillID = -1;
		Property.curSkillNumber = 0;
		Property.elapsedSkillTime = 0f;
		Property.SkillStartTime = 0f;
		Property.IsUseSkill = false;
		curSkillEffectData = null;

		Property.movement.PreventMoving = false;

		animSpeed = 1f;

		_TrailsOff();
		_EnableColliders(Property.colliderL, null);
		_EnableColliders(Property.colliderR, null);
		_EnableColliders(Property.colliderAddL, null);
		_EnableColliders(Property.colliderAddR, null);
	}

	protected void _ResetNextSkill()
	{
		bIsNextSkill = false;
		nextSkillInfoData = null;
		nextSkillEffectData = null;
	}

	protected void ResetDash()
	{
		Property.curDashID = -1;
		Property.elapsedDashTime = 0f;
		Property.dashStartTime = 0f;
	}

	private void _TrailsOff()
	{
		if (null != Property.weaponTrailEffectLeft)
			Property.weaponTrailEffectLeft.Emit = false;
		if (null != Property.weaponTrailEffectRight)
			Property.weaponTrailEffectRight.Emit = false;
	}
	#endregion

	#region Anim speed
	/// <summary>
	/// A combo whose Divided_SkillFrame is set plays at AnimSpeed_First up to that frame and at
	/// AnimSpeed_Second after it.
	/// </summary>
	protected void Set_ChangingAnimSpeedData(PlayerComboInfoData comboData)
	{
		animSpeed_1 = comboData.AnimSpeed_First;
		animSpeed_2 = comboData.AnimSpeed_Second;
		DivisionFrame_animSpeed = comboData.Divided_SkillFrame;
		Division_Delay_On = (0 < comboData.Divided_SkillFrame);
	}

	protected void ReSet_ChangingAnimSpeedData()
	{
		animSpeed_1 = 1f;
		animSpeed_2 = 1f;
		DivisionFrame_animSpeed = 0;
		Division_Delay_On = false;
	}

	/// <summary>
	/// animSpeed of the combo: the attack speed (comboSpeed, when it is on) times the speed of the
	/// combo's first part.
	/// </summary>
	protected void Apply_ComboSpeed_ToAnimSpeed(PlayerComboInfoData comboData)
	{
		float speed = comboSpeed_ON ? comboSpeed : 1f;
		animSpeed = speed * (Division_Delay_On ? animSpeed_1 : 1f);
	}
	#endregion

	#region Effects
	protected IEnumerator PlayDelayedComboEff(PlayerComboEffectSetData comboEffectSetData)
	{
		return ComboProc(comboEffectSetData);
	}

	protected IEnumerator PlayDelayedSkillEff(SkillEffectInfoData skillSetInfoData)
	{
		return PassiveComboProc(skillSetInfoData);
	}

	protected IEnumerator PlayDelayedDashEff()
	{
		return DashFrameEffectChk();
	}

	/// <summary>
	/// The weapon-property effect that replaces an attack's own effects: eight slots, each fired
	/// once when the attack's clock (the skill's while a skill plays, else the combo's) reaches its
	/// frame (30 per second), with a sound picked at random.
	/// </summary>
	protected IEnumerator PlayDelayedWeaponPropEff(WeaponPropEffectData wpEffectData)
	{
		const float SEC_PER_FRAME = 0.033333335f;
		bool[] played = new bool[8];
		float[] beginTimes = new float[8] {
			wpEffectData.BeginFrame1 * SEC_PER_FRAME, wpEffectData.BeginFrame2 * SEC_PER_FRAME,
			wpEffectData.BeginFrame3 * SEC_PER_FRAME, wpEffectData.BeginFrame4 * SEC_PER_FRAME,
			wpEffectData.BeginFrame5 * SEC_PER_FRAME, wpEffectData.BeginFrame6 * SEC_PER_FRAME,
			wpEffectData.BeginFrame7 * SEC_PER_FRAME, wpEffectData.BeginFrame8 * SEC_PER_FRAME
		};
		GameObject[] prefabs = new GameObject[8] {
			wpEffectData.EffDefault1, wpEffectData.EffDefault2, wpEffectData.EffDefault3, wpEffectData.EffDefault4,
			wpEffectData.EffDefault5, wpEffectData.EffDefault6, wpEffectData.EffDefault7, wpEffectData.EffDefault8
		};
		Transform[] trans = new Transform[8] {
			wpEffectData.EffTransDefault1, wpEffectData.EffTransDefault2, wpEffectData.EffTransDefault3, wpEffectData.EffTransDefault4,
			wpEffectData.EffTransDefault5, wpEffectData.EffTransDefault6, wpEffectData.EffTransDefault7, wpEffectData.EffTransDefault8
		};
		bool[] fixedPos = new bool[8] {
			wpEffectData.FixedPosition1, wpEffectData.FixedPosition2, wpEffectData.FixedPosition3, wpEffectData.FixedPosition4,
			wpEffectData.FixedPosition5, wpEffectData.FixedPosition6, wpEffectData.FixedPosition7, wpEffectData.FixedPosition8
		};
		AudioClip[][] sounds = new AudioClip[8][] {
			wpEffectData.SndDefault1, wpEffectData.SndDefault2, wpEffectData.SndDefault3, wpEffectData.SndDefault4,
			wpEffectData.SndDefault5, wpEffectData.SndDefault6, wpEffectData.SndDefault7, wpEffectData.SndDefault8
		};
		float[][] volumes = new float[8][] {
			wpEffectData.SndDefaultVol1, wpEffectData.SndDefaultVol2, wpEffectData.SndDefaultVol3, wpEffectData.SndDefaultVol4,
			wpEffectData.SndDefaultVol5, wpEffectData.SndDefaultVol6, wpEffectData.SndDefaultVol7, wpEffectData.SndDefaultVol8
		};

		while (true)
		{
			float elapsed = (-1 != Property.CurSkillID) ? Property.elapsedSkillTime * animSpeed : elapsed_Combo_ScaleTime;
			bool allPlayed = true;

			for (int i = 0; i < 8; i++)
			{
				if (!played[i] && beginTimes[i] <= elapsed)
				{
					if (null != prefabs[i])
					{
						GameObject eff = owner.PlayerEffectPool.PopEffect(prefabs[i].name, owner.RootWType);
						eff.transform.parent = fixedPos[i] ? owner.transform : null;
						if (null != trans[i])
						{
							eff.transform.position = owner.transform.TransformPoint(trans[i].localPosition);
							eff.transform.rotation = owner.transform.rotation;
							eff.transform.Rotate(trans[i].localRotation.eulerAngles, Space.Self);
						}
						else
						{
							eff.transform.position = owner.transform.position;
							eff.transform.rotation = owner.transform.rotation;
						}
						eff.SetActive(true);
					}

					if (null != sounds[i] && 0 < sounds[i].Length)
					{
						int idx = EXPHelper.Probability(sounds[i].Length);
						if (null != sounds[i][idx] && OptionManager.Instance._isEnabledEffect)
							Property.AudSource.PlayOneShot(sounds[i][idx], volumes[i][idx]);
					}

					played[i] = true;
				}
				allPlayed &= played[i];
			}

			if (allPlayed)
				yield break;

			yield return 0;
		}
	}

	/// <summary>
	/// Fires each effect slot of the clip (two) once, when the clip's time reaches the slot's time,
	/// and notes on animElapsed when it did.
	/// </summary>
	protected void FireEffSyncAnim(ref PlayerBasicAnimationSetData setData, ref AnimationState animState,
		ref float[] effElapsed, ref bool[] effFired, ref float[] effSyncTime)
	{
		if (null == setData || null == animState || null == effSyncTime || null == effFired)
			return;

		int count = Mathf.Min(effSyncTime.Length, effFired.Length);
		for (int i = 0; i < count; ++i)
		{
			if (effFired[i])
				continue;

			if (animState.time >= effSyncTime[i])
			{
				owner.PlayEffOneShot(setData, i);
				effFired[i] = true;
				if (null != effElapsed && i < effElapsed.Length)
					effElapsed[i] = animElapsed;
			}
		}
	}

	/// <summary>
	/// Keeps the dash effect on the character and, when rotate, turned to the target.
	/// </summary>
	protected void DashFXToTarget(bool rotate)
	{
		dashFX.transform.position = owner.transform.position;

		if (rotate && null != TargetAgent)
		{
			Vector3 dir = TargetAgent.transform.position - owner.transform.position;
			dir.y = 0f;
			if (Vector3.zero != dir)
				dashFX.transform.forward = dir.normalized;
		}
		else
		{
			dashFX.transform.rotation = owner.transform.rotation;
		}
	}
	#endregion

	#region Helpers
	/// <summary>
	/// The target's kind by its tag: players and allies, monsters, bosses, battle and way points;
	/// any other path object is a trigger.
	/// </summary>
	protected void _SetTargetType(string _tag)
	{
		switch (_tag)
		{
		case "Player":
		case "Friend":
		case "Alliance":
		case "AllianceMain":
		case "PlayerOpponent":
			eTargetType = TARGETTYPE.E_PLAYER;
			break;
		case "Enemy":
		case "Monster":
		case "NPC":
			eTargetType = TARGETTYPE.E_ENEMY;
			break;
		case "Boss":
		case "EnemyBoss":
		case "ContentBoss":
		case "Giant":
			eTargetType = TARGETTYPE.E_BOSS;
			break;
		case "BattlePoint":
			eTargetType = TARGETTYPE.E_BATTLEPOINT;
			break;
		case "WayPoint":
			eTargetType = TARGETTYPE.E_WAYPOINT;
			break;
		default:
			eTargetType = TARGETTYPE.E_TRIGGER;
			break;
		}
	}

	/// <summary>
	/// The animation set entry of a kind in the set of the weapon in hand.
	/// </summary>
	protected PlayerBasicAnimationSetData GetCurrentAnimSetData(PlayerBasicAnimationSetData.Type aType)
	{
		PlayerBasicAnimationSet animSet = owner.GetCurBasicAnimSet();
		if (null == animSet)
			animSet = Property.animSet;

		return animSet.AnimSetData[(int)aType];
	}

	/// <summary>
	/// Plays one clip of anims picked at random (index returned): the first with probability
	/// firstProb (an even share when 0), the others sharing the rest.
	/// </summary>
	protected void ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index)
	{
		float prob = (0 == firstProb) ? 1f / anims.Length : firstProb;

		float[] probArray = new float[anims.Length];
		for (int i = 0; probArray.Length > i; ++i)
		{
			if (0 == i)
			{
				probArray[i] = prob;
			}
			else
			{
				probArray[i] = (1f - prob) / (anims.Length - 1);
				probArray[i] += probArray[i - 1];
			}
		}

		int animSetIndex = probArray.Length - 1;
		float randValue = Random.value;
		for (int i = 0; probArray.Length > i; ++i)
		{
			if (probArray[i] > randValue)
			{
				animSetIndex = i;
				break;
			}
		}

		index = animSetIndex;

		if (Property.anim.IsPlaying(anims[animSetIndex].name))
			Property.anim.Stop(anims[animSetIndex].name);

		Property.anim.Play(anims[animSetIndex].name);
	}

	/// <summary>
	/// True once the clip no longer plays or has run its length.
	/// </summary>
	protected bool IsAnimationEnded(AnimationClip clip)
	{
		if (null == clip)
			return true;

		if (!Property.anim.IsPlaying(clip.name))
			return true;

		AnimationState animState = Property.anim[clip.name];
		if (null == animState)
			return true;

		return animState.wrapMode != WrapMode.Loop && animState.time >= clip.length;
	}

	/// <summary>
	/// The condition push: the same force course as RigidForceForTime.
	/// </summary>
	protected IEnumerator ConditionForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		return RigidForceForTime(beginFrame, freeFrame, endFrame, force);
	}

	/// <summary>
	/// Records the spawn point nearest to position as the one the player (re)appears at.
	/// </summary>
	protected void SetNearestRespawnPosition(Vector3 position)
	{
		SpawnPoint nearest = _FindNearestSpawnPoint(position);
		if (null != nearest)
			owner.currentSpawnPoint = nearest;
	}

	/// <summary>
	/// The position of the spawn point nearest to the character; its own position when there is
	/// none.
	/// </summary>
	protected Vector3 GetNearestSpawnPosition()
	{
		SpawnPoint nearest = _FindNearestSpawnPoint(owner.transform.position);
		if (null == nearest)
			return owner.transform.position;

		return nearest.transform.position;
	}

	private SpawnPoint _FindNearestSpawnPoint(Vector3 position)
	{
		SpawnPoint nearest = null;
		float minDist = Mathf.Infinity;
		foreach (SpawnPoint sp in FindObjectsOfType<SpawnPoint>())
		{
			float dist = (sp.transform.position - position).sqrMagnitude;
			if (dist < minDist)
			{
				minDist = dist;
				nearest = sp;
			}
		}
		return nearest;
	}
	#endregion
}

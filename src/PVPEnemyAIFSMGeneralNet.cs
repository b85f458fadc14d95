/*
 * Runs a PVP opponent's combat loop on top of the base FSM: StartAI configures the rigidbody and
 * idle animation and starts a periodic target search, and Update then drives combat timing, idle
 * fallback, facing and a hand-rolled gravity step each frame. Combo presses go through
 * OnActionCombo, which appends an input to Property.skillControlSeq, looks the sequence up in the
 * skill-control table and starts the matching combo clip together with step-force and
 * delayed-effect coroutines. _UpdateCombo then uses elapsedSkillTime and the clip time to switch
 * trails, hit colliders, movement and chaining until _ResetCombo clears the combo.
 * Property.curComboID and Property.CurSkillID are shared state, and -1 in each means idle. Nothing
 * runs in Update until StartAI has set owner and Property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PVPEnemyAIFSMGeneralNet : PVPEnemyAIFSMGeneral
{
	/// <summary>
	/// Taken from InGameInitializer in StartAI; AttackIdleProc measures range against this actor's
	/// position, not against TargetAgent.
	/// </summary>
	private PlayerActor playerActor;

	private PVPEnemyActor pvpActor;

	/// <summary>
	/// Row of comboInfo.PlayerComboInfoDatas at index Property.curComboID, or null while no combo
	/// runs; it is set and cleared together with curComboEffectData.
	/// </summary>
	private PlayerComboInfoData curComboData;

	/// <summary>
	/// Row of comboEffectSet.ComboEffectSetDatas at the same index as curComboData, so both tables
	/// must line up by combo id.
	/// </summary>
	private PlayerComboEffectSetData curComboEffectData;

	/// <summary>
	/// Chaining flag: set when a press lands in the combo-allow window or the started row has a
	/// NextSkillID; _UpdateCombo clears it and calls OnActionCombo once scaled elapsed time reaches
	/// the row's SkillFrame.
	/// </summary>
	private bool bIsNextCombo;

	private SkillEffectInfoData curSkillEffectData;

	private bool bIsNextSkill;

	private PlayerSkillInfoSData nextSkillInfoData;

	private SkillEffectInfoData nextSkillEffectData;

	/// <summary>
	/// Holds the last weapon animation state configured by OnActionCombo; when both weapon clips
	/// exist, the right one overwrites the left.
	/// </summary>
	private AnimationState attackAnimState;

	/// <summary>
	/// Candidate objects keyed by int, scanned linearly by RemovePathObject, FindGameObject,
	/// GetClosestWithTag and GetDistance.
	/// </summary>
	private Dictionary<int, GameObject> dicPathObj;

	private int pathindex;

	/// <summary>
	/// Result of the latest GetDistance call; null when no active entry was found.
	/// </summary>
	private GameObject goTargetObj;

	/// <summary>
	/// Sets up the actor for AI control; it must run before Update, whose body is skipped until
	/// owner and Property are assigned.
	/// </summary>
	public override void StartAI()
	{
		// The priority table (the base's) is filled only on the first start.
		if (this.constDictConditionPriority == null)
		{
			this.constDictConditionPriority = new Dictionary<ECondition, PlayerStateFSMGeneral.ConditionPriority>();
			this.constDictConditionPriority.Add(ECondition.BlowUp, PlayerStateFSMGeneral.ConditionPriority.BlowUp);
			this.constDictConditionPriority.Add(ECondition.KnockDown, PlayerStateFSMGeneral.ConditionPriority.KnockDown);
			this.constDictConditionPriority.Add(ECondition.KnockBack, PlayerStateFSMGeneral.ConditionPriority.KnockBack);
			this.constDictConditionPriority.Add(ECondition.Stiff, PlayerStateFSMGeneral.ConditionPriority.Stiff);
		}
		// owner and Property are assigned here and are read by every other method, so this pair of
		// lines comes first.
		this.owner = base.GetComponent<PVPEnemyActor>();
		this.Property = this.owner.MineProperty;
		this.Property.anim.Stop();
		this.owner.rigidbody.useGravity = false;
		// FreezePosition holds the X, Y and Z bits; after X and Z are cleared only the Y position
		// stays frozen, and since no rotation bits were in the starting mask, all rotation stays
		// free.
		RigidbodyConstraints rigidbodyConstraints = RigidbodyConstraints.FreezePosition;
		rigidbodyConstraints &= ~RigidbodyConstraints.FreezePositionX;
		rigidbodyConstraints &= ~RigidbodyConstraints.FreezePositionZ;
		rigidbodyConstraints &= ~RigidbodyConstraints.FreezeRotationX;
		rigidbodyConstraints &= ~RigidbodyConstraints.FreezeRotationZ;
		this.owner.rigidbody.constraints = rigidbodyConstraints;
		// OnMove writes the same mass again on each move order.
		this.owner.rigidbody.mass = 2000f;
		this.owner.rigidbody.useGravity = true;
		this.playerActor = InGameInitializer.Instance.PlayerActorInst;
		// Looping is set on the idle state after the cross-fade starts, and Play then switches to
		// idle at once, so the fade has no visible effect at start.
		this.Property.anim.CrossFade(this.Property.animIdle.name);
		// One target-search loop is started per StartAI call; the coroutine never ends by itself.
		base.StartCoroutine(this.FindTargetProc());
		this.Property.anim[this.Property.animIdle.name].wrapMode = WrapMode.Loop;
		this.Property.anim.Play(this.Property.animIdle.name);
	}

	/// <summary>
	/// Order matters: combat state (colliders, trails, chaining) is settled first, then idle is
	/// restarted if no clip plays, then facing is adjusted toward the target, and the custom
	/// gravity moves the actor last.
	/// </summary>
	private void Update()
	{
		if (this.owner != null)
		{
			if (this.Property != null)
			{
				this._CombatUpdate();
				this.UpdateIdleAnimation();
				this.UpdateSkillCombo();
				this.UpdateGravity();
			}
		}
	}

	/// <summary>
	/// Debug buttons stacked down the screen edge; Move walks toward a random point inside a 20 by
	/// 20 square around the world origin.
	/// </summary>
	private void OnGUI2()
	{
		if (GUI.Button(new Rect(0f, 100f, 100f, 80f), "Move"))
		{
			this.OnMove(new Vector3(UnityEngine.Random.Range(-10f, 10f), 0f, UnityEngine.Random.Range(-10f, 10f)));
		}
		if (GUI.Button(new Rect(0f, 200f, 100f, 80f), "Dash"))
		{
			this.OnDash();
		}
		if (GUI.Button(new Rect(0f, 300f, 100f, 80f), "Attack"))
		{
			this.OnCombo();
		}
		if (GUI.Button(new Rect(0f, 400f, 100f, 80f), "Skill"))
		{
			this.OnSkill(2);
		}
		if (GUI.Button(new Rect(0f, 500f, 100f, 80f), "Rolling"))
		{
		}
	}

	/// <summary>
	/// Restarts idle whenever the animation component has stopped, so idle resumes as soon as a
	/// combo clip ends or is stopped by _ResetCombo; a dead actor keeps its last pose.
	/// </summary>
	private void UpdateIdleAnimation()
	{
		if (!this.owner.IsDead)
		{
			if (!this.Property.anim.isPlaying)
			{
				this.Property.anim.Play(this.Property.animIdle.name);
			}
		}
	}

	/// <summary>
	/// Turns a target point into a movement direction; the actor's root position is flattened to y
	/// = 0 but pos is not. Example: root at (2, 5, 0) and pos (5, 0, 4) give a difference of (3, 0,
	/// 4) and a direction of (0.6, 0, 0.8).
	/// </summary>
	public override void OnMove(Vector3 pos)
	{
		if (!this.owner.IsDead)
		{
			this.Property.anim.Play(this.Property.animRun.name);
			// Dash speed is switched off so a move order after a dash returns to run speed.
			this.Property.movement.bApplyDashSpeed = false;
			this.owner.rigidbody.mass = 2000f;
			Vector3 rootPosition = base.transform.root.position;
			rootPosition.y = 0f;
			this.Property.movement.movementDirection = (pos - rootPosition).normalized;
		}
	}

	public override void OnDash()
	{
	}

	/// <summary>
	/// Movement direction is cleared first so the combo start does not turn the actor toward an old
	/// move input; the first press after a reset of nCurAutoComboID passes false and later presses
	/// pass true, and the counter grows on every press.
	/// </summary>
	public override void OnCombo()
	{
		if (!this.owner.IsDead)
		{
			this.Property.movement.movementDirection = Vector3.zero;
			if (0 == this.nCurAutoComboID)
			{
				this.OnActionCombo(false);
			}
			else
			{
				this.OnActionCombo(true);
			}
			this.nCurAutoComboID++;
		}
	}

	/// <summary>
	/// Skill ids are action slots: AttackingProc maps skills 1 to 4 to ids 2 to 5, and
	/// OnSkillRolling uses id 1.
	/// </summary>
	public override void OnSkill(int skill)
	{
		if (!this.owner.IsDead)
		{
			this.Property.movement.movementDirection = Vector3.zero;
			this.OnActionSkill(skill, false);
		}
	}

	public override void OnSkillRolling()
	{
		if (!this.owner.IsDead)
		{
			this.Property.movement.movementDirection = Vector3.zero;
			this.OnActionSkill(1, false);
		}
	}

	public override void OnDamage(int hp)
	{
	}

	/// <summary>
	/// Per-frame combo driver, called from _CombatUpdate only while a combo runs and no skill does;
	/// the static PlayerActor.bImmortal flag suspends it entirely, which also freezes
	/// elapsedSkillTime.
	/// </summary>
	private void _UpdateCombo()
	{
		if (!PlayerActor.bImmortal)
		{
			if (this.curComboData != null)
			{
				// Frame numbers in the combo and effect rows are turned into clip seconds with
				// this rate. Example: at 30 fps, frame 15 is 0.5 s.
				float frameRate = this.curComboData.AnimClip.frameRate;
				// With a positive CharTimeShiftTime, normal speed is restored only after that many
				// seconds past LastCharTimeScaleStartTime (stamped in OnActionCombo); otherwise it
				// is rewritten every frame. The body clip runs at animSpeed plus the attack-speed
				// bonus, while weapon clips stay at animSpeed.
				if (0f < this.curComboData.CharTimeShiftTime)
				{
					if (Time.time - this.Property.LastCharTimeScaleStartTime > this.curComboData.CharTimeShiftTime)
					{
						this.Property.LastCharTimeScale = 1f + PlayerActor.fIncreaseAttackSpeed;
						this.Property.anim[this.curComboData.AnimClip.name].speed = this.animSpeed + PlayerActor.fIncreaseAttackSpeed;
						if (null != this.curComboData.WeaponLAnimClip)
						{
							this.Property.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[this.curComboData.WeaponLAnimClip.name].speed = this.animSpeed;
						}
						if (null != this.curComboData.WeaponRAnimClip)
						{
							this.Property.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[this.curComboData.WeaponRAnimClip.name].speed = this.animSpeed;
						}
					}
				}
				else
				{
					this.Property.LastCharTimeScale = 1f + PlayerActor.fIncreaseAttackSpeed;
					this.Property.anim[this.curComboData.AnimClip.name].speed = this.animSpeed + PlayerActor.fIncreaseAttackSpeed;
					if (null != this.curComboData.WeaponLAnimClip)
					{
						this.Property.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation[this.curComboData.WeaponLAnimClip.name].speed = this.animSpeed;
					}
					if (null != this.curComboData.WeaponRAnimClip)
					{
						this.Property.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation[this.curComboData.WeaponRAnimClip.name].speed = this.animSpeed;
					}
				}
				// The combo timer advances at the character time scale. Example: deltaTime 0.02
				// and fIncreaseAttackSpeed 0.25 give LastCharTimeScale 1.25 and add 0.025 s.
				float scaledDeltaTime = Time.deltaTime * this.Property.LastCharTimeScale;
				this.Property.elapsedSkillTime += scaledDeltaTime;
				if (null != this.Property.weaponTrailEffectLeft)
				{
					// A trail emits only while the body clip time is inside [begin, end). Example:
					// frames 6 to 15 at 30 fps emit from 0.2 s up to but not including 0.5 s. A
					// row with both frames at 0 keeps the trail off.
					if (0 < this.curComboEffectData.WeaponTrailLeftFrameBegin || 0 < this.curComboEffectData.WeaponTrailLeftFrameEnd)
					{
						float trailLeftBegin = (float)this.curComboEffectData.WeaponTrailLeftFrameBegin / frameRate;
						float trailLeftEnd = (float)this.curComboEffectData.WeaponTrailLeftFrameEnd / frameRate;
						if (trailLeftBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailLeftEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectLeft.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectLeft.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectLeft)
						{
							this.Property.weaponTrailEffectLeft.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectLeft)
					{
						this.Property.weaponTrailEffectLeft.Emit = false;
					}
				}
				// The right, second and third trail pairs below use the same window rule with
				// their own frame fields.
				if (null != this.Property.weaponTrailEffectRight)
				{
					if (0 < this.curComboEffectData.WeaponTrailRightFrameBegin || 0 < this.curComboEffectData.WeaponTrailRightFrameEnd)
					{
						float trailRightBegin = (float)this.curComboEffectData.WeaponTrailRightFrameBegin / frameRate;
						float trailRightEnd = (float)this.curComboEffectData.WeaponTrailRightFrameEnd / frameRate;
						if (trailRightBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailRightEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectRight.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectRight.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectRight)
						{
							this.Property.weaponTrailEffectRight.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectRight)
					{
						this.Property.weaponTrailEffectRight.Emit = false;
					}
				}
				if (null != this.Property.weaponTrailEffectLeft2)
				{
					if (0 < this.curComboEffectData.WeaponTrailLeftFrameBegin2 || 0 < this.curComboEffectData.WeaponTrailLeftFrameEnd2)
					{
						float trailLeft2Begin = (float)this.curComboEffectData.WeaponTrailLeftFrameBegin2 / frameRate;
						float trailLeft2End = (float)this.curComboEffectData.WeaponTrailLeftFrameEnd2 / frameRate;
						if (trailLeft2Begin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailLeft2End > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectLeft2.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectLeft2.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectLeft2)
						{
							this.Property.weaponTrailEffectLeft2.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectLeft2)
					{
						this.Property.weaponTrailEffectLeft2.Emit = false;
					}
				}
				if (null != this.Property.weaponTrailEffectRight2)
				{
					if (0 < this.curComboEffectData.WeaponTrailRightFrameBegin2 || 0 < this.curComboEffectData.WeaponTrailRightFrameEnd2)
					{
						float trailRight2Begin = (float)this.curComboEffectData.WeaponTrailRightFrameBegin2 / frameRate;
						float trailRight2End = (float)this.curComboEffectData.WeaponTrailRightFrameEnd2 / frameRate;
						if (trailRight2Begin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailRight2End > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectRight2.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectRight2.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectRight2)
						{
							this.Property.weaponTrailEffectRight2.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectRight2)
					{
						this.Property.weaponTrailEffectRight2.Emit = false;
					}
				}
				if (null != this.Property.weaponTrailEffectLeft3)
				{
					if (0 < this.curComboEffectData.WeaponTrailLeftFrameBegin3 || 0 < this.curComboEffectData.WeaponTrailLeftFrameEnd3)
					{
						float trailLeft3Begin = (float)this.curComboEffectData.WeaponTrailLeftFrameBegin3 / frameRate;
						float trailLeft3End = (float)this.curComboEffectData.WeaponTrailLeftFrameEnd3 / frameRate;
						if (trailLeft3Begin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailLeft3End > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectLeft3.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectLeft3.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectLeft3)
						{
							this.Property.weaponTrailEffectLeft3.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectLeft3)
					{
						this.Property.weaponTrailEffectLeft3.Emit = false;
					}
				}
				if (null != this.Property.weaponTrailEffectRight3)
				{
					if (0 < this.curComboEffectData.WeaponTrailRightFrameBegin3 || 0 < this.curComboEffectData.WeaponTrailRightFrameEnd3)
					{
						float trailRight3Begin = (float)this.curComboEffectData.WeaponTrailRightFrameBegin3 / frameRate;
						float trailRight3End = (float)this.curComboEffectData.WeaponTrailRightFrameEnd3 / frameRate;
						if (trailRight3Begin <= this.Property.anim[this.curComboData.AnimClip.name].time && trailRight3End > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							this.Property.weaponTrailEffectRight3.Emit = true;
						}
						else
						{
							this.Property.weaponTrailEffectRight3.Emit = false;
						}
					}
					else
					{
						if (null != this.Property.weaponTrailEffectRight3)
						{
							this.Property.weaponTrailEffectRight3.Emit = false;
						}
					}
				}
				else
				{
					if (null != this.Property.weaponTrailEffectRight3)
					{
						this.Property.weaponTrailEffectRight3.Emit = false;
					}
				}
				// During the hit window each left collider is enabled only when its index plus one
				// appears in HitLeftCollNumber, since the row numbers colliders from 1. Example:
				// {1, 3} with four colliders enables indices 0 and 2 and disables 1 and 3. Outside
				// the window, or with both frames at 0, all of them are switched off.
				if (null != this.Property.weaponLeft)
				{
					if (0f < this.curComboData.HitFrameLeftBegin || 0f < this.curComboData.HitFrameLeftEnd)
					{
						float hitLeftBegin = this.curComboData.HitFrameLeftBegin / frameRate;
						float hitLeftEnd = this.curComboData.HitFrameLeftEnd / frameRate;
						if (hitLeftBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && hitLeftEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							for (int i = 0; i < this.Property.colliderL.Length; i++)
							{
								bool enabled = false;
								int[] hitLeftCollNumber = this.curComboData.HitLeftCollNumber;
								foreach (int collNumber in hitLeftCollNumber)
								{
									if (collNumber - 1 == i)
									{
										enabled = true;
										break;
									}
								}
								this.Property.colliderL[i].enabled = enabled;
							}
							// colliderAddL is optional and uses its own 1-based list,
							// HitLeftAddCollNumber.
							if (this.Property.colliderAddL != null)
							{
								for (int j = 0; j < this.Property.colliderAddL.Length; j++)
								{
									bool enabled = false;
									int[] hitLeftAddCollNumber = this.curComboData.HitLeftAddCollNumber;
									foreach (int collNumber in hitLeftAddCollNumber)
									{
										if (collNumber - 1 == j)
										{
											enabled = true;
											break;
										}
									}
									this.Property.colliderAddL[j].enabled = enabled;
								}
							}
						}
						else
						{
							SphereCollider[] colliderL = this.Property.colliderL;
							for (int k = 0; k < colliderL.Length; k++)
							{
								SphereCollider sphereCollider = colliderL[k];
								if (null != sphereCollider)
								{
									sphereCollider.enabled = false;
								}
							}
							if (this.Property.colliderAddL != null)
							{
								SphereCollider[] colliderAddL = this.Property.colliderAddL;
								for (int l = 0; l < colliderAddL.Length; l++)
								{
									colliderAddL[l].enabled = false;
								}
							}
						}
					}
					else
					{
						SphereCollider[] colliderL = this.Property.colliderL;
						for (int k = 0; k < colliderL.Length; k++)
						{
							SphereCollider sphereCollider = colliderL[k];
							if (null != sphereCollider)
							{
								sphereCollider.enabled = false;
							}
						}
						if (this.Property.colliderAddL != null)
						{
							SphereCollider[] colliderAddL = this.Property.colliderAddL;
							for (int l = 0; l < colliderAddL.Length; l++)
							{
								colliderAddL[l].enabled = false;
							}
						}
					}
				}
				// Same 1-based selection and switch-off for the right weapon's colliders and their
				// optional extra set.
				if (null != this.Property.weaponRight)
				{
					if (0f < this.curComboData.HitFrameRightBegin || 0f < this.curComboData.HitFrameRightEnd)
					{
						float hitRightBegin = this.curComboData.HitFrameRightBegin / frameRate;
						float hitRightEnd = this.curComboData.HitFrameRightEnd / frameRate;
						if (hitRightBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && hitRightEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
						{
							for (int m = 0; m < this.Property.colliderR.Length; m++)
							{
								bool enabled = false;
								int[] hitRightCollNumber = this.curComboData.HitRightCollNumber;
								foreach (int collNumber in hitRightCollNumber)
								{
									if (collNumber - 1 == m)
									{
										enabled = true;
										break;
									}
								}
								this.Property.colliderR[m].enabled = enabled;
							}
							if (this.Property.colliderAddR != null)
							{
								for (int n = 0; n < this.Property.colliderAddR.Length; n++)
								{
									bool enabled = false;
									int[] hitRightAddCollNumber = this.curComboData.HitRightAddCollNumber;
									foreach (int collNumber in hitRightAddCollNumber)
									{
										if (collNumber - 1 == n)
										{
											enabled = true;
											break;
										}
									}
									this.Property.colliderAddR[n].enabled = enabled;
								}
							}
						}
						else
						{
							SphereCollider[] colliderR = this.Property.colliderR;
							for (int o = 0; o < colliderR.Length; o++)
							{
								SphereCollider sphereCollider = colliderR[o];
								if (null != sphereCollider)
								{
									sphereCollider.enabled = false;
								}
							}
							if (this.Property.colliderAddR != null)
							{
								SphereCollider[] colliderAddR = this.Property.colliderAddR;
								for (int k = 0; k < colliderAddR.Length; k++)
								{
									colliderAddR[k].enabled = false;
								}
							}
						}
					}
					else
					{
						SphereCollider[] colliderR = this.Property.colliderR;
						for (int o = 0; o < colliderR.Length; o++)
						{
							SphereCollider sphereCollider = colliderR[o];
							if (null != sphereCollider)
							{
								sphereCollider.enabled = false;
							}
						}
						if (this.Property.colliderAddR != null)
						{
							SphereCollider[] colliderAddR = this.Property.colliderAddR;
							for (int k = 0; k < colliderAddR.Length; k++)
							{
								colliderAddR[k].enabled = false;
							}
						}
					}
				}
				// Holding colliders follow the same 1-based window selection; outside the window
				// they are all disabled and EnemyManager's holding collider is detached again on
				// every such frame.
				if (0f < this.curComboData.HoldingStartFrame || 0f < this.curComboData.HoldingEndFrame)
				{
					float holdingBegin = this.curComboData.HoldingStartFrame / frameRate;
					float holdingEnd = this.curComboData.HoldingEndFrame / frameRate;
					if (holdingBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && holdingEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
					{
						for (int p = 0; p < this.Property.colliderHolding.Length; p++)
						{
							bool enabled = false;
							int[] holdingCollNumber = this.curComboData.HoldingCollNumber;
							foreach (int collNumber in holdingCollNumber)
							{
								if (collNumber - 1 == p)
								{
									enabled = true;
									break;
								}
							}
							this.Property.colliderHolding[p].enabled = enabled;
						}
					}
					else
					{
						SphereCollider[] colliderHolding = this.Property.colliderHolding;
						for (int k = 0; k < colliderHolding.Length; k++)
						{
							colliderHolding[k].enabled = false;
						}
						EnemyManager.Instance.DetachHoldingCollider();
					}
				}
				else
				{
					SphereCollider[] colliderHolding = this.Property.colliderHolding;
					for (int k = 0; k < colliderHolding.Length; k++)
					{
						colliderHolding[k].enabled = false;
					}
					EnemyManager.Instance.DetachHoldingCollider();
				}
				// Movement is blocked outside [AbleMoveBeginFrame, AbleMoveEndFrame) and allowed
				// inside it. Rows with AbleMove false are not touched here, so the PreventMoving
				// value set when the combo started stays in force.
				if (this.curComboData.AbleMove)
				{
					float ableMoveBegin = this.curComboData.AbleMoveBeginFrame / frameRate;
					float ableMoveEnd = this.curComboData.AbleMoveEndFrame / frameRate;
					if (ableMoveBegin > this.Property.anim[this.curComboData.AnimClip.name].time || ableMoveEnd <= this.Property.anim[this.curComboData.AnimClip.name].time)
					{
						this.Property.movement.PreventMoving = true;
					}
					else
					{
						this.Property.movement.PreventMoving = false;
					}
				}
				// Inside the direction window the actor turns to face its current movement
				// direction, which lets input steer the attack; a zero direction leaves facing as
				// it is.
				if (this.curComboData.AbleDirection)
				{
					float ableDirectionBegin = this.curComboData.AbleDirectionBeginFrame / frameRate;
					float ableDirectionEnd = this.curComboData.AbleDirectionEndFrame / frameRate;
					if (ableDirectionBegin <= this.Property.anim[this.curComboData.AnimClip.name].time && ableDirectionEnd > this.Property.anim[this.curComboData.AnimClip.name].time)
					{
						if (Vector3.zero != this.Property.movement.movementDirection)
						{
							this.owner.transform.forward = this.Property.movement.movementDirection.normalized;
						}
					}
				}
				// Chaining and effect timing use elapsed time scaled by animSpeed, while the end
				// check below uses the unscaled timer. The flag is cleared before OnActionCombo
				// runs so the chain fires once, and the call may set it again for the next link.
				float scaledElapsedTime = this.Property.elapsedSkillTime * this.animSpeed / 1f;
				if (this.bIsNextCombo)
				{
					float skillFrameTime = (float)this.curComboData.SkillFrame / this.curComboData.AnimClip.frameRate;
					if (scaledElapsedTime >= skillFrameTime)
					{
						this.bIsNextCombo = false;
						this.OnActionCombo(true);
					}
				}
				float length = this.curComboData.AnimClip.length;
				// Cancel point counted back from the clip end. Example: length 1.2 s,
				// MovingAllowTimeMinus 9 and 30 fps give 0.9 s; from there a pending movement
				// direction frees movement, marks stuckAttackAnim and stops the first left and
				// right trails.
				float movingAllowTime = this.curComboData.AnimClip.length - (float)this.curComboData.MovingAllowTimeMinus / this.curComboData.AnimClip.frameRate;
				bool attackClipStopped = !this.Property.anim.IsPlaying(this.curComboData.AnimClip.name);
				if (movingAllowTime <= scaledElapsedTime)
				{
					if (0f < this.Property.movement.movementDirection.magnitude)
					{
						this.Property.movement.PreventMoving = false;
						this.stuckAttackAnim = true;
						if (null != this.Property.weaponTrailEffectLeft)
						{
							this.Property.weaponTrailEffectLeft.Emit = false;
						}
						if (null != this.Property.weaponTrailEffectRight)
						{
							this.Property.weaponTrailEffectRight.Emit = false;
						}
					}
				}
				// The combo ends when the time-scaled timer passes the clip length; _ResetCombo
				// then returns curComboID to -1, which hands control back to the idle branch of
				// _CombatUpdate.
				if (length <= this.Property.elapsedSkillTime)
				{
					this._ResetCombo();
				}
			}
		}
	}

	/// <summary>
	/// Registers one attack input. Nothing happens while a skill runs. With a combo active, the
	/// input is queued through bIsNextCombo if it falls inside the allow window, and is appended to
	/// the control sequence only once SkillFrame has passed; with no combo, the sequence restarts
	/// from a single ActionA. The argument is not read by the body.
	/// </summary>
	public void OnActionCombo(bool _bIsNextCombo)
	{
		if (this.Property.CurSkillID != -1)
		{
		}
		else
		{
			SkillControlData.SkillControllType skillControllType = SkillControlData.SkillControllType.ActionA;
			SkillControlData skillControlData = null;
			if (-1 < this.Property.curComboID)
			{
				skillControlData = null;
				// The allow window runs from ComboAllowTimeMinus to ComboAllowTimePlus, both in
				// frames counted from combo start. Example: 10 and 20 at 30 fps accept presses
				// between about 0.333 s and 0.667 s of scaled time.
				float comboAllowBegin = (float)this.curComboData.ComboAllowTimeMinus / this.curComboData.AnimClip.frameRate;
				float comboAllowEnd = (float)this.curComboData.ComboAllowTimePlus / this.curComboData.AnimClip.frameRate;
				float skillFrameTime = (float)this.curComboData.SkillFrame / this.curComboData.AnimClip.frameRate;
				float scaledElapsedTime = this.Property.elapsedSkillTime * this.animSpeed / 1f;
				if (comboAllowBegin <= scaledElapsedTime && scaledElapsedTime <= comboAllowEnd)
				{
					this.bIsNextCombo = true;
				}
				if (scaledElapsedTime >= skillFrameTime)
				{
					// A control entry matches only when its MapToControll has exactly the
					// sequence's length and every element is equal; the first matching entry in
					// table order wins. Example: [ActionA, ActionA] matches an entry of [ActionA,
					// ActionA] but not [ActionA] or [ActionA, ActionA, ActionA].
					this.Property.skillControlSeq.Add(skillControllType);
					SkillControlData[] controlDatas = this.Property.skillControl.ControlDatas;
					for (int i = 0; i < controlDatas.Length; i++)
					{
						SkillControlData controlData = controlDatas[i];
						int count = this.Property.skillControlSeq.Count;
						if (count == controlData.MapToControll.Length)
						{
							for (int j = 0; j < count; j++)
							{
								if (controlData.MapToControll[j] == this.Property.skillControlSeq[j])
								{
									if (count - 1 == j)
									{
										skillControlData = controlData;
									}
								}
								else
								{
									if (controlData.MapToControll[j] != this.Property.skillControlSeq[j])
									{
										break;
									}
								}
							}
						}
						if (skillControlData != null)
						{
							break;
						}
					}
					// The matched entry's SkillInfoID becomes the combo id and indexes both the
					// combo table and the effect table. _ResetCombo runs first to stop the
					// previous clip and clear its timers, so the new combo starts at zero.
					if (skillControlData != null)
					{
						this._ResetCombo();
						this.Property.curComboID = skillControlData.SkillInfoID;
						this.curComboData = this.Property.comboInfo.PlayerComboInfoDatas[this.Property.curComboID];
						this.curComboEffectData = this.Property.comboEffectSet.ComboEffectSetDatas[this.Property.curComboID];
						// If the rage cost cannot be paid, the input just appended is removed and
						// the combo is reset, so the sequence is back to what it was before this
						// press and nothing plays.
						if (!this.owner.OnConsumeRageAmount(this.curComboData.ConsumeRage))
						{
							this.Property.skillControlSeq.RemoveAt(this.Property.skillControlSeq.Count - 1);
							this._ResetCombo();
						}
						else
						{
							// A row with a NextSkillID arms chaining at once, so _UpdateCombo will
							// continue the combo at SkillFrame without another press.
							if (this.curComboData.NextSkillID != 0)
							{
								this.bIsNextCombo = true;
							}
							this.Property.anim.Play(this.curComboData.AnimClip.name);
							this.Property.SkillStartTime = Time.time;
							if (null != this.curComboData.WeaponLAnimClip)
							{
								this.attackAnimState = this.Property.animWeaponL[this.curComboData.WeaponLAnimClip.name];
								this.attackAnimState.time = 0f;
								this.attackAnimState.speed = this.animSpeed;
								this.Property.animWeaponL.Play(this.curComboData.WeaponLAnimClip.name);
							}
							if (null != this.curComboData.WeaponRAnimClip)
							{
								this.attackAnimState = this.Property.animWeaponR[this.curComboData.WeaponRAnimClip.name];
								this.attackAnimState.time = 0f;
								this.attackAnimState.speed = this.animSpeed;
								this.Property.animWeaponR.Play(this.curComboData.WeaponRAnimClip.name);
							}
							// Rows without AbleMove lock movement for the whole combo;
							// _UpdateCombo opens the window only for rows that have it. Velocity
							// is zeroed so run momentum does not carry into the attack.
							this.Property.movement.PreventMoving = !this.curComboData.AbleMove;
							this.owner.rigidbody.velocity = Vector3.zero;
							if (Vector3.zero != this.Property.movement.movementDirection)
							{
								this.owner.transform.forward = this.Property.movement.movementDirection.normalized;
							}
							// Facing is first taken from movement input, then overridden toward
							// the point EnemyManager returns, when it is non-zero; the code treats
							// that value as a position and flattens both points so the actor only
							// yaws.
							Vector3 closedDistance = EnemyManager.Instance.GetClosedDistance(this.owner.transform.position, this.owner.transform.forward);
							if (Vector3.zero != closedDistance)
							{
								Vector3 position = this.owner.transform.position;
								position.y = 0f;
								closedDistance.y = 0f;
								this.owner.transform.forward = (closedDistance - position).normalized;
							}
							// A step is started only when the x or z component is positive; a row
							// with only a y value, or negative x and z, gets no step. Example:
							// StepForce (0, 0, 5) pushes along forward with strength 5.
							if (0f < this.curComboData.StepForce.x || 0f < this.curComboData.StepForce.z)
							{
								Vector3 force = Vector3.zero;
								force += this.owner.transform.forward * this.curComboData.StepForce.z;
								force += this.owner.transform.right * this.curComboData.StepForce.x;
								force += this.owner.transform.up * this.curComboData.StepForce.y;
								base.StartCoroutine(this.StepForce(force, this.curComboData.StepBeginFrame, this.curComboData.StepFreeFrame, this.curComboData.StepEndFrame));
							}
							// Stamps the start of the slowed-time phase that _UpdateCombo measures
							// against CharTimeShiftTime; 0 otherwise.
							if (0f < this.curComboData.FrameTimeShiftTime)
							{
								this.Property.LastCharTimeScaleStartTime = Time.time;
							}
							else
							{
								this.Property.LastCharTimeScaleStartTime = 0f;
							}
							// Unity's object-to-bool conversion: true only when a weapon-prop
							// asset is assigned. The current prop level indexes both WPInfoDatas
							// and WPEffectDatas, so both need an entry for it.
							if (this.Property.weaponPropInfo)
							{
								int currentWeaponPropLevel = InGameData.CurrentWeaponPropLevel;
								if (this.Property.weaponPropInfo.WPInfoDatas[currentWeaponPropLevel].Rate == 0)
								{
									base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
								}
								else
								{
									if (this.curComboData.WeaponPropHit)
									{
										// Random.Range with int arguments excludes the maximum, so
										// the roll is 0..99. A Rate of 30 succeeds on 30 of 100
										// values. Rate 0 is handled above, and a Rate of 100 or
										// more always succeeds.
										int roll = UnityEngine.Random.Range(0, 100);
										if (roll < this.Property.weaponPropInfo.WPInfoDatas[currentWeaponPropLevel].Rate)
										{
											WeaponPropEffectData wpEffectData = this.Property.weaponPropEffect.WPEffectDatas[currentWeaponPropLevel];
											base.StartCoroutine(this.PlayDelayedWeaponPropEff(wpEffectData));
										}
										else
										{
											base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
										}
									}
									else
									{
										base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
									}
								}
							}
							else
							{
								base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
							}
						}
					}
					else
					{
						// No table entry matches the longer sequence, so the appended input is
						// dropped and the running combo continues untouched.
						this.Property.skillControlSeq.RemoveAt(this.Property.skillControlSeq.Count - 1);
					}
				}
			}
			else
			{
				// Starting fresh: the sequence is rebuilt as a single ActionA, so only one-input
				// entries can match here.
				this.Property.skillControlSeq.Clear();
				this.Property.skillControlSeq.Add(skillControllType);
				skillControlData = null;
				SkillControlData[] controlDatas = this.Property.skillControl.ControlDatas;
				for (int i = 0; i < controlDatas.Length; i++)
				{
					SkillControlData controlData = controlDatas[i];
					int count = this.Property.skillControlSeq.Count;
					if (count == controlData.MapToControll.Length)
					{
						for (int k = 0; k < count; k++)
						{
							if (controlData.MapToControll[k] == this.Property.skillControlSeq[k])
							{
								if (count - 1 == k)
								{
									skillControlData = controlData;
								}
							}
							else
							{
								if (controlData.MapToControll[k] != this.Property.skillControlSeq[k])
								{
									break;
								}
							}
						}
					}
					if (skillControlData != null)
					{
						break;
					}
				}
				if (skillControlData != null)
				{
					this._ResetCombo();
					this.Property.curComboID = skillControlData.SkillInfoID;
					this.curComboData = this.Property.comboInfo.PlayerComboInfoDatas[this.Property.curComboID];
					this.curComboEffectData = this.Property.comboEffectSet.ComboEffectSetDatas[this.Property.curComboID];
					if (!this.owner.OnConsumeRageAmount(this.curComboData.ConsumeRage))
					{
						this.Property.skillControlSeq.RemoveAt(this.Property.skillControlSeq.Count - 1);
						this._ResetCombo();
					}
					else
					{
						if (this.curComboData.NextSkillID != 0)
						{
							this.bIsNextCombo = true;
						}
						this.Property.anim.Play(this.curComboData.AnimClip.name);
						this.Property.SkillStartTime = Time.time;
						if (null != this.curComboData.WeaponLAnimClip)
						{
							this.attackAnimState = this.Property.animWeaponL[this.curComboData.WeaponLAnimClip.name];
							this.attackAnimState.time = 0f;
							this.attackAnimState.speed = this.animSpeed;
							this.Property.animWeaponL.Play(this.curComboData.WeaponLAnimClip.name);
						}
						if (null != this.curComboData.WeaponRAnimClip)
						{
							this.attackAnimState = this.Property.animWeaponR[this.curComboData.WeaponRAnimClip.name];
							this.attackAnimState.time = 0f;
							this.attackAnimState.speed = this.animSpeed;
							this.Property.animWeaponR.Play(this.curComboData.WeaponRAnimClip.name);
						}
						this.Property.movement.PreventMoving = !this.curComboData.AbleMove;
						this.owner.rigidbody.velocity = Vector3.zero;
						if (Vector3.zero != this.Property.movement.movementDirection)
						{
							this.owner.transform.forward = this.Property.movement.movementDirection.normalized;
						}
						Vector3 closedDistance = EnemyManager.Instance.GetClosedDistance(this.owner.transform.position, this.owner.transform.forward);
						if (Vector3.zero != closedDistance)
						{
							Vector3 position = this.owner.transform.position;
							position.y = 0f;
							closedDistance.y = 0f;
							this.owner.transform.forward = (closedDistance - position).normalized;
						}
						if (0f < this.curComboData.StepForce.x || 0f < this.curComboData.StepForce.z)
						{
							Vector3 force = Vector3.zero;
							force += this.owner.transform.forward * this.curComboData.StepForce.z;
							force += this.owner.transform.right * this.curComboData.StepForce.x;
							force += this.owner.transform.up * this.curComboData.StepForce.y;
							base.StartCoroutine(this.StepForce(force, this.curComboData.StepBeginFrame, this.curComboData.StepFreeFrame, this.curComboData.StepEndFrame));
						}
						if (0f < this.curComboData.FrameTimeShiftTime)
						{
							this.Property.LastCharTimeScaleStartTime = Time.time;
						}
						else
						{
							this.Property.LastCharTimeScaleStartTime = 0f;
						}
						if (this.Property.weaponPropInfo)
						{
							int currentWeaponPropLevel = InGameData.CurrentWeaponPropLevel;
							if (this.Property.weaponPropInfo.WPInfoDatas[currentWeaponPropLevel].Rate == 0)
							{
								base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
							}
							else
							{
								if (this.Property.comboInfo.PlayerComboInfoDatas[this.Property.curComboID].WeaponPropHit)
								{
									// The roll is 0..99. The weapon-prop effect plays when the
									// roll is below Rate, so Rate 50 gives 50 of 100 values.
									int roll = UnityEngine.Random.Range(0, 100);
									if (roll < this.Property.weaponPropInfo.WPInfoDatas[currentWeaponPropLevel].Rate)
									{
										WeaponPropEffectData wpEffectData = this.Property.weaponPropEffect.WPEffectDatas[currentWeaponPropLevel];
										base.StartCoroutine(this.PlayDelayedWeaponPropEff(wpEffectData));
									}
									else
									{
										base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
									}
								}
								else
								{
									base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
								}
							}
						}
						else
						{
							base.StartCoroutine(this.PlayDelayedComboEff(this.curComboEffectData));
						}
					}
				}
				else
				{
					// Without a one-input ActionA entry the sequence is left empty and no combo
					// starts.
					this.Property.skillControlSeq.RemoveAt(this.Property.skillControlSeq.Count - 1);
				}
			}
		}
	}

	/// <summary>
	/// Returns combo state to idle: curComboID -1, data cleared, timers zeroed and movement
	/// unlocked. Only the first left and right trails are switched off here; hit and holding
	/// colliders are handled by _CombatUpdate's idle branch on the next frame.
	/// </summary>
	private void _ResetCombo()
	{
		if (this.curComboData != null)
		{
			this.Property.anim.Stop(this.curComboData.AnimClip.name);
		}
		this.Property.elapsedSkillTime = 0f;
		this.Property.SkillStartTime = 0f;
		this.Property.curComboID = -1;
		this.curComboData = null;
		this.curComboEffectData = null;
		this.Property.movement.PreventMoving = false;
		// Set here and cleared by UpdateSkillCombo once no combo or skill runs and movement is not
		// prevented.
		this.stuckAttackAnim = true;
		if (null != this.Property.weaponTrailEffectLeft)
		{
			this.Property.weaponTrailEffectLeft.Emit = false;
		}
		if (null != this.Property.weaponTrailEffectRight)
		{
			this.Property.weaponTrailEffectRight.Emit = false;
		}
	}

	/// <summary>
	/// Dispatches on the two ids: both -1 keeps holding colliders off and detached every frame;
	/// only a skill runs _UpdateSkill; only a combo runs _UpdateCombo; when both are set neither
	/// updater runs.
	/// </summary>
	protected override void _CombatUpdate()
	{
		if (this.owner != null)
		{
			if (this.Property != null)
			{
				if (-1 >= this.Property.curComboID && -1 >= this.Property.CurSkillID)
				{
					SphereCollider[] colliderHolding = this.Property.colliderHolding;
					for (int i = 0; i < colliderHolding.Length; i++)
					{
						colliderHolding[i].enabled = false;
					}
					EnemyManager.Instance.DetachHoldingCollider();
				}
				else
				{
					if (this.Property.CurSkillID != -1 && this.Property.curComboID == -1)
					{
						this._UpdateSkill();
					}
					else
					{
						if (this.Property.curComboID != -1)
						{
							if (this.Property.CurSkillID == -1)
							{
								this._UpdateCombo();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only in the AutoMove state; the target becomes whatever PathObjectManager finds for the
	/// object, which may be null.
	/// </summary>
	public void OnCheckAttackEnemy(GameObject _go)
	{
		if (this.state == PlayerStateFSMGeneral.FSMState.AutoMove)
		{
			this.TargetAgent = PathObjectManager.Instance.FindGameObject(_go);
		}
	}

	/// <summary>
	/// While a combo or skill runs, the actor is turned toward a target that is not tagged as
	/// player or ally player. Otherwise stuckAttackAnim is cleared whenever movement is free: the
	/// condition is false only when the flag is already false.
	/// </summary>
	private void UpdateSkillCombo()
	{
		if (0 <= this.Property.curComboID || 0 <= this.Property.CurSkillID)
		{
			if (null != this.TargetAgent)
			{
				if (!this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_PLAYER) && !this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_ALLY_PLAYER))
				{
					// The y component is dropped after normalizing, so the vector may be shorter
					// than one; the forward setter uses only its direction. Example: (0.6, 0.8, 0)
					// becomes (0.6, 0, 0), which faces straight along x.
					Vector3 direction = (this.TargetAgent.transform.position - this.owner.transform.position).normalized;
					direction.y = 0f;
					this.owner.transform.forward = direction;
				}
			}
		}
		else
		{
			if (!this.Property.movement.PreventMoving)
			{
				if ((this.state != PlayerStateFSMGeneral.FSMState.AutoMove && this.state != PlayerStateFSMGeneral.FSMState.Attacking && this.state != PlayerStateFSMGeneral.FSMState.Dash && this.state != PlayerStateFSMGeneral.FSMState.AttackIdle) || this.stuckAttackAnim)
				{
					this.stuckAttackAnim = false;
				}
			}
		}
		// In the editor only (as NGUIActionButtonHandler's test keys), releasing the Space key
		// triggers action id 2 on this actor.
		if (Application.isEditor && Input.GetKeyUp(KeyCode.Space))
		{
			this.OnActionSkill(2, false);
		}
	}

	/// <summary>
	/// Hand-made vertical motion on the base class's rigid fields, separate from Unity physics; it
	/// runs only while rigidAwake is set and turns it off once velocity reaches zero.
	/// </summary>
	private void UpdateGravity()
	{
		if (this.rigidAwake)
		{
			// A nearly still body with no height offset is snapped to rest so tiny residual
			// velocity does not keep it awake.
			if (0.01f > this.rigidVelocity.magnitude && this.rigidYOffset == 0f)
			{
				this.rigidVelocity = Vector3.zero;
			}
			this.rigidGravityForce.x = 0f;
			this.rigidGravityForce.y = -2.98f;
			this.rigidGravityForce.z = 0f;
			// Gravity is scaled by mass and divided back out below, so each frame adds -2.98 times
			// deltaTime to the vertical velocity whatever the mass. Example: deltaTime 0.02 adds
			// -0.0596.
			this.rigidForce += this.rigidGravityForce * this.rigidMass;
			this.rigidVelocity += this.rigidForce / this.rigidMass * Time.deltaTime;
			// The stored damping is multiplied by itself raised to deltaTime, so it shrinks every
			// awake frame. Example: 0.9 with deltaTime 0.02 becomes about 0.898.
			this.rigidDamping *= Mathf.Pow(this.rigidDamping, Time.deltaTime);
			this.rigidVelocity *= this.rigidDamping;
			float verticalVelocity = this.rigidVelocity.y;
			// Velocity is used as a per-frame displacement, not per second. The vertical part only
			// accumulates in rigidYOffset, clamped at 0; the transform is moved horizontally only,
			// because y is zeroed before the move.
			this.rigidYOffset += this.rigidVelocity.y;
			if (0f > this.rigidYOffset)
			{
				this.rigidYOffset = 0f;
				verticalVelocity = 0f;
			}
			this.rigidVelocity.y = 0f;
			this.owner.transform.position = this.owner.transform.position + this.rigidVelocity;
			NavMeshHit navMeshHit;
			// With a maximum distance of 0 and all areas, the sample succeeds only when a NavMesh
			// point is found at the new position; a hit whose height is above the offset counts as
			// landing and zeroes both the offset and the vertical speed.
			if (NavMesh.SamplePosition(this.owner.transform.position, out navMeshHit, 0f, -1) && navMeshHit.position.y > this.rigidYOffset)
			{
				this.rigidYOffset = 0f;
				verticalVelocity = 0f;
			}
			// The vertical speed is put back after the horizontal move so it carries into the next
			// frame.
			this.rigidVelocity.y = verticalVelocity;
			this.rigidForce = Vector3.zero;
			if (Vector3.zero == this.rigidVelocity)
			{
				this.rigidAwake = false;
			}
		}
	}

	/// <summary>
	/// Drives the combo step over frame times converted at 1/30 s. Example: begin 3, free 6 and end
	/// 9 give 0.1, 0.2 and 0.3 s. The push vector is the current heading (velocity direction, or
	/// forward when still) plus the force.
	/// </summary>
	private IEnumerator StepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		float beginSeconds = beginFrame * 0.033333335f;
		float freeSeconds = freeFrame * 0.033333335f;
		float endSeconds = endFrame * 0.033333335f;
		Vector3 startDirection;
		if (Vector3.zero != this.owner.rigidbody.velocity)
		{
			startDirection = this.owner.rigidbody.velocity.normalized;
		}
		else
		{
			startDirection = this.owner.transform.forward;
		}
		bool isForceStarted = false;
		// Starting at -deltaTime makes the first loop pass see exactly 0.
		float elapsedTime = -Time.deltaTime;
		Vector3 stepVector = Vector3.zero;
		stepVector.x = startDirection.x + force.x;
		stepVector.y = startDirection.y + force.y;
		stepVector.z = startDirection.z + force.z;
		while (true)
		{
			elapsedTime += Time.deltaTime;
			if (endSeconds <= elapsedTime)
			{
				this.owner.rigidbody.velocity = Vector3.zero;
				break;
			}
			// From the free time on, an opposite push is added; once the forward push has started,
			// both are applied each frame and cancel out. The start check sits only in the else
			// branch, so if begin is not before free, the forward push never starts.
			if (freeSeconds <= elapsedTime)
			{
				// Multiplying by deltaTime over fixedDeltaTime spreads a per-physics-step force
				// over render frames. Example: a 60 fps frame with a fixed step of 0.02 applies
				// 0.0167 / 0.02, about 0.83 of the vector.
				this.owner.rigidbody.AddForce(-stepVector * (Time.deltaTime / Time.fixedDeltaTime));
			}
			else
			{
				if (!isForceStarted && beginSeconds <= elapsedTime)
				{
					isForceStarted = true;
				}
			}
			if (isForceStarted)
			{
				this.owner.rigidbody.AddForce(stepVector * (Time.deltaTime / Time.fixedDeltaTime));
			}
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Plays up to eight timed effect-and-sound slots of one combo row. Each frame, every slot
	/// whose begin time has passed fires once and is flagged; the coroutine ends when all eight are
	/// flagged, including empty slots, which flag without spawning.
	/// </summary>
	private IEnumerator PlayDelayedComboEff(PlayerComboEffectSetData comboEffectSetData)
	{
		bool[] playedFlags = new bool[]
		{
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false
		};
		// Begin frames are converted at a fixed 1/30 s, not at the clip's frame rate. Example:
		// BeginFrame3 of 12 is 0.4 s, reached when elapsedSkillTime times animSpeed hits 0.4, so
		// after about 0.267 s at animSpeed 1.5.
		float[] beginTimes = new float[]
		{
			comboEffectSetData.BeginFrame1 * 0.033333335f,
			comboEffectSetData.BeginFrame2 * 0.033333335f,
			comboEffectSetData.BeginFrame3 * 0.033333335f,
			comboEffectSetData.BeginFrame4 * 0.033333335f,
			comboEffectSetData.BeginFrame5 * 0.033333335f,
			comboEffectSetData.BeginFrame6 * 0.033333335f,
			comboEffectSetData.BeginFrame7 * 0.033333335f,
			comboEffectSetData.BeginFrame8 * 0.033333335f
		};
		GameObject[] effectDefaults = new GameObject[]
		{
			comboEffectSetData.EffDefault1,
			comboEffectSetData.EffDefault2,
			comboEffectSetData.EffDefault3,
			comboEffectSetData.EffDefault4,
			comboEffectSetData.EffDefault5,
			comboEffectSetData.EffDefault6,
			comboEffectSetData.EffDefault7,
			comboEffectSetData.EffDefault8
		};
		Transform[] effectTransforms = new Transform[]
		{
			comboEffectSetData.EffTransDefault1,
			comboEffectSetData.EffTransDefault2,
			comboEffectSetData.EffTransDefault3,
			comboEffectSetData.EffTransDefault4,
			comboEffectSetData.EffTransDefault5,
			comboEffectSetData.EffTransDefault6,
			comboEffectSetData.EffTransDefault7,
			comboEffectSetData.EffTransDefault8
		};
		bool[] fixedPositionFlags = new bool[]
		{
			comboEffectSetData.FixedPosition1,
			comboEffectSetData.FixedPosition2,
			comboEffectSetData.FixedPosition3,
			comboEffectSetData.FixedPosition4,
			comboEffectSetData.FixedPosition5,
			comboEffectSetData.FixedPosition6,
			comboEffectSetData.FixedPosition7,
			comboEffectSetData.FixedPosition8
		};
		AudioClip[][] soundClips = new AudioClip[][]
		{
			comboEffectSetData.SndDefault1,
			comboEffectSetData.SndDefault2,
			comboEffectSetData.SndDefault3,
			comboEffectSetData.SndDefault4,
			comboEffectSetData.SndDefault5,
			comboEffectSetData.SndDefault6,
			comboEffectSetData.SndDefault7,
			comboEffectSetData.SndDefault8
		};
		float[][] soundVolumes = new float[][]
		{
			comboEffectSetData.SndDefaultVol1,
			comboEffectSetData.SndDefaultVol2,
			comboEffectSetData.SndDefaultVol3,
			comboEffectSetData.SndDefaultVol4,
			comboEffectSetData.SndDefaultVol5,
			comboEffectSetData.SndDefaultVol6,
			comboEffectSetData.SndDefaultVol7,
			comboEffectSetData.SndDefaultVol8
		};
		bool allPlayed = true;
		GameObject spawnedEffect = null;
		while (true)
		{
			allPlayed = true;
			for (int index = 0; index < 8; index++)
			{
				// Reads the shared combo timer; _ResetCombo zeroes it without stopping this
				// coroutine, so slots not yet played wait against the timer of whatever combo runs
				// next.
				float elapsedTime = this.Property.elapsedSkillTime * this.animSpeed / 1f;
				if (beginTimes[index] <= elapsedTime && !playedFlags[index])
				{
					if (null != effectDefaults[index])
					{
						spawnedEffect = (UnityEngine.Object.Instantiate(effectDefaults[index]) as GameObject);
						// Fixed slots are parented to the owner and follow it; the slot
						// transform's local position is mapped into owner space, the owner's
						// rotation applied, then the slot's own rotation added in world space.
						if (fixedPositionFlags[index])
						{
							spawnedEffect.transform.parent = this.owner.transform;
							spawnedEffect.transform.position = this.owner.transform.TransformPoint(effectTransforms[index].localPosition);
							spawnedEffect.transform.rotation = this.owner.transform.rotation;
							// Outside InGameData.bInGameEnter, spawned effects are shrunk to 0.6
							// scale.
							if (!InGameData.bInGameEnter)
							{
								spawnedEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
							}
							spawnedEffect.transform.Rotate(effectTransforms[index].localRotation.eulerAngles, Space.World);
						}
						else
						{
							// Free slots are placed the same way but left unparented, so they stay
							// where they spawned; a free slot with no transform keeps the prefab's
							// own placement.
							if (null != effectTransforms[index])
							{
								spawnedEffect.transform.parent = null;
								spawnedEffect.transform.position = this.owner.transform.TransformPoint(effectTransforms[index].localPosition);
								spawnedEffect.transform.rotation = this.owner.transform.rotation;
								if (!InGameData.bInGameEnter)
								{
									spawnedEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								}
								spawnedEffect.transform.Rotate(effectTransforms[index].localRotation.eulerAngles, Space.World);
							}
						}
					}
					if (soundClips[index] != null && 0 < soundClips[index].Length)
					{
						// The index from EXPHelper.Probability picks both the clip and its volume,
						// so each volume array needs at least as many entries as its clip array.
						// Sound plays only when effects are enabled in the options.
						int soundIndex = EXPHelper.Probability(soundClips[index].Length);
						if (null != soundClips[index][soundIndex] && OptionManager.Instance._isEnabledEffect)
						{
							this.Property.AudSource.PlayOneShot(soundClips[index][soundIndex], soundVolumes[index][soundIndex]);
						}
					}
					playedFlags[index] = true;
				}
				allPlayed &= playedFlags[index];
			}
			if (allPlayed)
			{
				break;
			}
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Same eight-slot timing as PlayDelayedComboEff, driven by a weapon-prop effect row; spawned
	/// effects here keep their prefab scale.
	/// </summary>
	private IEnumerator PlayDelayedWeaponPropEff(WeaponPropEffectData wpEffectData)
	{
		bool[] playedFlags = new bool[]
		{
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false
		};
		float[] beginTimes = new float[]
		{
			wpEffectData.BeginFrame1 * 0.033333335f,
			wpEffectData.BeginFrame2 * 0.033333335f,
			wpEffectData.BeginFrame3 * 0.033333335f,
			wpEffectData.BeginFrame4 * 0.033333335f,
			wpEffectData.BeginFrame5 * 0.033333335f,
			wpEffectData.BeginFrame6 * 0.033333335f,
			wpEffectData.BeginFrame7 * 0.033333335f,
			wpEffectData.BeginFrame8 * 0.033333335f
		};
		GameObject[] effectDefaults = new GameObject[]
		{
			wpEffectData.EffDefault1,
			wpEffectData.EffDefault2,
			wpEffectData.EffDefault3,
			wpEffectData.EffDefault4,
			wpEffectData.EffDefault5,
			wpEffectData.EffDefault6,
			wpEffectData.EffDefault7,
			wpEffectData.EffDefault8
		};
		Transform[] effectTransforms = new Transform[]
		{
			wpEffectData.EffTransDefault1,
			wpEffectData.EffTransDefault2,
			wpEffectData.EffTransDefault3,
			wpEffectData.EffTransDefault4,
			wpEffectData.EffTransDefault5,
			wpEffectData.EffTransDefault6,
			wpEffectData.EffTransDefault7,
			wpEffectData.EffTransDefault8
		};
		bool[] fixedPositionFlags = new bool[]
		{
			wpEffectData.FixedPosition1,
			wpEffectData.FixedPosition2,
			wpEffectData.FixedPosition3,
			wpEffectData.FixedPosition4,
			wpEffectData.FixedPosition5,
			wpEffectData.FixedPosition6,
			wpEffectData.FixedPosition7,
			wpEffectData.FixedPosition8
		};
		AudioClip[][] soundClips = new AudioClip[][]
		{
			wpEffectData.SndDefault1,
			wpEffectData.SndDefault2,
			wpEffectData.SndDefault3,
			wpEffectData.SndDefault4,
			wpEffectData.SndDefault5,
			wpEffectData.SndDefault6,
			wpEffectData.SndDefault7,
			wpEffectData.SndDefault8
		};
		float[][] soundVolumes = new float[][]
		{
			wpEffectData.SndDefaultVol1,
			wpEffectData.SndDefaultVol2,
			wpEffectData.SndDefaultVol3,
			wpEffectData.SndDefaultVol4,
			wpEffectData.SndDefaultVol5,
			wpEffectData.SndDefaultVol6,
			wpEffectData.SndDefaultVol7,
			wpEffectData.SndDefaultVol8
		};
		bool allPlayed = true;
		GameObject spawnedEffect = null;
		while (true)
		{
			allPlayed = true;
			for (int index = 0; index < 8; index++)
			{
				float elapsedTime = this.Property.elapsedSkillTime * this.animSpeed / 1f;
				// Like the combo version, this compares the begin time against skill time scaled
				// once by animSpeed.
				if (beginTimes[index] <= elapsedTime && !playedFlags[index])
				{
					if (null != effectDefaults[index])
					{
						spawnedEffect = (UnityEngine.Object.Instantiate(effectDefaults[index]) as GameObject);
						if (fixedPositionFlags[index])
						{
							spawnedEffect.transform.parent = this.owner.transform;
							spawnedEffect.transform.position = this.owner.transform.TransformPoint(effectTransforms[index].localPosition);
							spawnedEffect.transform.rotation = this.owner.transform.rotation;
							spawnedEffect.transform.Rotate(effectTransforms[index].localRotation.eulerAngles, Space.World);
						}
						else
						{
							if (null != effectTransforms[index])
							{
								spawnedEffect.transform.parent = null;
								spawnedEffect.transform.position = this.owner.transform.TransformPoint(effectTransforms[index].localPosition);
								spawnedEffect.transform.rotation = this.owner.transform.rotation;
								spawnedEffect.transform.Rotate(effectTransforms[index].localRotation.eulerAngles, Space.World);
							}
						}
					}
					if (soundClips[index] != null && 0 < soundClips[index].Length)
					{
						int soundIndex = EXPHelper.Probability(soundClips[index].Length);
						if (null != soundClips[index][soundIndex] && OptionManager.Instance._isEnabledEffect)
						{
							this.Property.AudSource.PlayOneShot(soundClips[index][soundIndex], soundVolumes[index][soundIndex]);
						}
					}
					playedFlags[index] = true;
				}
				allPlayed &= playedFlags[index];
			}
			if (allPlayed)
			{
				break;
			}
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Removes the first entry whose value is the given object. The loop stops right after the
	/// removal, because continuing to enumerate a Dictionary after changing it throws.
	/// </summary>
	private void RemovePathObject(GameObject goDeleteTargetObj)
	{
		foreach (KeyValuePair<int, GameObject> item in this.dicPathObj)
		{
			if (item.Value == goDeleteTargetObj)
			{
				this.dicPathObj.Remove(item.Key);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the object itself when it is stored as a value, otherwise null; this is a linear
	/// scan over every entry.
	/// </summary>
	private GameObject FindGameObject(GameObject _go)
	{
		GameObject result = null;
		foreach (KeyValuePair<int, GameObject> item in this.dicPathObj)
		{
			if (item.Value == _go)
			{
				result = _go;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Nearest entry with the given tag on the XZ plane; squared distances keep the order without a
	/// square root. Ties keep the first entry found, and null comes back for an empty map or no
	/// match.
	/// </summary>
	private GameObject GetClosestWithTag(Vector3 _vPos, string _tag)
	{
		Dictionary<int, GameObject>.Enumerator enumerator = this.dicPathObj.GetEnumerator();
		GameObject result = null;
		float closestSqrDistance = float.PositiveInfinity;
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.tag == _tag)
			{
				Vector3 offset = enumerator.Current.Value.transform.position - _vPos;
				offset.y = 0f;
				float sqrMagnitude = offset.sqrMagnitude;
				if (closestSqrDistance > sqrMagnitude)
				{
					closestSqrDistance = sqrMagnitude;
					result = enumerator.Current.Value;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Like GetClosestWithTag but filters on activeInHierarchy instead of tag, and also stores the
	/// winner in goTargetObj.
	/// </summary>
	private GameObject GetDistance(Vector3 vPlayerPos)
	{
		this.goTargetObj = null;
		float closestSqrDistance = 0f;
		Dictionary<int, GameObject>.Enumerator enumerator = this.dicPathObj.GetEnumerator();
		closestSqrDistance = float.PositiveInfinity;
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.activeInHierarchy)
			{
				Vector3 offset = enumerator.Current.Value.transform.position - vPlayerPos;
				offset.y = 0f;
				float sqrMagnitude = offset.sqrMagnitude;
				if (sqrMagnitude < closestSqrDistance)
				{
					closestSqrDistance = sqrMagnitude;
					this.goTargetObj = enumerator.Current.Value;
				}
			}
		}
		return this.goTargetObj;
	}

	private void ResetPathObject()
	{
		this.dicPathObj.Clear();
	}

	/// <summary>
	/// Every AIRecalcTime seconds, a dead target is dropped, and in the three PVP modes the target
	/// is replaced by the closest A-team target from the game client. Outside those modes only the
	/// dead check runs, and a target without an Actor component is kept.
	/// </summary>
	private IEnumerator FindTargetProc()
	{
		while (true)
		{
			if (null != this.TargetAgent)
			{
				Actor targetActor = this.TargetAgent.GetComponent<Actor>();
				if (null != targetActor)
				{
					if (targetActor.IsDead)
					{
						this.TargetAgent = null;
					}
				}
			}
			if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
			{
				this.TargetAgent = GameClient.Instance.pvpGameModeInfo.GetATeamClosestTarget(this.owner.transform.position);
			}
			yield return new WaitForSeconds(this.AIRecalcTime);
		}
	}

	/// <summary>
	/// In the three PVP modes, picks the closest A-team target; in any other mode TargetAgent is
	/// left unchanged. isEnemy is not read.
	/// </summary>
	protected override void FindTarget(bool isEnemy = false)
	{
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
		{
			this.TargetAgent = GameClient.Instance.pvpGameModeInfo.GetATeamClosestTarget(this.owner.transform.position);
		}
	}

	/// <summary>
	/// True when the two points are farther apart than the range, so true means out of range.
	/// Example: range 2.5 and distance 3 give true.
	/// </summary>
	private bool IsEffectiveRange(Vector3 vPos1, Vector3 vPos2, float fEffectiveRange)
	{
		float distance = Vector3.Distance(vPos1, vPos2);
		return fEffectiveRange < distance;
	}

	/// <summary>
	/// Keeps idling and re-targeting each frame; it exits when no target remains, when the target
	/// is not tagged as player or ally player, or when the local player actor is more than 2.5
	/// units from this actor.
	/// </summary>
	private IEnumerator AttackIdleProc()
	{
		while (true)
		{
			if (!this.Property.anim.isPlaying)
			{
				if (!this.Property.anim.IsPlaying(this.Property.animIdle.name))
				{
					this.Property.anim.CrossFade(this.Property.animIdle.name);
				}
				this.Property.movement.movementDirection = Vector3.zero;
			}
			this.FindTarget(false);
			if (null == this.TargetAgent)
			{
				break;
			}
			if (!(this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_PLAYER) || this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_ALLY_PLAYER)))
			{
				break;
			}
			Vector3 playerPosition = this.playerActor.transform.position;
			Vector3 ownerPosition = this.owner.transform.position;
			if (this.IsEffectiveRange(playerPosition, ownerPosition, 2.5f))
			{
				break;
			}
			yield return 0;
		}
		yield break;
	}

	/// <summary>
	/// Enters the attacking state in idle, without restarting idle if it already plays.
	/// </summary>
	protected override void AttackingBegin()
	{
		if (!this.Property.anim.IsPlaying(this.Property.animIdle.name))
		{
			this.Property.anim.Play(this.Property.animIdle.name);
		}
	}

	/// <summary>
	/// Per-frame attack loop: it exits once a skill starts, when no group target can be found, or
	/// when the target moves beyond autoTargetRange. Targets tagged as player or ally player get no
	/// action and only cost a frame.
	/// </summary>
	private IEnumerator AttackingProc()
	{
		while (true)
		{
			Vector3 toTargetVector = Vector3.zero;
			if (!this.Property.anim.isPlaying)
			{
				if (!this.Property.anim.IsPlaying(this.Property.animIdle.name))
				{
					this.Property.anim.Play(this.Property.animIdle.name);
				}
			}
			if (this.Property.CurSkillID != -1)
			{
				break;
			}
			if (null == this.TargetAgent)
			{
				// A lost target is replaced from the previous group; with none left the group id
				// is reset to -1 and the loop stops. A new target restarts the combo counter, so
				// its first press starts a fresh sequence.
				this.TargetAgent = PathObjectManager.Instance.GetClosestGroupTarget(this.owner.transform.position, this.nPreGroupID);
				if (null == this.TargetAgent)
				{
					this.nPreGroupID = -1;
					break;
				}
				this.nCurAutoComboID = 0;
			}
			if (null != this.TargetAgent)
			{
				if (!(this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_PLAYER) || this.TargetAgent.CompareTag(GlobalVar.GLOBAL_STR_TAG_ALLY_PLAYER)))
				{
					// The actor faces the target on the XZ plane, while the range check uses the
					// full 3D distance.
					toTargetVector = this.TargetAgent.transform.position - this.owner.transform.position;
					Vector3 normalizedDirection = toTargetVector.normalized;
					normalizedDirection.y = 0f;
					this.owner.transform.forward = normalizedDirection;
					float targetDistance = toTargetVector.magnitude;
					if (targetDistance > this.owner.autoTargetRange)
					{
						break;
					}
					bool skillTriggered = false;
					// Skills are tried in slot order 1 to 4, mapped to action ids 2 to 5, and the
					// first one whose cooldown has run out fires. Its cooldown, reduced by
					// CombatFormula, is set before the action, so this loop does not fire it again
					// next frame.
					if (this.Property.CurSkillID == -1)
					{
						if (null != this.Property.skill1Info && !skillTriggered)
						{
							float skill1Cooldown = CombatFormula.GetTotalSkillCoolTimeDecreases(this.owner, this.Property.skill1Info.SkillInfoData[0].SkillCooltime);
							int skill1Id = this.Property.skill1Info.SkillInfoData[0].ID;
							if (this.actorCoolTimes.GetLeftTime(skill1Id) <= 0f)
							{
								this.actorCoolTimes.SetTime(skill1Cooldown, skill1Id);
								this.OnActionSkill(2, false);
								skillTriggered = true;
							}
						}
						if (null != this.Property.skill2Info && !skillTriggered)
						{
							float skill2Cooldown = CombatFormula.GetTotalSkillCoolTimeDecreases(this.owner, this.Property.skill2Info.SkillInfoData[0].SkillCooltime);
							int skill2Id = this.Property.skill2Info.SkillInfoData[0].ID;
							if (this.actorCoolTimes.GetLeftTime(skill2Id) <= 0f)
							{
								this.actorCoolTimes.SetTime(skill2Cooldown, skill2Id);
								this.OnActionSkill(3, false);
								skillTriggered = true;
							}
						}
						if (null != this.Property.skill3Info && !skillTriggered)
						{
							float skill3Cooldown = CombatFormula.GetTotalSkillCoolTimeDecreases(this.owner, this.Property.skill3Info.SkillInfoData[0].SkillCooltime);
							int skill3Id = this.Property.skill3Info.SkillInfoData[0].ID;
							if (this.actorCoolTimes.GetLeftTime(skill3Id) <= 0f)
							{
								this.actorCoolTimes.SetTime(skill3Cooldown, skill3Id);
								this.OnActionSkill(4, false);
								skillTriggered = true;
							}
						}
						if (null != this.Property.skill4Info && !skillTriggered)
						{
							float skill4Cooldown = CombatFormula.GetTotalSkillCoolTimeDecreases(this.owner, this.Property.skill4Info.SkillInfoData[0].SkillCooltime);
							int skill4Id = this.Property.skill4Info.SkillInfoData[0].ID;
							if (this.actorCoolTimes.GetLeftTime(skill4Id) <= 0f)
							{
								this.actorCoolTimes.SetTime(skill4Cooldown, skill4Id);
								this.OnActionSkill(5, false);
								skillTriggered = true;
							}
						}
					}
					// With no skill ready, a combo press is issued: the first after a counter
					// reset passes false, later ones true, and the counter grows on every press.
					if (!skillTriggered)
					{
						if (this.nCurAutoComboID != 0)
						{
							this.OnActionCombo(true);
						}
						else
						{
							this.OnActionCombo(false);
						}
						this.nCurAutoComboID++;
					}
				}
			}
			yield return 0;
		}
		yield break;
	}
}

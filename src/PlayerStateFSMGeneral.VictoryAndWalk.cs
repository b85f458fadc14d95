/*
 * Drives the general player state machine's victory and walk states, plus per-frame coroutines
 * that lift the character, apply a timed push, and spawn timed effects and sounds for combo
 * attacks and passive skills. Each state has a Begin, Proc and End step: Begin starts the
 * animation and resets that state's effect-tracking arrays, Proc runs as a coroutine, and End
 * undoes what Begin set. The coroutines share class fields with the rest of the state machine:
 * rigidRevision, rigidYOffset, rigidForce and rigidAwake for movement, and elapsed_Combo_ScaleTime
 * and m_bSkipAttackFrame for combo timing. Authored frame numbers are turned into seconds at 30
 * frames per second throughout.
 */
using UnityEngine;
using System;
using System.Collections;


/// !ATTENTION! 기본 스테이트 클래스입니다.
/// 일반적인 상황 FSM을 정의합니다.
/// FSM 관련 기본적인 프로세스도 담당합니다.
public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	/// <summary>
	/// Pops the summon effect from the owner's pool, parents it to the model 0.2 units above the
	/// model's origin, and starts every ParticleSystem on it, including one on the root object,
	/// since GetComponentsInChildren also returns the object's own component.
	/// </summary>
	protected void SummonFriendEffect()
	{
		GameObject poolObj = owner.PlayerEffectPool.PopEffect(owner.SummonEffectName);
		poolObj.transform.parent = owner.ModelPref.transform;
		poolObj.transform.localPosition = new Vector3(0f, 0.2f, 0f);

		ParticleSystem[] PS = poolObj.transform.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem p in PS)
		{
			p.Play();
		}
	}

	/// <summary>
	/// Returns true when the legacy Animation component holds a state with this name; the indexer
	/// gives null for an unknown name.
	/// </summary>
	protected bool HasSummonAnimation(string name)
	{
		if(Property.anim.animation[name] == null)
			return false;
		return true;
	}

	/// <summary>
	/// IsStop is raised here and cleared only by VictoryEnd, so the character stays halted for the
	/// whole victory state.
	/// </summary>
	void VictoryBegin()
	{
		owner.IsStop = true;

		// Flattening the camera's forward vector keeps the character upright; facing its negative
		// turns the character toward the camera, e.g. camera forward (0, -0.5, 0.87) becomes (0,
		// 0, 0.87), so the character faces (0, 0, -0.87).
		Vector3 direction = InGameInitializer.Instance.MainCamera.transform.forward;
		direction.y = 0.0f;

		owner.transform.forward = -direction;

		// Play starts the victory clip at once, and the queued cross-fade makes the victory idle
		// clip take over with a 0.3 second blend when the victory clip finishes.
		bool CrossFaded = Property.anim.Play(Property.animVictory.name);

		// 팅 에니메이션이 끝나는 경우에는 애니메이션을 반복하도록 함.
		AnimationState ANState = Property.anim.CrossFadeQueued(Property.animVictoryIdle.name, 0.3f);

		// 승리 이펙트 발생 경과 시간 목록을, 규격에 맞게 초기화.
		if (null == victoryEffElapsed)
		{
			// The arrays are allocated only on first entry and reused; every entry is reset on
			// each entry so nothing from an earlier victory carries over.
			victoryEffElapsed = new float[2];
		}
		for (int i = 0; i < 2; i++)
		{
			victoryEffElapsed[i] = float.MaxValue;
		}
		// 승리 이펙트 발생 여부 목록을, 규격에 맞게 초기화.
		if (null == victoryEffFired)
		{
			victoryEffFired = new bool[2];
		}
		for (int i = 0; i < 2; i++)
		{
			victoryEffFired[i] = false;
		}

		// 승리는 고정.
		nResultState = InGameResultSoundGroupData.Type.Victory;
	}
	/// <summary>
	/// Nothing runs per frame during victory; the coroutine ends on its first step.
	/// </summary>
	IEnumerator VictoryProc()
	{
		yield break;
	}
	/// <summary>
	/// Releases the halt that VictoryBegin set.
	/// </summary>
	void VictoryEnd() 
	{ 
		owner.IsStop = false; 
	}


	/// <summary>
	/// Blends into the walk animation and, like VictoryBegin, allocates the two walk effect slots
	/// once and resets both to float.MaxValue and false on every entry.
	/// </summary>
	void WalkBegin()
	{
		Property.anim.CrossFade(Property.animWalk.name);

		// 이펙트 지연용 변수.
		if (null == walkEffElapsed)
		{
			walkEffElapsed = new float[2];
		}
		for (int i = 0; i < 2; i++)
		{
			walkEffElapsed[i] = float.MaxValue;
		}
		if (null == walkEffFired)
		{
			walkEffFired = new bool[2];
		}
		for (int i = 0; i < 2; i++)
		{
			walkEffFired[i] = false;
		}
	}

	/// <summary>
	/// Applies the vertical lift a single time and ends, unlike RigidLiftProc, which repeats it
	/// every frame.
	/// </summary>
	IEnumerator WalkProc()
	{
		// rigidRevision is rebuilt from zero so only the Y offset is added, e.g. rigidYOffset 0.05
		// moves the character up 0.05 units.
		rigidRevision = Vector3.zero;
		rigidRevision.y = rigidYOffset;
		owner.transform.position = owner.transform.position + rigidRevision;
		yield break;
	}
	void WalkEnd()
	{
	}

	/// <summary>
	/// Keeps the current facing when there is no movement input, since a zero vector gives no
	/// direction to face.
	/// </summary>
	void TurnTowardMovement()
	{
		if (Vector3.zero != Property.movement.movementDirection)
		{
			owner.transform.forward = Property.movement.movementDirection.normalized;
		}
	}

	/// <summary>
	/// Loops until the coroutine is stopped, adding rigidYOffset to the position every frame, so
	/// the total rise grows with the number of frames it runs.
	/// </summary>
	IEnumerator RigidLiftProc()
	{
		while (true)
		{
			rigidRevision = Vector3.zero;
			rigidRevision.y = rigidYOffset;
			owner.transform.position = owner.transform.position + rigidRevision;
			yield return 0;
		}
	}

	/// <summary>
	/// Frames are converted at 30 per second; with beginFrame 6, freeFrame 15 and endFrame 20,
	/// nothing is written before 0.2 s, rigidForce equals force from 0.2 s to 0.5 s, equals the
	/// horizontal reverse of force from 0.5 s to about 0.667 s, then is zeroed and the coroutine
	/// ends.
	/// </summary>
	IEnumerator RigidForceForTime(float beginFrame, float freeFrame, float endFrame, Vector3 force)
	{
		float fBeginSecond = beginFrame * (1f / 30f);
		float fFreeSecond = freeFrame * (1f / 30f);
		float fEndSecond = endFrame * (1f / 30f);
		bool bForce = false;

		// Starting one delta below zero makes the timer read exactly 0 on the first pass, which
		// runs in the frame the coroutine starts.
		float timer = -Time.deltaTime;
		while (true)
		{
			timer += Time.deltaTime;

			// The end check comes first, so it wins even when the free and begin times have also
			// passed; if endFrame is not above freeFrame the reverse phase never happens.
			if (fEndSecond <= timer)
			{
				rigidForce = Vector3.zero;
				yield break;
			}
			else if (fFreeSecond <= timer)
			{
				// Clearing bForce stops the block below from overwriting the reverse force with
				// the forward one.
				bForce = false;
				rigidAwake = true;
				rigidForce = -force;
				rigidForce.y = 0.0f;
			}
			else if (!bForce && fBeginSecond <= timer)
			{
				bForce = true;
			}

			// Once the begin time has passed, this runs every frame until the free time.
			if (bForce)
			{
				rigidAwake = true;
				rigidForce = force;
			}

			// Waits one frame before the next time check.
			yield return 0;
		}
	}

	/// <summary>
	/// Handles eight effect slots, each with a begin frame, default and per-ability prefabs, an
	/// attach name, a fallback transform, a fixed flag, and sound clips with volumes. Every frame
	/// it fires each slot whose begin time is at or before elapsed_Combo_ScaleTime, which this
	/// coroutine does not change, and ends once all eight are marked done.
	/// </summary>
	IEnumerator ComboProc(PlayerComboEffectSetData comboEffectSetData)
	{
		bool[] bCreateEffect = new bool[8];
		bool bAllCreatedEffect = true;

		GameObject objPrefab = null;
		float fBeginSecond = 0.0f;
		GameObject objMainEffect = null;
		string strName = null;
		Transform transMainTransform = null;
		bool bFixedPosition = false;
		AudioClip[] clipSound = null;
		float[] fVolume = new float[1];

		// 다시 예약된 캐싱 및 경과 시간으로 이벤트 방식을 바꿉니다.
		float fPadding = 0.0f; // 캐싱 프레임 처리를 일시적으로 건너 뜁니다.
		if (m_bSkipAttackFrame)
		{
			// Shifts every begin frame earlier by the dash combo start frame, consumed once
			// because the flag is cleared; e.g. BeginFrame1 12 with ComboStartFrame 6 gives (12 -
			// 6) / 30 = 0.2 s, and a negative result fires on the first frame.
			fPadding = Property.DashInfoData.ComboStartFrame;
			m_bSkipAttackFrame = false;
		}

		while (true)
		{
			bAllCreatedEffect = true;
			for (int i = 0; i < 8; i++)
			{
				// Maps the weapon ability to an effect type; Max stands for no ability, which
				// selects the default prefab below.
				System.Func<SkillEffectData.EffectType> getEqAbilityEffType = () =>
					{
						switch (owner.WeaponAbilityProperty)
						{
							case WEAPON_ABILTY.FIRE:
								return SkillEffectData.EffectType.Fire;
							case WEAPON_ABILTY.ICE:
								return SkillEffectData.EffectType.Ice;
							case WEAPON_ABILTY.THUNDER:
								return SkillEffectData.EffectType.Lightning;
							default:
								break;
						}
						return SkillEffectData.EffectType.Max;
					};

				SkillEffectData.EffectType AbilityEffType = SkillEffectData.EffectType.Max;

				switch (i)
				{
					case 0:
						fBeginSecond = (comboEffectSetData.BeginFrame1 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							// The ability prefab arrays are indexed by the effect type's integer
							// value, so each must hold an entry for every type that the mapping
							// can return.
							objPrefab =
								comboEffectSetData.EffAbility1[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault1;
						}

						strName = comboEffectSetData.EffTransName1;
						transMainTransform = comboEffectSetData.EffTransDefault1;
						bFixedPosition = comboEffectSetData.FixedPosition1;
						clipSound = comboEffectSetData.SndDefault1;
						fVolume = comboEffectSetData.SndDefaultVol1;
						break;

					case 1:
						fBeginSecond = (comboEffectSetData.BeginFrame2 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility2[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault2;
						}

						strName = comboEffectSetData.EffTransName2;
						transMainTransform = comboEffectSetData.EffTransDefault2;
						bFixedPosition = comboEffectSetData.FixedPosition2;
						clipSound = comboEffectSetData.SndDefault2;
						fVolume = comboEffectSetData.SndDefaultVol2;
						break;

					case 2:
						fBeginSecond = (comboEffectSetData.BeginFrame3 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility3[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault3;
						}

						strName = comboEffectSetData.EffTransName3;
						transMainTransform = comboEffectSetData.EffTransDefault3;
						bFixedPosition = comboEffectSetData.FixedPosition3;
						clipSound = comboEffectSetData.SndDefault3;
						fVolume = comboEffectSetData.SndDefaultVol3;
						break;

					case 3:
						fBeginSecond = (comboEffectSetData.BeginFrame4 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility4[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault4;
						}

						strName = comboEffectSetData.EffTransName4;
						transMainTransform = comboEffectSetData.EffTransDefault4;
						bFixedPosition = comboEffectSetData.FixedPosition4;
						clipSound = comboEffectSetData.SndDefault4;
						fVolume = comboEffectSetData.SndDefaultVol4;
						break;

					case 4:
						fBeginSecond = (comboEffectSetData.BeginFrame5 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility5[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault5;
						}

						strName = comboEffectSetData.EffTransName5;
						transMainTransform = comboEffectSetData.EffTransDefault5;
						bFixedPosition = comboEffectSetData.FixedPosition5;
						clipSound = comboEffectSetData.SndDefault5;
						fVolume = comboEffectSetData.SndDefaultVol5;
						break;

					case 5:
						fBeginSecond = (comboEffectSetData.BeginFrame6 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility6[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault6;
						}

						strName = comboEffectSetData.EffTransName6;
						transMainTransform = comboEffectSetData.EffTransDefault6;
						bFixedPosition = comboEffectSetData.FixedPosition6;
						clipSound = comboEffectSetData.SndDefault6;
						fVolume = comboEffectSetData.SndDefaultVol6;
						break;

					case 6:
						fBeginSecond = (comboEffectSetData.BeginFrame7 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility7[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault7;
						}

						strName = comboEffectSetData.EffTransName7;
						transMainTransform = comboEffectSetData.EffTransDefault7;
						bFixedPosition = comboEffectSetData.FixedPosition7;
						clipSound = comboEffectSetData.SndDefault7;
						fVolume = comboEffectSetData.SndDefaultVol7;
						break;

					case 7:
						fBeginSecond = (comboEffectSetData.BeginFrame8 - fPadding) * (1f / 30f);
						AbilityEffType = getEqAbilityEffType();
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							objPrefab =
								comboEffectSetData.EffAbility8[(int)AbilityEffType];
						}
						else
						{
							objPrefab =
								comboEffectSetData.EffDefault8;
						}

						strName = comboEffectSetData.EffTransName8;
						transMainTransform = comboEffectSetData.EffTransDefault8;
						bFixedPosition = comboEffectSetData.FixedPosition8;
						clipSound = comboEffectSetData.SndDefault8;
						fVolume = comboEffectSetData.SndDefaultVol8;
						break;
				}

				// 캐싱 프레임의 총 경과 프레임보다 이벤트 프레임이 느리면
				if (fBeginSecond <= elapsed_Combo_ScaleTime && !bCreateEffect[i])
				{
					if (null != objPrefab)
					{
						// The ability type's integer is appended to the pool key so each ability
						// variant of one prefab gets its own pool entry, e.g. prefab "Hit" with a
						// type value of 2 gives "Hit2".
						string strEffectKey = objPrefab.name;
						if (AbilityEffType != SkillEffectData.EffectType.Max)
						{
							// 데이터 키 값에 따라 각각 이펙트를 구분합니다.
							strEffectKey += (int)AbilityEffType;
						}
						objMainEffect = owner.PlayerEffectPool.PopEffect(strEffectKey, owner.RootWType);

						// A fixed effect stays attached: to a matching child at zero offset so it
						// follows that transform, or else to the owner at the fallback's local
						// position.
						if (bFixedPosition)
						{
							bool bAttachedParent = false;
							if (null != strName)
							{
								// The search also includes the owner itself and stops at the first
								// transform whose name contains strName, so a short name may match
								// an earlier, unintended transform.
								Transform[] transChildren =
									owner.transform.GetComponentsInChildren<Transform>();

								foreach (Transform trans in transChildren)
								{
									if (trans.name.Contains(strName))
									{
										bAttachedParent = true;
										objMainEffect.transform.parent = trans;
										objMainEffect.transform.localPosition = Vector3.zero;
										objMainEffect.transform.localRotation = Quaternion.identity;
										break;
									}
								}
							}

							if (!bAttachedParent)
							{
								objMainEffect.transform.parent = owner.transform;
								objMainEffect.transform.position =
									owner.transform.TransformPoint(transMainTransform.localPosition);

								objMainEffect.transform.rotation = owner.transform.rotation;
								// Outside the in-game scene the effect is shrunk to 0.6 scale.
								if (!InGameData.bInGameEnter)
								{
									objMainEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								}
								objMainEffect.transform.Rotate(transMainTransform.localRotation.eulerAngles, Space.Self);
							}
						}
						else
						{
							// A non-fixed effect is detached from any parent and only given a
							// starting position and rotation, so it stays where it spawned while
							// the character moves.
							if (null != objPrefab)
							{
								bool bAttachedParent = false;
								if (null != strName)
								{
									// 장착 무기에 종속되는 경우도 있습니다 - 재현 테이블.
									Transform[] transChildren =
										owner.transform.GetComponentsInChildren<Transform>();

									foreach (Transform trans in transChildren)
									{
										if (trans.name.Contains(strName))
										{
											bAttachedParent = true;
											objMainEffect.transform.parent = null;
											objMainEffect.transform.position = trans.position;
											objMainEffect.transform.rotation = trans.rotation;
											break;
										}
									}
								}
								if (!bAttachedParent)
								{
									objMainEffect.transform.parent = null;
									objMainEffect.transform.position =
									owner.transform.TransformPoint(transMainTransform.localPosition);

									// Unlike the fixed branch, the starting rotation comes from
									// the fallback transform's world rotation rather than the
									// owner's.
									objMainEffect.transform.rotation = transMainTransform.rotation;
									if (!InGameData.bInGameEnter)
									{
										objMainEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
									}
									objMainEffect.transform.Rotate(transMainTransform.localRotation.eulerAngles, Space.Self);
								}
							}
						}
						objMainEffect.SetActive(true);
					}

					// One clip is picked at random and played at the volume with the same index,
					// so the volume array needs at least as many entries as the clip array;
					// playback is skipped when the effect option is turned off.
					if (null != clipSound && 0 < clipSound.Length)
					{
						int nRandomComboSound =
							EXPHelper.Probability(clipSound.Length);
						if (null != clipSound[nRandomComboSound] && OptionManager.Instance._isEnabledEffect)
						{
							Property.AudSource.PlayOneShot(
								clipSound[nRandomComboSound],
								fVolume[nRandomComboSound]);
						}
					}

					// The slot is marked done even when it had no prefab or sound, so it is never
					// retried.
					bCreateEffect[i] = true;
				}

				// The AND across all eight flags stays true only when every slot has fired;
				// otherwise the loop waits one frame and checks again.
				bAllCreatedEffect &= bCreateEffect[i];
			}
			if (true == bAllCreatedEffect)
			{
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}

	// 패시브 Combo Proc.
	IEnumerator PassiveComboProc(SkillEffectInfoData skillSetInfoData)
	{
		// Same eight-slot scheme as ComboProc, but timed against the skill's own elapsed time and
		// with no ability variants or padding.
		bool[] bCreateEffect = new bool[8];
		bool bAllCreatedEffect = true;

		GameObject objPrefab = null;
		float fBeginSecond = 0.0f;
		GameObject objMainEffect = null;
		string strName = null;
		Transform transMainTransform = null;
		bool bFixedPosition = false;
		AudioClip[] clipSound = null;
		float[] fVolume = new float[1];

		// In the Passive state every slot fires on the first pass regardless of its begin frame,
		// and effects are popped without the weapon type.
		bool m_bAction = false;

		if(state == FSMState.Passive)
		{
			m_bAction = true;
		}
		float fLastElapsed = 0.0f;

		while (true)
		{
			bAllCreatedEffect = true;
			for(int i = 0; i < 8; i++)
			{
				// Skill time is scaled by animSpeed, e.g. elapsedSkillTime 0.5 with animSpeed 1.2
				// gives 0.6, so a slot at BeginFrame 15 (0.5 s) fires.
				float fPlayerSkillTime = Property.elapsedSkillTime * animSpeed;

				// Reset for each slot so a slot without a prefab does not carry over the previous
				// slot's effect.
				objMainEffect = null;
				switch (i)
				{
				case 0:
					fBeginSecond = skillSetInfoData.BeginFrame1 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault1;
					strName = skillSetInfoData.EffTransName1;
					transMainTransform = skillSetInfoData.EffTransDefault1;
					bFixedPosition = skillSetInfoData.FixedPosition1;
					clipSound = skillSetInfoData.SndDefault1;
					fVolume = skillSetInfoData.SndDefaultVol1;
					break;

				case 1:
					fBeginSecond = skillSetInfoData.BeginFrame2 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault2;
					strName = skillSetInfoData.EffTransName2;
					transMainTransform = skillSetInfoData.EffTransDefault2;
					bFixedPosition = skillSetInfoData.FixedPosition2;
					clipSound = skillSetInfoData.SndDefault2;
					fVolume = skillSetInfoData.SndDefaultVol2;
					break;

				case 2:
					fBeginSecond = skillSetInfoData.BeginFrame3 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault3;
					strName = skillSetInfoData.EffTransName3;
					transMainTransform = skillSetInfoData.EffTransDefault3;
					bFixedPosition = skillSetInfoData.FixedPosition3;
					clipSound = skillSetInfoData.SndDefault3;
					fVolume = skillSetInfoData.SndDefaultVol3;
					break;

				case 3:
					fBeginSecond = skillSetInfoData.BeginFrame4 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault4;
					strName = skillSetInfoData.EffTransName4;
					transMainTransform = skillSetInfoData.EffTransDefault4;
					bFixedPosition = skillSetInfoData.FixedPosition4;
					clipSound = skillSetInfoData.SndDefault4;
					fVolume = skillSetInfoData.SndDefaultVol4;
					break;

				case 4:
					fBeginSecond = skillSetInfoData.BeginFrame5 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault5;
					strName = skillSetInfoData.EffTransName5;
					transMainTransform = skillSetInfoData.EffTransDefault5;
					bFixedPosition = skillSetInfoData.FixedPosition5;
					clipSound = skillSetInfoData.SndDefault5;
					fVolume = skillSetInfoData.SndDefaultVol5;
					break;

				case 5:
					fBeginSecond = skillSetInfoData.BeginFrame6 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault6;
					strName = skillSetInfoData.EffTransName6;
					transMainTransform = skillSetInfoData.EffTransDefault6;
					bFixedPosition = skillSetInfoData.FixedPosition6;
					clipSound = skillSetInfoData.SndDefault6;
					fVolume = skillSetInfoData.SndDefaultVol6;
					break;

				case 6:
					fBeginSecond = skillSetInfoData.BeginFrame7 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault7;
					strName = skillSetInfoData.EffTransName7;
					transMainTransform = skillSetInfoData.EffTransDefault7;
					bFixedPosition = skillSetInfoData.FixedPosition7;
					clipSound = skillSetInfoData.SndDefault7;
					fVolume = skillSetInfoData.SndDefaultVol7;
					break;

				case 7:
					fBeginSecond = skillSetInfoData.BeginFrame8 * (1f / 30f);
					objPrefab = skillSetInfoData.EffDefault8;
					strName = skillSetInfoData.EffTransName8;
					transMainTransform = skillSetInfoData.EffTransDefault8;
					bFixedPosition = skillSetInfoData.FixedPosition8;
					clipSound = skillSetInfoData.SndDefault8;
					fVolume = skillSetInfoData.SndDefaultVol8;
					break;
				}

				// The third condition fires all remaining slots when the nonzero skill time has
				// dropped since the last frame; fLastElapsed starts at 0, so it cannot trigger on
				// the first pass.
				if (fBeginSecond <= fPlayerSkillTime || m_bAction || (Property.elapsedSkillTime != 0.0f && fLastElapsed > Property.elapsedSkillTime))
				{
					if (!bCreateEffect[i])
					{
						if (null != objPrefab)
						{
							if (m_bAction)
							{
								objMainEffect = owner.PlayerEffectPool.PopEffect(objPrefab.name);
							}
							else
							{
								objMainEffect = owner.PlayerEffectPool.PopEffect(objPrefab.name, owner.RootWType);
							}

							if (bFixedPosition)
							{
								bool bAttachedParent = false;
								if (null != strName)
								{
									Transform[] transChildren =
										owner.transform.GetComponentsInChildren<Transform>();

									foreach (Transform trans in transChildren)
									{
										if (trans.name.Contains(strName))
										{
											bAttachedParent = true;
											objMainEffect.transform.parent = trans;
											objMainEffect.transform.localPosition = Vector3.zero;
											objMainEffect.transform.localRotation = Quaternion.identity;
											break;
										}
									}
								}

								if (!bAttachedParent)
								{
									objMainEffect.transform.parent = owner.transform;
									objMainEffect.transform.position =
										owner.transform.TransformPoint(transMainTransform.localPosition);

									objMainEffect.transform.rotation = owner.transform.rotation;
									if (!InGameData.bInGameEnter)
									{
										objMainEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
									}
									objMainEffect.transform.Rotate(transMainTransform.localRotation.eulerAngles, Space.Self);
								}
							}
							else
							{
								if (null != objPrefab)
								{
									bool bAttachedParent = false;
									if (null != strName)
									{
										Transform[] transChildren =
											owner.transform.GetComponentsInChildren<Transform>();

										foreach (Transform trans in transChildren)
										{
											if (trans.name.Contains(strName))
											{
												bAttachedParent = true;
												objMainEffect.transform.parent = null;
												objMainEffect.transform.position = trans.position;
												objMainEffect.transform.rotation = trans.rotation;
												break;
											}
										}
									}
									if (!bAttachedParent)
									{
										// With no matching child and no fallback transform, the
										// whole coroutine ends here before the popped effect is
										// activated, and later slots are not processed.
										if (null == transMainTransform)
											yield break;

										objMainEffect.transform.parent = null;
										// Here the fallback transform's world position is used
										// directly, unlike ComboProc, which places it relative to
										// the owner.
										objMainEffect.transform.position = transMainTransform.position;

										objMainEffect.transform.rotation = transMainTransform.rotation;
										if (!InGameData.bInGameEnter)
										{
											objMainEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
										}
										objMainEffect.transform.Rotate(transMainTransform.localRotation.eulerAngles, Space.Self);
									}
								}
							}
							objMainEffect.SetActive(true);
						}

						if (null != clipSound && 0 < clipSound.Length)
						{
							int nRandomComboSound =
								EXPHelper.Probability(clipSound.Length);
							if (null != clipSound[nRandomComboSound] && OptionManager.Instance._isEnabledEffect)
							{
								Property.AudSource.PlayOneShot(
									clipSound[nRandomComboSound],
									fVolume[nRandomComboSound]);
							}
						}

						bCreateEffect[i] = true;
					}
				}

				bAllCreatedEffect &= bCreateEffect[i];
			}
			if (true == bAllCreatedEffect)
			{
				yield break;
			}
			else
			{
				// Stores this frame's skill time so the next pass can detect a backward jump.
				fLastElapsed = Property.elapsedSkillTime;
				yield return null;
			}
		}
	}
}

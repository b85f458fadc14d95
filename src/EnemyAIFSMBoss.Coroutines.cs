/*
 * Runs the boss enemy's timed behaviours as Unity coroutines: skill effects and sounds, chasing
 * and backing away from its target, the spawn-in shader swap, picking and dropping loot, drifting
 * after death, and pushing the ragdoll. Frame counts from data are turned into seconds at 30
 * frames per second and compared against elapsed time. PickDropItem writes dropItemName and
 * DropGoods loads whatever that field holds, so the pick must finish before the drop for the
 * chosen item to appear. RagdollRemoving and AfterDead only write shared fields (rigidForce,
 * rigidAwake, rigidRevision), and other code reads them.
 */
using UnityEngine;
using System.Collections;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	/// <summary>
	/// Data frames are at 30 per second, so frame 45 becomes 45 / 30 = 1.5 seconds.
	/// </summary>
	private const float BossFrameToSec = 1.0f / 30.0f;

	/// <summary>
	/// 보스몬스터 스킬 이펙트
	/// </summary>
	/// <param name="skillSetInfoData">Skill set info data.</param>
	/// <returns>The eff sync anim.</returns>
	public IEnumerator FireEffSyncAnim(EnemySkillEffectData skillSetInfoData)
	{
		// One flag per effect slot; once a slot fires it is never fired again in this run of the
		// coroutine.
		bool[] _oneShot = new bool[8];
		// Recomputed every frame as the AND of all eight flags; the coroutine ends only when every
		// slot has fired.
		bool _bShot = true;
		GameObject effObj = null;
		float elapsed = 0.0f;
		float bornSec = 0.0f;
		GameObject effPrefab = null;
		string effTransName = null;
		Transform effDefaultTrans = null;
		bool _isFixedPos = false;
		AudioClip[] sndDefault = null;
		float[] sndDefaultVol = new float[1];

		while (true)
		{
			_bShot = true;
			for (int i = 0; i < 8; i++)
			{
				// Read again for every slot from the actor's skill timer; this coroutine never
				// advances the time itself.
				elapsed = enemyActor.MineProperty.ElapsedSkillTime;
				effObj = null;
				// Loads slot i's begin frame, prefab, anchor name, default transform, fixed flag,
				// clips and volumes into the shared locals.
				switch (i)
				{
					// 1
					case 0:
						bornSec = skillSetInfoData.BeginFrame1 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault1;
						effTransName = skillSetInfoData.EffTransName1;
						effDefaultTrans = skillSetInfoData.EffTransDefault1;
						_isFixedPos = skillSetInfoData.FixedPosition1;
						sndDefault = skillSetInfoData.SndDefault1;
						sndDefaultVol = skillSetInfoData.SndDefaultVol1;
						break;
					// 2
					case 1:
						bornSec = skillSetInfoData.BeginFrame2 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault2;
						effTransName = skillSetInfoData.EffTransName2;
						effDefaultTrans = skillSetInfoData.EffTransDefault2;
						_isFixedPos = skillSetInfoData.FixedPosition2;
						sndDefault = skillSetInfoData.SndDefault2;
						sndDefaultVol = skillSetInfoData.SndDefaultVol2;
						break;
					// 3
					case 2:
						bornSec = skillSetInfoData.BeginFrame3 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault3;
						effTransName = skillSetInfoData.EffTransName3;
						effDefaultTrans = skillSetInfoData.EffTransDefault3;
						_isFixedPos = skillSetInfoData.FixedPosition3;
						sndDefault = skillSetInfoData.SndDefault3;
						sndDefaultVol = skillSetInfoData.SndDefaultVol3;
						break;
					// 4
					case 3:
						bornSec = skillSetInfoData.BeginFrame4 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault4;
						effTransName = skillSetInfoData.EffTransName4;
						effDefaultTrans = skillSetInfoData.EffTransDefault4;
						_isFixedPos = skillSetInfoData.FixedPosition4;
						sndDefault = skillSetInfoData.SndDefault4;
						sndDefaultVol = skillSetInfoData.SndDefaultVol4;
						break;
					// 5
					case 4:
						bornSec = skillSetInfoData.BeginFrame5 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault5;
						effTransName = skillSetInfoData.EffTransName5;
						effDefaultTrans = skillSetInfoData.EffTransDefault5;
						_isFixedPos = skillSetInfoData.FixedPosition5;
						sndDefault = skillSetInfoData.SndDefault5;
						sndDefaultVol = skillSetInfoData.SndDefaultVol5;
						break;
					// 6
					case 5:
						bornSec = skillSetInfoData.BeginFrame6 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault6;
						effTransName = skillSetInfoData.EffTransName6;
						effDefaultTrans = skillSetInfoData.EffTransDefault6;
						_isFixedPos = skillSetInfoData.FixedPosition6;
						sndDefault = skillSetInfoData.SndDefault6;
						sndDefaultVol = skillSetInfoData.SndDefaultVol6;
						break;
					// 7
					case 6:
						bornSec = skillSetInfoData.BeginFrame7 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault7;
						effTransName = skillSetInfoData.EffTransName7;
						effDefaultTrans = skillSetInfoData.EffTransDefault7;
						_isFixedPos = skillSetInfoData.FixedPosition7;
						sndDefault = skillSetInfoData.SndDefault7;
						sndDefaultVol = skillSetInfoData.SndDefaultVol7;
						break;
					case 7:
						bornSec = skillSetInfoData.BeginFrame8 * BossFrameToSec;
						effPrefab = skillSetInfoData.EffDefault8;
						effTransName = skillSetInfoData.EffTransName8;
						effDefaultTrans = skillSetInfoData.EffTransDefault8;
						_isFixedPos = skillSetInfoData.FixedPosition8;
						sndDefault = skillSetInfoData.SndDefault8;
						sndDefaultVol = skillSetInfoData.SndDefaultVol8;
						break;
				}
				// A slot fires on the first frame its begin time has passed, e.g. BeginFrame3 = 60
				// gives bornSec 2.0, so it fires once elapsed reaches 2.0.
				if (bornSec <= elapsed && !_oneShot[i])
				{
					// Effect
					if (null != effPrefab)
					{
						// The effect comes from the actor's pool, keyed by the prefab name and the
						// model name.
						effObj = enemyActor.EnemyEffectPool.PopEffect(effPrefab.name, enemyActor.TotalSet.Model.name, true);

						// Fixed-position effects are parented to the actor so they follow it; the
						// else branch places them once in world space.
						if (_isFixedPos)
						{
							bool isParentSetting = false;
							if (effTransName != null)
							{
								// GetComponentsInChildren includes the root itself; the first
								// transform whose name contains effTransName becomes the parent,
								// at zero local offset.
								Transform[] allChildren = enemyActor.transform.GetComponentsInChildren<Transform>();
								foreach (Transform child in allChildren)
								{
									if (child.name.Contains(effTransName))
									{
										isParentSetting = true;
										effObj.transform.parent = child;
										effObj.transform.localPosition = Vector3.zero;
										effObj.transform.localRotation = Quaternion.identity;
										break;
									}
								}
							}
							// Fallback when no anchor name is given or no child matched: parent to
							// the actor root with the actor's rotation.
							if(isParentSetting == false)
							{
								effObj.transform.parent = enemyActor.transform;
								effObj.transform.rotation = enemyActor.transform.rotation;

								// Outside the in-game state the effect is shrunk to 0.6 scale.
								if(!InGameData.bInGameEnter)
								{
									effObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								}

								if (null != effDefaultTrans)
								{
									// TransformPoint turns the default transform's local position
									// into a world point relative to the actor, and its local
									// rotation is then applied on top.
									effObj.transform.position = enemyActor.transform.TransformPoint(effDefaultTrans.localPosition);
									effObj.transform.Rotate(effDefaultTrans.localRotation.eulerAngles, Space.Self);
								}
							}
						}
						else
						{
							// Unparented effects are placed once and stay behind as the actor
							// moves.
							if (null != effPrefab)
							{
								bool isParentSetting = false;
								if (effTransName != null)
								{
									Transform[] allChildren = enemyActor.transform.GetComponentsInChildren<Transform>();
									foreach (Transform child in allChildren)
									{
										if (child.name.Contains(effTransName))
										{
											isParentSetting = true;
											effObj.transform.parent = null;
											effObj.transform.position = child.position;
											effObj.transform.rotation = child.rotation;
											break;
										}
									}
								}
								if(isParentSetting == false)
								{
									effObj.transform.parent = null;
									if(!InGameData.bInGameEnter)
									{
										effObj.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
									}

									if (null != effDefaultTrans)
									{
										effObj.transform.position = enemyActor.transform.TransformPoint(effDefaultTrans.localPosition);
										// Takes the default transform's world rotation and then
										// adds its local rotation again in self space.
										effObj.transform.rotation = effDefaultTrans.rotation;

										effObj.transform.Rotate(effDefaultTrans.localRotation.eulerAngles, Space.Self);
									}
								}
							}
						}
					}
					// Sound
					if (sndDefault != null && 0 < sndDefault.Length)
					{
						// Picks a clip index with EXPHelper.Probability; the volume comes from the
						// same index, so SndDefaultVol must be at least as long as SndDefault.
						int idx = EXPHelper.Probability(sndDefault.Length);
						if (null != sndDefault[idx])
						{
							// Sound plays only when the effect option is enabled.
							if (OptionManager.Instance._isEnabledEffect)
								enemyActor.MineProperty.AudSource.PlayOneShot(sndDefault[idx], sndDefaultVol[idx]);
						}
					}
					// Marked fired even when the slot had no prefab or clip, so empty slots do not
					// keep the coroutine alive.
					_oneShot[i] = true;
				}
				_bShot &= _oneShot[i];
			}
			// Exit once all slots have fired; otherwise wait one frame and check them again.
			if (_bShot)
				break;
			yield return 0;
		}
	}

	/// <summary>
	/// 플레이어추적
	/// </summary>
	/// <returns>The player.</returns>
	public IEnumerator ChasePlayer()
	{
		EnemyBasicAnimationSetData boss = enemyActor.MineProperty.AnimSet.AnimSetData[(int)eAnimationType.E_RUN];
		// Begin frames of the run effect in seconds; they are passed by ref to
		// enemyActor.FireEffSyncAnim together with chaseEffElapsed and chaseEffFired.
		float[] bossBeginFrame = new float[2] { boss.beginFrame[0] * BossFrameToSec, boss.beginFrame[1] * BossFrameToSec };
		AnimationState _as = anim[enemyActor.MineProperty.AnimSet.AnimSetData[(int)eAnimationType.E_RUN].animation[chaseAnimationIdx].name];
		float _skillElapsed = -Time.deltaTime;
		// Used three ways: as the retreat direction scale, as the NavMesh sample radius (times
		// 0.1), and as the arrival distance.
		float _chkDist = 1.0f;
		bool chaseDest = false;
		bool _isBack = false;
		bool _isBacking = false;
		// Each frame keeps the run animation playing, then checks in order: player dead, too close
		// (retreat), skill roll, lost target, chase.
		while (!enemyActor.IsDead)
		{
			// 루프
			if (!anim.IsPlaying(enemyActor.MineProperty.AnimSet.AnimSetData[(int)eAnimationType.E_RUN].animation[chaseAnimationIdx].name))
				anim.CrossFade(enemyActor.MineProperty.AnimSet.AnimSetData[(int)eAnimationType.E_RUN].animation[chaseAnimationIdx].name);
			// 이속
			for (int i = 0; i < enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; i++)
			{
				// MoveVibration is called once for every skill whose condition is Move, so two
				// such skills give two calls per frame.
				if (enemyActor.MineProperty.SkillInfoSet.SkillInfoData[i].Conditions == ECondition.Move)
					MoveVibration();
			}

			// 플레이어가 죽으면
			if (InGameInitializer.Instance.PlayerActorInst.IsDead || playerActor.IsCinematic)
			{
				// A dead or cinematic player sends the boss to Idle and ends the chase.
				ChangeState(FSMState.Idle);
				yield break;
			}

			float _pDist = GetPlayerDist();
			bool _hasTarget = false;

			// find
			if (enemyActor.MineProperty.AISet.AttackRangeMin > _pDist)
			{
				chaseDest = false;
				_isBacking = true;

				Vector3 _pDir = Vector3.zero;
				Vector3 _tgTr = Vector3.zero;
				float _evadeRear = 0.0f;
				// The reference is the player when player priority is set, otherwise the current
				// target if there is one, otherwise the player.
				if (aiSet.isFightPriorirtyPlayer)
				{
					_pDir = (enemyActor.transform.position - playerActor.transform.position).normalized;
					_pDir.y = 0.0f;
					_tgTr = playerActor.transform.position;
					_evadeRear = enemyActor.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
				}
				else if(null != CurrentTargetActor)
				{
					_pDir = (enemyActor.transform.position - CurrentTargetActor.transform.position).normalized;
					_pDir.y = 0.0f;
					_tgTr = CurrentTargetActor.transform.position;
					_evadeRear = enemyActor.MineProperty.AISet.AttackRangeMin - GetTargetDist() + 0.1f;
				}
				else
				{
					_pDir = (enemyActor.transform.position - playerActor.transform.position).normalized;
					_pDir.y = 0.0f;
					_tgTr = playerActor.transform.position;
					_evadeRear = enemyActor.MineProperty.AISet.AttackRangeMin - GetPlayerDist() + 0.1f;
				}
				Vector3 _dir = _pDir * _chkDist;
				_dir.y = 0.0f;
				Vector3 _newPos = _dir * _evadeRear + enemyActor.transform.position;
				bool _isFirstFind = false;
				NavMeshHit hit;
				// Snaps the retreat point to the NavMesh within 0.1 units; the destination is only
				// updated when no path is pending and the sampled x is not positive infinity.
				if(!NavMesh.SamplePosition(_newPos, out hit, _chkDist * 0.1f, -1))
					_isFirstFind = true;
				_tgTr = hit.position;
				if (!navMeshAgent.pathPending && _tgTr.x != float.PositiveInfinity)
				    navMeshAgent.destination = _tgTr;
				// Effect & Sound
				enemyActor.FireEffSyncAnim(ref boss, ref _as, ref chaseEffElapsed, ref chaseEffFired, ref bossBeginFrame);

				// While retreating, the skill, lost-target and chase steps are skipped for this
				// frame.
				yield return 0;
				continue;
			}
			// flag
			if (_isBacking)
			{
				// search
				if (EXPHelper.GenericProbRealtime(skillProbs, dgCondArr, out skillDecisionIdx))
				{
					// Skill Distance
					float _skillDist = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;
					// If the chosen skill's maximum range covers the player distance, go to
					// Attacking once attackRateAccTime exceeds AttackDelay, and to AttackIdle
					// otherwise.
					if (_skillDist >= _pDist)
					{
						if (enemyActor.MineProperty.AISet.AttackDelay < attackRateAccTime)
							ChangeState(FSMState.Attacking);
						else
							ChangeState(FSMState.AttackIdle);
						yield break;
					}
					// Cleared so that a rejected pick is not kept.
					skillDecisionIdx = -1;
				}
				else
					skillDecisionIdx = -1;
			}
				

			// lost
			if (_pDist > enemyActor.MineProperty.AISet.PlayerMissingRange)
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			else
			{
				// A destination is set once, then the boss walks until it arrives within _chkDist.
				if (!chaseDest)
				{
					chaseDest = true;
					float _dir = 1;
					// The integer Range(0, 2) returns 0 or 1, which picks a side of -1 or +1.
					int _rand = UnityEngine.Random.Range(0, 2);
					if (_rand == 0)
						_dir = -1;
					// 타겟이 있다면
					if (_hasTarget)
					{
						Vector3 _v = CurrentTargetActor.transform.position - enemyActor.transform.position;
						_v.Normalize();
						_v.y = 0.0f;
						Vector3 _tr = Vector3.zero;
						// The side offset is used only for the first destination; after that _tr
						// stays zero and the destination is the target itself.
						if (!_isBack)
						{
							_isBack = true;
							// Cross with up gives a horizontal perpendicular. For _v = (0,0,1) and
							// _dir = 1, the cross is (-1,0,0), so _v becomes (-1,0,1), a 45-degree
							// diagonal scaled to RearDistance.
							_tr = Vector3.Cross(_v, Vector3.up) * _dir;
							_v += _tr;
							
							_tr = _v.normalized * aiProbSet.RearDistance;
						}
						if (!navMeshAgent.pathPending)
						    navMeshAgent.destination = CurrentTargetActor.transform.position + _tr;
						enemyActor.transform.forward = _v.normalized;
					}
					else
					{
						Vector3 _v = playerActor.transform.position - enemyActor.transform.position;
						_v.Normalize();
						Vector3 _tr = Vector3.zero;
						if (!_isBack)
						{
							_isBack = true;
							_tr = Vector3.Cross(_v, Vector3.up) * _dir;
							_v += _tr;
							_tr = _v.normalized * aiProbSet.RearDistance;
						}
						if (!navMeshAgent.pathPending)
						    navMeshAgent.destination = playerActor.transform.position + _tr;
						enemyActor.transform.forward = _v.normalized;
					}
				}
				else
				{
					// On arrival a new destination is allowed, and after an offset approach skill
					// rolls are turned on.
					if ((enemyActor.transform.position - navMeshAgent.destination).magnitude <= _chkDist)
					{
						chaseDest = false;
						if (_isBack)
							_isBacking = true;
					}
				}
				yield return 0;
				continue;
			}
		}
	}

	/// <summary>
	/// 보스몬스터 출현.
	/// </summary>
	/// <returns>The enemy.</returns>
	public IEnumerator BornEnemy(float beginFrame, float frame)
	{
		// All ragdoll materials are first switched to this rim shader; if Shader.Find returns
		// nothing, the coroutine stops right away and leaves the materials swapped so far.
		string _fromShaderName = "mat1/Game/Character/mon_super_chr_fresnelrim";
		string _toShaderName = null;
		// 몬스터 Ragdoll 자식에 있는 메터리얼
		SkinnedMeshRenderer[] _skinned = enemyActor.RagdollObj.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skinned in _skinned)
		{
			Material[] _material = skinned.materials;
			foreach (Material material in _material)
			{
				// Overwritten for every material, so after the loops it holds the shader name of
				// the last material visited, and that one name is restored on all materials.
				_toShaderName = material.shader.name;
				Shader _fromShader = Shader.Find(_fromShaderName);
				if (_fromShader)
				{
					material.shader = _fromShader;
				}
				else
				{
					yield break;
				}
				// When the property exists, only its alpha is changed, to 0.5.
				if (material.HasProperty(".mainColor"))
				{
					Color _c = material.GetColor(".mainColor");
					material.SetColor(".mainColor", new Color(_c.r, _c.g, _c.b, 0.5f));
				}
			}
		}
		
		float _t = beginFrame * BossFrameToSec;
		float _frame = frame * BossFrameToSec;
		bool _changeShader = false;
		// Starts at minus one frame so that the first addition gives zero.
		float _elapsed = -Time.deltaTime;

		while (true)
		{
			_elapsed += Time.deltaTime;
			// 시작
			if (!_changeShader)
			{
				// Wait _t seconds, then rebase _elapsed so it counts from the start of the shader
				// phase. For example, beginFrame 30 and frame 60 wait 1 s and restore 2 s later.
				if(_t > _elapsed)
				{
					// nop
					yield return 0;
					continue;
				}
				else
				{
					_changeShader = true;
					_elapsed -= _t;
				}
			}
			// 전환
			if(_frame <= _elapsed)
			{
				// Renderers are fetched again, and every material gets the recorded shader back.
				_skinned = enemyActor.RagdollObj.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer skinned in _skinned)
				{
					Material[] _material = skinned.materials;
					foreach (Material material in _material)
					{
						material.shader = Shader.Find(_toShaderName);						
					}
				}
				break;
			}
			// 경과
			else
			{
				// nop
				yield return 0;
				continue;
			}
		}
	} // BornEnemy()

	/// <summary>
	/// 아이템 드랍.
	/// </summary>
	/// <returns>The drop item.</returns>
	public IEnumerator DropGoods(Transform _tr)
	{
		// 생성 및 드랍
		enemyActor.MineProperty.DropItem = Instantiate(Resources.Load(dropItemName)) as GameObject;
		enemyActor.MineProperty.DropItem.transform.position = _tr.position;
		// With auto-gold on, the drop gets an ItemController that points at the player object.
		if(InGameInitializer.Instance.PlayerActorInst.IsGoldAuto)
		{
			ItemController itemComponent = enemyActor.MineProperty.DropItem.AddComponent<ItemController>();
			itemComponent.playerGO = InGameInitializer.Instance.PlayerActorInst.gameObject;
		}
		// The gold text appears 0.7 seconds after the drop.
		yield return new WaitForSeconds(0.7f);
		// 골드 표시
		HUDText _hudObj = ResourcePoolManager.Instance.PopHUDTextObject(ResourcePoolManager.eHUDTextType.EHUD_GOLD);
		HUDText _hud = _hudObj.GetComponentInChildren<HUDText>();
		string _goldText = enemyActor.MineProperty.rwdGold.ToString();
		_hud.Add(_goldText, Color.yellow, 0f);
		// Tiny world scale, one unit above the drop, facing against OriginManualOffset.
		_hud.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
		_hud.transform.position = _tr.position + new Vector3(0f, 1f, 0f);
		_hud.transform.forward = -InGameInitializer.Instance.OriginManualOffset.normalized;
	}

	/// <summary>
	/// 드랍 아이템 선택.
	/// </summary>
	/// <returns>The drop item pick.</returns>
	public IEnumerator PickDropItem()
	{
		// 데이터 체크
		if (0 >= enemyActor.MineProperty.AISet.probability.Length)
			yield break;

		int _idx = 0;
		float _prob;
		// Makes one roll per frame, moving through the slots and wrapping round. With
		// probabilities [0.2, 0.5], slot 0 wins with a 20% chance, slot 1 on the next frame with
		// 50%, and so on; ItemObj is indexed in parallel.
		while (true)
		{
			if (_idx == enemyActor.MineProperty.AISet.probability.Length)
				_idx = 0;
			_prob = UnityEngine.Random.Range(0.0f, 1.0f);
			// 드랍 체크
			if (enemyActor.MineProperty.AISet.probability[_idx] >= _prob)
			{
				dropItemName = enemyActor.MineProperty.AISet.ItemObj[_idx].name;
				yield break;
			}
			_idx++;
			yield return 0;
		}
	}

	/// <summary>
	/// 사망후 보스 퇴장.
	/// </summary>
	/// <returns>The after dead.</returns>
	public IEnumerator AfterDead()
	{
		// Never ends on its own and moves the actor by rigidYOffset every frame, not scaled by
		// deltaTime; at 30 fps an offset of 0.05 gives 1.5 units per second.
		while (true)
		{
			rigidRevision = Vector3.zero;
			rigidRevision.y = rigidYOffset;
			enemyActor.transform.position = enemyActor.transform.position +rigidRevision;
			yield return 0;
		}
	}

	/// <summary>
	/// 보스 날리기.
	/// </summary>
	/// <returns>The ragdoll removing.</returns>
	public IEnumerator RagdollRemoving(float beginFrame, float freeFrame, float endFrame, Vector3 force)
	{
		// Timeline: from begin to free, force is applied every frame; from free to end, -force; at
		// end the force is zeroed and the coroutine exits. Begin 0, free 15 and end 30 give push
		// 0–0.5 s, reverse 0.5–1 s, then stop.
		float _beginSec = beginFrame * BossFrameToSec;
		float _freeSec = freeFrame * BossFrameToSec;
		float _endtSec = endFrame * BossFrameToSec;
		
		bool _isSet = false;
		float _elapsed = -Time.deltaTime;
		
		while (true)
		{
			// While parts animation is active, the coroutine exits without touching the force.
			if(isPartsAni)
			{
				yield break;
			}
			else
			{
				_elapsed += Time.deltaTime;
				// end
				if(_endtSec <= _elapsed)
				{
					rigidForce = Vector3.zero;
					yield break;
				}
				// start
				else if(_freeSec <= _elapsed)
				{
					// _isSet is cleared here, so from now on only -force is written each frame.
					rigidAwake = true;
					rigidForce = -force;
					_isSet = false;
				}
				else if(false == _isSet && _beginSec <= _elapsed)
				{
					_isSet = true;
				}
			}
			// This runs after the timeline branch each frame, so while set, force is the last value
			// written that frame.
			if(_isSet)
			{
				rigidAwake = true;
				rigidForce = force;
			}
			yield return 0;
			continue;
		}
	} // END - RagdollRemoving()
} // CLASS

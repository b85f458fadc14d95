using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	public void SetComboSpeed(float attack_speed)
	{
		//기본 speed로 killing speed 만 조절.
		comboSpeed = 1.0f;

		// origin_attackSpeed is the base the passive methods rebuild comboSpeed from, so this must
		// run before them.
		origin_attackSpeed = attack_speed;
		comboSpeed = attack_speed;

	}

	public void Apply_AgilityToComboSpeed(float _factor) 
	{
		// Restore divides by the same value, so each apply must be paired with a restore using the
		// identical nonzero factor. A factor of 0 cannot be undone.
		comboSpeed *= _factor;
	}
	public void Restore_AgilityToComboSpeed(float _factor) 
	{
		comboSpeed /= _factor;
	}

	public void Apply_PassiveAttackSpeed_ToComboSpeed(float passiveAttackSpeed)
	{
		// passiveAttackSpeed is scaled by 0.0001, so 10000 means 100%. The sum with
		// plus_attackSpeed is clamped to 0..0.5 before use.
		float result = plus_attackSpeed + (passiveAttackSpeed*0.0001f);

		if (result > 0.5f) //50% 
		{
			result = 0.5f;
		}
		else if (result < 0f)
		{
			result = 0f;
		}
		
		// Example: origin 1.0, plus 0.1 and passive 2000 give result 0.3, a factor of 0.7, and
		// comboSpeed 1/0.7 ≈ 1.43. Because result is clamped, comboSpeed stays between 1/origin
		// and 2/origin.
		float finallyASpeed = origin_attackSpeed * (1 - result);
		// A non-positive base would divide by zero below, so it falls back to 1 and comboSpeed
		// becomes 1.
		if(finallyASpeed <= 0f) finallyASpeed = 1f;
		
		finallyASpeed = 1 / finallyASpeed;
		// This replaces comboSpeed outright, so an agility factor applied earlier does not carry
		// through.
		comboSpeed = finallyASpeed;
		
	}
	public void Restore_ComboSpeed_FromApplyingPassive()
	{
		// Unlike the apply path, this clamps and stores plus_attackSpeed itself, then rebuilds
		// comboSpeed from the base with the passive part dropped.
		if (plus_attackSpeed > 0.5f) //50% 
		{
			plus_attackSpeed = 0.5f;
		}
		else if (plus_attackSpeed < 0f)
		{
			plus_attackSpeed = 0f;
		}
		
		float finallyASpeed = origin_attackSpeed * (1 - plus_attackSpeed);
		if(finallyASpeed <= 0f) finallyASpeed = 1f;

		finallyASpeed = 1 / finallyASpeed;
		comboSpeed = finallyASpeed;
	}
	#region Input Method
	
	public void OnActionCombo(bool _bIsNextCombo)
	{
		#region 콤보말고 다른 공격이 실행중이면 실행되지 않도록처리
		// Combo input is ignored while any skill runs (CurSkillID is not -1) or while animation is
		// paused.
		if (Property.CurSkillID != -1 || animPause)
			return;
		#endregion
		
		#region 튜토리얼 이펙트
		if (TutorialController.Instance != null)
			TutorialController.Instance.InputButton(0);
		#endregion

		SkillControlData.SkillControllType actionA = SkillControlData.SkillControllType.ActionA;

		// curComboID above -1 means a chain is in progress, and -1 starts a new chain.
		if (-1 < Property.curComboID) {
			//---------------------------------------------------------------
			//Combo chain 처리 중
			//---------------------------------------------------------------
			SkillControlData skillCtr = StaticHolders.SkillControlDataHolder.Instance;


			// Table values are in frames, and dividing by the clip's frameRate gives seconds: 12
			// frames at 30 fps is 0.4 s.
			float scaledAllowTimeMinus = ((curComboData.ComboAllowTimeMinus) / curComboData.AnimClip.frameRate);
			float scaledAllowTimePlus = ((curComboData.ComboAllowTimePlus) / curComboData.AnimClip.frameRate);

			
			
			float scaledArrivalFrame	= (curComboData.SkillFrame)		/ curComboData.AnimClip.frameRate;
			
			
			float animCurrentTime 	= Property.anim[curComboData.AnimClip.name].time;			// 실제 애니메이션 플레이 시간, 타임 스케일 적용 X

			//			Property.elapsedComboTime 타임 스케일 적용된 진행 시간
			float currentFrameTime	= Property.elapsedComboTime * animSpeed / 1f;			// 실제 애니메이션 플레이 시간 보정

			//----------------------------------
			// 현재시간이 콤보허용 시간에 들어가있다.
			if (scaledAllowTimeMinus <= elapsed_Combo_ScaleTime && elapsed_Combo_ScaleTime <= scaledAllowTimePlus)
			{
				// Both window bounds are inclusive here, whereas the skill window excludes its
				// upper bound.
				bIsNextCombo = true;
			}
			
			//공격 판정 프레임 안에 들어왔을때 콤보 찾기...
			if (elapsed_Combo_ScaleTime >= scaledArrivalFrame)
			{
				// Input is recorded only once the attack frame is reached. Presses before that are
				// dropped without touching the sequence.
				Property.skillControlSeq.Add(actionA);
				
				//-------------------------------------------
				// 일치하는 콤보 검색
				foreach(SkillControlData skillControlData in Property.skillControl.ControlDatas)
				{
					int matchCount = Property.skillControlSeq.Count;
					// An entry matches only when its MapToControll has the same length as the
					// recorded sequence and every element agrees in order. The inner break ends
					// only the for loop; the check below stops the outer scan.
					if(matchCount == skillControlData.MapToControll.Length)
					{
					  	for(int i = 0; i < matchCount; i++)
					  	{
							if(skillControlData.MapToControll[i] == Property.skillControlSeq[i])
							{
						  		if(matchCount-1 == i)
						  		{
									skillCtr = skillControlData;
									break;
						  		}
						  		continue;
							}
							break;
					  	}
					}
					if(skillCtr != null)
						break;
				}
				//-------------------------------------------
				
				if(skillCtr != null)
				{
					//-------------------------------------------
					// 콤보 설정
					if(Property.curDashID != -1)
					{
						ResetDash();
					}

					_ResetCombo();
					
					Property.curComboID = skillCtr.SkillInfoID;
					
					curComboData = Property.comboInfo.PlayerComboInfoDatas[Property.curComboID];
					curComboEffectData = Property.comboEffectSet.ComboEffectSetDatas[Property.curComboID];
					
					Set_ChangingAnimSpeedData(curComboData);			// 콤보 공격 횟수에 따른 타임 스케일 적용 
					// animSpeed must be set here, before it is copied onto the body and weapon
					// clips below.
					Apply_ComboSpeed_ToAnimSpeed(curComboData);			// animSpeed 변수 셋팅, 플레이어 이동속도나 스킬 버프로 인한 프레임 타임 스케일 적용  

					if (!owner.OnConsumeRageAmount(curComboData.ConsumeRage))
					{
						// With too little rage, the input just recorded is removed so the sequence
						// is as it was before this press. No animation or effect has started yet.
						Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
						_ResetCombo();
						return;
					}
					
					if( curComboData.NextSkillID != 0 )
					{
						// A nonzero NextSkillID sets bIsNextCombo even when the window test above
						// did not.
						bIsNextCombo = true;
					}
					
					//모션 연출 처리
					ChangePhysicsInAttacking(true);
					
					// Speed is set before Play so the clip starts at the scaled speed.
					Property.anim[curComboData.AnimClip.name].speed = animSpeed;
					Property.anim.Play(curComboData.AnimClip.name);
					Property.ComboStartTime = Time.time;
					
					// weapon animator 플레이 ★ 무기 숨겼을때 무기 애니메이션이 없으면 Exception됨..
					if( null != curComboData.WeaponLAnimClip )
					{
						// attackAnimState is shared by both weapons and holds the right-hand state
						// when both clips exist. Each weapon clip restarts from time 0 at the
						// body's speed.
						attackAnimState = Property.animWeaponL[curComboData.WeaponLAnimClip.name];
						attackAnimState.time = 0;
						attackAnimState.speed = animSpeed;
						Property.animWeaponL.Play(curComboData.WeaponLAnimClip.name);
					}
					
					if( null != curComboData.WeaponRAnimClip )
					{
						attackAnimState = Property.animWeaponR[curComboData.WeaponRAnimClip.name];
						attackAnimState.time = 0;
						attackAnimState.speed = animSpeed;
						Property.animWeaponR.Play(curComboData.WeaponRAnimClip.name);
					}
					
					//플레이어 이동제한..
					Property.movement.PreventMoving = !curComboData.AbleMove;
					
					//현재 플레이어 이동을 정지시킴..
					if( !owner.rigidbody.isKinematic )
					{
						owner.rigidbody.velocity = Vector3.zero;
					}
					
					#region Posture
					Vector3 pos = Vector3.zero;
					if (TargetAgent)
					{
						// The character turns only toward a target closer than
						// DashInfoData.MaxRange. Vector3.zero doubles as "no target", so a target
						// standing exactly at the world origin is not faced.
						if (Property.DashInfoData.MaxRange > (TargetAgent.transform.position - owner.transform.position).magnitude)
							pos = TargetAgent.transform.position;
					}
					if (Vector3.zero != pos)
					{
						Vector3 myPos = owner.transform.position;
						// Heights are zeroed so the turn stays horizontal and never tilts the
						// character.
						myPos.y = 0.0f;
						
						pos.y = 0.0f;
						
						owner.transform.forward = (pos-myPos).normalized;
					}
					#endregion

					#region StepForce
					// Step movement never runs in boss raid. It starts only when StepForce.x or .z
					// is positive, so a y-only or negative step is ignored.
					if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
						if (0f < curComboData.StepForce.x || 0f < curComboData.StepForce.z) {
							Vector3 stepForce = Vector3.zero;
							
							stepForce += owner.transform.forward * curComboData.StepForce.z;
							stepForce += owner.transform.right * curComboData.StepForce.x;
							stepForce += owner.transform.up * curComboData.StepForce.y;
							
							StartCoroutine(StepForce(stepForce, curComboData.StepBeginFrame, curComboData.StepFreeFrame, curComboData.StepEndFrame));
						}
					}
					#endregion
					
					#region Frame mode
					if (0.0f < curComboData.FrameTimeShiftTime)
					{
						// A start time of 0 marks that no frame time shift is active for this
						// attack.
						Property.LastCharTimeScaleStartTime = Time.time;
					}
					else
					{
						Property.LastCharTimeScaleStartTime = 0.0f;
					}
					#endregion

					#region WeaponProp
					if (Property.weaponPropInfo)
					{
						int lv = InGameData.CurrentWeaponPropLevel;
						// Rate is a percent. Random.Range(0, 100) returns an integer 0..99, so
						// Rate 30 fires on 30 of 100 values, and Rate 100 always fires.
						// Rate 0 skips the roll and always plays the
						// normal effect.
						if (Property.weaponPropInfo.WPInfoDatas[lv].Rate == 0)
						{
							StartCoroutine(PlayDelayedComboEff(curComboEffectData));
						}
						else
						{
							if (curComboData.WeaponPropHit)
							{
								int rate = UnityEngine.Random.Range(0, 100);
								if (rate < Property.weaponPropInfo.WPInfoDatas[lv].Rate)
								{
									// The weapon-property effect replaces this attack's combo
									// effect rather than adding to it. lv must be a valid index
									// into both WPInfoDatas and WPEffectDatas.
									WeaponPropEffectData wpEffData = Property.weaponPropEffect.WPEffectDatas[lv];
									StartCoroutine(PlayDelayedWeaponPropEff(wpEffData));
								}
								else
								{
									StartCoroutine(PlayDelayedComboEff(curComboEffectData));
								}
							}
							else
							{
								StartCoroutine(PlayDelayedComboEff(curComboEffectData));
							}
						}
					}
					else
					{
						StartCoroutine(PlayDelayedComboEff(curComboEffectData));
					}
					#endregion
					//-------------------------------------------
				}
				else
				{
					Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
				}
			}
		}
		else
		{
			//---------------------------------------------------------------
			//Combo chain 설정 첫 공격
			//---------------------------------------------------------------
			Property.skillControlSeq.Clear();
			// A first attack restarts the sequence from a single ActionA.
			Property.skillControlSeq.Add(actionA);
			
			//-------------------------------------------
			// 일치하는 콤보 검색
			SkillControlData skillCtr = StaticHolders.SkillControlDataHolder.Instance;
			foreach(SkillControlData skillControlData in Property.skillControl.ControlDatas)
			{
				int matchCount = Property.skillControlSeq.Count;
				if(matchCount == skillControlData.MapToControll.Length)
				{
				  	for(int i = 0; i < matchCount; i++)
				  	{
						if(skillControlData.MapToControll[i] == Property.skillControlSeq[i])
						{
					  		if(matchCount-1 == i)
					  		{
								skillCtr = skillControlData;
								break;
					  		}
					  		continue;
						}
						break;
				  	}
				}
				if(skillCtr != null)
					break;
			}
			//-------------------------------------------
			
			if(skillCtr != null)
			{
				
				//-------------------------------------------
				// 콤보 설정
				if(Property.curDashID != -1)
				{
					ResetDash();
				}
				_ResetCombo();
				Property.curComboID = skillCtr.SkillInfoID;
				
				curComboData = Property.comboInfo.PlayerComboInfoDatas[Property.curComboID];
				curComboEffectData = Property.comboEffectSet.ComboEffectSetDatas[Property.curComboID];

				Set_ChangingAnimSpeedData(curComboData);
				Apply_ComboSpeed_ToAnimSpeed(curComboData);
					

				if (!owner.OnConsumeRageAmount(curComboData.ConsumeRage))
				{
					// On a first attack this removal leaves the sequence empty.
					Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
					_ResetCombo();
					return;
				}
				
				
				if( curComboData.NextSkillID != 0 )
				{
					bIsNextCombo = true;
				}
				
				#region ========================== Physics ==========================
				
				//모션 연출 처리
				ChangePhysicsInAttacking(true);
				
				#endregion
				
				Property.anim[curComboData.AnimClip.name].speed = animSpeed;
				
				// m_bSkipAttackFrame 모션 캡처 데이터에 일시 적용
				// 코드로 애니메이션 강제 스킵. 
				float fSkipRatio = 0f;
				if (m_bSkipAttackFrame)
				{
					fSkipRatio = Property.DashInfoData.ComboStartFrame;
					// The skip offset counts each frame as a fixed 1/30 s whatever the clip's
					// frameRate. ComboStartFrame 6 starts the clip at 0.2 s.
					Property.anim[curComboData.AnimClip.name].time = Property.DashInfoData.ComboStartFrame * 0.0333333333f;
				}
				Property.anim.Play(curComboData.AnimClip.name);

				Property.ComboStartTime = Time.time;
				
				// weapon animator 플레이 ★ 무기 숨겼을때 무기 애니메이션이 없으면 Exception됨..
				if( null != curComboData.WeaponLAnimClip )
				{
					attackAnimState = Property.animWeaponL[curComboData.WeaponLAnimClip.name];
					attackAnimState.time = 0;
					attackAnimState.speed = animSpeed;
					Property.animWeaponL.Play(curComboData.WeaponLAnimClip.name);
				}
				
				if( null != curComboData.WeaponRAnimClip )
				{
					attackAnimState = Property.animWeaponR[curComboData.WeaponRAnimClip.name];
					attackAnimState.time = 0;
					attackAnimState.speed = animSpeed;
					Property.animWeaponR.Play(curComboData.WeaponRAnimClip.name);
				}
				
				//플레이어 이동제한..
				Property.movement.PreventMoving = !curComboData.AbleMove;
				
				//현재 플레이어 이동을 정지시킴..
				if( !owner.rigidbody.isKinematic )
				{
					owner.rigidbody.velocity = Vector3.zero;
				}
				
				#region Posture
				Vector3 pos = Vector3.zero;
				if (TargetAgent)
				{
					if (Property.DashInfoData.MaxRange > (TargetAgent.transform.position - owner.transform.position).magnitude)
						pos = TargetAgent.transform.position;
				}
				if( Vector3.zero != pos )
				{
					Vector3 myPos = owner.transform.position;
					myPos.y = 0.0f;
					
					pos.y = 0.0f;
					
					owner.transform.forward = (pos-myPos).normalized;
				}
				#endregion
				#region StepForce
				if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
					if (0f < curComboData.StepForce.x || 0f < curComboData.StepForce.z) {
						Vector3 stepForce = Vector3.zero;
						
						stepForce += owner.transform.forward * curComboData.StepForce.z;
						stepForce += owner.transform.right * curComboData.StepForce.x;
						stepForce += owner.transform.up * curComboData.StepForce.y;
						
						StartCoroutine(StepForce(stepForce, curComboData.StepBeginFrame, curComboData.StepFreeFrame, curComboData.StepEndFrame));
					}
				}
				#endregion
				
				#region Frame mode
				if (0.0f < curComboData.FrameTimeShiftTime)
				{
					Property.LastCharTimeScaleStartTime = Time.time;
				}
				else
				{
					Property.LastCharTimeScaleStartTime = 0.0f;
				}
				#endregion

				#region WeaponProp
				if (Property.weaponPropInfo)
				{
					int lv = InGameData.CurrentWeaponPropLevel;
					//weapon effect 0 rate column = prefab none - 일단 하나의 테이블이 명시 했으니까 이런 식으로 처리.  
					if (Property.weaponPropInfo.WPInfoDatas[lv].Rate == 0)
					{
						StartCoroutine(PlayDelayedComboEff(curComboEffectData));
					}
					else
					{
						if(Property.comboInfo.PlayerComboInfoDatas[Property.curComboID].WeaponPropHit)
						{
							int rate = UnityEngine.Random.Range(0, 100);
							if (rate < Property.weaponPropInfo.WPInfoDatas[lv].Rate)
							{
								WeaponPropEffectData wpEffData = Property.weaponPropEffect.WPEffectDatas[lv];
								StartCoroutine(PlayDelayedWeaponPropEff(wpEffData));
							}
							else
							{
								StartCoroutine(PlayDelayedComboEff(curComboEffectData));
							}
						}
						else
						{
							StartCoroutine(PlayDelayedComboEff(curComboEffectData));
						}
					}
				}
				else
				{
					StartCoroutine(PlayDelayedComboEff(curComboEffectData));
				}
				#endregion
				//-------------------------------------------
			}
			else
			{
				Property.skillControlSeq.RemoveAt(Property.skillControlSeq.Count-1);
			}
		}
	}
	#endregion
	/// <summary>
	/// _nActionID 1 is the roll, and other IDs map to skill index _nActionID - 2. In the chained
	/// path an ID of 1 gives -1 and is redirected to RollingSkillIndex.
	/// </summary>
	protected void OnActionSkill(int _nActionID, bool _bIsNextSkill)
	{
		if (Property == null)
			return;
		

		#region 튜토리얼 이펙트
		if (TutorialController.Instance != null)
			TutorialController.Instance.InputSkillButton(_nActionID);
		#endregion

		PlayerSkillInfoSData curSkillData = Property.curSkillInfoData;
		nPrevActionID = _nActionID;

		// A running skill or a forced next skill takes the chain path. Otherwise this press starts
		// a fresh skill.
		if( -1 < Property.CurSkillID || _bIsNextSkill)
		{
			//---------------------------------------------------------------
			//Skill chain 처리 중
			//---------------------------------------------------------------

			//------------------------------------------
			// 유효 시간인지 확인
			float scaledAllowTimeMinus	= ((curSkillData.ComboAllowTimeMinus)	/ curSkillData.AnimClip.frameRate);
			float scaledAllowTimePlus	= ((curSkillData.ComboAllowTimePlus)	/ curSkillData.AnimClip.frameRate);
			
			float scaledArrivalFrame	= (curSkillData.SkillFrame)		/ curSkillData.AnimClip.frameRate;
			
			// elapsedSkillTime is time-scaled. Multiplying by animSpeed converts it to clip time
			// so it can be compared with the frame-based window.
			float currentFrameTime		= Property.elapsedSkillTime * animSpeed / 1f;			// 실제 애니메이션 플레이 시간 보정
			// Outside the window the press is dropped and never starts a new skill while one is
			// running. A forced next skill bypasses the window.
			if( ( scaledAllowTimeMinus <= currentFrameTime && currentFrameTime < scaledAllowTimePlus ) || _bIsNextSkill)
			{
				//-------------------------------------------
				// 콤보 설정
				if(Property.curDashID != -1)
				{
					ResetDash();
				}

				if(Property.curComboID != -1)
				{
					_ResetCombo();
				}
				
				
				// 방금 Play한 KillingSkill 그 다음 KillingSkill을 key 입력제한으로 막기 위함 (ex 라이트닝, 드레인)
				int preSkillIndex = Property.CurSkillID;
				// CurSkillID is read before _ResetSkill so the previous skill index can still be
				// passed when the next chained step is prepared.
				_ResetSkill();

                // The packet is sent before the rage check, so it goes out even when the skill is
                // then cancelled for lack of rage.
                if (MyTeam)
                    SendPacketSkill(_nActionID, 0);

				if (_bIsNextSkill)
				{
					// The chained step's data comes from nextSkillInfoData and
					// nextSkillEffectData, which an earlier _SetSkillInfoData call with true
					// prepared.
					Property.curSkillInfoData = nextSkillInfoData;
					curSkillData = nextSkillInfoData;
					curSkillEffectData = nextSkillEffectData;
					
					Property.CurSkillID = _nActionID - 2;
					if(Property.CurSkillID == -1)
						Property.CurSkillID = GlobalVar.RollingSkillIndex;
					
					Property.curSkillNumber = curSkillData.Number;

					if (!owner.OnConsumeRageAmount(curSkillData.ConsumeRage))
					{
						_ResetSkill();

						_ResetNextSkill();
						return;
					}
					
					if(curSkillData.IsNextSkill)
					{
						bIsNextSkill = true;
						_SetSkillInfoData(preSkillIndex, curSkillData.NextSkillID, true);
					}
					else
					{
						bIsNextSkill = false;
						_ResetNextSkill();
					}
				}
				else
				{
					Property.CurSkillID = _nActionID - 2;
					// A roll loads entry 0 of the roll data, as a fresh roll does.
					if(Property.CurSkillID == -1)
					{
						Property.CurSkillID = GlobalVar.RollingSkillIndex;
						Property.curSkillInfoData = Property.skillRollInfo.SkillInfoData[0];
						curSkillEffectData = Property.skillRollEffectInfo.SkillEffectInfoDatas[0];
					}
					else
						_SetSkillInfoData(Property.CurSkillID, 0, false);
					curSkillData = Property.curSkillInfoData as PlayerSkillInfoSData;
					
					Property.curSkillNumber = curSkillData.Number;

					if (!owner.OnConsumeRageAmount(curSkillData.ConsumeRage))
					{
						_ResetSkill();

						_ResetNextSkill();
						return;
					}
					
					if(curSkillData.IsNextSkill)
					{
						bIsNextSkill = true;
						_SetSkillInfoData(Property.CurSkillID, curSkillData.NextSkillID, true);
					}
					else
					{
						bIsNextSkill = false;
						_ResetNextSkill();
					}
				}
				
				//-------------------------------------------
				
				#region ========================== Physics ==========================
				
				//모션 연출 처리
				ChangePhysicsInAttacking(true);
				
				Property.IsUseSkill = true;
				#endregion
				
				Property.anim.Play(curSkillData.AnimClip.name);
				
				Property.SkillStartTime = Time.time;
				
				//------------------------------------------
				// weapon animator 플레이 ★ 무기 숨겼을때 무기 애니메이션이 없으면 Exception됨..
				if( null != navMeshAgent )
					navMeshAgent.enabled = false;
				//네비게이션에 막혀 이동되지 않는 버그 임시 수정

				UseSkill(owner, curSkillData);
				
				if( null != curSkillData.WeaponLAnimClip )
				{
					attackAnimState = Property.animWeaponL[curSkillData.WeaponLAnimClip.name];
					attackAnimState.time = 0;
					attackAnimState.speed = animSpeed;
					Property.animWeaponL.Play(curSkillData.WeaponLAnimClip.name);
				}
				
				if( null != curSkillData.WeaponRAnimClip )
				{
					attackAnimState = Property.animWeaponR[curSkillData.WeaponRAnimClip.name];
					attackAnimState.time = 0;
					attackAnimState.speed = animSpeed;
					Property.animWeaponR.Play(curSkillData.WeaponRAnimClip.name);
				}
				
				//------------------------------------------
				// 플레이어 이동제한..
				Property.movement.PreventMoving = !curSkillData.AbleMove;
				
				//------------------------------------------
				// 현재 플레이어 이동을 정지시킴..
				if( !owner.rigidbody.isKinematic )
				{
					owner.rigidbody.velocity = Vector3.zero;
				}

				// Chained skills face the target only when AbleDirection is set. A first action
				// always tries to, except the roll.
				if (curSkillData.AbleDirection)
				{
					#region Posture
					Vector3 pos = Vector3.zero;
					if (TargetAgent)
					{
						if (Property.DashInfoData.MaxRange > (TargetAgent.transform.position - owner.transform.position).magnitude)
							pos = TargetAgent.transform.position;
					}
					if( Vector3.zero != pos )
					{
						Vector3 myPos = owner.transform.position;
						myPos.y = 0.0f;
						
						pos.y = 0.0f;
						
						owner.transform.forward = (pos-myPos).normalized;
					}
					#endregion
				}

				#region StepForce
				if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
					if (0f < curSkillData.StepForce.x || 0f < curSkillData.StepForce.z) {
						Vector3 stepForce = Vector3.zero;
						
						stepForce += owner.transform.forward * curSkillData.StepForce.z;
						stepForce += owner.transform.right * curSkillData.StepForce.x;
						stepForce += owner.transform.up * curSkillData.StepForce.y;
						
						StartCoroutine(StepForce(stepForce, curSkillData.StepBeginFrame, curSkillData.StepFreeFrame, curSkillData.StepEndFrame));
					}
				}
				#endregion
				
				#region Frame mode
				if (0.0f < curSkillData.FrameTimeShiftTime)
				{
					Property.LastCharTimeScaleStartTime = Time.time;
				}
				else
				{
					Property.LastCharTimeScaleStartTime = 0.0f;
				}
				#endregion
				#region WeaponProp
				if (Property.weaponPropInfo)
				{
					int lv = InGameData.CurrentWeaponPropLevel;
					//weapon effect 0 rate column = prefab none - 일단 하나의 테이블이 명시 했으니까 이런 식으로 처리.  
					if (Property.weaponPropInfo.WPInfoDatas[lv].Rate == 0)
					{
						StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
					}
					else
					{
						if( curSkillData.WeaponPropHit)
						{
							int rate = UnityEngine.Random.Range(0, 100);
							if (rate < Property.weaponPropInfo.WPInfoDatas[lv].Rate)
							{
								WeaponPropEffectData wpEffData = Property.weaponPropEffect.WPEffectDatas[lv];
								StartCoroutine(PlayDelayedWeaponPropEff(wpEffData));
							}
							else
							{
								StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
							}
						}
						else
						{
							StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
						}
					}
				}
				else
				{
					StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
				}
				#endregion
				
				//-------------------------------------------
			}
			//------------------------------------------
		}
		else
		{
			//---------------------------------------------------------------
			//Skill chain 설정 첫 Action
			//---------------------------------------------------------------
			
			//-------------------------------------------
			// 콤보 설정
			if(Property.curDashID != -1)
			{
				ResetDash();
			}

			if(Property.curComboID != -1)
				_ResetCombo();
			
			_ResetSkill();
			_ResetNextSkill();

            if (MyTeam)
                SendPacketSkill(_nActionID, 0);

			if(_nActionID == 1)
			{
				Property.CurSkillID = GlobalVar.RollingSkillIndex;
				// The roll always uses entry 0 of skillRollInfo and skillRollEffectInfo.
				PlayerSkillInfoSData skillInfoData = Property.skillRollInfo.SkillInfoData[0];
				
				Property.curSkillInfoData = skillInfoData;
				curSkillData = skillInfoData;
				curSkillEffectData = Property.skillRollEffectInfo.SkillEffectInfoDatas[0];

				Property.movement.PreventMoving = true;
				// The roll makes the body kinematic, so the velocity reset below is skipped for
				// it. PreventMoving set here is overwritten by !AbleMove further down.
				owner.rigidbody.isKinematic = true;
			}
			else
			{
				Property.CurSkillID = _nActionID - 2;
				Property.curSkillNumber = 0;
				
				_SetSkillInfoData(Property.CurSkillID, Property.curSkillNumber, false);
				
				curSkillData = Property.curSkillInfoData as PlayerSkillInfoSData;
			}
			

			if (!owner.OnConsumeRageAmount(curSkillData.ConsumeRage))
			{
				_ResetSkill();

				_ResetNextSkill();
				return;
			}

			if(curSkillData.IsNextSkill)
			{
				bIsNextSkill = true;
				_SetSkillInfoData(Property.CurSkillID, curSkillData.NextSkillID, true);
			}
			else
			{
				bIsNextSkill = false;
				_ResetNextSkill();
			}
			
			//-------------------------------------------
			#region ========================== Physics ==========================
			
			//모션 연출 처리
			ChangePhysicsInAttacking(true);
			
			Property.IsUseSkill = true;
			#endregion

			Property.anim.Play(curSkillData.AnimClip.name);
			
			Property.SkillStartTime = Time.time;

			if( null != navMeshAgent )
			{
				if(navMeshAgent.enabled)
				{
					navMeshAgent.Stop(true);

				}
			}
			UseSkill(owner, curSkillData);
			if( null != curSkillData.WeaponLAnimClip )
			{
				attackAnimState = Property.animWeaponL[curSkillData.WeaponLAnimClip.name];
				attackAnimState.time = 0;
				attackAnimState.speed = animSpeed;
				Property.animWeaponL.Play(curSkillData.WeaponLAnimClip.name);
			}
			
			if( null != curSkillData.WeaponRAnimClip )
			{
				attackAnimState = Property.animWeaponR[curSkillData.WeaponRAnimClip.name];
				attackAnimState.time = 0;
				attackAnimState.speed = animSpeed;
				Property.animWeaponR.Play(curSkillData.WeaponRAnimClip.name);
			}
			
			//------------------------------------------
			// 플레이어 이동제한..
			Property.movement.PreventMoving = !curSkillData.AbleMove;
			
			//------------------------------------------
			// 현재 플레이어 이동을 정지시킴..
			if( !owner.rigidbody.isKinematic )
			{
				owner.rigidbody.velocity = Vector3.zero;
			}
			if(_nActionID != 1)
			{
				#region Posture
				Vector3 pos = Vector3.zero;
				if (TargetAgent != null && Property.DashInfoData != null)
				{
					if (Property.DashInfoData.MaxRange > (TargetAgent.transform.position - owner.transform.position).magnitude)
						pos = TargetAgent.transform.position;
				}
				if( Vector3.zero != pos )
				{
					Vector3 myPos = owner.transform.position;
					myPos.y = 0.0f;
					
					pos.y = 0.0f;
					
					owner.transform.forward = (pos-myPos).normalized;
				}
				#endregion
			}
			#region StepForce
			if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
				if (0f < curSkillData.StepForce.x || 0f < curSkillData.StepForce.z) {
					Vector3 stepForce = Vector3.zero;
					
					stepForce += owner.transform.forward * curSkillData.StepForce.z;
					stepForce += owner.transform.right * curSkillData.StepForce.x;
					stepForce += owner.transform.up * curSkillData.StepForce.y;
					
					StartCoroutine(StepForce(stepForce, curSkillData.StepBeginFrame, curSkillData.StepFreeFrame, curSkillData.StepEndFrame));
				}
			}
			#endregion
			
			#region Frame mode
			if (0.0f < curSkillData.FrameTimeShiftTime)
			{
				Property.LastCharTimeScaleStartTime = Time.time;
			}
			else
			{
				Property.LastCharTimeScaleStartTime = 0.0f;
			}
			#endregion
			#region WeaponProp
			if (Property.weaponPropInfo)
			{
				int lv = InGameData.CurrentWeaponPropLevel;
				//weapon effect 0 rate column = prefab none - 일단 하나의 테이블이 명시 했으니까 이런 식으로 처리.  
				if (Property.weaponPropInfo.WPInfoDatas[lv].Rate == 0)
				{
					StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
				}
				else
				{
					if (curSkillData.WeaponPropHit)
					{
						int rate = UnityEngine.Random.Range(0, 100);
						if (rate < Property.weaponPropInfo.WPInfoDatas[lv].Rate)
						{
							WeaponPropEffectData wpEffData = Property.weaponPropEffect.WPEffectDatas[lv];
							StartCoroutine(PlayDelayedWeaponPropEff(wpEffData));
						}
						else
						{
							StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
						}
					}
					else
					{
						StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
					}
				}
			}
			else
			{
				StartCoroutine(PlayDelayedSkillEff(curSkillEffectData));
			}
			#endregion
			//-------------------------------------------
		}
	}
	#region Dash
	IEnumerator DashStepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{		
		yield break;
	}
	#endregion
	#region Step Force 캐릭터 자체 이동 연출
#if UNBUILT_COPY
	// A second copy of StepForce: the one built is in PlayerStateFSMGeneral.Effects.cs (it applies the push).
	IEnumerator StepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{	
		//force 값은 프레임 단위가 아니라 설정한 프레임 단위의 총 진행 크기 값임.

		//비유
		//Frame Per Second eq 60    1frame eq 0.0166666...
		
		//force 값 이해
		//assume 스킬 이펙트가 9 frame에서 발동 (beingFrame값)
		//9frame 부터 20frame 까지 force값 만큼 이동 처리함 (force, freeFrame 값) 
		//(이펙트는 14frame까지 보여야 하므로 Animation이 14frame이 돼면 강제로 시간을 endFrame 값 까지 이동-뒤로 저장함)
		//21frame에 이동처리가 끝나고 22frame 이후 부터는 이동 처리가 끝나있음. 
		
		//주의
		//Animation은 딱히 setSpeed를 변경하지 않았다는 전제. 
		
		float finalFrame = beginFrame + freeFrame;
		float finalEndFrame = finalFrame + endFrame;
		float ratio = 0.0f;
		if (0.0f < freeFrame)
		{
			// force is the world-space step vector, so ratio uses its world z part. A step
			// pointing along world x, or toward negative z, gives ratio 0 and the coroutine ends
			// at once.
			ratio = force.z / freeFrame;
		}
		
		if (0.0f < ratio)
		{
			// The counter advances once per rendered frame from beginFrame until beginFrame +
			// freeFrame + endFrame. For example, 9, 11 and 2 yield 12 times.
			float i = beginFrame;
			while (true)
			{
				i += 1.0f;
				if (finalEndFrame <= i)
				{
					break;
				}
				yield return null;
			}
		}
		else { yield break; }
	}
#endif
	#endregion	
	#region CoShake

	IEnumerator CoShakeCamera(Vector3 force, float fPlayTime)
	{
		float fAccTime = 0;
		Vector3 orgPos = owner._ArmModel.transform.localPosition;
		while( fPlayTime > fAccTime )	
		{
			fAccTime += Time.deltaTime;
			// shakeFactor falls linearly from 1 to 0 over the first quarter of fPlayTime and stays
			// 0 after that. With fPlayTime 0.4 the arm shakes for 0.1 s, then sits at its original
			// position until the end. A non-positive fPlayTime skips the loop, so nothing is divided.
			float shakeFactor = ((fPlayTime * 0.25f) - fAccTime)/(fPlayTime*0.25f);
			if (0 > shakeFactor)
				shakeFactor = 0;
			
			float fSineX = Mathf.Sin(fAccTime*force.x);
			
			// force.x sets both the X amplitude and its frequency. force.y sets only the Y
			// frequency, whose amplitude decays as exp(-2t).
			float fX = (force.x * shakeFactor) * ( fSineX );
			float fY = (Mathf.Exp( -fAccTime ) * shakeFactor) * ( Mathf.Exp( -fAccTime ) * ( Mathf.Cos( fAccTime * (force.y) ) ) );
			owner._ArmModel.transform.localPosition = orgPos + new Vector3( fX, fY, 0f );
			yield return null;
		}
		// The original position is restored only when the loop completes. Stopping the coroutine
		// early leaves the arm offset.
		owner._ArmModel.transform.localPosition = orgPos;
	}
	#endregion
	#region CoZoom

	IEnumerator CoZoomCamera(float ratio, float beginFrame, float freeFrame, float durationFrame, float endFrame)
	{
		float fAccFrame = 0.0f;
		float finalFrame = beginFrame + freeFrame + durationFrame + endFrame;
		float zateFrame = 0.5f;
		
		float orgFrame = Camera.main.fieldOfView;
		
		while (finalFrame > fAccFrame)
		{
			// The "frame" arguments are really seconds, because the counter adds Time.deltaTime.
			fAccFrame += Time.deltaTime;
			if (beginFrame <= fAccFrame && fAccFrame <= (beginFrame + freeFrame))
			{
				// In each phase the field of view starts at ratio and drops 0.5 per second. With
				// ratio 50, beginFrame 1 and freeFrame 2, it is 50 at 1 s and 49 at 3 s. Between
				// phases it is left unchanged, and the second phase jumps back to ratio.
				Camera.main.fieldOfView = ratio - ((fAccFrame - beginFrame) * (zateFrame));
			}
			else if ((beginFrame + freeFrame + durationFrame) <= fAccFrame && fAccFrame <= (beginFrame + freeFrame + durationFrame + endFrame))
			{
				Camera.main.fieldOfView = ratio - ((fAccFrame - ((beginFrame + freeFrame + durationFrame))) * zateFrame);
			}
			
			yield return null;
		}
		Camera.main.fieldOfView = orgFrame;
	}
	#endregion
	#region Passive Effect
	public void PassiveEffect()
	{
		GameObject obj = StaticHolders.GameObjectHolder.Instance;
		// Only entry 0 and its first effect slot are used. Without EffDefault1 nothing is spawned.
		SkillEffectInfoData skillEffect = Property.PassiveEffectInfo.SkillEffectInfoDatas[0];
		if ( null != skillEffect.EffDefault1 )
		{
			obj = owner.PlayerEffectPool.PopEffect(skillEffect.EffDefault1.name);
			if (skillEffect.FixedPosition1)
			{
				// A fixed effect is parented to the owner and follows it. Otherwise it goes under
				// the shared slot and stays where it was spawned.
				obj.transform.parent = owner.transform;

				obj.transform.position = owner.transform.TransformPoint(skillEffect.EffTransDefault1.localPosition);
				// Rotation is reset to the owner's before the offset is applied in self space, so
				// a pooled object's previous rotation does not accumulate.
				obj.transform.rotation = owner.transform.rotation;
				
				obj.transform.Rotate(skillEffect.EffTransDefault1.localRotation.eulerAngles, Space.Self);
			}
			else
			{
				obj.transform.parent = StaticHolders.TransformSlot.Value;
				
				obj.transform.position = owner.transform.TransformPoint(skillEffect.EffTransDefault1.localPosition);
				obj.transform.rotation = owner.transform.rotation;
				
				obj.transform.Rotate(skillEffect.EffTransDefault1.localRotation.eulerAngles, Space.Self);
			}
		}
	}
	#endregion
	public override void DieImmediatly()
	{
		owner.IsDead = true;
		owner.bFocedMoving = false;
		ChangeState(FSMState.Deathing);
	}
	
	public override void ReviveImmediatly()
	{
		owner.IsDead = false;
		owner.bFocedMoving = false;
		ChangeState(FSMState.Revival);
	}
	public override void OnAttribute(EnemySkillInfoSData skillData)
	{
		return;

	}
	public override void OnCondition(EnemySkillInfoSData skillData, Vector3 enemyPos)
	{
		// CCProbability is in hundredths of a percent: 2500 applies on rolls 0..2499 of 10000,
		// which is 25%. CCDuration is in milliseconds, so 1500 becomes 1.5 s.
		int rnd = UnityEngine.Random.Range(0, 10000);
		if (rnd < skillData.CCProbability)
		{
			float overlap_time = skillData.CCDuration / 1000.0f;
			
			switch (skillData.Conditions)
			{
				// Conditions other than Stun and Fear apply no cloud control.
				case ECondition.Stun:
					SetCloudControl((int)CloudControl.State.Stun, overlap_time);
					break;
				case ECondition.Fear:
					SetCloudControl((int)CloudControl.State.Fear, overlap_time);
					break;
			}
		
		}
		
		// The state change below does not depend on the probability roll. If the player is already
		// in Condition, the roll can still apply, but the stored enemy position and skill are
		// kept.
		if (state == FSMState.Condition)
			return;
		
		condEnemyPosition = enemyPos;
		enemySkillInfo = skillData;
		m_bIsEnemySkill = true;
		ChangeState(FSMState.Condition);
	}
}

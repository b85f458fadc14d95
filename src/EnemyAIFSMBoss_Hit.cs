/*
 * Drives the boss's hit reaction and death as coroutines, plus a dissolve fade. HitRoutine picks a
 * reaction animation set from whichever of the player skill, player combo and alliance skill infos
 * are present. It then fires up to two timed effects each frame and decides when to return to
 * Chasing; KnockDown passes through a StandUp stage first. The routines read shared fields such as
 * isConditionAnim, beginTimeCondition, animCondition and animConditionIdx, so those must be set
 * for the current hit before HitRoutine starts. DeathIngRoutine may start the dissolve and then
 * waits out the death animation, while DeadDeathingDissolveRoutine ramps a shader value over two
 * seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	#region ActorHit
	public IEnumerator HitRoutine()
	{
		// MAX_ stays the type when none of the present infos carries one of the four mapped
		// conditions.
		EnemyBasicAnimationSetData.Type typeTemp = EnemyBasicAnimationSetData.Type.MAX_;

		// Exits at once for part animations, before any animation set is looked up.
		if (isPartsAni == true)
		{
			yield break;
		}

		bool[] effelapsed = new bool[2];
		
		float[] efftime = new float[2];

		int i = 0;
		
		// Set when any present info has a positive ConditionForce.y; the three checks only ever
		// raise it and never clear it.
		bool IsKnob = false;

		if (playerSkillInfo != null)
		{
			if (playerSkillInfo.ConditionForce.y > 0)
				IsKnob = true;
		}

		if (playerComboInfo != null)
		{
			if (playerComboInfo.ConditionForce.y > 0)
				IsKnob = true;
		}

		if (allianceSkillInfo != null)
		{
			if (allianceSkillInfo.ConditionForce.y > 0)
				IsKnob = true;
		}

		// The three switch blocks run in the order player skill, combo, alliance, so when several
		// infos are present the last matching one decides the type. Stiff shares the KnockBack
		// set, and any other condition leaves typeTemp as it was.
		if( playerSkillInfo != null )
		{

			switch(playerSkillInfo.Conditions)
			{
			   case ECondition.Stiff:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}
				case ECondition.Stun:
					{
                        typeTemp = EnemyBasicAnimationSetData.Type.Condition_Stun;
                        break;
					}
				case ECondition.KnockBack:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}

				case ECondition.KnockDown:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockDown;
						break;
					}
			}
		}

		if( playerComboInfo != null )
		{
			switch(playerComboInfo.Conditions)
			{
			   case ECondition.Stiff:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}
				case ECondition.Stun:
					{
                        typeTemp = EnemyBasicAnimationSetData.Type.Condition_Stun;
                        break;
					}
				case ECondition.KnockBack:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}

				case ECondition.KnockDown:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockDown;
						break;
					}
			}
		}

		if( allianceSkillInfo != null )
		{
			switch(allianceSkillInfo.Conditions)
			{
			   case ECondition.Stiff:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}
				case ECondition.Stun:
					{
                        typeTemp = EnemyBasicAnimationSetData.Type.Condition_Stun;
                        break;
					}
				case ECondition.KnockBack:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockBack;
						break;
					}

				case ECondition.KnockDown:
					{
						typeTemp = EnemyBasicAnimationSetData.Type.KnockDown;
						break;
					}
			}
		}

		EnemyBasicAnimationSetData currentActionEnemyAniSetData;
		currentActionEnemyAniSetData = GetCurrentAnimSetData( typeTemp );
		// animConditionIdx picks which clip of the set is used; the state is looked up by that
		// clip's name so its time can be compared with the effect begin times.
		AnimationState currentActionAnimationState = anim[ currentActionEnemyAniSetData.animation[animConditionIdx].name ];

		// Converts each effect's begin frame to seconds at 30 frames per second, so a beginFrame
		// of 15 gives 0.5 s; effelapsed records whether that effect has fired yet.
		for( i = 0; 2 > i; ++i )
		{
			effelapsed[ i ] = false;
			efftime[ i ] = currentActionEnemyAniSetData.beginFrame[ i ] * 0.033333f;
		}

		// Each pass re-reads the current condition of every present info, so the exit decision
		// follows what those infos hold now, not only what they held at entry.
		while (true)
		{
			if( playerSkillInfo != null )
			{
				switch( playerSkillInfo.Conditions )
				{
					case ECondition.KnockDown:
						// KnockDown has two stages. The first time the condition clip outlives its
						// length, the StandUp set replaces it; the next time the clip runs out,
						// the routine returns to Chasing.
						if(isConditionAnim == true)
						{
							if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
							{
								// isStandUp is a field that this routine only ever sets to true,
								// so it must be false on entry for the StandUp stage to play.
								if (isStandUp == false)
								{
									typeTemp = EnemyBasicAnimationSetData.Type.StandUp;
									animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)typeTemp].animation;
									// Picks a random StandUp clip into animConditionIdx and
									// restarts the timer, so the length check now measures the
									// StandUp clip; a 1.2 s clip ends the stage 1.2 s later.
									ChangeAnimRandomArray(0.0f, animCondition, out animConditionIdx);
									beginTimeCondition = Time.time;
									currentActionEnemyAniSetData = GetCurrentAnimSetData(typeTemp);
									currentActionAnimationState = anim[currentActionEnemyAniSetData.animation[animConditionIdx].name];
                                
									// Effect triggers are re-armed against the StandUp set's begin
									// frames.
									for (i = 0; 2 > i; ++i)
									{
										effelapsed[i] = false;
										efftime[i] = currentActionEnemyAniSetData.beginFrame[i] * 0.033333f;
									}


									isStandUp = true;
								}
								else
								{
									ChangeState(FSMState.Chasing);
									yield break;
								}
							}		
						}
					
						// Fires each of the two effects once, on the first frame where the clip
						// time has reached that effect's begin time.
						for( i = 0; 2 > i; ++i )
						{
							if( effelapsed[ i ] == false )
							{
								if( currentActionAnimationState.time >= efftime[ i ] )
								{
									enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

									effelapsed[ i ] = true;
								}
							}
						}


						break;
					
					case ECondition.KnockBack:
					{
							// KnockBack ends as soon as rigidAwake goes false, whatever the
							// animation length.
							if ( rigidAwake == false)
							{
								ChangeState(FSMState.Chasing);
								yield break;
							}

							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							// This extra yield makes a KnockBack pass wait one frame here and
							// another at the end of the loop before the next check.
							yield return null;
							break;
					}
						
					default:
					{
							// Stiff, Stun and any other condition return to Chasing once the
							// condition clip's length has passed since beginTimeCondition. A 1.5 s
							// clip started at 10.0 s ends on the first frame after 11.5 s.
							if( isConditionAnim == true)
							{
								if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
								{
									ChangeState(FSMState.Chasing);
									yield break;
								}
							}

							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							break;
						}
				}
			}

			// Same handling as above for the combo info. If both infos are present, both blocks
			// run in the same frame and either one can end the routine.
			if( playerComboInfo != null )
			{
				switch( playerComboInfo.Conditions )
				{
					case ECondition.KnockDown:
						if(isConditionAnim == true)
						{
							if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
							{
								if (isStandUp == false)
								{
									typeTemp = EnemyBasicAnimationSetData.Type.StandUp;
									animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)typeTemp].animation;
									ChangeAnimRandomArray(0.0f, animCondition, out animConditionIdx);
									beginTimeCondition = Time.time;
									currentActionEnemyAniSetData = GetCurrentAnimSetData(typeTemp);
									currentActionAnimationState = anim[currentActionEnemyAniSetData.animation[animConditionIdx].name];
                                
									for (i = 0; 2 > i; ++i)
									{
										effelapsed[i] = false;
										efftime[i] = currentActionEnemyAniSetData.beginFrame[i] * 0.033333f;
									}

									isStandUp = true;
								}
	                            else
	                            {
	                                ChangeState(FSMState.Chasing);
	                                yield break;
	                            }         		
							}	
						}
					
						for( i = 0; 2 > i; ++i )
						{
							if( effelapsed[ i ] == false )
							{
								if( currentActionAnimationState.time >= efftime[ i ] )
								{
									enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

									effelapsed[ i ] = true;
								}
							}
						}

						break;
					
					case ECondition.KnockBack:
					{
							if ( rigidAwake == false)
							{
								ChangeState(FSMState.Chasing);
								yield break;
							}
							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							yield return null;
							break;
					}
						
					default:
					{
							if( isConditionAnim == true)
							{
								if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
								{
									ChangeState(FSMState.Chasing);
									yield break;
								}
							}

							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							break;
						}
				}
			}

			// Same handling again, this time for the alliance skill info.
			if( allianceSkillInfo != null )
			{
				switch( allianceSkillInfo.Conditions )
				{
					case ECondition.KnockDown:
						if(isConditionAnim == true)
						{
							if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
							{
								if (isStandUp == false)
								{
									typeTemp = EnemyBasicAnimationSetData.Type.StandUp;
									animCondition = enemyActor.MineProperty.AnimSet.AnimSetData[(int)typeTemp].animation;
									ChangeAnimRandomArray(0.0f, animCondition, out animConditionIdx);
									beginTimeCondition = Time.time;
									currentActionEnemyAniSetData = GetCurrentAnimSetData(typeTemp);
									currentActionAnimationState = anim[currentActionEnemyAniSetData.animation[animConditionIdx].name];
                                
									for (i = 0; 2 > i; ++i)
									{
										effelapsed[i] = false;
										efftime[i] = currentActionEnemyAniSetData.beginFrame[i] * 0.033333f;
									}


									isStandUp = true;
								}
								else
								{
									ChangeState(FSMState.Chasing);
									yield break;
								}
							}
						}
					
						for( i = 0; 2 > i; ++i )
						{
							if( effelapsed[ i ] == false )
							{
								if( currentActionAnimationState.time >= efftime[ i ] )
								{
									enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

									effelapsed[ i ] = true;
								}
							}
						}

						break;
					
					case ECondition.KnockBack:
					{
							if ( rigidAwake == false)
							{
								ChangeState(FSMState.Chasing);
								yield break;
							}
							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							yield return null;
							break;
					}
						
					default:
					{
							if( isConditionAnim == true )
							{
								if (Time.time - beginTimeCondition > animCondition[animConditionIdx].length)
								{
									ChangeState(FSMState.Chasing);
									yield break;
								}
							}

							for( i = 0; 2 > i; ++i )
							{
								if( effelapsed[ i ] == false )
								{
									if( currentActionAnimationState.time >= efftime[ i ] )
									{
										enemyActor.PlayEffOneShot( currentActionEnemyAniSetData, i );

										effelapsed[ i ] = true;
									}
								}
							}
							break;
						}
				}
			}

			// One frame per pass; the loop exits only through the state changes above.
			yield return null;
		}
	}


	/// <summary>
	/// Destroys every live condition effect object and skips empty slots. It then replaces the
	/// array with a fresh one-slot array, so later code sees a single empty slot instead of the old
	/// references.
	/// </summary>
	public void HitEffectOff()
	{
		for (int i = 0; i < enemyActor.MineProperty.EffectSet.ConditionsEffData.effPlay.Length; ++i)
		{
			if( null != enemyActor.MineProperty.EffectSet.ConditionsEffData.effPlay[ i ] )
			{
			   GameObject.Destroy( enemyActor.MineProperty.EffectSet.ConditionsEffData.effPlay[ i ] );
			}
		}

		enemyActor.MineProperty.EffectSet.ConditionsEffData.effPlay = new GameObject[ 1 ];
	}


	public IEnumerator DeathIngRoutine()
	{
		// The dissolve starts before the animation-skip check, so it runs even when the death
		// animation is ignored.
		if (InGameData.BossRaidDeadDissolve == true)
		{
			startDissolve();
		}

		if ( InGameData.IgnoreBossMonsterDeadAnimation == true)
		{
			yield break;
		}
		
		bool[] effelapsed = new bool[2];

		float[] efftime = new float[2];
		
		EnemyBasicAnimationSetData currentDeathingEnemyAniSetData;
		currentDeathingEnemyAniSetData = GetCurrentAnimSetData( EnemyBasicAnimationSetData.Type.Death );
		AnimationState currentDeathingAnimationState = enemyActor.MineProperty.Anim[ currentDeathingEnemyAniSetData.animation[ deathingAnimIdx ].name ];

		for( int i = 0; 2 > i; ++i )
		{
			effelapsed[ i ] = false;
			efftime[ i ] = currentDeathingEnemyAniSetData.beginFrame[ i ] * 0.033333f;
		}

		while(true)
		{
			// Waits until isDeathingFade is set and the death clip's length has passed since
			// fDeathaniStartTime. With a 3 s clip started at 20 s, the wait ends on the first
			// frame after 23 s on which the flag is set.
			if (isDeathingFade == true && Time.time - fDeathaniStartTime > enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx].length)
			{
				break;
			}

			yield return null;
		}		
	}
	#endregion // ActorHit


	#region EnemyDissolve

	/// <summary>
	/// Start time of the fade. This routine reads it but never sets it, so it must be set before
	/// the routine starts.
	/// </summary>
	float startDissolveTime;
	/// <summary>
	/// Fade duration in seconds.
	/// </summary>
	float changeDissolvetTime = 2f;
	public IEnumerator DeadDeathingDissolveRoutine()
	{
		while(true)
		{

			// _AmountCtrl is elapsed time over duration, so 1.5 s in gives 0.75. The loop ends on
			// the first frame at or past 2 s without writing that frame's value.
			if( Time.time - startDissolveTime < changeDissolvetTime )
			{
				float deltaTime = Time.time - startDissolveTime;

				Renderer[] renderers = skinned_MeshRenderersSet;
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					// Only mesh and skinned mesh renderers are changed. Writing to sharedMaterial
					// changes the material asset itself, so every renderer using that material
					// sees the value.
					if (renderer is MeshRenderer || renderer is SkinnedMeshRenderer)
						renderer.sharedMaterial.SetFloat("_AmountCtrl", deltaTime / changeDissolvetTime);
				}
			}
			else
			{
				break;
			}
			yield return null;
		}
	}

	#endregion // EnemyDissolve

}

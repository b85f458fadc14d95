/*
 * Coroutines that drive this enemy's timed behaviour. They cover a temporary shader swap on the
 * ragdoll, spawning a dropped item with a gold pop-up, choosing that item by probability, pushing
 * the body with forces over frame windows, flanking the player along a curved path, and choosing
 * between Idle, Chasing and Attacking. Frame counts are turned into seconds at 30 frames per
 * second. The coroutines communicate through shared fields such as rigidForce, rigidAwake,
 * AroundPos, skillDecisionIdx and dropItemName. CoSetDefaultED must choose dropItemName before
 * DropItemTime loads that resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Enemy AI FSM
/// </summary>
public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
    /// <summary>
    /// Switches every ragdoll material to the toon shader and lowers its outline alpha, waits
    /// beginFrame and then frame more frames, and finally puts the recorded shaders back.
    /// </summary>
    IEnumerator ManefestateEffect(float beginFrame, float frame)
    {
        string shaderFind = "Toon/Optimized/Basic";
        string lastShader = "Mobile/Diffuse";
        List<string> originShaders = new List<string>();
        // Shader names are recorded in renderer-then-material order, and the restore step walks
        // that same order by index to match each material to its original shader.
        SkinnedMeshRenderer[] skinnedMeshRenderers = beq.RagdollObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
        {
            Material[] materials = skinnedMeshRenderer.materials;
            foreach(Material material in materials)
            {
                lastShader = material.shader.name;
                originShaders.Add(lastShader);
                Shader find = Shader.Find(shaderFind);
                if (find)
                {
                    material.shader = find;
                }
                else yield break;
                if (material.HasProperty("_OutlineColor"))
                {
                    Color originColor = material.GetColor("_OutlineColor");
                    // Only the alpha changes, to 0.5; the outline's RGB is kept.
                    material.SetColor("_OutlineColor",new Color(originColor.r,originColor.g,originColor.b, 0.5f));
                }
            }
        }
        // Frames become seconds at 30 fps, so beginFrame 15 gives 0.5 s.
        float beginTime = beginFrame * (1.0f/30.0f);
        float endTime = frame * (1.0f/30.0f);
        bool change = false;
        // Starting at minus one frame's delta makes the first pass add it back to 0, so timing
        // counts from the next frame.
        float acc = -Time.deltaTime;
        while (true)
        {
            acc += Time.deltaTime;
            if (false == change)
            {
                if(acc < beginTime)
                {
                    yield return 0;
                    continue;
                }
                else 
                {
                    change = true;
                    // Subtracting beginTime restarts the clock, so endTime is measured after the
                    // delay. For example, 0.5 s plus 1 s gives 1.5 s in total.
                    acc -= beginTime;
                }
            }

            if (endTime > acc)
            {
                yield return 0;
                continue;
            }
            else
            {
                // Renderers are fetched again at restore time, and shaderIdx walks the recorded
                // names in the same order.
                skinnedMeshRenderers = beq.RagdollObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                int shaderIdx = 0;
                foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
                {
                    Material[] materials = skinnedMeshRenderer.materials;
                    foreach (Material material in materials)
                    {
                        // If there are more materials than recorded names, lastShader is used. For
                        // example, with recorded names [A, B], a third material gets B.
                        material.shader = Shader.Find(shaderIdx < originShaders.Count ? originShaders[shaderIdx++] : lastShader);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Spawns the dropItemName prefab at _tr, lets it track the player when auto-gold is on, and
    /// shows a "+gold" label after 0.7 s that is destroyed 1 s later.
    /// </summary>
    IEnumerator DropItemTime(Transform _tr)
    {
        beq.MineProperty.DropItem = Instantiate(Resources.Load(dropItemName)) as GameObject;
        beq.MineProperty.DropItem.transform.position = _tr.position;
        if (InGameInitializer.Instance.PlayerActorInst.IsGoldAuto)
        {
            ItemController Item = beq.MineProperty.DropItem.AddComponent<ItemController>();
            Item.playerGO = InGameInitializer.Instance.PlayerActorInst.gameObject;
        }

        yield return new WaitForSeconds(0.7f);

        HUDText goldText = ResourcePoolManager.Instance.PopHUDTextObject(ResourcePoolManager.eHUDTextType.EHUD_GOLD);
        if (null != goldText)
        {
            HUDText goldTextComp = goldText.GetComponentInChildren<HUDText>();
            string str = "+" + beq.MineProperty.rwdGold.ToString();
            goldTextComp.Add(str, Color.yellow, 0f);
            // The tiny scale brings the HUD text down to world size. It is placed one unit above
            // the drop point.
            goldTextComp.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
            goldTextComp.transform.position = _tr.position + new Vector3(0, 1.0f, 0);
            // The label faces along the reverse of the normalized OriginManualOffset.
            goldTextComp.transform.forward = -InGameInitializer.Instance.OriginManualOffset.normalized;
            yield return new WaitForSeconds(1.0f);
            Destroy(goldText.gameObject);
        }
    }

    /// <summary>
    /// Outside the PvP modes, this picks the drop item. It cycles through the probability entries
    /// and rolls a fresh value each frame, and the first entry whose probability is at least the
    /// roll wins. For example, with [0.2, 0.5], a roll of 0.7 fails entry 0, then a roll of 0.3
    /// next frame passes entry 1, giving ItemObj[1]. An empty array leaves dropItemName unchanged.
    /// </summary>
    IEnumerator CoSetDefaultED()
    {
        if (GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1 && GlobalVar.GameMode != EGameMode.E_GM_PVP_3vs3 && GlobalVar.GameMode != EGameMode.E_GM_PVP_Friendly)
        {
            if (0 < beq.MineProperty.AISet.probability.Length)
            {
                int idx = 0;
                while (true)
                {
                    // Wrapping back to 0 lets the cycle repeat until some roll succeeds.
                    if (idx == beq.MineProperty.AISet.probability.Length)
                    {
                        idx = 0;
                    }
                    float dice = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (beq.MineProperty.AISet.probability[idx] >= dice)
                    {
                        // ItemObj is read at the same index, so it must be at least as long as
                        // probability.
                        dropItemName = beq.MineProperty.AISet.ItemObj[idx].name;
                        break;
                    }
                    else
                    {
                        ++idx;
                        yield return 0;
                    }
                }
            }
        }

    }

    // Handling attack on rigid body
    IEnumerator CoUpdateAttackOnRigidBody()
    {
        // Raises the transform by rigidYOffset every frame. The loop never exits by itself, so it
        // stops only when the coroutine is stopped or its object is disabled.
        while (true)
        {
            rigidRevision = Vector3.zero;
            rigidRevision.y = rigidYOffset;
            beq.transform.position = beq.transform.position + rigidRevision; 
            yield return null;
        }
    }

    /// <summary>
    /// Applies force in three windows, given in frames at 30 fps. Before beginFrame nothing
    /// happens; from beginFrame to freeFrame rigidForce is force; from freeFrame to endFrame it is
    /// -force; at endFrame it is zeroed and the coroutine ends. For example, 3, 9 and 15 frames
    /// give 0.1 s, 0.3 s and 0.5 s.
    /// </summary>
    IEnumerator CoAttackPaseOnRigidBody(float beginFrame, float freeFrame, float endFrame, Vector3 force)
    {

        float beginCheckTime = beginFrame * (1.0f/30.0f);
        float freeCheckTime = freeFrame * (1.0f/30.0f);
        float endCheckTime = endFrame * (1.0f/30.0f);
        bool forceAdded = false;

        float acc = -Time.deltaTime;
        while (true)
        {
            acc += Time.deltaTime;

            if (endCheckTime <= acc)
            {
                rigidForce = Vector3.zero;
                break;
            }
            else if (freeCheckTime <= acc)
            {
                rigidAwake = true;
                rigidForce = -force;
            }
            else if (false == forceAdded && beginCheckTime <= acc)
            {
                // Force is applied in the same frame the flag is set, by the check below.
                forceAdded = true;
            }

            // Once acc reaches freeCheckTime, the reversed force set above is left alone.
            if (true == forceAdded && acc < freeCheckTime)
            {
                rigidAwake = true;
                rigidForce = force;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Ends after more than one second. StopCoroutine with a string only stops coroutines that were
    /// started with that method name as a string.
    /// </summary>
    IEnumerator CalculateStateTime()
    {
        float checkDelatTime = -Time.deltaTime;
        while (true)
        {
            checkDelatTime += Time.deltaTime;

            if (1.0f < checkDelatTime)
            {
                StopCoroutine("ChangeToAttackOnRigidBody");
                break;
            }
            yield return 0;
        }
    }

	/// <summary>
	/// Flanks the player. Phase one claims a side slot, builds a curved path and moves until within
	/// RearChaseDistance. Phase two walks the path points and then switches to Chasing. A blocked
	/// path, no free slot, or a near-zero RearChaseDistance sends the enemy to AttackIdle.
	/// </summary>
	IEnumerator follow()
	{
		EnemyBasicAnimationSetData anim_data = beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase];
		// Seeds the effect timers in seconds from the chase animation's first two begin frames.
		float[] elapsed_accum = new float[] { anim_data.beginFrame[0]*(1f/30f),
											  anim_data.beginFrame[1]*(1f/30f)};

		AnimationState state = anim[beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase].animation[chaseAnimationIdx].name];

		AroundPos = new Vector3[4];
		AroundTarget = playerActor.gameObject;

		int targetIndex = 0;
		float dist = float.PositiveInfinity;
		EnemyActor[] enemies = EnemyManager.Instance.GetEnemys(beq.GroupID);
		// Finds the group member nearest the player by squared distance, which avoids square
		// roots. Only that nearest enemy attacks directly instead of flanking.
		for(int i=0 ; i<enemies.Length ; ++i)
		{
			float currDist = (enemies[i].transform.position - playerActor.transform.position).sqrMagnitude;
			if(currDist < dist)
			{
				targetIndex = i;
				dist = currDist;
			}
		}

		if(enemies[targetIndex].gameObject == beq.gameObject)
		{
			OnAttackSpecailSkill();
			yield break;
		}


		if(beq.MineProperty.AISet.RearChaseDistance < 0.1f)
		{
			skillDecisionIdx = 0;
            ChangeState(FSMState.AttackIdle);
            yield break;
		}

		// For example, a RearChaseDistance of 10 gives a near ring of 8, a middle ring of 5 and a
		// start radius of 10.
		float nearDist = beq.MineProperty.AISet.RearChaseDistance * 0.8f;
		float middleDist = beq.MineProperty.AISet.RearChaseDistance * 0.5f;
		float startDist = beq.MineProperty.AISet.RearChaseDistance;

		AroundTargetSlots slots = new AroundTargetSlots();
		AroundTargetSlots.SlotType currSlot = AroundTargetSlots.SlotType.None;

		while(true)
		{
			Vector3 myPos = beq.transform.position;
			Vector3 targetPos = playerActor.transform.position;
			// aroundBFront is the player's left (-right) and aroundFront is the player's right.
			Vector3 aroundBFront = -playerActor.transform.right;
			Vector3 aroundFront = playerActor.transform.right;
			Vector3 targetFrontDir = playerActor.transform.forward;
			Vector3 targetBackDir = -playerActor.transform.forward;
			if(currSlot == AroundTargetSlots.SlotType.None)
			{
				Vector3 lt = targetPos + aroundBFront * startDist;
				Vector3 ld = targetPos + aroundFront * startDist;
				// Takes the side whose point, startDist out from the player, is nearer to this
				// enemy, and falls back to that side's back slot if the first is taken.
				if((lt-myPos).magnitude < (ld-myPos).magnitude)
				{
					if(slots.IsEmptySlot(AroundTargetSlots.SlotType.Left))
					{
						currSlot = AroundTargetSlots.SlotType.Left;
						slots.SetSlot(AroundTargetSlots.SlotType.Left, beq.gameObject);
					}
					else if(slots.IsEmptySlot(AroundTargetSlots.SlotType.LeftBack))
					{
						currSlot = AroundTargetSlots.SlotType.LeftBack;
						slots.SetSlot(AroundTargetSlots.SlotType.LeftBack, beq.gameObject);
					}
					else
					{
						skillDecisionIdx = 0;
					    ChangeState(FSMState.AttackIdle);
                        yield break;
					}
				}
				else
				{
					if(slots.IsEmptySlot(AroundTargetSlots.SlotType.Right))
					{
						currSlot = AroundTargetSlots.SlotType.Right;
						slots.SetSlot(AroundTargetSlots.SlotType.Right, beq.gameObject);
					}
					else if(slots.IsEmptySlot(AroundTargetSlots.SlotType.RightBack))
					{
						currSlot = AroundTargetSlots.SlotType.RightBack;
						slots.SetSlot(AroundTargetSlots.SlotType.RightBack, beq.gameObject);
					}
					else
					{
						skillDecisionIdx = 0;
					    ChangeState(FSMState.AttackIdle);
                        yield break;
					}
				}
			}

			Vector3 targetPos0 = Vector3.zero;
			Vector3 targetPos1 = Vector3.zero;
			Vector3 targetPos2 = Vector3.zero;

			// The front-side directions are not normalized. With nearDist 8, lt0 lies about 8.94
			// away, because the length of (-right + 0.5 forward) is about 1.118. The back points
			// are normalized and lie exactly on their rings.
			Vector3 lt0 = targetPos + (aroundBFront + targetFrontDir * 0.5f)*nearDist;
			Vector3 lt1 = targetPos + (aroundBFront)*nearDist;
			Vector3 lt2 = targetPos + (aroundBFront)*middleDist;
			Vector3 rt0 = targetPos + (aroundFront + targetFrontDir * 0.5f)*nearDist;
			Vector3 rt1 = targetPos + (aroundFront)*nearDist;
			Vector3 rt2 = targetPos + (aroundFront)*middleDist;
			Vector3 lb0 = targetPos + (aroundBFront + targetBackDir * 0.5f).normalized*nearDist;
			Vector3 lb1 = targetPos + (aroundBFront + targetBackDir * 0.5f).normalized*middleDist;
			Vector3 rb0 = targetPos + (aroundFront + targetBackDir * 0.5f).normalized*nearDist;
			Vector3 rb1 = targetPos + (aroundFront + targetBackDir * 0.5f).normalized*middleDist;
			switch(currSlot)
			{
				case AroundTargetSlots.SlotType.Left:
				{
					targetPos0 = lt0;
					targetPos1 = lt1;
					targetPos2 = lt2;
					break;
				}
				case AroundTargetSlots.SlotType.LeftBack:
				{
					targetPos0 = lt1;
					targetPos1 = lb0;
					targetPos2 = lb1;
					break;
				}
				case AroundTargetSlots.SlotType.Right:
				{
					targetPos0 = rt0;
					targetPos1 = rt1;
					targetPos2 = rt2;
					break;
				}
				case AroundTargetSlots.SlotType.RightBack:
				{
					targetPos0 = rt1;
					targetPos1 = rb0;
					targetPos2 = rb1;
					break;
				}
			}

			// Samples the curve from the enemy's position through the three slot points at t = 0,
			// 1/3, 2/3 and 1.
			for(int i=0 ; i<AroundPos.Length ; ++i)
			{
				AroundPos[i] = Util.Bezier.Calculate(myPos,targetPos0,targetPos1,targetPos2,(float)(i)/3.0f);
			}

			// Checks the three segments between consecutive samples. NavMesh.Raycast returns true
			// when the mesh blocks a segment, and mask -1 covers all areas.
			for(int i=0 ; i<3 ; ++i)
			{
				NavMeshHit hit;
				if(NavMesh.Raycast(AroundPos[i],AroundPos[i+1],out hit,-1))
				{
					slots.ClearSlot();
					skillDecisionIdx = 0;
					ChangeState(FSMState.AttackIdle);
                    yield break;
				}
			}

			Vector3 aroundTargetPos = AroundPos[1];

			// A new destination is set only while no path is being computed.
			if (!navMeshAgent.pathPending)
			{
				navMeshAgent.destination = aroundTargetPos;
			}

			// Phase one ends once the enemy is inside startDist of the player. Until then it heads
			// for AroundPos[1], which is recomputed every frame.
			if(startDist > (myPos-targetPos).magnitude)
			{
				break;
			}

			Quaternion lookRot = Quaternion.LookRotation((aroundTargetPos-myPos).normalized,Vector3.up);
			// The factor deltaTime*0.1 turns slowly, about 0.0017 per frame at 60 fps.
			beq.transform.rotation = Quaternion.Slerp(beq.transform.rotation,lookRot,Time.deltaTime*0.1f);
			if(false == anim.IsPlaying(beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase].animation[chaseAnimationIdx].name))
			{
				anim.CrossFade(beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase].animation[chaseAnimationIdx].name);
			}
			beq.FireEffSyncAnim(ref anim_data, ref state, ref chaseEffElapsed, ref chaseEffFired, ref elapsed_accum);
			skillDecisionIdx = -1;
			
			yield return 0;
		}

		// Phase two walks AroundPos as it was left in the last frame of phase one, starting at
		// index 1.
		int pointIdx = 1;
		while(true)
		{
			Vector3 myPos2 = beq.transform.position;
			Vector3 aroundTargetPos2 = AroundPos[pointIdx];
			
			if((aroundTargetPos2-myPos2).magnitude < 0.5f)
			{
				// Arriving within 0.5 units advances the index 1→2→3; reaching index 4 ends the
				// walk.
				if(3 < ++pointIdx)
				{
					ChangeState(FSMState.Chasing);
            		yield break;
				}
			}
			if (!navMeshAgent.pathPending)
			{
				navMeshAgent.destination = aroundTargetPos2;
			}
			if(false == anim.IsPlaying(beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase].animation[chaseAnimationIdx].name))
			{
				anim.CrossFade(beq.MineProperty.AnimSet.AnimSetData[(int)EnemyAnimBasicIdx.Chase].animation[chaseAnimationIdx].name);
			}
			beq.FireEffSyncAnim(ref anim_data, ref state, ref chaseEffElapsed, ref chaseEffFired, ref elapsed_accum);
			Quaternion lookRot2 = Quaternion.LookRotation((aroundTargetPos2-myPos2).normalized,Vector3.up);
			beq.transform.rotation = Quaternion.Slerp(beq.transform.rotation,lookRot2,Time.deltaTime*0.1f);
			skillDecisionIdx = -1;
			yield return 0;
		}
	}

	/// <summary>
	/// State Update (1)
	/// </summary>
	IEnumerator fsmStateFirst()
	{
		// Loops each frame. A dead player or a cinematic sends the enemy to Idle. Otherwise the
		// enemy goes to Idle when the target is beyond PlayerMissingRange, to Chasing when it is
		// beyond the current skill's range, and to Attacking once the attack delay has elapsed.
		// Any state change ends the loop.
		while (true)
		{
			if(true == playerActor.IsDead || InGameInitializer.Instance.PlayerActorInst.IsCinematic)
			{
				ChangeState(FSMState.Idle);

				break;
			}
			
			float toPlayerDist = GetPlayerDist();
			float toAllianceDist = GetAllianceDist();
			// By default the nearer of the player and the alliance target is used.
			float distance = (toPlayerDist < toAllianceDist) ? toPlayerDist : toAllianceDist;
			
			if (true == aiSet.isFightPriorirtyPlayer)
			{
				// With player priority, the player's distance is used unless the player is beyond
				// AttackRangeMax and another target exists.
				distance = toPlayerDist;

				if(beq.MineProperty.AISet.AttackRangeMax < toPlayerDist)
				{
					if(null != currentTargetActor)
					{
						distance = toAllianceDist;
					}
				}

			}
			// Target Missing~~
			if (distance > beq.MineProperty.AISet.PlayerMissingRange)
			{
				foundPlayer = false;
	            ChangeState(FSMState.Idle);
			}
			else
			{
				// skillDecisionIdx selects which skill's range gates the attack.
				float skillRangeMax = beq.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].SkillRangeMax;
				// 타겟 서칭 범위 안에는 들어왔지만, 공격 범위 안에는 아직 들어가지 않았다.
				if (distance > skillRangeMax)
				{
					ChangeState(FSMState.Chasing);
				}
				else
				{
					// For example, with an AttackDelay of 2 and an accumulated time of 1.5, the
					// enemy waits a frame and checks again.
					bool sweeping = beq.MineProperty.AISet.AttackDelay <= attackRateAccTime;
					if (true == sweeping)
					{
						ChangeState(FSMState.Attacking);
					}
					else
					{
						yield return 0;
						continue;
					}
				}
			}
			break;
		}
		// Yields one frame after the state change before the coroutine finishes.
		yield return 0;
	}
    
}

/*
 * Manages a player actor's weapon, animation and in-game HUD state. OnResetWeaponTransLeft/Right
 * store each weapon transform and cache its model animation and trail components.
 * ResetWeaponColliders then reads those transforms and builds the sorted sphere-collider arrays in
 * MineProperty. SetAnimationByWeaponType maps the thirty slots of the weapon type's basic
 * animation set to named MineProperty fields and registers their clips on the model's Animation;
 * OnResetSkillAnim adds combo, dash and skill clips to that same component. The combo, score,
 * gold, HP and experience updaters change InGameData totals and HUD widgets, and UpdateEXP levels
 * the character up through UpdateLevelUpStats before calling itself again with zero to redraw the
 * bar.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class PlayerActor : Actor
{
	/// <summary>
	/// Rebuilds colliderL and colliderR from whichever weapon transforms are currently stored. A
	/// side whose weapon is null keeps its previous collider array.
	/// </summary>
	public void ResetWeaponColliders()
	{
		if (null != MineProperty.weaponLeft)
		{
			List<SphereCollider> leftColliders = new List<SphereCollider>();
			// Searches the PlayerWeaponTotalSet's own hierarchy first and falls back to its
			// Model's hierarchy only when no sphere collider turns up. Unity's default
			// GetComponentsInChildren includes the object itself but skips inactive children.
			SphereCollider[] leftSpheres = MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().GetComponentsInChildren<SphereCollider>();
			if (leftSpheres.Length == 0)
			{
				leftSpheres = MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.GetComponentsInChildren<SphereCollider>();
			}
			foreach (SphereCollider sphere in leftSpheres)
			{
				leftColliders.Add(sphere);
			}
			// The comparison delegate is created once and cached in the field, so later resets
			// reuse it. The left side uses CompareLastSuffixAlternate and the right uses
			// CompareLastSuffixOther, so the two arrays can be ordered differently.
			if (colliderSortLeft == null)
			{
				colliderSortLeft = new Comparison<SphereCollider>(CompareLastSuffixAlternate);
			}
			leftColliders.Sort(colliderSortLeft);
			// List.Sort is unstable, so colliders that the comparison ranks equal may come out in
			// any order.
			MineProperty.colliderL = leftColliders.ToArray();
		}
		if (null != MineProperty.weaponRight)
		{
			List<SphereCollider> rightColliders = new List<SphereCollider>();
			SphereCollider[] rightSpheres = MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().GetComponentsInChildren<SphereCollider>();
			if (rightSpheres.Length == 0)
			{
				rightSpheres = MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.GetComponentsInChildren<SphereCollider>();
			}
			foreach (SphereCollider sphere in rightSpheres)
			{
				rightColliders.Add(sphere);
			}
			if (colliderSortRight == null)
			{
				colliderSortRight = new Comparison<SphereCollider>(CompareLastSuffixOther);
			}
			rightColliders.Sort(colliderSortRight);
			MineProperty.colliderR = rightColliders.ToArray();
		}
	}

	/// <summary>
	/// Depth-first, pre-order search. Each descendant whose name contains "Masic0" anywhere is
	/// added before its own subtree is searched, so matches keep hierarchy order. The starting
	/// transform itself is never tested, and transList must already exist.
	/// </summary>
	private static void FindMasicCollider(Transform child, ref List<Transform> transList)
	{
		if (0 >= child.GetChildCount())
		{
			return;
		}
		int childIndex = 0;
		while (child.GetChildCount() > childIndex)
		{
			Transform subChild = child.GetChild(childIndex);
			if (subChild.gameObject.name.Contains("Masic0"))
			{
				transList.Add(subChild);
			}
			PlayerActor.FindMasicCollider(subChild, ref transList);
			childIndex++;
		}
	}

	/// <summary>
	/// Same traversal as FindMasicCollider, but it matches names containing "Masic1".
	/// </summary>
	private static void FindMasic2Collider(Transform child, ref List<Transform> transList)
	{
		if (0 >= child.GetChildCount())
		{
			return;
		}
		int childIndex = 0;
		while (child.GetChildCount() > childIndex)
		{
			Transform subChild = child.GetChild(childIndex);
			if (subChild.gameObject.name.Contains("Masic1"))
			{
				transList.Add(subChild);
			}
			PlayerActor.FindMasic2Collider(subChild, ref transList);
			childIndex++;
		}
	}

	/// <summary>
	/// Same traversal again, matching names containing "Masic2".
	/// </summary>
	private static void FindMasic3Collider(Transform child, ref List<Transform> transList)
	{
		if (0 >= child.GetChildCount())
		{
			return;
		}
		int childIndex = 0;
		while (child.GetChildCount() > childIndex)
		{
			Transform subChild = child.GetChild(childIndex);
			if (subChild.gameObject.name.Contains("Masic2"))
			{
				transList.Add(subChild);
			}
			PlayerActor.FindMasic3Collider(subChild, ref transList);
			childIndex++;
		}
	}

	/// <summary>
	/// Stores the left weapon and caches its model Animation and three trail components. The
	/// transform must carry a PlayerWeaponTotalSet, or reading Model throws. With a null transform
	/// the trails are cleared, but animWeaponL keeps its old value.
	/// </summary>
	public void OnResetWeaponTransLeft(Transform leftTrans)
	{
		MineProperty.weaponLeft = leftTrans;
		if (null != MineProperty.weaponLeft)
		{
			MineProperty.animWeaponL = MineProperty.weaponLeft.GetComponent<PlayerWeaponTotalSet>().Model.animation;
			// GetComponentInChildren returns the first match in the hierarchy or null, so any of
			// the three trail fields can end up null.
			MineProperty.weaponTrailEffectLeft = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail>();
			MineProperty.weaponTrailEffectLeft2 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail2>();
			MineProperty.weaponTrailEffectLeft3 = MineProperty.weaponLeft.GetComponentInChildren<MeleeWeaponTrail3>();
			return;
		}
		MineProperty.weaponTrailEffectLeft = null;
		MineProperty.weaponTrailEffectLeft2 = null;
		MineProperty.weaponTrailEffectLeft3 = null;
	}

	/// <summary>
	/// Mirror of OnResetWeaponTransLeft for the right hand, with the same null handling.
	/// </summary>
	public void OnResetWeaponTransRight(Transform rightTrans)
	{
		MineProperty.weaponRight = rightTrans;
		if (null != MineProperty.weaponRight)
		{
			MineProperty.animWeaponR = MineProperty.weaponRight.GetComponent<PlayerWeaponTotalSet>().Model.animation;
			MineProperty.weaponTrailEffectRight = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail>();
			MineProperty.weaponTrailEffectRight2 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail2>();
			MineProperty.weaponTrailEffectRight3 = MineProperty.weaponRight.GetComponentInChildren<MeleeWeaponTrail3>();
			return;
		}
		MineProperty.weaponTrailEffectRight = null;
		MineProperty.weaponTrailEffectRight2 = null;
		MineProperty.weaponTrailEffectRight3 = null;
	}

	/// <summary>
	/// Empty virtual hook that subclasses may override.
	/// </summary>
	public virtual void ClearAnimationSet()
	{
	}

	/// <summary>
	/// Reapplies animations for the weapon type currently held in InGameData.
	/// </summary>
	protected void OnResetAnimationSet()
	{
		this.SetAnimationByWeaponType(InGameData.WeaponType);
	}

	/// <summary>
	/// Stops current playback, then picks the set by the enum's integer value, so SetDatas must be
	/// ordered to match eWeaponType. AnimSetData needs at least 30 entries. Slots 0–13 and 25–29
	/// each need at least one clip, because only their first clip is taken; slots 14–24 keep their
	/// whole arrays. If the set is null, nothing else changes and playback stays stopped.
	/// </summary>
	public void SetAnimationByWeaponType(eWeaponType inWeaponType)
	{
		if (null != MineProperty.anim)
		{
			MineProperty.anim.Stop();
		}
		PlayerBasicAnimationSet basicAnimation = MineProperty.totalSet.SetDatas[(int)inWeaponType].BasicAnimation;
		if (null != basicAnimation)
		{
			MineProperty.animSet = basicAnimation;
			MineProperty.animIdle = basicAnimation.AnimSetData[0].animation[0];
			MineProperty.animAttackIdle = basicAnimation.AnimSetData[1].animation[0];
			MineProperty.animWalk = basicAnimation.AnimSetData[2].animation[0];
			MineProperty.animRun = basicAnimation.AnimSetData[3].animation[0];
			MineProperty.animVictory = basicAnimation.AnimSetData[4].animation[0];
			MineProperty.animVictoryIdle = basicAnimation.AnimSetData[5].animation[0];
			MineProperty.animDefeat = basicAnimation.AnimSetData[6].animation[0];
			MineProperty.animDefeatIdle = basicAnimation.AnimSetData[7].animation[0];
			MineProperty.animDefeatStandUp = basicAnimation.AnimSetData[8].animation[0];
			MineProperty.animDefeatDeath = basicAnimation.AnimSetData[9].animation[0];
			MineProperty.animBattleStart = basicAnimation.AnimSetData[10].animation[0];
			MineProperty.animBattleIdle = basicAnimation.AnimSetData[11].animation[0];
			MineProperty.animCharacterSelect = basicAnimation.AnimSetData[12].animation[0];
			MineProperty.animCharacterSpawn = basicAnimation.AnimSetData[13].animation[0];
			MineProperty.animDamage = basicAnimation.AnimSetData[14].animation;
			MineProperty.animDamageFire = basicAnimation.AnimSetData[15].animation;
			MineProperty.animDamageIce = basicAnimation.AnimSetData[16].animation;
			MineProperty.animDamageLightning = basicAnimation.AnimSetData[17].animation;
			MineProperty.animExplosion = basicAnimation.AnimSetData[18].animation;
			MineProperty.animExplosionFire = basicAnimation.AnimSetData[19].animation;
			MineProperty.animExplosionIce = basicAnimation.AnimSetData[20].animation;
			MineProperty.animExplosionLightning = basicAnimation.AnimSetData[21].animation;
			MineProperty.animKnockBack = basicAnimation.AnimSetData[22].animation;
			MineProperty.animKnockDown = basicAnimation.AnimSetData[23].animation;
			MineProperty.animStandUp = basicAnimation.AnimSetData[24].animation;
			MineProperty.animDeath = basicAnimation.AnimSetData[25].animation[0];
			MineProperty.animRevive = basicAnimation.AnimSetData[26].animation[0];
			MineProperty.animConditionStun = basicAnimation.AnimSetData[27].animation[0];
			MineProperty.animConditionFear = basicAnimation.AnimSetData[28].animation[0];
			MineProperty.animStartMotion = basicAnimation.AnimSetData[29].animation[0];
			// The attack-idle clip (slot 1) becomes the model's default clip.
			MineProperty.totalSet.Model.animation.clip = MineProperty.animAttackIdle;
			// Registers every clip of all thirty slots under its own name, so the model's
			// Animation can play them by name.
			for (int i = 0; i < 30; i++)
			{
				AnimationClip[] animation = basicAnimation.AnimSetData[i].animation;
				foreach (AnimationClip animationClip in animation)
				{
					MineProperty.totalSet.Model.animation.AddClip(animationClip, animationClip.name);
				}
			}
		}
	}

	/// <summary>
	/// Adds combo, dash and skill clips to the same model Animation under their own names. Each
	/// source is optional and is skipped when null, but a present source needs non-null clips,
	/// since their names are read.
	/// </summary>
	protected void OnResetSkillAnim(eWeaponType weaponType)
	{
		if (MineProperty.comboInfo != null)
		{
			foreach (PlayerComboInfoData playerComboInfoData in MineProperty.comboInfo.PlayerComboInfoDatas)
			{
				MineProperty.totalSet.Model.animation.AddClip(playerComboInfoData.AnimClip, playerComboInfoData.AnimClip.name);
			}
		}
		if (MineProperty.DashInfoData != null)
		{
			MineProperty.totalSet.Model.animation.AddClip(MineProperty.DashInfoData.AnimClip01, MineProperty.DashInfoData.AnimClip01.name);
			MineProperty.totalSet.Model.animation.AddClip(MineProperty.DashInfoData.AnimClip02, MineProperty.DashInfoData.AnimClip02.name);
		}
		if (null != MineProperty.skill1Info)
		{
			foreach (PlayerSkillInfoSData skillData in MineProperty.skill1Info.SkillInfoData)
			{
				MineProperty.totalSet.Model.animation.AddClip(skillData.AnimClip, skillData.AnimClip.name);
			}
		}
		if (null != MineProperty.skill2Info)
		{
			foreach (PlayerSkillInfoSData skillData in MineProperty.skill2Info.SkillInfoData)
			{
				MineProperty.totalSet.Model.animation.AddClip(skillData.AnimClip, skillData.AnimClip.name);
			}
		}
		if (null != MineProperty.skill3Info)
		{
			foreach (PlayerSkillInfoSData skillData in MineProperty.skill3Info.SkillInfoData)
			{
				MineProperty.totalSet.Model.animation.AddClip(skillData.AnimClip, skillData.AnimClip.name);
			}
		}
		if (null != MineProperty.skill4Info)
		{
			foreach (PlayerSkillInfoSData skillData in MineProperty.skill4Info.SkillInfoData)
			{
				MineProperty.totalSet.Model.animation.AddClip(skillData.AnimClip, skillData.AnimClip.name);
			}
		}
		if (null != MineProperty.skillRollInfo)
		{
			foreach (PlayerSkillInfoSData skillData in MineProperty.skillRollInfo.SkillInfoData)
			{
				MineProperty.totalSet.Model.animation.AddClip(skillData.AnimClip, skillData.AnimClip.name);
			}
		}
	}

	/// <summary>
	/// Both the "GotoLobby" and "Exit" buttons load build scene index 1; any other sender name is
	/// ignored.
	/// </summary>
	private void GamePauseFunc(MessageArg _arg)
	{
		if (_arg.gameObject.name == "GotoLobby")
		{
			Application.LoadLevel(1);
		}
		else if (_arg.gameObject.name == "Exit")
		{
			Application.LoadLevel(1);
		}
	}

	/// <summary>
	/// Moves the transform onto the closest navmesh edge point, searching all areas (mask -1). If
	/// no edge is found, the position is left unchanged.
	/// </summary>
	protected void IndicateCoverPosition(Transform _tran)
	{
		NavMeshHit navMeshHit;
		if (!NavMesh.FindClosestEdge(_tran.position, out navMeshHit, -1))
		{
			return;
		}
		_tran.position = navMeshHit.position;
	}

	/// <summary>
	/// Recomputes the character's combat power, including buff items for the current user.
	/// MineProperty._combatPowerFullData is created on first use, then initialised and refilled
	/// from that total.
	/// </summary>
	public void UpdateLevelUpStats()
	{
		CombatPowerFullData combatPower_MyCharacterTotalValue = InGameData.GetCombatPower_MyCharacterTotalValue(false);
		combatPower_MyCharacterTotalValue.Calculate_BuffItem(DummyDataManager.Instance.GameUser.m_GameUsn);
		if (this.MineProperty._combatPowerFullData == null)
		{
			this.MineProperty._combatPowerFullData = new CombatPowerFullData_TorraLor();
		}
		this.MineProperty._combatPowerFullData.Init();
		this.MineProperty._combatPowerFullData.SetData(combatPower_MyCharacterTotalValue);
		// HP and OriginHP are both set to the new total, so a level-up fully heals and the gauge
		// then shows a ratio of 1.
		this.HP = (this.OriginHP = this.Get_Total_HP());
		PlayerActor.lbMaxHP.text = this.OriginHP.ToString();
		this.UpdateHPGauge();
		Transform levelUpParticle = this.MineProperty.totalSet.transform.FindChild("levelUpParticle");
		GameObject levelUpBanner = GameObject.Find("UI Root").transform.FindChild("PauseTrophyPosition").transform.FindChild("LevelinclusionUI/bafu_Levelinclusion").gameObject;
		if (null != levelUpBanner)
		{
			// Tweens are reset before the banner is activated, so it animates from its start on
			// every level-up.
			this.TweenReset(levelUpBanner.transform);
			// Both the shadow label and the main label get the same text: string-table entry 1048
			// formatted with the new level.
			string levelText = string.Format(StringTable.Get("1048"), InGameData.CharItemInfo.Character.Level);
			levelUpBanner.transform.FindChild("ShadowLabel").gameObject.GetComponent<UILabel>().text = levelText;
			levelUpBanner.transform.FindChild("LevelLabel").gameObject.GetComponent<UILabel>().text = levelText;
			levelUpBanner.transform.FindChild("LevelText").gameObject.GetComponent<UILabel>().text = StringTable.Get("2198");
			levelUpBanner.SetActive(true);
		}
		AudioSource levelUpAudio = levelUpParticle.GetComponent<AudioSource>();
		// When effect sound is turned off, the audio's mute and playOnAwake are saved, forced to
		// muted and off for the replay, and restored afterwards. The option therefore changes
		// those settings only for this replay.
		bool mute = false;
		bool playOnAwake = false;
		if (null != OptionManager.Instance && !OptionManager.Instance.IsEnableEffectSound && null != levelUpAudio)
		{
			mute = levelUpAudio.mute;
			playOnAwake = levelUpAudio.playOnAwake;
			levelUpAudio.mute = true;
			levelUpAudio.playOnAwake = false;
		}
		// Deactivating and then reactivating restarts the effect even if it was already active;
		// each child particle system is then played explicitly.
		levelUpParticle.gameObject.SetActive(false);
		levelUpParticle.gameObject.SetActive(true);
		foreach (ParticleSystem particleSystem in levelUpParticle.GetComponentsInChildren<ParticleSystem>())
		{
			particleSystem.Play();
		}
		if (null != OptionManager.Instance && !OptionManager.Instance.IsEnableEffectSound && null != levelUpAudio)
		{
			levelUpAudio.mute = mute;
			levelUpAudio.playOnAwake = playOnAwake;
		}
	}

	/// <summary>
	/// Walks the target and all its descendants depth first, resetting each tweener to its start
	/// and enabling it so it plays again.
	/// </summary>
	private void TweenReset(Transform Target)
	{
		UITweener[] tweeners = Target.gameObject.GetComponents<UITweener>();
		foreach (UITweener uitweener in tweeners)
		{
			uitweener.ResetToBeginning();
			uitweener.enabled = true;
		}
		TweenScale[] tweenScales = Target.gameObject.GetComponents<TweenScale>();
		if (tweenScales.Length >= 0)
		{
			foreach (TweenScale tweenScale in tweenScales)
			{
				tweenScale.ResetToBeginning();
				tweenScale.enabled = true;
			}
		}
		TweenPosition[] tweenPositions = Target.gameObject.GetComponents<TweenPosition>();
		if (tweenPositions.Length >= 0)
		{
			foreach (TweenPosition tweenPosition in tweenPositions)
			{
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;
			}
		}
		TweenAlpha[] tweenAlphas = Target.gameObject.GetComponents<TweenAlpha>();
		if (tweenAlphas.Length >= 0)
		{
			foreach (TweenAlpha tweenAlpha in tweenAlphas)
			{
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
			}
		}
		if (Target.childCount >= 0)
		{
			for (int j = 0; j < Target.childCount; j++)
			{
				this.TweenReset(Target.GetChild(j));
			}
		}
	}

	/// <summary>
	/// Takes the oldest panel from the objLevelUpPanel queue, hides it and destroys it.
	/// Queue.Dequeue throws when the queue is empty, so a panel must have been queued first.
	/// </summary>
	public void DeleteBillboard()
	{
		GameObject panel = this.objLevelUpPanel.Dequeue();
		panel.SetActive(false);
		UnityEngine.Object.Destroy(panel);
	}

	/// <summary>
	/// Counts one more combo hit for the user player outside PVP. The start and holding times are
	/// both reset to now.
	/// </summary>
	public virtual void UpdateCombo()
	{
		if (!this.IsUserPlayer)
		{
			return;
		}
		if (GlobalVar.IsPVPGameMode())
		{
			return;
		}
		this.fComboStartTime = (this.fComboHoldingTime = Time.time);
		this.nComboCount++;
		if (this.bComboCountPassive)
		{
			this.PassiveInvokeComboCount();
		}
		if (!this.goCombo.activeSelf)
		{
			this.goCombo.SetActive(true);
		}
		// Puts both widgets back at their in-positions, then restarts the slide: the object jumps
		// to tween.from and eases to tween.to over 0.1 s.
		this.goCombo.transform.localPosition = this.comboInPosition;
		this.goComboBonus.transform.localPosition = this.comboBonusInPosition;
		this.lbCombo.text = this.nComboCount.ToString();
		TweenPosition tween;
		(tween = this.goCombo.GetComponent<TweenPosition>()).transform.localPosition = tween.from;
		TweenPosition.Begin(this.goCombo, 0.1f, tween.to).method = UITweener.Method.EaseInOut;
		// The bonus widget shows only when the critical percent for this count exceeds 0.9,
		// written with two decimals (1.5 becomes "1.50"); otherwise it is hidden.
		float comboCriticalPercent = DataManager.Instance.GetComboCriticalPercent(this.nComboCount, true);
		if (comboCriticalPercent > 0.9f)
		{
			if (!this.goComboBonus.activeSelf)
			{
				this.goComboBonus.SetActive(true);
			}
			this.lbComboBonus.text = comboCriticalPercent.ToString("F2");
			(tween = this.goComboBonus.GetComponent<TweenPosition>()).transform.localPosition = tween.from;
			TweenPosition.Begin(this.goComboBonus, 0.1f, tween.to).method = UITweener.Method.EaseInOut;
		}
		else if (this.goComboBonus.activeSelf)
		{
			this.goComboBonus.SetActive(false);
		}
		// Colour bands: counts 1–10 are white, 11–20 muted red, and 21 and up dark red.
		if (this.nComboCount <= 10)
		{
			this.lbCombo.color = new Color(1f, 1f, 1f);
		}
		else if (this.nComboCount <= 20)
		{
			this.lbCombo.color = new Color(0.627f, 0.4f, 0.4f);
		}
		else
		{
			this.lbCombo.color = new Color(0.627f, 0f, 0f);
		}
		// The milestone image appears only on multiples of 10 from 10 to 60. For example, a count
		// of 30 gives milestone 3 and sprite "Character_Bonus3", while a count of 70 gives
		// milestone 7, which is above 6, so no image is shown.
		if (this.nComboCount % 10 != 0)
		{
			return;
		}
		int milestone = this.nComboCount / 10;
		if (milestone == 0)
		{
			return;
		}
		if (milestone > 6)
		{
			return;
		}
		this.ComboImg.enabled = true;
		this.fComboImgStartTime = (this.fComboImgHoldingTime = Time.time);
		this.ComboImg.spriteName = "Character_Bonus" + milestone.ToString();
	}

	/// <summary>
	/// Recomputes the score from scratch on each call. Story mode uses MonsterKillScore and returns
	/// before BossRaidPoint is written. Other non-quest modes use Hit / 5 with integer division, so
	/// 23 hits give 4, which is also stored as BossRaidPoint.
	/// </summary>
	public virtual void UpdateScoreGauge()
	{
		if (!this.IsUserPlayer)
		{
			return;
		}
		if (GlobalVar.GameMode == EGameMode.E_GM_QUEST)
		{
			return;
		}
		this.nTotalScore = 0;
		if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
		{
			this.nTotalScore += InGameData.MonsterKillScore;
			return;
		}
		this.nTotalScore += InGameData.Hit / 5;
		InGameData.BossRaidPoint = this.nTotalScore;
	}

	/// <summary>
	/// Daily adventure zeroes the reward, but the label is still refreshed. A non-zero hot-time
	/// rate multiplies the reward (100 gold at rate 2 adds 200); a rate of 0 adds the reward
	/// unchanged.
	/// </summary>
	public virtual void UpdateGoldLabel(int nRwdGold)
	{
		if (!this.IsUserPlayer)
		{
			return;
		}
		if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
		{
			return;
		}
		if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
		{
			nRwdGold = 0;
		}
		if (InGameData.AdventureGoldHotTimeRate != 0)
		{
			InGameData.StageGetGold += nRwdGold * InGameData.AdventureGoldHotTimeRate;
		}
		else
		{
			InGameData.StageGetGold += nRwdGold;
		}
		if (this.lbGold != null)
		{
			this.lbGold.text = InGameData.StageGetGold.ToString();
		}
	}

	/// <summary>
	/// A dead actor is forced to 0 HP first. The boss-raid friend update runs for every actor;
	/// everything after it runs only for the user player.
	/// </summary>
	public virtual void UpdateHPGauge()
	{
		if (this.IsDead)
		{
			this.HP = 0;
		}
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			this.bossRaidFriendHpUpdate();
		}
		if (!this.IsUserPlayer)
		{
			return;
		}
		if (null != PlayerActor.lbCurrentHP)
		{
			if (0 >= this.HP)
			{
				PlayerActor.lbCurrentHP.text = "0";
			}
			else
			{
				PlayerActor.lbCurrentHP.text = this.HP.ToString();
			}
		}
		// Fill is the float ratio HP / OriginHP, so 250 of 1000 gives 0.25. The HP check, the
		// invincibility check and the warnings below all read this value.
		this.HpSlider.fillAmount = (float)this.HP / (float)this.OriginHP;
		if (this.bLowerHpPassive)
		{
			this.PassiveInvokeLowerHP();
		}
		if (null != this.HPCheckTriggerFsm)
		{
			CheckHPTrigger checkHPTrigger = this.HPCheckTriggerFsm as CheckHPTrigger;
			checkHPTrigger.CheckHP(this.HpSlider.fillAmount);
		}
		// Fires "InvincibleMode" once per actor, the first time the fill drops to or below
		// nInvincibleHpPercent. That value is compared directly with the 0–1 fill, so it acts as a
		// fraction.
		if (this.HpSlider.fillAmount <= this.nInvincibleHpPercent && !this.bOnceInvincible && null != this.QuestTriggerFsm)
		{
			this.QuestTriggerFsm.SendEvent("InvincibleMode");
			this.bOnceInvincible = true;
		}
		// PVP skips the warning UI. In a cinematic the warning is hidden and the method returns
		// before the effect is touched.
		if (GlobalVar.IsPVPGameMode())
		{
			return;
		}
		if (null != this.HpWarning)
		{
			if (this.IsCinematic)
			{
				this.HpWarning.SetActive(false);
				return;
			}
			else if ((double)this.HpSlider.fillAmount < 0.3)
			{
				this.HpWarning.SetActive(true);
			}
			else
			{
				this.HpWarning.SetActive(false);
			}
		}
		// The warning shows below 0.3 fill and the effect below 0.1. A fill of 0.25 shows only the
		// warning; 0.05 shows both.
		if (null != this.HPWarningEffect)
		{
			if ((double)this.HpSlider.fillAmount < 0.1)
			{
				if (!this.HPWarningEffect.activeSelf)
				{
					this.HPWarningEffect.SetActive(true);
				}
			}
			else
			{
				this.HPWarningEffect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Skipped for non-user players and in quest and boss-raid modes; daily adventure counts a
	/// reward of 0. At max level the bar is full, the text comes from string entry 11735, and the
	/// reward goes only into the addExp total.
	/// </summary>
	public virtual void UpdateEXP(int nRwdExp)
	{
		if (!this.IsUserPlayer || GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			return;
		}
		if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
		{
			nRwdExp = 0;
		}
		if (GlobalVar.MaxCharacterLevel <= InGameData.CharItemInfo.Character.Level)
		{
			this.ExperienceSlider.fillAmount = 1f;
			PlayerActor.currentExp.text = StringTable.Get("11735");
			InGameData.addExp += nRwdExp;
		}
		else
		{
			CCharacter ccharacter = null;
			if (DummyDataManager.Instance != null)
			{
				ccharacter = DummyDataManager.Instance.GetMyCurrentCharater();
			}
			// Exp is cumulative and is mirrored to CCharacter when one is available. If data for
			// either level is missing, the method returns after the exp was added, so the bar is
			// not redrawn.
			InGameData.CharItemInfo.Character.Exp += nRwdExp;
			if (ccharacter != null)
			{
				ccharacter.m_nCurrentExpPoint = InGameData.CharItemInfo.Character.Exp;
			}
			InGameData.addExp += nRwdExp;
			CharacterData_TorraLor characterData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Character.Level);
			if (characterData == null)
			{
				return;
			}
			CharacterData_TorraLor nextCharacterData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Character.Level + 1);
			if (nextCharacterData == null)
			{
				return;
			}
			// Progress uses the LevelUpExpPoint values of the current and next level. With 1000
			// and 1500 and Exp at 1200, expForLevel is 500, expIntoLevel is 200 and the fill is
			// 0.4.
			float levelUpExpPoint = (float)characterData.LevelUpExpPoint;
			float nextLevelUpExpPoint = (float)nextCharacterData.LevelUpExpPoint;
			float expForLevel = nextLevelUpExpPoint - levelUpExpPoint;
			float expIntoLevel = (float)InGameData.CharItemInfo.Character.Exp - levelUpExpPoint;
			this.ExperienceSlider.fillAmount = expIntoLevel / expForLevel;
			// A full bar raises the level by one in InGameData, CCharacter and CharacterLevels and
			// then refreshes stats. UpdateEXP(0) then measures against the new level's points, so
			// a large reward can level up several times in a row until the bar is below full or
			// max level is reached.
			if (1f <= this.ExperienceSlider.fillAmount)
			{
				InGameData.CharItemInfo.Character.Level++;
				if (ccharacter != null)
				{
					ccharacter.ItemLevel = InGameData.CharItemInfo.Character.Level;
				}
				InGameData.CharacterLevels[InGameData.CurrentCharacterIndex].set(InGameData.CharacterLevels[InGameData.CurrentCharacterIndex].get() + 1);
				if (null != this.ExperienceEffect)
				{
					this.ExperienceEffect.SetActive(true);
				}
				if (InGamePause.Instance)
				{
					InGamePause.Instance.lbCurrentCharacterLevel.text = InGameData.CharItemInfo.Character.Level.ToString();
				}
				this.UpdateLevelUpStats();
				this.UpdateEXP(0);
			}
			else
			{
				// Builds text such as "0.40%\n200 / 500 ]" from the fill, the exp into the level
				// and the exp the level spans.
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(string.Format("{0:F2}", this.ExperienceSlider.fillAmount));
				stringBuilder.Append("%\n");
				stringBuilder.Append(expIntoLevel);
				stringBuilder.Append(" / ");
				stringBuilder.Append(expForLevel);
				stringBuilder.Append(" ]");
				PlayerActor.currentExp.text = stringBuilder.ToString();
			}
		}
	}

	/// <summary>
	/// Clears the FSM's target agent; does nothing when there is no FSM.
	/// </summary>
	public virtual void ResetAgent()
	{
		if (this.playerFSM == null)
		{
			return;
		}
		this.playerFSM.TargetAgent = null;
	}
}

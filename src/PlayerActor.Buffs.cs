/*
 * Player buff and state coroutines for the in-game actor. Most passive-skill coroutines share one
 * pattern: apply a bonus to a shared player field, wait for the skill's duration, switch the
 * skill's buff icon off, then undo the bonus. S_Param1 is read as a ratio in ten-thousandths (1500
 * gives 0.15), and S_Param2 as a duration in milliseconds. The other coroutines run the game-over
 * continue countdown, the periodic HP regeneration, the passive cooldown flag and a floating label
 * that rises above the player and fades.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text;

public partial class PlayerActor : Actor
{
    /// <summary>
    /// On the first call the three UI objects are looked up by name; later calls reuse them, show
    /// the continue widgets again and reset the countdown.
    /// </summary>
    IEnumerator Gameover()
    {
        if (null == GameOver && null == Continue && null == ContinueNumber)
        {
            GameOver = GameObject.Find("GameOver");
            Continue = GameObject.Find("Continue");
            ContinueNumber = GameObject.Find("ContinueNumber");
        }
        else
        {
            Continue.SetActive(true);
            ContinueNumber.SetActive(true);

            count = 0;
        }

        UISprite sprite = ContinueNumber.GetComponent<UISprite>();

        GameOver.SetActive(false);


        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            // The sprite shows the count before it is incremented, so the first tick shows "C0".
            sprite.spriteName = "C" + count;
            count++;

			// A revive press sets this static flag; clearing it here keeps a later game over from
			// reviving at once.
			if (GameOverButton.isBtnrevive == true)
			{
                Continue.SetActive(false);
                ContinueNumber.SetActive(false);
				GameOverButton.isBtnrevive = false;
                count = 0;
                break;
			}
			else
			{
                // After ten one-second ticks without a revive, progress is saved, level 2 is
                // loaded and the lobby stage is added on top of it.
                if(10 <= count)
                {
                    count = 0;

                    Continue.SetActive(false);
                    GameOver.SetActive(true);
                    InGameSave.Save();

					Application.LoadLevel (2);
					Application.LoadLevelAdditive ("Stage_Lobby");
                }
			}
        }
    }

    /// <summary>
    /// Heals once, then every five seconds, for as long as the in-game flag stays set, clamping HP
    /// to OriginHP. It stops once the player dies or the total regen becomes zero.
    /// </summary>
    IEnumerator HPRegen()
    {
        while (InGameData.bInGameEnter)
        {
			HP += Get_Total_HpRegen ();
			if (HP > OriginHP)
				HP = OriginHP;
			
			HpSlider.fillAmount = (float)HP / (float)OriginHP;
			UpdateHPGauge ();

            yield return new WaitForSeconds(5.0f);
            if (playerDead == true || Get_Total_HpRegen() == 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Blocks reuse of a passive for its cooldown. The int cast truncates to whole seconds, so a
    /// Cooltime of 2500 waits 2 s.
    /// </summary>
    IEnumerator IncreaseCoolTimeOnSkill(SkillData_TorraLor _skillData)
    {
        _skillData.bUsePassiveSkill = false;
        yield return new WaitForSeconds((int)(_skillData.Cooltime * 0.001f));
        _skillData.bUsePassiveSkill = true;
    }

    /// <summary>
    /// The damage-reduction ratio is kept in fActiveSkillDivineShield while bDivineShield is set;
    /// both are zeroed when the duration ends.
    /// </summary>
    IEnumerator DivineShield_On(SkillData_TorraLor _PassiveSkillData)
    {
        float tdef = Get_Total_Defence();
        bDivineShield = true;
        fActiveSkillDivineShield = _PassiveSkillData.S_Param1 * 0.0001f;

		yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        fActiveSkillDivineShield = 0;
        bDivineShield = false;
    }

    IEnumerator Protect_On(SkillData_TorraLor _PassiveSkillData)
    {
        bProtect = true;
        // The shield amount scales with maximum HP: 1000 OriginHP and S_Param1 3000 give 300.
        fProtectValue = (float)(OriginHP * _PassiveSkillData.S_Param1 * 0.0001f);
		yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        fProtectValue = 0;
        bProtect = false;
    }

    IEnumerator CriticalRate_On(SkillData_TorraLor _PassiveSkillData)
    {
        fCriticalRate = (float)(_PassiveSkillData.S_Param1 * 0.0001f);
        // The bonus is kept in fCriticalRate so that exactly the same amount is subtracted later.
        Add_CriticalRate += fCriticalRate;
        yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        Add_CriticalRate -= fCriticalRate;
        fCriticalRate = 0;
    }

    /// <summary>
    /// Sets fCriticalDamage outright rather than adding to it, and zeroes it when the duration
    /// ends.
    /// </summary>
    IEnumerator CriticalDmg_On(SkillData_TorraLor _PassiveSkillData)
    {
        fCriticalDamage = (float)(_PassiveSkillData.S_Param1 * 0.0001f);

        yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);
        fCriticalDamage = 0;
    }

    /// <summary>
    /// S_Param1 is a flat attack bonus here, not a ratio; the local copy makes sure the same amount
    /// is removed at the end.
    /// </summary>
    IEnumerator AttackUp_On(SkillData_TorraLor _PassiveSkillData)
    {
        int addATK = _PassiveSkillData.S_Param1;
        Add_AttackDamage += addATK;

        yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        Add_AttackDamage -= addATK;
        addATK = 0;
    }

    IEnumerator AttackSpeedUp_On(SkillData_TorraLor _PassiveSkillData)
    {
        // The combo speed change goes through the FSM, and the matching restore call below undoes
        // it.
        playerFSM.Apply_PassiveAttackSpeed_ToComboSpeed(_PassiveSkillData.S_Param1);

        yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        playerFSM.Restore_ComboSpeed_FromApplyingPassive();

        fIncreaseAttackSpeed = 0.0f;
    }

    /// <summary>
    /// Heals once per second; tcount is the duration in whole seconds, so S_Param2 5000 gives five
    /// heals, the last one without a wait after it.
    /// </summary>
    IEnumerator HealOverTime(SkillData_TorraLor _PassiveSkillData)
    {
        float tcount = (int)((float)_PassiveSkillData.S_Param2 * 0.001f);
        float thealValue = (float)_PassiveSkillData.S_Param2 * 0.0001f;

        BuffIconListController buff = BuffIconListController.Instance;

        while (true)
        {
            tcount--;

            float calcre = (OriginHP * _PassiveSkillData.S_Param1 * 0.0001f) / thealValue;

            HP += (int)calcre;

            if (HP > OriginHP)
                HP = OriginHP;

            UpdateHPGauge();

            if (tcount <= 0)
            {
                buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);
                break;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    /// <summary>
    /// bVampirePassive only marks the buff as active for the length of its duration.
    /// </summary>
    IEnumerator Vampire_On(SkillData_TorraLor _PassiveSkillData)
    {
        bVampirePassive = true;

        yield return new WaitForSeconds((int)((float)_PassiveSkillData.S_Param2 * 0.001f));

        bVampirePassive = false;

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);
    }

    IEnumerator MoveSpeedUp(SkillData_TorraLor _PassiveSkillData)
    {
        // The buffed speed is the base walking speed times the animation walk factor times the
        // ratio, so S_Param1 12000 gives 1.2 times the base speed. Unlike the other buffs, the
        // wait is not truncated to whole seconds.
        MineProperty.movement.walkingSpeed = fOriginWalkingSpeed * playerFSM.animWalkSpeed * (_PassiveSkillData.S_Param1 * 0.0001f);
        yield return new WaitForSeconds(_PassiveSkillData.S_Param2 * 0.001f);

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        // Restores the same base product without the ratio.
        MineProperty.movement.walkingSpeed = fOriginWalkingSpeed * playerFSM.animWalkSpeed;
    }

    IEnumerator BerserkOn(SkillData_TorraLor _PassiveSkillData)
    {
        bBerserkPassive = true;
        // Raises attack by the ratio in PassiveBerserkATK while lowering defence by half that
        // ratio of Basic_Defence.
        PassiveBerserkATK = _PassiveSkillData.S_Param1 * 0.0001f;

        // Example: Basic_Defence 200 and S_Param1 2000 give 200 × 0.1 = 20, which is removed from
        // Add_Defense and added back after the wait.
        PassiveBerserkDef = (Basic_Defence * (_PassiveSkillData.S_Param1 * 0.5f * 0.0001f));
        Add_Defense -= (int)(PassiveBerserkDef);

        yield return new WaitForSeconds(_PassiveSkillData.S_Param2 * 0.001f);

        bBerserkPassive = false;

        BuffIconListController buff = BuffIconListController.Instance;
        buff.ActivePassiveIcon(_PassiveSkillData.IconName, false);

        Add_Defense += (int)(PassiveBerserkDef);
    }

    /// <summary>
    /// Polls once per frame until PassiveDurationtime reaches the duration in seconds.
    /// PassiveDurationtime is only read and then reset here.
    /// </summary>
    IEnumerator PassiveIconActive(SkillData_TorraLor _PassiveSkillData, GameObject _goPassive)
    {
        IsPassive = true;

        while (true)
        {
            if (PassiveDurationtime >= _PassiveSkillData.S_Param2 * 0.001f)
            {
                // Clearing these flags lets the passive fire again, and the effect object goes
                // back to its pool if it has a PushEffectToPool component.
                bPassiveOnce = false;
                IsPassive = false;
                PushEffectToPool playerpushtopool;


                playerpushtopool = _goPassive.GetComponent<PushEffectToPool>();
                if (playerpushtopool != null)
                {
                    playerpushtopool.PushThisToPool();
                }

                PassiveDurationtime = 0;
                break;
            }
            else
            {
                yield return 0;
            }
        }
    }

    IEnumerator CallSkillText(SkillData_TorraLor _PassiveSkillData)
    {
		StringBuilder sb = new StringBuilder ();

		// Picks the label sprite for the passive type. Berserker reuses the attack sprite and both
		// heal types share one name; a type with no case leaves the name empty.
		switch ((ePassiveType)_PassiveSkillData.S_Type) {

		case ePassiveType.E_ATK_UP : 
			sb.Append ("Atk_Up");
			break;
		case ePassiveType.E_ATK_SPEED_UP : 
			sb.Append ("Atk_SpeedUp");
			break;
		case ePassiveType.E_BUSERKER : 
			sb.Append ("Atk_Up");
			break;
		case ePassiveType.E_CRI_DAMAGE_UP : 
			sb.Append ("CriticalDmg_Up");
			break;
		case ePassiveType.E_CRI_PERCENT_UP : 
			sb.Append ("CriticalRate_Up");
			break;
		case ePassiveType.E_DEFENSE_UP : 
			sb.Append ("Defense_Up");
			break;
		case ePassiveType.E_DOT_HEAL_UP : 
			sb.Append ("Hea_Up");
			break;
		case ePassiveType.E_MOVE_SPEED_UP : 
			sb.Append ("MoveSpeed_UP");
			break;

		case ePassiveType.E_PROTECT:
			sb.Append ("Protect");
			break;

		case ePassiveType.E_REVIVE:
			sb.Append ("Revival");
			break;

		case ePassiveType.E_VAMPIRE:
			sb.Append ("Vampire");
			break;
			
		case ePassiveType.E_HEAL_UP:
			sb.Append ("Hea_Up");
			break;
		}


        Transform PlayerTransform = transform;
		Vector3 popupPosition = PlayerTransform.position + new Vector3 (0, 0.5f, 0);

        // The label is a prefab loaded from Resources.
        GameObject blt = Instantiate(Resources.Load("PlayerInGame_ValueUpIcon")) as GameObject;

		blt.GetComponent<UISprite> ().spriteName = sb.ToString ();
		blt.GetComponent<UISprite> ().MakePixelPerfect ();

		blt.transform.position = popupPosition;
		blt.transform.localPosition = Vector3.zero;

		// Shrinks the label to world size and points its forward axis from the camera toward the
		// player.
		blt.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		blt.transform.forward = Vector3.Normalize ( transform.position - Camera.main.transform.position );



        // back ground UI 위치
        Vector3 htbPosition = Vector3.one;
		htbPosition = popupPosition;
		// The tween moves the label two units up from just above the player.
		blt.GetComponent<TweenPosition>().from = htbPosition;
		blt.GetComponent<TweenPosition>().to = new Vector3(htbPosition.x, htbPosition.y + 2f,htbPosition.z);

		// TweenAlpha is added at runtime and fades the label from opaque to clear.
		blt.AddComponent<TweenAlpha>().from = 1;
		blt.GetComponent<TweenAlpha>().to = 0;

        float delta = -Time.deltaTime;
        while (true)
        {
            delta += Time.deltaTime;
			
			// Checks once per frame and destroys the label once it has fully faded.
			if (blt.GetComponent<TweenAlpha> ().alpha <= 0) 
			{
				Destroy(blt);
				break;
			}
			else
			{
				yield return 0;
			}
        }
    }
}

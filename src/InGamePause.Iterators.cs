/*
 * Hand-written coroutine enumerators that drive InGamePause's end-of-stage result screens: the
 * arcade result, the experience bar animation and the boss-raid popup. Each one keeps an integer
 * state; MoveNext reads that state, sets it to -1 and resumes at the matching step. Returning true
 * hands CurrentValue to Unity's coroutine runner, which waits one frame for null or the given time
 * for a WaitForSeconds; returning false ends the coroutine. The experience routines share the
 * Owner's ExpAmount fill and the static InGameData.StageStartLevel, and both raise that level as
 * the bar wraps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using static ItemInfo;
using UnityEngine;
using Nettention.Proud;

public partial class InGamePause : MonoBehaviour
{
	private sealed partial class ArcadeResultRoutine : IEnumerator, IDisposable, IEnumerator<object>
	{
		/// <summary>
		/// Setting state to -1 means any later MoveNext matches no step and returns false.
		/// </summary>
		[DebuggerHidden]
		public void Dispose()
		{
			this.state = -1;
		}

		public bool MoveNext()
		{
			// Casting to uint turns -1 into a large value that no case matches, so finished or
			// disposed enumerators fall through to return false.
			uint num = (uint)this.state;
			// The state is cleared before the step runs, so a step that throws or does not set a
			// new state leaves the enumerator finished.
			this.state = -1;
			switch (num)
			{
			case 0u:
				// The first step only waits three seconds before the closing animations start.
				this.CurrentValue = new WaitForSeconds(3f);
				this.state = 1;
				return true;
			case 1u:
				// A normalizedTime of 1 with a speed of -1 plays the clip backwards from its end,
				// reversing the banner's entrance.
				this.Owner.Complet_BG.animation["Complet_BG"].normalizedTime = 1f;
				this.Owner.Complet_BG.animation["Complet_BG"].speed = -1f;
				this.Owner.Complet_BG.animation.Play("Complet_BG");
				// ModeName plays the same "Complet_BG" clip backwards, so both objects must carry
				// that clip.
				this.Owner.ModeName.animation["Complet_BG"].normalizedTime = 1f;
				this.Owner.ModeName.animation["Complet_BG"].speed = -1f;
				this.Owner.ModeName.animation.Play("Complet_BG");
				this.CurrentValue = new WaitForSeconds(1f);
				this.state = 2;
				return true;
			case 2u:
				// InGameData.bFristAcarde is set once the event has been sent, so the reward FSM
				// is started only on the first arcade result while the flag stays set. The result
				// object is created only when none exists yet.
				if (!InGameData.bFristAcarde)
				{
					if (null == UIMainManager.Instance.OutGame_Arcade)
					{
						UIMainManager.Instance.OutGame_Arcade = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/INGAME/InGameArcadeResult")) as GameObject);
					}
					this.ArcadeFsm = UIMainManager.Instance.OutGame_Arcade.GetComponent<PlayMakerFSM>();
					this.ArcadeFsm.SendEvent("Start_UIReword");
					InGameData.bFristAcarde = true;
				}
				this.Owner.StageGold = this.Owner.InGameArcadeResult;
				this.Owner.InGameArcadeResult.SetActive(true);
				if (InGameData.bIngameQuest)
				{
					// In quest mode the Compolet_No child is hidden and Compolet_Btn is shown, and
					// the button is told to call "Stage_Mission_Window".
					this.Owner.InGameArcadeResult.transform.FindChild("TextHot").FindChild("Compolet_No").gameObject.SetActive(false);
					this.Owner.InGameArcadeResult.transform.FindChild("TextHot").FindChild("Compolet_Btn").gameObject.SetActive(true);
					this.Owner.InGameArcadeResult.transform.FindChild("TextHot").FindChild("Compolet_Btn").GetComponent<Raven_ButtonMessage>().functionName = "Stage_Mission_Window";
				}
				this.Owner.Scorerefresh();
				// Integer division truncates: 23 hits give a score of 4.
				this.Owner.CurrentScore = InGameData.Hit / 5;
				this.ScoreLabelTransform = this.Owner.InGameArcadeResult.transform.Find("ScoreLabel").transform.Find("Score").transform.Find("ScoreText").transform;
				this.ScoreLabelTransform.GetComponent<UILabel>().text = this.Owner.CurrentScore.ToString();
				this.Owner.StagegetGold();
				// After the last step the coroutine ends through the return false below.
				break;
			}
			return false;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// These enumerators cannot be restarted; a new instance is needed to replay them.
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Animates the experience bar for the current character by the experience gained in the stage,
	/// stepping once per frame until the gained share is used up.
	/// </summary>
	private sealed class ExpGainSequence : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal float BaseLevelExp;

		internal float NextLevelExp;

		internal float LevelExpRange;

		internal CCharacter Character;

		internal CharacterData_TorraLor CurrentCharacterData;

		/// <summary>
		/// Experience gained, measured from the level's threshold if the character levelled up
		/// during the stage, otherwise from the experience held at stage start.
		/// </summary>
		internal int GainedExp;

		internal CharacterData_TorraLor NextCharacterData;

		internal float GainedExpAmount;

		/// <summary>
		/// Share of the current level's span still to add to the bar; it counts down only while the
		/// bar is on the character's current level.
		/// </summary>
		internal float RemainingRatio;

		internal float StepAmount;

		internal int state;

		internal object CurrentValue;

		internal InGamePause Owner;

		/// <summary>
		/// Both Current getters return the same CurrentValue.
		/// </summary>
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.state = -1;
		}

		public bool MoveNext()
		{
			uint num = (uint)this.state;
			this.state = -1;
			switch (num)
			{
			case 0u:
				this.BaseLevelExp = 0f;
				this.NextLevelExp = 0f;
				this.LevelExpRange = 0f;
				this.Character = DummyDataManager.Instance.GetMyCurrentCharater();
				if (this.Character == null)
				{
					return false;
				}
				this.CurrentCharacterData = DataManager.Instance.GetCharacterData(this.Character.ItemCode, this.Character.ItemLevel);
				if (this.CurrentCharacterData == null)
				{
					return false;
				}
				this.GainedExp = 0;
				// Example without a level-up: StageStartExp 1200 and current experience 1500 give
				// 300 gained.
				if (InGameData.StageStartLevel < this.Character.ItemLevel)
				{
					GlobalVar.StoryTooltip_Check_Flag = true;
					this.GainedExp = this.Character.m_nCurrentExpPoint - this.CurrentCharacterData.LevelUpExpPoint;
				}
				else
				{
					this.GainedExp = this.Character.m_nCurrentExpPoint - InGameData.StageStartExp;
				}
				this.BaseLevelExp = (float)this.CurrentCharacterData.LevelUpExpPoint;
				// The next level's data is looked up by the code in InGameData.CharItemInfo; if
				// there is no entry for that level, the animation does not run.
				this.NextCharacterData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, this.Character.ItemLevel + 1);
				if (this.NextCharacterData == null)
				{
					return false;
				}
				this.NextLevelExp = (float)this.NextCharacterData.LevelUpExpPoint;
				this.LevelExpRange = this.NextLevelExp - this.BaseLevelExp;
				this.GainedExpAmount = (float)this.GainedExp;
				// Example: thresholds 1000 and 2000 give a span of 1000, so 300 gained gives a
				// ratio of 0.3.
				this.RemainingRatio = this.GainedExpAmount / (float)this.LevelExpRange;
				break;
			case 1u:
				break;
			default:
				return false;
			}
			// A ratio of zero or below ends the animation. So does NaN, for example 0 gained over
			// a span of 0, because the comparison with NaN is false.
			if (!(0f < this.RemainingRatio))
			{
				return false;
			}
			if (InGameData.StageStartLevel == this.Character.ItemLevel)
			{
				// Each frame adds ratio × 2 × deltaTime, so the whole gain is shown in about half
				// a second whatever its size.
				this.StepAmount = this.GainedExpAmount / (float)this.LevelExpRange * (Time.deltaTime * 2f);
				this.Owner.ExpAmount.fillAmount += this.StepAmount;
				this.RemainingRatio -= this.StepAmount;
			}
			else
			{
				// While the displayed level is behind the real one, the bar fills by 0.02 per
				// frame, about 50 frames per level. It then wraps to empty and counts one level up
				// until the proportional branch above takes over.
				this.Owner.ExpAmount.fillAmount += 0.02f;
				if (this.Owner.ExpAmount.fillAmount >= 1f)
				{
					this.Owner.ExpAmount.fillAmount = 0f;
					InGameData.StageStartLevel++;
				}
			}
			// Yielding null resumes on the next frame.
			this.CurrentValue = null;
			this.state = 1;
			return true;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Same bar animation as ExpGainSequence, but it also updates the popup's level, name and
	/// percentage labels and handles a zero span. It then starts the star-point display.
	/// </summary>
	private sealed class ResultExpCoroutine : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal GameObject inResultPopup;

		internal UILabel LevelLabel;

		internal UILabel NicknameLabel;

		internal CCharacter Character;

		internal CharacterData_TorraLor CurrentCharacterData;

		internal CharacterData_TorraLor NextCharacterData;

		internal int GainedExp;

		internal float BaseExp;

		internal float NextExp;

		internal float ExpRange;

		internal float RemainingRatio;

		internal UILabel ExpLabel;

		internal float StepAmount;

		internal int state;

		internal object CurrentValue;

		internal GameObject BossResultObject;

		internal InGamePause Owner;

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.state = -1;
		}

		public bool MoveNext()
		{
			uint num = (uint)this.state;
			this.state = -1;
			switch (num)
			{
			case 0u:
				// A missing label ends the coroutine before any bar movement or star display.
				this.LevelLabel = this.inResultPopup.transform.FindChild("StageValue").GetComponent<UILabel>();
				if (this.LevelLabel == null)
				{
					return false;
				}
				// Shows the level the stage started at; it is raised below each time the bar
				// wraps.
				this.LevelLabel.text = "Lv." + InGameData.StageStartLevel.ToString();
				this.NicknameLabel = this.inResultPopup.transform.FindChild("UserName").GetComponent<UILabel>();
				if (this.NicknameLabel == null)
				{
					return false;
				}
				this.NicknameLabel.text = DummyDataManager.Instance.DefalutUserInfo.nickName;
				this.Character = DummyDataManager.Instance.GetMyCurrentCharater();
				if (this.Character == null)
				{
					return false;
				}
				this.CurrentCharacterData = DataManager.Instance.GetCharacterData(this.Character.ItemCode, this.Character.ItemLevel);
				if (this.CurrentCharacterData == null)
				{
					return false;
				}
				this.NextCharacterData = DataManager.Instance.GetCharacterData(this.Character.ItemCode, this.Character.ItemLevel + 1);
				if (this.NextCharacterData == null)
				{
					return false;
				}
				this.GainedExp = 0;
				if (InGameData.StageStartLevel < this.Character.ItemLevel)
				{
					this.GainedExp = this.Character.m_nCurrentExpPoint - this.CurrentCharacterData.LevelUpExpPoint;
					GlobalVar.StoryTooltip_Check_Flag = true;
				}
				else
				{
					this.GainedExp = this.Character.m_nCurrentExpPoint - InGameData.StageStartExp;
				}
				this.BaseExp = (float)this.CurrentCharacterData.LevelUpExpPoint;
				this.NextExp = (float)this.NextCharacterData.LevelUpExpPoint;
				this.ExpRange = this.NextExp - this.BaseExp;
				// The ratio defaults to 1 so a zero span is never divided by; with a zero span the
				// animation below is skipped entirely.
				this.RemainingRatio = 1f;
				if (this.ExpRange != 0f)
				{
					this.RemainingRatio = (float)this.GainedExp / this.ExpRange;
				}
				this.ExpLabel = this.inResultPopup.transform.FindChild("ExpPerText").GetComponent<UILabel>();
				if (this.ExpLabel == null)
				{
					return false;
				}
				// "P1" formats the fill as a percentage with one decimal, so 0.456 shows as 45.6
				// with the culture's percent sign.
				this.ExpLabel.text = string.Format("{0}", this.Owner.ExpAmount.fillAmount.ToString("P1"));
				break;
			case 1u:
				break;
			default:
				return false;
			}
			if (this.ExpRange != 0f)
			{
				if (0f < this.RemainingRatio)
				{
					if (InGameData.StageStartLevel == this.Character.ItemLevel)
					{
						// Unlike ExpGainSequence there is no factor of 2 here, so the gain takes
						// about one second to show.
						this.StepAmount = (float)this.GainedExp / (float)this.ExpRange * Time.deltaTime;
						this.Owner.ExpAmount.fillAmount += this.StepAmount;
						this.RemainingRatio -= this.StepAmount;
						this.ExpLabel.text = string.Format("{0}", this.Owner.ExpAmount.fillAmount.ToString("P1"));
					}
					else
					{
						this.Owner.ExpAmount.fillAmount += 0.02f;
						if (this.Owner.ExpAmount.fillAmount >= 1f)
						{
							this.Owner.ExpAmount.fillAmount = 0f;
							InGameData.StageStartLevel++;
							this.LevelLabel.text = "Lv." + InGameData.StageStartLevel.ToString();
						}
					}
					this.CurrentValue = null;
					this.state = 1;
					return true;
				}
				// The last step usually overshoots, leaving a negative ratio. Adding it back pulls
				// the bar down to the exact value: 0.01 left with a 0.015 step leaves -0.005, and
				// the fill drops by 0.005.
				if (this.RemainingRatio != 0f)
				{
					this.Owner.ExpAmount.fillAmount += this.RemainingRatio;
					this.ExpLabel.text = string.Format("{0}", this.Owner.ExpAmount.fillAmount.ToString("P1"));
				}
			}
			// At or above the maximum level the bar is shown full, with the max-level text in
			// place of a percentage.
			if (InGameData.StageStartLevel >= GlobalVar.MaxCharacterLevel)
			{
				this.Owner.ExpAmount.fillAmount = 1f;
				this.ExpLabel.text = StringTable.Get("InGame_MaxLevel");
			}
			// Reached only after the animation has finished, or skipped for a zero span; it hands
			// off to the star-point display, which has its own variant for daily adventure mode.
			if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE)
			{
				this.Owner.StartDisplayStarPoint();
			}
			else
			{
				this.Owner.StartDisplayStarPoint_Dailyadventure();
			}
			return false;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Runs in a single step and never yields: it hides the in-game UI, then activates and fills
	/// the boss-raid popup if it is found.
	/// </summary>
	private sealed class BossRaidResultIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal Transform ResultTransform;

		internal GameObject ResultObject;

		internal int state;

		internal object CurrentValue;

		internal InGamePause Owner;

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.state = -1;
		}

		public bool MoveNext()
		{
			uint num = (uint)this.state;
			this.state = -1;
			if (num == 0u)
			{
				this.Owner.HideInGameUI();
				// The popup is looked up as a sibling of InGameStoryResult under the same parent;
				// if it is missing, nothing is shown.
				this.ResultTransform = this.Owner.InGameStoryResult.transform.parent.FindChild("BossRaidResultPopup");
				if (this.ResultTransform != null)
				{
					this.ResultObject = this.ResultTransform.gameObject;
					this.ResultObject.SetActive(true);
					this.Owner.ShowBossRaidResult(this.ResultObject);
				}
			}
			return false;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class PvpResultData : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal PVPGameMode PvpMode;

		internal Transform RewardTransform;

		internal bool result;

		internal Transform ContentTransform;

		internal EventDelegate Callback;

		internal bool bBreakTimeFlag;

		internal Transform ButtonTransform;

		internal int index;

		internal UILabel TitleLabel;

		internal int gainScore;

		internal int totalScore;

		internal int winstreakPoint;

		internal UILabel ScoreLabel;

		internal UILabel PointLabel;

		internal UILabel StreakLabel;

		internal int winstreakCount;

		internal UILabel CountLabel;

		internal int count;

		internal int total;

		internal UISprite IconSprite;

		internal int rewardIndex;

		internal int rewardCount;

		internal float rewardRatio;

		internal GameObject RewardObject;

		internal HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem gainItem;

		internal ItemType RewardItemType;

		internal string RewardName;

		internal string RewardDescription;

		internal UILabel RewardAmountLabel;

		internal UISprite RewardBadgeSprite;

		internal int badgeIndex;

		internal ItemType BadgeItemType;

		internal int badgeAmount;

		internal object CurrentValue;

		internal bool isDone;

		internal bool isVisible;

		internal int startPoint;

		internal int endPoint;

		internal int stepCount;

		internal int stepIndex;

		internal HttpGameServer.ProtocolBattleEnd.WinStreakRewardItem RewardItem;

		internal InGamePause Owner;

		/// <summary>
		/// Both Current getters return CurrentValue, the object last handed to the coroutine
		/// runner.
		/// </summary>
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.CurrentValue;
			}
		}
	}
}

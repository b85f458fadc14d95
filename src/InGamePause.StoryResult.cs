/*
 * Builds and drives the end-of-round result screens for story and arcade play inside the pause
 * controller. Popup prefabs are instantiated under ModePopUp, result windows are found by
 * child-name paths, and their buttons are pointed at OnResultBtnClick on this object. Button
 * presses reach MoveStepStage, which records the next destination in InGameData.eResultButton and
 * moves the chapter and stage pointers. Rewards are counted up by the CoGetExp coroutine, which
 * calls StagegetGold on each tick, so StageGold must already reference a window with the expected
 * children; StartNewResult assigns it. Most state is shared through static InGameData fields such
 * as addExp, StageGetGold, fGamePlaytime and the current chapter and stage.
 */
using System.Collections;
using UnityEngine;

public partial class InGamePause : MonoBehaviour
{
    private void StoryFailWindowSetting( GameObject inResultPopup )
	{
		// The close button's position tween fires SceneTypeCloseEvent on this component once it
		// finishes, so closing waits for the slide-out animation.
		EventDelegate onFinish = new EventDelegate( this, "SceneTypeCloseEvent" );

		inResultPopup.transform.FindChild( "Close_Btn" ).GetComponent< TweenPosition >().onFinished.Add( onFinish );

		// Each lookup below returns early when its node is missing, so every later hide, show or
		// button hookup is skipped too. The order of these blocks therefore decides how much of
		// the window gets set up when the prefab is incomplete.
		UISprite bgTop = inResultPopup.transform.FindChild( "UI_BG_TOP" ).GetComponent< UISprite >();
		if( bgTop == null )	return;
		bgTop.gameObject.SetActive( false );

		Transform bgResult = inResultPopup.transform.FindChild( "BG_Result" );
		if( bgResult == null )	return;
		bgResult.gameObject.SetActive( false );

		Transform bgResultLine = inResultPopup.transform.FindChild( "BG_Result_Line" );
		if( bgResultLine == null )	return;
		bgResultLine.gameObject.SetActive( false );

		Transform storyBG = inResultPopup.transform.FindChild( "Story_BG" );
		if( storyBG == null )	return;
		storyBG.gameObject.SetActive( true );

		Transform modeName = inResultPopup.transform.FindChild( "Mode_Name" );
		if( modeName == null )	return;
		modeName.gameObject.SetActive( false );

		Transform tipNode = inResultPopup.transform.FindChild( "TIP" );
		if( tipNode == null )	return;
		tipNode.gameObject.SetActive( false );

		// Chapter 0, stage 0 is the first stage, so there is nothing to go back to and the Prev
		// button is hidden instead of wired.
		if( ( InGameData.currentChapter == 0 ) && ( InGameData.currentStage == 0 ) )
		{
			Transform prevBtn = inResultPopup.transform.FindChild( "Prev_Btn" );
			if( prevBtn == null )	return;
			prevBtn.gameObject.SetActive( false );
		}
		else
		{
			Transform prevBtn = inResultPopup.transform.FindChild( "Prev_Btn" );
			if( prevBtn == null )	return;
			prevBtn.GetComponent< Raven_ButtonMessage >().target = gameObject;
			prevBtn.GetComponent< Raven_ButtonMessage >().functionName = "OnResultBtnClick";
		}

		Transform nextBtn = inResultPopup.transform.FindChild( "Next_Btn" );
		if( nextBtn == null )	return;
		nextBtn.gameObject.SetActive( false );

		Transform lastBtn = inResultPopup.transform.FindChild( "Last_Btn" );
		if( lastBtn == null )	return;
		lastBtn.GetComponent< Raven_ButtonMessage >().target = gameObject;
		lastBtn.GetComponent< Raven_ButtonMessage >().functionName = "OnResultBtnClick";

		Transform retryBtn = inResultPopup.transform.FindChild( "Retry_Btn" );
		// The field is assigned before the null check, so it ends up null when the popup has no
		// Retry_Btn.
		RetryBtn = retryBtn;
		if( retryBtn == null )	return;
		retryBtn.GetComponent< Raven_ButtonMessage >().target = gameObject;
		retryBtn.GetComponent< Raven_ButtonMessage >().functionName = "OnResultBtnClick";

		Transform readyBtn = inResultPopup.transform.FindChild( "Ready_Btn" );
		if( readyBtn == null )	return;
		readyBtn.gameObject.SetActive( false );

		Transform itemBtn = inResultPopup.transform.FindChild( "ItemMall_Btn" );
		if( itemBtn == null )	return;
		itemBtn.GetComponent< Raven_ButtonMessage >().target = gameObject;
		itemBtn.GetComponent< Raven_ButtonMessage >().functionName = "OnResultBtnClick";

		// The buttons inside the story background are wired through SetRavenButtonEvent, which
		// tolerates missing nodes, so one absent button does not stop the others.
		Transform EventBtn = inResultPopup.transform.FindChild( "Story_BG" );
		if( EventBtn != null )
		{
			SetRavenButtonEvent( EventBtn.FindChild( "Equipleft_Btn" ) );
			SetRavenButtonEvent( EventBtn.FindChild( "Equipright_Btn" ) );
			SetRavenButtonEvent( EventBtn.FindChild( "Event_Btn" ) );
		}
    }


    /// <summary>
    /// Points a button's Raven_ButtonMessage at OnResultBtnClick on this object and does nothing
    /// when either the transform or the component is null.
    /// </summary>
    private void SetRavenButtonEvent(Transform sender)
    {
        if (sender != null)
        {
            Raven_ButtonMessage rbSender = sender.GetComponent<Raven_ButtonMessage>(); 
            if( rbSender != null )
            {
                rbSender.target = gameObject;
                rbSender.functionName = "OnResultBtnClick";
            }
        }
    }

    /// <summary>
	/// 스테이지/아케이드 모드 타입 성공/실패 팝업
    /// </summary>
    void StoryPopUp()
	{
        // The fail popup is built only while the player is flagged dead; otherwise the method has
        // no effect.
        if (PlayerActor.playerDead == true)
		{
			Complet_BG = Instantiate(UIManager.Instance.Complete_BG.Load()) as GameObject;
			ModeName = Instantiate(UIManager.Instance.Story_Fail.Load()) as GameObject;

			Complet_BG.animation.Play( "UIpopup_Close" );
			Complet_BG.transform.parent       = ModePopUp.transform;
			// The popup is scaled to 40 on X and Y under ModePopUp, and the mode title sits at z
			// -10 so it draws in front of the background.
			Complet_BG.transform.localScale    = new Vector3( 40, 40, 1 );
			Complet_BG.transform.localPosition = Vector3.zero;

			ModeName.animation.Play( "UIpopup_Close" );
			ModeName.transform.parent = ModePopUp.transform;
			ModeName.transform.localScale = new Vector3( 40, 40, 1 );
			ModeName.transform.localPosition = new Vector3( 0, 0, -10 );
			ModeName.transform.localRotation = new Quaternion( 0, 180, 0, 1 );

			// The popup sound is enabled and played only when effects are switched on in the
			// options.
			if( OptionManager.Instance._isEnabledEffect == true )
			{
				ModePopUp.GetComponent< AudioSource >().enabled = true;
				ModePopUp.GetComponent< AudioSource >().Play();
			}
		}
    }


    /// <summary>
    /// Does the same work as StoryPopUp with the arcade-complete title, but with no check of the
    /// player's state.
    /// </summary>
    void ArcadePopUp()
	{
		Complet_BG = Instantiate(UIManager.Instance.Complete_BG.Load()) as GameObject;
		ModeName = Instantiate(UIManager.Instance.Arcade_Complete.Load()) as GameObject;

		Complet_BG.animation.Play( "UIpopup_Close" );
		Complet_BG.transform.parent       = ModePopUp.transform;
		Complet_BG.transform.localScale    = new Vector3( 40, 40, 1 );
		Complet_BG.transform.localPosition = Vector3.zero;

		ModeName.animation.Play( "UIpopup_Close" );
		ModeName.transform.parent = ModePopUp.transform;
		ModeName.transform.localScale = new Vector3( 40, 40, 1 );
		ModeName.transform.localPosition = new Vector3( 0, 0, -10 );
		ModeName.transform.localRotation = new Quaternion( 0, 180, 0, 1 );

		if( OptionManager.Instance._isEnabledEffect == true )
		{
			ModePopUp.GetComponent< AudioSource >().enabled = true;
			ModePopUp.GetComponent< AudioSource >().Play();
		}
	}

    private IEnumerator SetArcadeResult()
    {
        if (PlayerActor.playerDead == true)
        {
			ArcadePopUp();
            // The title joins the chapter number with the negated stage, which turns the
            // zero-or-negative stage value into a positive count.
            InGameArcadeResult.transform.FindChild("ResultWindow_Victory").FindChild("ReuseName").FindChild("ArcadeMode_Btn_Toptitle").GetComponent<UILabel>().text = InGameData.currentChapter.ToString() + (-InGameData.currentStage) + "의마계";
            int cnt = 1;
            Transform Go_button = null;

            InGameArcadeResult.SetActive(true);

            // The top score is updated and shown before the per-stage lines are filled in.
            Scorerefresh();

            if (InGameData.currentChapter == 0)
            {
                InGameArcadeResult.transform.FindChild("ResultWindow_Victory").FindChild("ReuseName").FindChild("ArcadeMode_Btn_Toptitle").GetComponent<UILabel>().text = "1지옥";
            }

            // Stages count down from -1, so one line lights up per stage reached: with
            // currentStage -3 the loop runs for -1, -2 and -3 and fills Stage_Result_L1 to L3 with
            // "+500". If currentStage is 0 or above, the loop does not run.
            for (int i = -1; i >= InGameData.currentStage; i--)
            {
                Go_button = InGameArcadeResult.transform.FindChild("ResultWindow_Victory").FindChild("BG_Result").FindChild("Stage_Result_Line_").FindChild("Stage_Result_L" + cnt);
                Go_button.GetComponent<UILabel>().text = "+500";
                Go_button.GetComponent<TweenColor>().enabled = true;
                cnt++;
            }
            // The experience bonus is a flat 500 and does not depend on how many lines the loop
            // lit.
            InGameData.addExp += 500;
            // Waiting one frame lets the result window, which was just activated, update before
            // the experience count starts.
            yield return null;
            StartCoroutine(CoGetExp());
        }

        else
        {
            InGameArcadeResult.transform.FindChild("ResultwWindow_Defeat").FindChild("ReuseName").FindChild("ArcadeMode_Btn_Toptitle").GetComponent<UILabel>().text = "GET_EXP";
            if (InGameData.currentChapter == 0)
            {
                InGameArcadeResult.transform.FindChild("ResultwWindow_Defeat").FindChild("ReuseName").FindChild("ArcadeMode_Btn_Toptitle").GetComponent<UILabel>().text = "1지옥";
            }
            InGameArcadeResult.SetActive(true);

            // 죽었을시에도 최고기록 표시
            Scorerefresh();

            // On this path the count only starts when there is experience left to hand out.
            if (InGameData.addExp > 0)
            {
                StartCoroutine(CoGetExp());
            }
        }
    }
	/// <summary>
	/// 아케이드 결과창 최고점수 갱신
	/// </summary>
    private void Scorerefresh()
    {
        // The comparison uses <=, so an equal score also writes the record back. The label is
        // always read from the Victory window, even on the defeat path.
        if (InGameData.TopScore <= CurrentScore)
        {
            InGameData.TopScore = CurrentScore;
        }
        UILabel TopScore_Text = InGameArcadeResult.transform.FindChild("ResultWindow_Victory").FindChild("Score_Icon").FindChild("Score").GetComponent<UILabel>();
        TopScore_Text.text = InGameData.TopScore.ToString();
    }//최고 점수 갱신 END

    // 스테이지 성공시...
    private void StagegetGold()
    {
        // Adds the whole StageGetGold to the user's gold every time it runs. CoGetExp relies on
        // this and subtracts the previous amount before each call.
        UILabel StageGold_Text = StageGold.transform.FindChild("ResultWindow_Victory").FindChild("UserLevel_Stat").FindChild("UserLevel_Number").GetComponent<UILabel>();

        StageGold_Text.text = InGameData.StageGetGold.ToString();
        DummyDataManager.Instance.GameUser.m_nGold += InGameData.StageGetGold;
		if (UITopManager.Instance != null) {
			UITopManager.Instance.UpdateGoldLabel (DummyDataManager.Instance.GameUser.m_nGold);
		}

        float expRate = 0f;
        // At or above the level cap the bar is shown as full.
        if (GlobalVar.MaxCharacterLevel <= InGameData.StageStartLevel)
        {
            expRate = 1f;
        }
        else
        {
            CharacterData_TorraLor levelData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel);
            CharacterData_TorraLor nextLevelData = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel + 1);

            // If either level row is missing, expRate stays 0 and the bar is shown empty. Example:
            // level threshold 100, next 300 and start experience 150 give (150-100)/(300-100) =
            // 0.25.
            if (levelData != null && nextLevelData != null)
            {
                float currentLvlExp = levelData.LevelUpExpPoint;
                float nextLvlExp = nextLevelData.LevelUpExpPoint;

                float nextLevelDiff = nextLvlExp - currentLvlExp;
                float currDiff = InGameData.StageStartExp - currentLvlExp;

                expRate = currDiff / nextLevelDiff;
            }
        }

        ExpAmount = StageGold.transform.FindChild("ResultWindow_Victory").FindChild("Exp_Stat").FindChild("Exp_Amount").FindChild("Experience_Amount").GetComponent<UISprite>();
        ExpAmount.fillAmount = expRate;

        UILabel ExpText = StageGold.transform.FindChild("ResultWindow_Victory").FindChild("Exp_Stat").FindChild("Exp_Number").GetComponent<UILabel>();
        ExpText.text = InGameData.addExp.ToString();

        StageGold.transform.FindChild("ResultWindow_Victory").FindChild("Playtime_Stat").FindChild("Playtime_Number").GetComponent<UILabel>().text = GetLeadTime();
    }

    /// <summary>
    /// Splits the play time in whole seconds into four digits. Despite the hour and minute names,
    /// the result reads as minutes:seconds.
    /// </summary>
    private string GetLeadTime()
    {
        int hourTen = 0;            //10자리
        int hourSingle = 0;      //1자리
        int minTen = 0;           //10자리
        int min = 0;           //1자리
        int sec = 0;

        string timerStr;

        // The cast drops any fractional second.
        int tempTime = (int)InGameData.fGamePlaytime;

        // Example: 754 seconds gives 754/600 = 1, remainder 154. Then 154/60 = 2, remainder 34.
        // Then minTen 3 and sec 4, so the result is "12:34". From 6000 seconds on, the first part
        // grows past one digit.
        if (tempTime >= 600)
        {
            hourTen = tempTime / 600;
            tempTime = tempTime % 600;
        }

        if (tempTime >= 60)
        {
            hourSingle = tempTime / 60;
            tempTime = tempTime % 60;
        }

        if (tempTime >= 10)
        {
            minTen = tempTime / 10;
        }

        sec = tempTime % 10;

        timerStr = hourTen.ToString() + hourSingle.ToString() + ":" + minTen.ToString() + sec.ToString();

        return timerStr;
    }

    
	/// <summary>
	/// 스테이지 결과창 경험치 채워지는거 숫자로 표시하기
	/// </summary>
    private IEnumerator CoGetExp()
    {
        // Each tick moves one point of experience after a 0.13-second wait, so an addExp of 500
        // takes about 65 seconds to run down.
        yield return new WaitForSeconds(0.13f);

        if (InGameData.addExp > 0)
        {
            // One point leaves addExp and goes to the user's stored experience, and the displayed
            // gold rises by one along with it.
            InGameData.addExp--;
            DummyDataManager.Instance.GameUser.m_nExp++;
			// StagegetGold credits the whole running total, so the part already credited is taken back first.
			DummyDataManager.Instance.GameUser.m_nGold -= InGameData.StageGetGold;
			InGameData.StageGetGold++;
            StagegetGold();
            // Every step starts a new coroutine rather than looping, and the chain stops when
            // addExp reaches 0.
            StartCoroutine(CoGetExp());
        }
        else
        {
            yield return null;
        }
    }

    // 서버로부터 콜백을 받음.
	void OnResultPopup()
	{
        // Forwards the callback to StartNewResult.
        StartNewResult();
	}

	/// <summary>
	/// 스테이지/아케이드 모드 바텀팝업 메뉴 선택
	/// </summary>
    public void MoveStepStage(MessageArg _arg)
    {
		// The reward receive button is handled on its own and returns early, so it skips the shop
		// handling and the reset of playtime and experience at the end.
		if( _arg.gameObject.name == "Receive_Btn" )
		{
            // A give ISN of -1 shows an item-code error. The button is then greyed and its
            // collider disabled, so it cannot be pressed again.
            if( rewardInfo.giveISN == -1 )
            {
                MessageBox.Show(string.Empty, StringTable.Get(eText.itemCodeError), true, delegate
                {

                }, MessageBox.PopupDepth.RefPrefab);

				_arg.gameObject.GetComponent< UISprite >().color = Color.grey;
				_arg.gameObject.transform.FindChild( "Normal_Text" ).GetComponent< UILabel >().color = Color.grey;
				_arg.gameObject.GetComponent< BoxCollider >().enabled = false;

				return;
            }
            else
            {
                {
                    // The equip request goes to the server, and its result arrives in
                    // OnResIssueEquipItem.
                    HttpGameServer.RequestEquipItem( rewardInfo.giveISN, InGameData.CharItemInfo.Character.Code, OnResIssueEquipItem );
                }
                return;
            }
        }

        // Every other button passes through UIMainShop first and clears the give-up flag before
        // its own branch runs.
        UIMainShop( _arg );
        InGameData.bGiveupGame = false;

        if (_arg.gameObject.name == "Next_Btn")
        {
			// Modes not listed here leave eResultButton as it was.
			switch( GlobalVar.GameMode )
			{
				case EGameMode.E_GM_STORY		: InGameData.eResultButton = E_RESULT_BUTTON.e_StageSelect; break;
				case EGameMode.E_GM_ARCADE		: InGameData.eResultButton = E_RESULT_BUTTON.e_AcradeReady; break;
				case EGameMode.E_GM_BOSSRAID	: InGameData.eResultButton = E_RESULT_BUTTON.e_BossReady; break;
				case EGameMode.E_GM_PVP_1vs1	: InGameData.eResultButton = E_RESULT_BUTTON.e_1vs1Ready; break;
				case EGameMode.E_GM_PVP_3vs3	: InGameData.eResultButton = E_RESULT_BUTTON.e_3vs3Ready; break;
                case EGameMode.E_GM_PVP_Friendly: InGameData.eResultButton = E_RESULT_BUTTON.e_friendlyReady; break;
			}
        }

		else if (_arg.gameObject.name == "Prev_Btn")
		{
            // After the first press of Prev, later presses return at once, before any pointers
            // move or any reset happens.
            if (prevStageClicked)
            {
                return;
            }
            else
            {
                prevStageClicked = true;
            }

            // When the current stage is the first of its chapter, the step backward crosses into
            // the previous chapter. At chapter 0, it becomes a restart instead.
            if (0 > InGameData.currentStage - 1)
            {
                if (0 > InGameData.currentChapter - 1)
                {
                    InGameData.eResultButton = E_RESULT_BUTTON.e_ReStart;
                }
				else
				{
					int iLastStage = 0;
					// The stage count for that step is chosen from the current chapter: 0–5 use
					// the easy count, 6–10 normal and 11–15 hard. Example: at chapter 3, stage 0
					// with an easy count of 10, the result is chapter 2, stage 9.
					if( 0 <= InGameData.currentChapter && InGameData.currentChapter < 6 ) iLastStage = InGameData.MaxStageLevelEasy;
					else if( 6 <= InGameData.currentChapter	&& InGameData.currentChapter < 11 ) iLastStage = InGameData.MaxStageLevelNormal;
					else if( 11 <= InGameData.currentChapter && InGameData.currentChapter < 16 ) iLastStage = InGameData.MaxStageLevelHard;

					InGameData.currentChapter--;
					InGameData.currentStage = iLastStage - 1;

					if( InGameData.currentChapter < 0 )
					{
						InGameData.currentChapter = 0;
						InGameData.currentStage = 0;
					}

					// The proceed level steps down by one, from 2 to 1 or from 1 to 0. Any other
					// value is left unchanged.
					if (DummyDataManager.Instance.GameUser.CurrentProceedLevel == 1)
					{
						DummyDataManager.Instance.GameUser.CurrentProceedLevel = 0;
					}
					else if (DummyDataManager.Instance.GameUser.CurrentProceedLevel == 2)
					{
						DummyDataManager.Instance.GameUser.CurrentProceedLevel = 1;
					}

					InGameData.eResultButton = E_RESULT_BUTTON.e_PrevStage;
                }
            }
            else
            {
                InGameData.currentStage--;
                InGameData.eResultButton = E_RESULT_BUTTON.e_PrevStage;
            }

			// The last-entered stage and chapter are tracked apart from currentChapter and
			// currentStage and are stepped back the same way. Stepping back from the first stage
			// moves them to the last stage of the previous chapter, using GetStageCount.
			int iPrevStage = InGameData.userLastEnterdStage - 1;

			if( iPrevStage < 0 )
			{
				// 해당 챕터의 첫번째 스테이지를 플레이하였다면...
				InGameData.userLastEnterdChapter--;
				InGameData._userSelectChapter = InGameData.userLastEnterdChapter;

				InGameData.userLastEnterdStage = GlobalVar.GetStageCount( InGameData.userLastEnterdChapter ) - 1;
			}
			else InGameData.userLastEnterdStage--;
		}

		// 다음 버튼
		else if ( _arg.gameObject.name == "Next_Btn" )
        {
            if (nextStageClicked)
            {
                return;
            }
            else
            {
                nextStageClicked = true;
            }

			int iLastStage = 0;
			if( 0 <= InGameData.currentChapter && InGameData.currentChapter < 5 ) iLastStage = InGameData.MaxStageLevelEasy;
			else if( 5 <= InGameData.currentChapter && InGameData.currentChapter < 10 ) iLastStage = InGameData.MaxStageLevelNormal;
			else if( 10 <= InGameData.currentChapter && InGameData.currentChapter < 15 ) iLastStage = InGameData.MaxStageLevelHard;

            if (iLastStage <= InGameData.currentStage + 1)
            {
                // 마지막 챕터
                if (InGameData.MaxChapter < InGameData.currentChapter + 1)
                {
                    // 다시 하기
                    InGameData.eResultButton = E_RESULT_BUTTON.e_ReStart;
                }
				else
				{
					// 다음 챕터
					InGameData.currentChapter ++;
					InGameData.currentStage = 0;

					if( InGameData.currentChapter	> 14 )
					{

						InGameData.currentChapter	= 14;
						InGameData.currentStage		= 9;
					}

					InGameData.eResultButton = E_RESULT_BUTTON.e_NextStage;
				}
            }
            else
            {
                // 다음 스테이지
                InGameData.currentStage++;
                InGameData.eResultButton = E_RESULT_BUTTON.e_NextStage;
            }

			int iNextStage = InGameData.userLastEnterdStage + 1;

			if( GlobalVar.GetStageCount( InGameData.userLastEnterdChapter ) - 1 < iNextStage )
			{
				if( InGameData.MaxChapter > InGameData.userLastEnterdChapter + 1 )
				{
					InGameData.userLastEnterdChapter ++;
					InGameData._userSelectChapter = InGameData.userLastEnterdChapter;
					InGameData.userLastEnterdStage = 0;
				}
			}
			else InGameData.userLastEnterdStage++;
		}
        else if (_arg.gameObject.name == "Retry_Btn")
		{
            InGameData.eResultButton = E_RESULT_BUTTON.e_ReStart;
        }
        else if (_arg.gameObject.name == "ReadyBack_BTN")
		{
            InGameData.eResultButton = E_RESULT_BUTTON.e_Ready;
        }
		else if( _arg.gameObject.name == "ItemMall_Btn" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_ItemShop;
        }
        else if ( _arg.gameObject.name == "EX_Button" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_Inventory;
        }
        else if ( _arg.gameObject.name == "Main_Btn" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_Main;
        }
        else if ( _arg.gameObject.name == "Equipleft_Btn" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_ItemShop;
        }
        else if ( _arg.gameObject.name == "Equipright_Btn" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_Smithy;
        }
        else if ( _arg.gameObject.name == "Event_Btn" )
        {
            DummyDataManager.Instance.wannaBeStrong = true;
            InGameData.eResultButton = E_RESULT_BUTTON.e_ReStart;
        }
        else if ( _arg.gameObject.name == "RankReward_Btn" )
        {
            InGameData.eResultButton = E_RESULT_BUTTON.e_Rank;
       }

		// Every path that reaches this point clears the play time and the pending experience, so
		// the next round starts from zero.
		InGameData.fGamePlaytime = 0;
		InGameData.addExp = 0;
    }



    public void StartNewResult()
    {
        // StageGold must point at the story result window before StagegetGold or CoGetExp read
        // through it.
        StageGold = InGameStoryResult;
        InGameReward.SetActive(false);

		// The popup is looked up as a sibling of the story result window. If it is missing, the
		// method returns with the reward panel already hidden.
		Transform resultParent = InGameStoryResult.transform.parent.FindChild( "ResultPopUp" );
		if( resultParent == null )	return;

		objResultPopup = resultParent.gameObject;
		objResultPopup.SetActive( true );

		StorySuccessWindowSetting( objResultPopup );
    }
}

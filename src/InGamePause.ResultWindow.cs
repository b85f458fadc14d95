/*
 * Builds and animates the story-mode result popup for InGamePause, from the experience bar and
 * reward-grade effects to the star reveal and saved progress. StorySuccessWindowSetting prepares
 * the popup and queues UpdateResultWindow on the end of the Panel_Light slide. UpdateResultWindow
 * shows the clear rank and name, then either starts CoNewGetExp at once or first advances stored
 * progress through NewSuccessStoryResult. The stars play in a chain in which each tween's
 * onFinished starts the next step: StartDisplayStarPoint, then Star2Enable, then Star3Enable,
 * ending in MoveClearWindow or MoveFailWindow. BoxOpenEffect and BoxDropEffect are chosen during
 * setup and read later by MoveItemBoxWindow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGamePause : MonoBehaviour
{
    /// <summary>
    /// Every lookup below is a direct child of inResultPopup, and a missing child returns at once,
    /// so any later steps in this method are skipped.
    /// </summary>
    void StorySuccessWindowSetting(GameObject inResultPopup)
    {
        {
            // UpdateResultWindow is added to the Panel_Light TweenPosition's onFinished, so the
            // rank and name appear only after that slide ends.
            EventDelegate showResultWindow = new EventDelegate(this, "UpdateResultWindow");
            ((TweenPosition)inResultPopup.transform.FindChild("Panel_Light").GetComponent<TweenPosition>()).onFinished.Add(showResultWindow);
        }
        {
            // Level data for the start level and the next level set the bar's range; if either is
            // missing, the bar, gained-exp label and all button wiring below are skipped.
            CharacterData_TorraLor curcharacterdata = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel);
            if(curcharacterdata == null)
            {
                return ;
            }
            CharacterData_TorraLor nextcharacterdata = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel +1);
            if(nextcharacterdata == null)
            {
                return ;
            }

            float curMaxExp = curcharacterdata.LevelUpExpPoint;
            float nextMaxExp = nextcharacterdata.LevelUpExpPoint;
            // Fill is the experience past the current level's threshold divided by the span to the
            // next one. For example, thresholds 100 and 250 with StageStartExp 160 give 60 / 150 =
            // 0.4.
            float basicCurExp = InGameData.StageStartExp - curMaxExp;
            float basicAddExp = nextMaxExp - curMaxExp;
            float subRate = 1f;
            // Equal thresholds would make the span zero, so the fill stays at 1 and the bar shows
            // full.
            if (basicAddExp != 0)
            {
                subRate = basicCurExp / basicAddExp;
            }
            UISprite expbar = ((UISprite)inResultPopup.transform.FindChild("Image_ExpBar").GetComponent<UISprite>());
            if(expbar == null)return;
            ((UIWidget)expbar).gameObject.SetActive(true);
            // ExpAmount is kept in a field so code outside this method can read or change the bar
            // after setup.
            this.ExpAmount = ((UISprite)inResultPopup.transform.FindChild("EXPBar").GetComponent<UISprite>());
            this.ExpAmount.fillAmount = subRate;

            UILabel expLable = ((UILabel)inResultPopup.transform.FindChild("Txt_ResultGainExp_Num").GetComponent<UILabel>());
            // The label shows InGameData.addExp, the experience gained, not the bar's ratio.
            expLable.text = InGameData.addExp.ToString();
        }

        {
        {
            {
                // The rank image and the rank-guide, retry, return-map and farming-list buttons
                // all send ShowStoryDetailInfo to this object through Raven_ButtonMessage.
                Transform rankback = inResultPopup.transform.FindChild("Image_Clear_Rank");

                if (rankback == null)
                    return;

                ((Raven_ButtonMessage)rankback.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)rankback.GetComponent<Raven_ButtonMessage>()).functionName = "ShowStoryDetailInfo";
            }
            {
                Transform nextback = inResultPopup.transform.FindChild("Panel_StoryMode");

                if (nextback == null)
                    return;

                nextback.gameObject.SetActive(false);
            }
            {
                Transform rankBtn = inResultPopup.transform.FindChild("Btn_Show_RankGuide");
                if (rankBtn == null)
                    return;
                ((Raven_ButtonMessage)rankBtn.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)rankBtn.GetComponent<Raven_ButtonMessage>()).functionName = "ShowStoryDetailInfo";
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Panel_Mission");
                if (tmp == null)
                    return;
                tmp.gameObject.SetActive(false);
            }
            {
                Transform retryBtn = inResultPopup.transform.FindChild("Btn_Retry");
                RetryBtn = retryBtn;
                if (retryBtn == null)
                    return;
                ((Raven_ButtonMessage)retryBtn.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)retryBtn.GetComponent<Raven_ButtonMessage>()).functionName = "ShowStoryDetailInfo";
            }
            {
                Transform returnMapBtn = inResultPopup.transform.FindChild("Btn_ReturnMap");
                if (returnMapBtn == null)
                    return;
                ((Raven_ButtonMessage)returnMapBtn.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)returnMapBtn.GetComponent<Raven_ButtonMessage>()).functionName = "ShowStoryDetailInfo";
            }
            {
                Transform prevItemBtn = inResultPopup.transform.FindChild("Btn_FarmingItemList");
                if (prevItemBtn == null)
                    return;
                ((Raven_ButtonMessage)prevItemBtn.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)prevItemBtn.GetComponent<Raven_ButtonMessage>()).functionName = "ShowStoryDetailInfo";
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Image_2step6_Clear");
                if (tmp == null)
                    return;
                tmp.gameObject.SetActive(false);
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Img_Text_Back_Size");
                if (tmp == null)
                    return;
                tmp.gameObject.SetActive(false);
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Panel_StoryMode");
                if (tmp == null)
                    return;
                tmp.gameObject.SetActive(false);
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Image_Clear");
                if (tmp == null)
                    return;
                tmp.gameObject.SetActive(false);
            }
            {
                Transform tmp = inResultPopup.transform.FindChild("Grade/Image_T_RC_001");
                Transform tmp_1 = inResultPopup.transform.FindChild("Grade/Image_T_RB_001");
                Transform tmp_2 = inResultPopup.transform.FindChild("Grade/Image_T_RA_001");
                eItemClass itemClass = eItemClass.E;
                // Starts from eItemClass.E and keeps the greatest grade among adventureRewardList
                // by the enum's ordering; an empty list leaves E, which falls to the default case.
                foreach (CRewardInfo cur_reward in adventureRewardList)
                {
                    eItemClass type = GetItemGrade(cur_reward.giveItemCode);
                    if(itemClass < type)
                        itemClass  = type;
                }
                // A or S picks RC and the white box effects, B or C picks RB and golden, and any
                // other grade picks RA and red. BoxOpenEffect and BoxDropEffect keep the chosen
                // effects for MoveItemBoxWindow.
                switch(itemClass)
                {
                    case eItemClass.A:
                    case eItemClass.S:
                        tmp.gameObject.SetActive(true);
                        tmp_1.gameObject.SetActive(false);
                        tmp_2.gameObject.SetActive(false);
                        BoxOpenEffect = inResultPopup.transform.FindChild("Image_Box_HightLight/Ef_Box_White");
                        BoxDropEffect = inResultPopup.transform.FindChild("Image_Box_Open/Ef_Box_White");
                    break;
                    case eItemClass.C:
                    case eItemClass.B:
                        tmp.gameObject.SetActive(false);
                        tmp_1.gameObject.SetActive(true);
                        tmp_2.gameObject.SetActive(false);
                        BoxOpenEffect = inResultPopup.transform.FindChild("Image_Box_HightLight/Ef_Box_Golden");
                        BoxDropEffect = inResultPopup.transform.FindChild("Image_Box_Open/Ef_Box_Golden");
                    break;
                    default:
                        tmp.gameObject.SetActive(false);
                        tmp_1.gameObject.SetActive(false);
                        tmp_2.gameObject.SetActive(true);
                        BoxOpenEffect = inResultPopup.transform.FindChild("Image_Box_HightLight/Ef_Box_Red");
                        BoxDropEffect = inResultPopup.transform.FindChild("Image_Box_Open/Ef_Box_Red");
                    break;
                }
                tmp.gameObject.SetActive(false);
                tmp_1.gameObject.SetActive(false);
                tmp_2.gameObject.SetActive(false);
            }
            {
                // Tapping Image_Box calls MoveItemBoxWindow.
                Transform itemBoxBtn = inResultPopup.transform.FindChild("Image_Box");
                if (itemBoxBtn == null)
                    return;
                ((Raven_ButtonMessage)itemBoxBtn.GetComponent<Raven_ButtonMessage>()).target = this.gameObject;
                ((Raven_ButtonMessage)itemBoxBtn.GetComponent<Raven_ButtonMessage>()).functionName = "MoveItemBoxWindow";

                MessageArg arg1 = new MessageArg();
                arg1.gameObject = itemBoxBtn.gameObject;
                // Img_ResultBox_Effect is found under the drop effect picked by the grade switch
                // above, so it must run first. FinishResultBox runs when that effect's alpha tween
                // ends.
                GameObject effectbox = ((Transform)BoxDropEffect.transform.FindChild("Img_ResultBox_Effect")).gameObject;
                 if(effectbox != null) {
                        TweenAlpha itweenalpha = effectbox.GetComponent<TweenAlpha>();
                        itweenalpha.AddOnFinished(new EventDelegate.Callback(FinishResultBox));
                }
            }
        }
        }
    }
    /// <summary>
    /// The millions digit of the code picks the table, minus 2. For example, 2001005 / 1000000 = 2,
    /// giving 0 for weapon data; 3xxxxxx is armor and 4xxxxxx accessory. Other codes return D
    /// without any lookup.
    /// </summary>
    eItemClass GetItemGrade(int itemCode)
    {
        int ret = (itemCode / 1000000) - 2;

        switch (ret)
        {
            case 0 :
                return (eItemClass)DataManager.Instance.GetWeaponData_Code(itemCode).Class;
            case 1 :
                return (eItemClass)DataManager.Instance.GetArmorData_Code(itemCode).Class;
            case 2 :
                return (eItemClass)DataManager.Instance.GetAccessoryData_Code(itemCode).Class;
            default :
                return eItemClass.D;
        }
    }
    /// <summary>
    /// Runs when the Panel_Light slide finishes. The Image_Light sibling of InGameStoryResult is
    /// the popup root, and a missing child returns before UpdateResult and the follow-up steps run.
    /// </summary>
    void UpdateResultWindow()
    {
        Transform ImageLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(ImageLight == null) return ;
        GameObject ResultObj = ((Transform)ImageLight).gameObject;
        // The rank comes from decideRank on InGameData.fGamePlaytime; StartDisplayStarPoint and
        // Star2Enable compute it the same way, so the medals and stars agree.
        eClearRating clearRank = decideRank(InGameData.fGamePlaytime);

         {
         {
            UISprite clearResult = ((UISprite)ResultObj.transform.FindChild("Image_ExpBar").GetComponent<UISprite>());
            GameObject textRankResult = ((Transform)ResultObj.transform.FindChild("Txt_Result_Normal")).gameObject;
            if (clearResult == null)
                return ;
            // The clear medals are shown only when the player is alive. A dead player skips them
            // and goes straight to the later steps.
            if (!PlayerActor.playerDead)
            {
                ((UIWidget)clearResult).gameObject.SetActive(true);
                Transform rankSclear = ((Transform)((UIWidget)clearResult).transform.FindChild("Img_MissionClear_S"));
                    if(rankSclear == null) return ;
                Transform rankAclear = ((Transform)((UIWidget)clearResult).transform.FindChild("Img_MissionClear_A"));
                    if(rankAclear == null) return ;
                Transform rankBclear = ((Transform)((UIWidget)clearResult).transform.FindChild("Img_MissionClear_B"));
                    if(rankBclear == null) return ;

                // S turns on all three medals, A or B two, and C one. Any other rating leaves them
                // as they were.
                if (clearRank == eClearRating.Rating_S)
                {
                    rankSclear.gameObject.SetActive(true);
                    rankAclear.gameObject.SetActive(true);
                    rankBclear.gameObject.SetActive(true);
                }
                else if (clearRank == eClearRating.Rating_A || clearRank == eClearRating.Rating_B)
                {
                    rankSclear.gameObject.SetActive(true);
                    rankAclear.gameObject.SetActive(true);
                    rankBclear.gameObject.SetActive(false);
                    // Below S, the label shows the S-rank target as minutes and seconds. For
                    // example, fSRank_ClearTime 125 gives 125 / 60 = 2 and 125 % 60 = 5.
                    textRankResult.GetComponent<UILabel>().text = string.Format(StringTable.Get("S_Rank_ClearTime"), (int)fSRank_ClearTime / 60, (int)fSRank_ClearTime % 60);
                    textRankResult.SetActive(true);
                }
                else if (clearRank == eClearRating.Rating_C)
                {
                    rankSclear.gameObject.SetActive(true);
                    rankAclear.gameObject.SetActive(false);
                    rankBclear.gameObject.SetActive(false);
                    textRankResult.GetComponent<UILabel>().text = string.Format(StringTable.Get("S_Rank_ClearTime"), (int)fSRank_ClearTime / 60, (int)fSRank_ClearTime % 60);
                    textRankResult.SetActive(true);
                }
            }
        }

        {
            UILabel resultpName = ((UILabel)ResultObj.transform.FindChild("Username_Result").GetComponent<UILabel>());

            if (resultpName == null)
                return;
            // The name comes from DummyDataManager's default user info, not from the current
            // session.
            resultpName.text = DummyDataManager.Instance.DefalutUserInfo.nickName;
        }
        }
        UpdateResult(ResultObj);
        // A death or a daily adventure goes straight to the experience coroutine. Any other run
        // first updates progress through NewSuccessStoryResult, which then starts the same
        // coroutine.
        if (PlayerActor.playerDead)
        {
            Coroutine returnnewgetexpMsg = StartCoroutine(CoNewGetExp(ResultObj));
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE){
            Coroutine returnnewgetexpMsg = StartCoroutine(CoNewGetExp(ResultObj));
        }
        else
        {
            NewSuccessStoryResult(ResultObj);
        }
    }
    /// <summary>
    /// Starts the star chain. The light panel is looked up as Image_Light, with
    /// Panel_Light_Intput_001 as a fallback, the same way the steps after it do.
    /// </summary>
    void StartDisplayStarPoint()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if (panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
            if(panLight == null)
                return ;
        }
        Transform effect = panLight.FindChild("Img_Star_Effect01");
        if (effect == null)
            return;
        // A dead player gets no star and sees the fail panel instead.
        if (PlayerActor.playerDead)
        {
            MoveFailWindow();
        }
        else
        {
            eClearRating clearRank = decideRank(InGameData.fGamePlaytime);
            // C stops after the first star and opens the clear window; any other rank continues
            // with Star2Enable. The follow-up is added to onFinished before the tweens are
            // enabled, so the playing tween's finish will call it.
            if (clearRank == eClearRating.Rating_C)
            {
                EventDelegate onfinished = new EventDelegate(this, "MoveClearWindow");
                ((TweenScale)effect.GetComponent<TweenScale>()).onFinished.Add(onfinished);
            }
            else
            {
                EventDelegate onfinished = new EventDelegate(this, "Star2Enable");
                ((TweenScale)effect.GetComponent<TweenScale>()).onFinished.Add(onfinished);
            }
            ((TweenScale)effect.GetComponent<TweenScale>()).enabled = true;
            ((TweenAlpha)effect.GetComponent<TweenAlpha>()).enabled = true;
            ((TweenRotation)effect.GetComponent<TweenRotation>()).enabled = true;
        }
    }
    /// <summary>
    /// Second star of the chain, called from StartDisplayStarPoint's scale tween.
    /// </summary>
    void Star2Enable()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
            if(panLight == null)
                return ;
        }
        Transform effect = panLight.FindChild("Img_Star_Effect02");
        if (effect == null)
            return;
        eClearRating clearRank = decideRank(InGameData.fGamePlaytime);
        // A or B end at two stars; S, the only rank that gets this far, goes on to Star3Enable.
        if (clearRank == eClearRating.Rating_A || clearRank == eClearRating.Rating_B)
        {
            EventDelegate onfinished = new EventDelegate(this, "MoveClearWindow");
            ((TweenScale)effect.GetComponent<TweenScale>()).onFinished.Add(onfinished);
        }
        else
        {
            EventDelegate onfinished = new EventDelegate(this, "Star3Enable");
            ((TweenScale)effect.GetComponent<TweenScale>()).onFinished.Add(onfinished);
        }

        ((TweenScale)effect.GetComponent<TweenScale>()).enabled = true;
        ((TweenAlpha)effect.GetComponent<TweenAlpha>()).enabled = true;
        ((TweenRotation)effect.GetComponent<TweenRotation>()).enabled = true;
    }
    /// <summary>
    /// Third and last star, reached only through Star2Enable, which is reached only for an S rank;
    /// it always ends in MoveClearWindow.
    /// </summary>
    void Star3Enable()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
            if(panLight == null)
                return ;
        }
        Transform effect = panLight.FindChild("Img_Star_Effect03");
        if (effect == null)
            return;
        EventDelegate onfinished = new EventDelegate(this, "MoveClearWindow");
        ((TweenScale)effect.GetComponent<TweenScale>()).onFinished.Add(onfinished);
        ((TweenScale)effect.GetComponent<TweenScale>()).enabled = true;
        ((TweenAlpha)effect.GetComponent<TweenAlpha>()).enabled = true;
        ((TweenRotation)effect.GetComponent<TweenRotation>()).enabled = true;
    }

    /// <summary>
    /// Enables the slide tween on Img_Text_Back_Size, the panel that StorySuccessWindowSetting hid
    /// during setup.
    /// </summary>
    void MoveFailWindow()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
            if(panLight == null)
                return ;
        }
        // The fail panel slides in.
        Transform Panel_Fail = panLight.FindChild("Img_Text_Back_Size");
        ((TweenPosition)Panel_Fail.GetComponent<TweenPosition>()).enabled = true;
    }

    /// <summary>
    /// The end of every successful star chain: it shows Panel_StoryMode, which setup had hidden,
    /// and marks the UI as showing a successful result.
    /// </summary>
    void MoveClearWindow()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
                if(panLight == null)
                    return ;
        }
        Transform enableButtons = panLight.FindChild("Panel_StoryMode");
        if (enableButtons == null)
            return;
        enableButtons.gameObject.SetActive(true);
        // Setting e_IN_RESULT_SUCCESS tells GameClient that the success result is on screen.
        GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_RESULT_SUCCESS;
    }

    /// <summary>
    /// Called by the Image_Box button. It slides the box in and shows the drop effect whose color
    /// matches the best reward grade.
    /// </summary>
    void MoveItemBoxWindow()
    {
        Transform panLight = ((this.InGameStoryResult.transform.parent).FindChild("Image_Light"));
        if(panLight == null){
            panLight = ((this.InGameStoryResult.transform.parent).FindChild("Panel_Light_Intput_001"));
                if(panLight == null)
                    return ;
        }
        Transform Panel_ClearList = panLight.FindChild("Image_Box");

        ((TweenPosition)Panel_ClearList.GetComponent<TweenPosition>()).enabled = true;
        // BoxDropEffect is null if setup returned before the grade block ran.
        if (BoxDropEffect != null)
        {
            BoxDropEffect.gameObject.SetActive(true);
        }

        GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_RESULT_SUCCESS;
    }

 
    /// <summary>
    /// Advances the saved chapter and stage after a successful story clear. Progress moves only
    /// when the player is at or behind the cleared point, so replaying an earlier stage leaves it
    /// unchanged.
    /// </summary>
    void NewSuccessStoryResult(GameObject inResultPopup)
    {
        // StageGold points at the same InGameStoryResult object that the popup lookups start from.
        StageGold = InGameStoryResult;
        if (DummyDataManager.Instance.GameUser.m_nProgressingChapter <= InGameData.currentChapter)
        {
            if (DummyDataManager.Instance.GameUser.m_nProgressingStage <= InGameData.currentStage +1)
            {
                int iCheckMax = 0;
                // Chapters 0–4 use the easy stage count, 5–9 normal, and 10–14 hard. Any other
                // chapter leaves iCheckMax at 0, so the chapter-advance branch below runs whenever
                // currentStage + 1 is at least 0.
                if (0 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter && DummyDataManager.Instance.GameUser.m_nProgressingChapter < 5)
                    iCheckMax = InGameData.MaxStageLevelEasy;
                else if (5 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter && DummyDataManager.Instance.GameUser.m_nProgressingChapter < 10)
                    iCheckMax = InGameData.MaxStageLevelNormal;
                else if (10 <= DummyDataManager.Instance.GameUser.m_nProgressingChapter && DummyDataManager.Instance.GameUser.m_nProgressingChapter < 15)
                    iCheckMax = InGameData.MaxStageLevelHard;

                // Clearing the last stage of a chapter advances the chapter. For example, with an
                // easy maximum of 10, clearing currentStage 9 gives 10 >= 10, so the chapter goes
                // up by one and the stage resets to 0.
                if(iCheckMax <= InGameData.currentStage+1){
                    ShowNotifyDifficultyUp();
                    DummyDataManager.Instance.GameUser.m_nProgressingChapter++;
                    // Reaching chapter 5 or 10 raises UserLimitLevel by one step, but only from 0
                    // or 1 in turn, so a repeat visit does not raise it twice. CurrentProceedLevel
                    // follows the new limit.
                    if (DummyDataManager.Instance.GameUser.m_nProgressingChapter == 5)
                    {
                        if (DummyDataManager.Instance.GameUser.UserLimitLevel == 0)
                        {
                            DummyDataManager.Instance.GameUser.UserLimitLevel += 1;
                            DummyDataManager.Instance.GameUser.CurrentProceedLevel = DummyDataManager.Instance.GameUser.UserLimitLevel;
                        }
                    }
                    else if (DummyDataManager.Instance.GameUser.m_nProgressingChapter == 10)
                    {
                        if (DummyDataManager.Instance.GameUser.UserLimitLevel == 1)
                        {
                            DummyDataManager.Instance.GameUser.UserLimitLevel += 1;
                            DummyDataManager.Instance.GameUser.CurrentProceedLevel = DummyDataManager.Instance.GameUser.UserLimitLevel;
                        }
                    }

                    DummyDataManager.Instance.AchievementList.OneTimeAchievement(3, 39, 15, DummyDataManager.Instance.GameUser.m_nProgressingChapter);

                    if (MissionPopupMgr.Instance != null){
                        MissionPopupMgr.Instance.StartMissionPopup();
                    }

                    // The stage resets before the cap below, so a capped chapter ends at stage 10
                    // instead of 0.
                    DummyDataManager.Instance.GameUser.m_nProgressingStage = 0;

                    // Past the last chapter, progress stays pinned at chapter 14, stage 10.
                    if (DummyDataManager.Instance.GameUser.m_nProgressingChapter > 14) {
                        DummyDataManager.Instance.GameUser.m_nProgressingChapter = 14;
                        DummyDataManager.Instance.GameUser.m_nProgressingStage = 10;
                    }
                }
                else if (InGameData.currentStage >= DummyDataManager.Instance.GameUser.m_nProgressingStage) {
                    // Inside a chapter, only clearing the furthest stage reached moves the stage
                    // on by one.
                    DummyDataManager.Instance.GameUser.m_nProgressingStage++;
                }

            }
        }
        // The experience coroutine starts after the progress update, whichever branch above ran.
        Coroutine returnnewgetexpMsg = StartCoroutine(CoNewGetExp(inResultPopup));
    }
}
public partial class InGamePause
{
    /// <summary>
    /// The coroutine body lives in ResultExpCoroutine. This method only fills it with the popup,
    /// given as both inResultPopup and BossResultObject, and with this InGamePause as Owner, then
    /// returns it for StartCoroutine.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    IEnumerator CoNewGetExp(GameObject inResultPopup)
    {
        return new ResultExpCoroutine(){inResultPopup = inResultPopup, BossResultObject = inResultPopup, Owner = this};
    }
}

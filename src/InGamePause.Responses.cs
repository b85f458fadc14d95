using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class InGamePause : MonoBehaviour
{   
    private void            OnBattleEndResponse(HttpGameServer.ProtocolBattleEnd.Res res)
    {
        if( null == res )
            return;

        if ( HttpGameServer.PacketResultCode.SUCCESS == res.resultCode )
            m_bPostFlag_PVP = true;

        // The PVP result is shown whatever the result code; only SUCCESS sets the post flag. A
        // null response shows nothing. The window opens with the match's win or loss mark and
        // its button.
        bool win = GameClient.Instance.pvpGameModeInfo.Result == 1;
        InGamePVPResult.SetActive( true );
        ( win ? PvpWinObj : PvpLoseObj ).SetActive( true );
        StartCoroutine( ShowPVPResult(win, res.befScore, res.giveScore, res.totalScore, res.winStreakScore, res.winStreakCount, res.winStreakRewardItem, false) );
        ButtonDisplay();
    }

    private void            CancelInvokeAndOpenShop()
    {
        // Cancels any pending InvokeAutoShop so the shop does not open a second time.
        CancelInvoke( "InvokeAutoShop" );
        UIMainShop(new MessageArg());
    }

    private static bool     IsProgressingQuestStory(StoryData data)
    {
        // Matches by quest code only.
        return data.code == DummyDataManager.Instance.GameUser.m_nProgressingQuestCode;
    }

    private void            OpenMainShop()
    {
        // Unlike ReturnToMainShop, this leaves a pending InvokeAutoShop in place.
        UIMainShop(new MessageArg());
    }

    private void            ReturnToMainShop()
    {
        CancelInvoke( "InvokeAutoShop" );
        UIMainShop(new MessageArg());
    }

    private void            OpenMainShopNow()
    {
        UIMainShop(new MessageArg());
    }

    private void            OnClearWeeklyDungeonResponse(HttpGameServer.ProtocolClearWeeklyDungeon.Res res)
    {
        // Null responses are dropped without a request.
        if(res != null)
            RequestProtocolClearWeeklyDungeon(res);
    }

    private void            OnClearWeeklyDungeonReply(HttpGameServer.ProtocolClearWeeklyDungeon.Res res)
    {
        if (res != null)
            RequestProtocolClearWeeklyDungeon(res);
    }

#if UNBUILT_COPY
    // A second copy of sItemInfoSet: the one built is in InGamePause.DailyAndPvpResult.cs.
    public struct sItemInfoSet
    {
        public sItemInfoSet(string _name, string _ablity, string _grade, string _frame) {
            sName	= _name;
            sAblity = _ablity;
            sGrade	= _grade;
            sFrame	= _frame;
        }
        
        public string   sName;
        public string   sAblity;
        public string   sGrade;
        public string   sFrame;
    }
#endif

    /// <summary>
    /// Hand-written coroutine. State 0 starts, 1 waits each frame for the cinematic, 2 steps the
    /// slow motion, and 3 yields the next 0.1 s wait. Reset throws, so start a new instance
    /// instead.
    /// </summary>
    private sealed class CinematicPauseIterator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal CinematicController.CinematicType cinematicType;
        internal PlayerStateFSMGeneral actionTargetFSM;
        internal float elapsedTime;
        internal int state;
        internal object current;
        internal CinematicController.CinematicType savedCinematicType;
        internal PlayerStateFSMGeneral savedActionTargetFSM;
        internal InGamePause owner;

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        public bool MoveNext()
        {
            // Casting -1 to uint sends it to default, so a finished or disposed routine returns
            // false.
            uint _uint = (uint) this.state;
            this.state = -1;
            switch (_uint)
            {
                case 0:
                    this.owner.HideInGameUI();
                    this.owner.StartCinematicAction(this.cinematicType, this.actionTargetFSM);
                    // With a cinematic controller present, the routine only waits for the action
                    // to stop and then ends. The slow-motion steps run only when there is no
                    // controller.
                    if (null != this.owner.cinematicController)
                    {
                        return WaitCinematicAction();
                    }
                    this.elapsedTime -= Time.deltaTime;
                    return WaitSlowMotionStep();

                case 1:
                    return WaitCinematicAction();

                case 2:
                    this.elapsedTime += Time.deltaTime;
                    // Each pass lowers the scale by 0.01, clamped to 0..100. From 1.0 it takes
                    // about 51 passes to reach 0.49, which ends the slow motion. WaitForSeconds
                    // counts scaled time, so each 0.1 s wait lasts longer in real time as the
                    // scale drops: at scale 0.5 it is about 0.2 s real.
                    Time.timeScale = Mathf.Clamp(Time.timeScale - 0.01f, 0f, 100f);

                    // Below half speed the slow motion ends and normal speed is restored in the
                    // same step. A scale already under 0.5 on entry ends after one pass.
                    if (0.5f > Time.timeScale)
                    {
                        Time.timeScale = 1f;
                        return false;
                    }

                    this.current = null;
                    this.state = 3;
                    return true;

                case 3:
                    return WaitSlowMotionStep();

                default:
                    return false;
            }
        }

        private bool WaitCinematicAction()
        {
            if (this.owner.cinematicController.IsPlayAction)
            {
                this.current = null;
                this.state = 1;
                return true;
            }

            return false;
        }

        private bool WaitSlowMotionStep()
        {
            this.current = new WaitForSeconds(0.1f);
            this.state = 2;
            return true;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Game end coroutine: it waits for the cinematic or 1 s, shows the mode popup, then reports
    /// the result to the server. State 3 is the delayed report after a quest death.
    /// </summary>
    private sealed class GameEndIterator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal float timeOffset;
        internal int damageDealt;
        internal BossRaidManager.DamageInfo playerDamageInfo;
        internal int bossHp;
        internal int playtimeSeconds;
        internal HttpGameServer.GameEndResult bossRaidResult;
        internal HttpGameServer.BossRaidInfo selectedBossRaid;
        internal HttpGameServer.GameEndResult questResult;
        internal HttpGameServer.GameEndResult adventureResult;
        internal int chapterNumber;
        internal int stageNumber;
        internal short starCount;
        internal int state;
        internal object current;
        internal InGamePause owner;

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        public bool MoveNext()
        {
            uint _uint = (uint) this.state;
            this.state = -1;
            switch (_uint)
            {
                case 0:
                    ActiveUIPool.Instance.DestroyPools();
                    // Disables the parent's collider so it takes no more touches while the game
                    // end runs.
                    this.owner.transform.parent.GetComponent<BoxCollider>().enabled = false;
                    this.timeOffset -= Time.deltaTime;
                    if (null != this.owner.cinematicController)
                    {
                        return WaitCinematicAction();
                    }
                    this.current = new WaitForSeconds(1f);
                    this.state = 2;
                    return true;

                case 1:
                    return WaitCinematicAction();

                case 2:
                    return ShowEndPopup();

                case 3:
                    RequestGameEnd();
                    return false;

                default:
                    return false;
            }
        }

        private bool WaitCinematicAction()
        {
            if (this.owner.cinematicController.IsPlayAction)
            {
                this.current = null;
                this.state = 1;
                return true;
            }

            // Clearing the reference makes later checks treat the cinematic as finished.
            this.owner.cinematicController = null;
            return ShowEndPopup();
        }

        private bool ShowEndPopup()
        {
            // Restores normal speed before the result popups open, in case slow motion left time
            // scaled down.
            Time.timeScale = 1f;
            switch (GlobalVar.GameMode)
            {
                case EGameMode.E_GM_ARCADE:
                    this.owner.ArcadePopUp();
                    break;

                case EGameMode.E_GM_PVP_1vs1:
                case EGameMode.E_GM_PVP_3vs3:
                case EGameMode.E_GM_PVP_Friendly:
                    this.owner.PVPModePopup();
                    break;
            }

            // A quest lost by death waits 3 seconds before reporting; the report runs in state 3.
            if (GlobalVar.GameMode == EGameMode.E_GM_QUEST && PlayerActor.playerDead)
            {
                this.current = new WaitForSeconds(3f);
                this.state = 3;
                return true;
            }

            RequestGameEnd();
            return false;
        }

        private void RequestGameEnd()
        {
            switch (GlobalVar.GameMode)
            {
                case EGameMode.E_GM_ARCADE:
                    InGameData.loadImageIndex = 3;
                    break;

                case EGameMode.E_GM_BOSSRAID:
                    InGameData.loadImageIndex = 4;
                    break;

                case EGameMode.E_GM_QUEST:
                    InGameData.loadImageIndex = 2;
                    break;

                case EGameMode.E_GM_STORY:
                    InGameData.loadImageIndex = 1;
                    break;

                case EGameMode.E_GM_PVP_1vs1:
                case EGameMode.E_GM_PVP_3vs3:
                case EGameMode.E_GM_PVP_Friendly:
                    InGameData.loadImageIndex = 5;
                    break;
            }

            if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
            {
                if (GlobalVar.bStartQuest)
                {
                    // From here on, every read of GlobalVar.GameMode sees quest rather than boss
                    // raid.
                    GlobalVar.GameMode = EGameMode.E_GM_QUEST;
                }

                this.damageDealt = 0;
                this.playerDamageInfo = GameClient.BossRaidManager.GetPlayerDamageInfo();

                if (this.playerDamageInfo != null)
                {
                    this.damageDealt = this.playerDamageInfo.damage;
                }

                this.bossHp = GameClient.BossRaidManager.BossHP;
                // Play time is truncated to whole seconds.
                this.playtimeSeconds = (int) InGameData.fGamePlaytime;
                this.bossRaidResult = HttpGameServer.GameEndResult.Fail;

                if (GameClient.BossRaidManager.IsBossRaidClear)
                {
                    this.bossRaidResult = HttpGameServer.GameEndResult.Success;
                }

                this.selectedBossRaid = GameClient.BossRaidManager.SelectBossRaidInfo;
                HttpGameServer.RequestBossRaidClear(this.selectedBossRaid.gsn, GameClient.BossRaidManager.IsBossRaidClear, this.playtimeSeconds, InGameData.nPotionUseCnt, this.bossRaidResult, this.OnBossRaidClearResponse);
            }
            else
            {
                // 1vs1 PVP sends no request here; only the load image is set.
                if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
                    InGameData.loadImageIndex = 5;
                else if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
                {
                    // Only a surviving player clears the daily adventure, but the UI state moves
                    // to the result either way.
                    if (!PlayerActor.playerDead)
                        this.owner.OnClearDailyAdventure();

                    GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_RESULT_SUCCESS;
                }
                else if (GlobalVar.GameMode == EGameMode.E_GM_QUEST)
                {
                    // The quest counts as complete exactly when the player is alive.
                    InGameData.bComplete = !PlayerActor.playerDead;
                    this.questResult = HttpGameServer.GameEndResult.Fail;

                    if (InGameData.bComplete)
                    {
                        this.questResult = HttpGameServer.GameEndResult.Success;
                    }

                    GameClient.Instance.InGameUIStats = eInGameUIStats.e_IN_RESULT_SUCCESS;
                    HttpGameServer.RequestClearQuest(InGameData.bComplete, InGameData.currentChapter, InGameData.currentStage, InGameData.nPotionUseCnt, (int) InGameData.fGamePlaytime, this.questResult, this.OnClearQuestResponse);
                    this.owner.CommonLog_GameEnd();
                }
                else
                {
                    // Every mode not matched above, story included, reports as an adventure clear.
                    this.adventureResult = HttpGameServer.GameEndResult.Fail;
                    InGameData.bComplete = !PlayerActor.playerDead;

                    if (InGameData.bComplete)
                    {
                        this.adventureResult = HttpGameServer.GameEndResult.Success;
                    }

                    // InGameData holds chapter and stage as indices; the request sends each plus
                    // one. For example, chapter 0, stage 2 is sent as 1 and 3.
                    this.chapterNumber = InGameData.currentChapter + 1;
                    this.stageNumber = InGameData.currentStage + 1;
                    // A failed run always reports zero stars; otherwise the stars come from the
                    // rank for the play time.
                    this.starCount = !InGameData.bComplete ? ((short) 0) : this.owner.RankToStarCount(this.owner.decideRank(InGameData.fGamePlaytime));
                    HttpGameServer.RequestClearAdventure(InGameData.dungeonUniqueKey, this.chapterNumber, this.stageNumber, InGameData.bComplete, InGameData.addExp, InGameData.StageGetGold, (int) InGameData.fGamePlaytime, this.starCount, InGameData.nPotionUseCnt, this.adventureResult, this.OnClearAdventureResponse);

                    this.owner.CommonLog_GameEnd();
                }
            }
        }

        /// <summary>
        /// The boss raid window is built for any non-null response, whatever its result code.
        /// </summary>
        internal void OnBossRaidClearResponse(HttpGameServer.ProtocolBossRaidClear.Res res)
        {
            if (null == res)
                return;

            Transform transform = ((GameObject)Instantiate(UIManager.Instance.BossRaidResult.Load())).transform;
            // The child is found by name. If "RewardItem" is renamed in the prefab, FindChild
            // returns null and this line throws.
            this.owner.objRewardItem = transform.FindChild("RewardItem").gameObject;
            // After reparenting, local position and scale are reset so the window sits at the
            // parent's origin at unit scale.
            transform.parent = this.owner.InGameStoryResult.transform.parent;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            // Only plain SUCCESS sets the post flag. The weekly bonus codes leave it false,
            // although they are treated as successes below.
            if (HttpGameServer.PacketResultCode.SUCCESS == res.resultCode)
            {
                this.owner.PostFlag_Boss = true;
            }
            else
            {
                this.owner.PostFlag_Boss = false;
            }

            if (null != res.giveItemInfo)
            {
                this.owner.rewardItemBoss = new CRewardInfo();
                this.owner.rewardItemBoss.Init();
                this.owner.rewardItemBoss.giveISN = res.giveItemInfo.giveISN;
                this.owner.rewardItemBoss.giveItemCode = res.giveItemInfo.itemCode;
                this.owner.rewardItemBoss.giveCnt = res.giveItemInfo.itemCnt;
                this.owner.rewardItemBoss.onlyCharIdx = res.giveItemInfo.onlyCharIdx;
                this.owner.rewardItemBoss.level = res.giveItemInfo.level;
                this.owner.rewardItemBoss.maxLv = res.giveItemInfo.maxLv;
                this.owner.rewardItemBoss.exp = res.giveItemInfo.exp;
                this.owner.rewardItemBoss.enhanceLv = res.giveItemInfo.enhanceLv;
                this.owner.rewardItemBoss.postGiveItem = res.giveItemInfo.postGiveItem;

                // There are always three option slots, filled from the three option fields.
                ItemOptionData[] dataArray = new ItemOptionData[3];

                for (int index = 0; index < dataArray.Length; index++)
                {
                    dataArray[index] = new ItemOptionData();
                }

                dataArray[0].OptionDataType = (OptionType) res.giveItemInfo.optionType1;
                dataArray[0].OptionDataValue = res.giveItemInfo.optionValue1;
                dataArray[1].OptionDataType = (OptionType) res.giveItemInfo.optionType2;
                dataArray[1].OptionDataValue = res.giveItemInfo.optionValue2;
                dataArray[2].OptionDataType = (OptionType) res.giveItemInfo.optionType3;
                dataArray[2].OptionDataValue = res.giveItemInfo.optionValue3;
                this.owner.rewardItemBoss.OptionDataArray = dataArray;
                GameCenterController.Instance.SubmitScoreItem(res.giveItemInfo.giveISN, res.giveItemInfo.itemCode, res.giveItemInfo.itemCnt);
            }

            if (GameClient.BossRaidManager.IsBossRaidClear)
            {
                // Either weekly bonus code shows the weekly bonus in the reward window.
                if ((HttpGameServer.PacketResultCode.WEEKLY_BONUS_SUCCESS == res.resultCode) || (HttpGameServer.PacketResultCode.WEEKLY_BONUS_ITEM_SUCCESS == res.resultCode))
                {
                    this.owner.InGameReward.GetComponent<InGameResult>().ShowBossRaidRewardItemAndScore(transform.gameObject, res.clearScore, res.totalScore, true);
                    this.owner.BossSuccessWindowSetting(transform.gameObject, false);
                }
                else
                {
                    this.owner.InGameReward.GetComponent<InGameResult>().ShowBossRaidRewardItemAndScore(transform.gameObject, res.clearScore, res.totalScore, false);
                    this.owner.BossSuccessWindowSetting(transform.gameObject, false);
                }
            }
            else
            {
                // A failed raid still shows the total score, with the weekly bonus flag from the
                // same two codes.
                this.owner.InGameReward.GetComponent<InGameResult>().ShowBossRaidRewardFailScore(transform.gameObject, res.totalScore, (HttpGameServer.PacketResultCode.WEEKLY_BONUS_SUCCESS == res.resultCode) || (HttpGameServer.PacketResultCode.WEEKLY_BONUS_ITEM_SUCCESS == res.resultCode));
            }

            DummyDataManager.Instance.GameUser.m_RaidCount = res.raidCnt;
            this.owner.ShowResult();
        }

        internal void OnClearQuestResponse(HttpGameServer.ProtocolClearQuest.Res res)
        {
            if( null == res )
                return;

            // Negative result codes end here and no result is shown.
            if( 0 > res.resultCode )
                return;
            // Only a quest started with bStartQuest is handled; otherwise the response changes
            // nothing.
            if (GlobalVar.bStartQuest)
            {
                GameClient.MyEventItemMnger.RevertEquipItem();
                InGameSave.Save();

                this.owner.rewardInfo.Init();
                this.owner.rewardInfo.giveISN = res.giveISN;
                this.owner.rewardInfo.giveItemCode = res.giveItemCode;
                this.owner.rewardInfo.giveCnt = res.giveItemCnt;
                this.owner.rewardInfo.onlyCharIdx = res.onlyCharIdx;
                this.owner.rewardInfo.level = res.level;
                this.owner.rewardInfo.maxLv = res.maxLv;
                this.owner.rewardInfo.exp = res.exp;
                this.owner.rewardInfo.enhanceLv = res.enhanceLv;
                this.owner.rewardInfo.OptionDataArray = res.OptionDataArray;
                GameCenterController.Instance.SubmitScoreItem(res.giveISN, res.giveItemCode, res.giveItemCnt);
                
                // A successful clear with giveISN -1 is the full-inventory case and raises that
                // message box.
                if (HttpGameServer.PacketResultCode.SUCCESS == res.resultCode && -1L == res.giveISN)
                {
                    this.owner.bShowFullInvenMessageBox = true;
                }

                this.owner.ShowResult();
                // The flag is cleared only after the result is shown.
                GlobalVar.bStartQuest = false;

                if (InGameData.bComplete)
                {
                    // Chapter and stage progress are compared separately and only ever raised.
                    // Replaying an earlier stage never lowers them.
                    if (DummyDataManager.Instance.GameUser.m_nProgressingStoryChapter < InGameData.currentChapter)
                    {
                        DummyDataManager.Instance.GameUser.m_nProgressingStoryChapter = InGameData.currentChapter;
                    }

                    if (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage < InGameData.currentStage)
                    {
                        DummyDataManager.Instance.GameUser.m_nProgressingStoryStage = InGameData.currentStage;
                    }
                }
            }
        }

        internal void OnClearAdventureResponse(HttpGameServer.ProtocolClearAdventure.Res res)
        {
            if( null == res )
                return;

            // The gold total starts from the gold picked up in the stage, and reward gold adds on
            // top. For example, 120 stage gold plus a 30-gold reward submits 150.
            int num = InGameData.StageGetGold;
            int eqpCnt = 0;
            this.owner.CheckReviewProc();

            if (null != res.rewardItem)
            {
                using (List<HttpGameServer.ClearRewardItemInfo>.Enumerator enumerator = res.rewardItem.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        HttpGameServer.ClearRewardItemInfo _info = enumerator.Current;
                        CRewardInfo _item = new CRewardInfo();

                        _item.Init();
                        _item.giveISN = _info.giveISN;
                        _item.giveItemCode = _info.itemCode;
                        _item.giveCnt = _info.itemCnt;
                        _item.onlyCharIdx = _info.onlyCharIdx;
                        _item.level = _info.level;
                        _item.maxLv = _info.maxLv;
                        _item.exp = _info.exp;
                        _item.enhanceLv = _info.enhanceLv;
                        _item.postGiveItem = _info.postGiveItem;

                        ItemOptionData[] _dataArray = new ItemOptionData[3];

                        for (int i = 0; i < _dataArray.Length; i++)
                            _dataArray[i] = new ItemOptionData();

                        _dataArray[0].OptionDataType = (OptionType) _info.optionType1;
                        _dataArray[0].OptionDataValue = _info.optionValue1;
                        _dataArray[1].OptionDataType = (OptionType) _info.optionType2;
                        _dataArray[1].OptionDataValue = _info.optionValue2;
                        _dataArray[2].OptionDataType = (OptionType) _info.optionType3;
                        _dataArray[2].OptionDataValue = _info.optionValue3;
                        _item.OptionDataArray = _dataArray;
                        // Entries are appended; the list is not cleared here.
                        this.owner.adventureRewardList.Add( _item );

                        // Gold items add their count to the gold total; every other item adds its
                        // count to the equipment total.
                        if( true == GameCenterController.Instance.IsItemGold(_info.giveISN, _info.itemCode) )
                            num += _info.itemCnt;
                        else 
                            eqpCnt += _info.itemCnt;
                    }
                }
            }

            // A zero total submits nothing.
            if( 0 < num  ) GameCenterController.Instance.SubmitScoreItem_Gold(num);
            if( 0 < eqpCnt)GameCenterController.Instance.SubmitScoreItem_Equip(eqpCnt);
            
            AchievementManager.Instance.UpdateStarRatingInfo(InGameData.currentChapter, InGameData.currentStage, this.starCount);
            GameClient.BossRaidManager.NewBossRaid = res.bossRaid;

            if (GlobalVar.GameMode != EGameMode.E_GM_QUEST && !GlobalVar.bStartQuest)
            {
                // A null or empty list, or a first entry whose itemCode and giveISN are both -1, gets the
                // plain result window with no reward or guild info.
                if (null == res.rewardItem || 0 == res.rewardItem.Count || (-1 == res.rewardItem[0].itemCode && -1 == res.rewardItem[0].giveISN))
                {
                    Transform transform = ((GameObject)Instantiate(UIManager.Instance.AdventureResult.Load())).transform;
                    transform.parent = this.owner.InGameStoryResult.transform.parent;
                    transform.localPosition = Vector3.zero;
                    transform.localScale = Vector3.one;
                    this.owner.ShowResult();
                }
                else
                {
                    Transform _trBase = ((GameObject)Instantiate(UIManager.Instance.AdventureResult.Load())).transform;
                    _trBase.parent = this.owner.InGameStoryResult.transform.parent;
                    _trBase.localPosition = Vector3.zero;
                    _trBase.localScale = Vector3.one;

                    this.owner.objRewardItemStat = _trBase.FindChild("RewardItem").gameObject;
                    this.owner.objGuildnfo = _trBase.FindChild("GuildInfo").gameObject;
                    _trBase.FindChild("BTRetry").gameObject.SetActive(false);
                    // The window starts hidden with retry turned off, and is handed to
                    // ShowNewRewardItem.
                    _trBase.gameObject.SetActive(false);

                    this.owner.InGameReward.GetComponent<InGameResult>().ShowNewRewardItem(_trBase.gameObject);
                    this.owner.rewardGuildExp = res.guildExp;
                    this.owner.rewardGuildPoint = res.guildPoint;
                    this.owner.rewardGuildCP = res.guildCp;

                    // The guild line shows only for guild members who did not die. The CP text
                    // always shows; experience is appended only when above zero.
                    if (GameClient.MyGuildManager.IsJoinGuild() && !PlayerActor.playerDead)
                    {
                        this.owner.objGuildnfo.SetActive(true);
                        string _temp = string.Empty;
                        string tempCPNum = string.Format(StringTable.Get(0x54342L), this.owner.rewardGuildCP);

                        if (0 >= this.owner.rewardGuildExp)
                            _temp = tempCPNum;
                        else
                        {
                            string tempExpNum = string.Format(StringTable.Get(0x54367L), this.owner.rewardGuildExp);
                            _temp = string.Format("{0}     {1}", tempCPNum, tempExpNum);
                        }

                        this.owner.objGuildnfo.transform.FindChild("Text").GetComponent<UILabel>().text = _temp;
                    }

                    this.owner.ShowResult();
                }
            }
            else
            {
                // Quest runs revert event equipment and save before the result shows. The flag is
                // cleared last.
                GameClient.MyEventItemMnger.RevertEquipItem();
                InGameSave.Save();
                this.owner.ShowResult();
                GlobalVar.bStartQuest = false;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed class FailQuestContext : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal string title;
        internal string message;
        internal int state;
        internal object current;
        internal InGamePause owner;

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        public bool MoveNext()
        {
            uint _uint = (uint) this.state;
            this.state = -1;
            switch (_uint)
            {
                case 0:
                    // Starting at the end with speed -1 plays the "reverse" clip backwards.
                    this.owner.Complet_BG.animation["reverse"].normalizedTime = 1f;
                    this.owner.Complet_BG.animation["reverse"].speed = -1f;
                    this.owner.Complet_BG.animation.Play("reverse");
                    this.owner.ModeName.animation["reverse"].normalizedTime = 1f;
                    this.owner.ModeName.animation["reverse"].speed = -1f;
                    this.owner.ModeName.animation.Play("reverse");
                    // The message box opens one second after the animations start.
                    this.current = new WaitForSeconds(1f);
                    this.state = 1;
                    return true;

                case 1:
                    this.title = StringTable.Get(0x700CAL);
                    this.message = StringTable.Get(0x700F9L);
                    MessageBox.Show(this.title, this.message, true, this.OnPopupConfirmed, MessageBox.PopupDepth.RefPrefab);
                    this.state = -1;
                    break;
            }
            return false;
        }

        internal void OnPopupConfirmed()
        {
            // Confirming the failure popup always returns to the main shop.
            this.owner.UIMainShop(new MessageArg());
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed class FailStoryContext : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal Transform failWindowTransform;
        internal GameObject failWindowObject;
        internal int state;
        internal object current;
        internal InGamePause owner;

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        public bool MoveNext()
        {
            int num = this.state;
            this.state = -1;
            if (num == 0)
            {
                // StageGold is pointed at the story result before the sibling "StageGold" is
                // looked up.
                this.owner.StageGold = this.owner.InGameStoryResult;
                this.owner.StorySuccess.SetActive(false);
                this.owner.StoryFail.SetActive(false);
                this.failWindowTransform = this.owner.InGameStoryResult.transform.parent.FindChild("StageGold");
                // If there is no "StageGold" sibling, both story windows stay hidden and no fail
                // window shows.
                if (!(null == this.failWindowTransform))
                {
                    this.failWindowObject = this.failWindowTransform.gameObject;
                    this.failWindowObject.SetActive(true);
                    this.owner.StoryFailWindowSetting(this.failWindowObject);
                }
            }
            // This routine never yields; all its work happens in the first MoveNext.
            return false;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    private sealed partial class ArcadeResultRoutine : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal PlayMakerFSM ArcadeFsm;
        internal Transform ScoreLabelTransform;
        internal int state;
        internal object CurrentValue;
        internal InGamePause Owner;

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.CurrentValue;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.CurrentValue;
            }
        }
    }
}

/*
 * Drives the guild war lobby screen. Start runs CoInit, which caches the rank list component,
 * requests the guild's rank and the members' war points, and then, in that request's callback,
 * fills the guild labels and the rank list and asks for the daily reward data. Two coroutines run
 * alongside: one redraws the break-time gauge every 30 seconds and one shows the time left until
 * UTC midnight every second. Tab clicks arrive as MessageArg calls and switch the rank list. The
 * popup open and close methods toggle their panels and one shared parent collider, and keep
 * GameClient's current stage in step with the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using StaticHolders;
using UnityEngine;
using UnityEngine.UI;

public class UIGuildWar_Search : MonoBehaviour
{
    public UILabel GuildWarRank;

    public UILabel GuildWarRankPercent;

    public UILabel GuildWarPoint;

    public UILabel myGuildWarPoint;

    public GameObject guildRankList;

    public UIGrid grid;

    public UIGrid rewardGrid;

    public GameObject contributeTab;

    public GameObject guildRankTab;

    public GameObject lastSeasonRankTab;

    public GameObject rewardListPanel;

    public GameObject dailyRewardListPanel;

    public GameObject joinRewardListPanel;

    public GameObject MemberPrefab;

    public GameObject GuildPrefab;

    public GameObject RewardPrefab;

    public UILabel DailyRewardGrade;

    public UISprite DailyRewardGauge;

    public UILabel DailyRewardGaugeLabel;

    public UISprite BreakTime_Guage;

    public UILabel BreakTime_Explain;

    public UILabel JoinRewardCount;

    public UISprite JoinRewardGauge;

    public UILabel JoinRewardGaugeLabel;

    public UISprite JoinRewardIcon;

    public UILabel JoinRewardLabel;

    public GameObject joinRewardEffect;

    public UILabel RemainTime;

    public UILabel Notice;

    /// <summary>
    /// Assigned in CoInit. OnEnable treats a non-null value as proof that CoInit has already run.
    /// </summary>
    protected GuildRankList m_RankList;

    /// <summary>
    /// Records which list is showing so that ShowPage can ignore a click on the tab already open.
    /// </summary>
    private UIGuildWar_Search.GuildWarTab currentTab;

    private static int JOIN_REWARD_ACHEIVEMENT_CODE;

    private static int RankRewardIndex;

    public UIGuildWar_Search()
    {
    }

    private static void OnGuildRankReceived(int inRes)
    {
    }

    /// <summary>
    /// Sets the daily gauge to the progress between the current grade's threshold and the next one.
    /// For example, with dayScore 150, current condition 100 and required 200, the span is 100 and
    /// the progress is 50, giving 0.5 and "50%". A score of 0 or less starts at 0. The check that
    /// follows then forces 1 whenever the progress reaches the span, and it also overrides that
    /// zero.
    /// </summary>
    private void OnMyGuildInfoReceived(int inRes)
    {
        int dayScore = GameClient.MyGuildManager.MyGuildInfo.dayScore;
        int dayRewardCurrentCondition = DataManager.Instance.GetGuildDayRewardCurrentCondition(dayScore);
        int num = DataManager.Instance.GetGuildDayRewardRequireCondition(dayScore);
        float single = (float)(num - dayRewardCurrentCondition);
        float dayScore1 = (float)(dayScore - dayRewardCurrentCondition);
        float fillAmount = (dayScore <= 0 ? 0f : dayScore1 / single);
        if (dayScore1 >= single)
        {
            fillAmount = 1f;
        }
        this.DailyRewardGrade.text = string.Format(StringTable.Get(StringLookup.GetString2(101359)), DataManager.Instance.GetGuildDayRewardGrade(dayScore));
        this.DailyRewardGauge.fillAmount = fillAmount;
        // The cast truncates, so 0.999 shows as "99%".
        this.DailyRewardGaugeLabel.text = string.Concat(((int)(fillAmount * 100f)).ToString(), "%");
    }

    /// <summary>
    /// Loops for the life of the coroutine, refreshing every 30 seconds. It is started by name so
    /// that StopCoroutine with the same name in OnDisable can stop it.
    /// </summary>
    private IEnumerator BreakTime_Update()
    {
        float progress = 0f;
        string explainText = string.Empty;
        while (true)
        {
            progress = BreakTime_Function.GetRemainTime_Prograss();
            explainText = BreakTime_Function.GetRemainTime_Explain();
            // Outside the play period, the gauge is drawn full and grey and a fixed text replaces
            // the remaining-time explanation.
            if (!BreakTime_Function.GetRemainTime_IsPlay())
            {
                if (this.BreakTime_Guage != null)
                {
                    this.BreakTime_Guage.fillAmount = 1f;
                    this.BreakTime_Guage.color = new Color(0.7f, 0.7f, 0.7f);
                }
                if (this.BreakTime_Explain != null)
                {
                    this.BreakTime_Explain.text = StringTable.Get(StringLookup.GetString2(216856));
                }
            }
            else
            {
                if (this.BreakTime_Guage != null)
                {
                    this.BreakTime_Guage.fillAmount = progress;
                }
                if (this.BreakTime_Explain != null)
                {
                    this.BreakTime_Explain.text = explainText;
                }
            }
            yield return new WaitForSeconds(30f);
        }
    }

    /// <summary>
    /// Restores CurrentStage from the top of the stage stack only when this popup is the current
    /// stage. The parent collider and the panel are switched off either way.
    /// </summary>
    public void CloseDailyRewardListWindow()
    {
        if (GameClient.Instance.CurrentStage == UIStats.e_GUILD_DAILY_REWARD_POPUP)
        {
            UIBackButton.Instance.isBackState = false;
            GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
        }
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = false;
        this.dailyRewardListPanel.SetActive(false);
    }

    private void CloseJoinRewardListWindow()
    {
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = false;
        this.joinRewardListPanel.SetActive(false);
    }

    public void CloseRewardList()
    {
        this.rewardListPanel.SetActive(false);
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = false;
        if (GameClient.Instance.CurrentStage == UIStats.e_GUILD_REWARD_LIST_POPUP)
        {
            // Peek needs at least one stage on the stack, so the stage is left unchanged when the
            // stack is empty.
            if (GameClient.Instance.UIStage.Count > 0)
            {
                UIBackButton.Instance.isBackState = false;
                GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
            }
        }
    }

    /// <summary>
    /// DestroyImmediate removes the child at once, so childCount drops on each pass. A deferred
    /// Destroy would leave the child in place and the loop would never end.
    /// </summary>
    private void ClearGrid()
    {
        if (this.grid == null)
        {
            return;
        }
        while (0 < this.grid.gameObject.transform.childCount)
        {
            UnityEngine.Object.DestroyImmediate(this.grid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Same removal loop as ClearGrid, but it does not check whether rewardGrid is null.
    /// </summary>
    private void ClearRewardGrid()
    {
        while (0 < this.rewardGrid.gameObject.transform.childCount)
        {
            UnityEngine.Object.DestroyImmediate(this.rewardGrid.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Forwards the tab message to the daily reward panel. Nothing happens if the panel has no
    /// GuildWarDailyReward.
    /// </summary>
    private void ClickDailyRewardTab( MessageArg _arg)
    {
        GuildWarDailyReward component = this.dailyRewardListPanel.GetComponent<GuildWarDailyReward>();
        if (component == null)
        {
            return;
        }
        component.ShowPage(_arg);
    }

    /// <summary>
    /// m_RankList must be set before the points callback below uses it. The break-time text is
    /// drawn once right away because the coroutine's first pass only comes later.
    /// </summary>
    private void CoInit()
    {
        this.m_RankList = this.guildRankList.GetComponent<GuildRankList>();
        // Since the tab already reads e_Contribut, a ShowPage call for the contribution tab
        // returns early. That list is filled by the callback below instead.
        this.currentTab = UIGuildWar_Search.GuildWarTab.e_Contribut;
        this.FindObject();
        this.SetJoinRewardData();
        if (this.BreakTime_Guage != null)
        {
            this.BreakTime_Guage.fillAmount = BreakTime_Function.GetRemainTime_Prograss();
        }
        if (this.BreakTime_Explain != null)
        {
            this.BreakTime_Explain.text = BreakTime_Function.GetRemainTime_Explain();
        }
        base.StartCoroutine("BreakTime_Update");
        GuildManager myGuildManager = GameClient.MyGuildManager;
        myGuildManager.GetMyGuildRank(new Action<int>(UIGuildWar_Search.OnGuildRankReceived), true);
        // Runs once the members' war points have been updated. It redraws the guild labels,
        // reloads the contribution list and then requests guild info for the daily gauge.
        GameClient.MyGuildManager.UpdateMembersGuildWarPoint(new Action<int>((int res) => {
            this.UpdateMyGuildInfo(GameClient.MyGuildManager.MyGuildInfo);
            this.m_RankList.Reflash(UIGuildWar_Search.GuildWarTab.e_Contribut);
            this.SetDailyRewardData();
        }));
        this.Notice.text = StringTable.Get(StringLookup.GetString2(100990));
    }

    /// <summary>
    /// Changes the top bar's stamina UI only when the top bar object exists.
    /// </summary>
    private void FindObject()
    {
        if (null != UIManager.Instance.Top.obj)
        {
            UITopBar.Instance.ChangeStaminaUI(2);
        }
    }

    /// <summary>
    /// Outside the play period, and when no tutorial is running, shows a message. On confirm, it
    /// empties the stage stack and returns to the main stage. Otherwise it asks the out-game
    /// manager for the user's team info.
    /// </summary>
    private void GoGuildWar_Ready()
    {
        if (!BreakTime_Function.GetRemainTime_IsPlay() && !GlobalVar.isTutorialPlaying)
        {
            MessageBox.Show(string.Empty, StringTable.Get(StringLookup.GetString2(100020)), true, () => {
                GameClient.Instance.UIStage.Clear();
                GameClient.Instance.PushStage(UIStats.e_MAIN);
                GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
            }, MessageBox.PopupDepth.RefPrefab);
            return;
        }
        if (!GameClient.GuildWar_OutGameManager.Request_UserTeamInfo(this))
        {
            return;
        }
    }

    private void MoveToItemShop()
    {
        GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
    }

    private void OnDisable()
    {
        MonoBehaviour.print("Stoping Coroutine UpdateRemainTime");
        base.StopCoroutine("BreakTime_Update");
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, when m_RankList is still null.
    /// Only later re-enables restart the loop here.
    /// </summary>
    private void OnEnable()
    {
        // The first start happens in CoInit; m_RankList is assigned there.
        if (this.m_RankList != null)
        {
            base.StartCoroutine("BreakTime_Update");
        }
    }

    /// <summary>
    /// Activates the panel, simulates a click on the SSS grade tab so a page is selected, and sets
    /// the back-button stage that CloseDailyRewardListWindow checks.
    /// </summary>
    private void OpenDailyRewardListWindow()
    {
        GuildWarDailyReward component = this.dailyRewardListPanel.GetComponent<GuildWarDailyReward>();
        if (component == null)
        {
            return;
        }
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = true;
        this.dailyRewardListPanel.SetActive(true);
        component.SSSGradeTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        UIBackButton.Instance.SetCurStage(UIStats.e_GUILD_DAILY_REWARD_POPUP);
    }

    /// <summary>
    /// Rebuilds the join reward rows from scratch for reward indices 1 through 3. An item code
    /// matching none of the three cases leaves that row's sprite name empty.
    /// </summary>
    private void OpenJoinRewardListWindow()
    {
        GuildWarJoinReward component = this.joinRewardListPanel.GetComponent<GuildWarJoinReward>();
        if (null == component)
        {
            return;
        }
        component.DeleteAllRewardObject();
        for (int i = 1; i < 4; i++)
        {
            string str = string.Empty;
            switch (DataManager.Instance.GetGuildPlayReward(i).RewardItem)
            {
                case 7001500:
                {
                    str = "UI_atlas_GuildWar_Result_Cristal_Gray";
                    break;
                }
                case 7001501:
                {
                    str = "UI_atlas_GuildWar_Result_Cristal_Green";
                    break;
                }
                case 7001502:
                {
                    str = "UI_atlas_GuildWar_Result_Cristal_Blue";
                    break;
                }
            }
            component.SetRewardData(i, str, DataManager.Instance.GetGuildPlayReward(i).Name, DataManager.Instance.GetGuildPlayReward(i).Count);
        }
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = true;
        this.joinRewardListPanel.SetActive(true);
    }

    private void ReceiveDailyReward()
    {
        HttpGameServer.RequestRankReward(FenretoRanking.RankGuildDailyReward, (long)((int)GameClient.MyGuildManager.MyGuildInfo.Rank));
    }

    /// <summary>
    /// Claims achievement 41001, the same achievement that SetJoinRewardData reads. The callback
    /// redraws the join reward gauge and refreshes the top bar's post icon.
    /// </summary>
    private void ReceiveJoinReward()
    {
        AchievementManager.Instance.RequestAchievementReward(41001, new Action<ResponseReward>((ResponseReward res) => {
            this.SetJoinRewardData();
            UITopBar.Instance.CheckPostNewIcon();
        }));
    }

    private void ReceiveReward()
    {
        HttpGameServer.RequestRankReward(FenretoRanking.RankModeGuild, (long)((int)GameClient.MyGuildManager.MyGuildInfo.Rank));
    }

    /// <summary>
    /// The result is drawn by OnMyGuildInfoReceived.
    /// </summary>
    private void SetDailyRewardData()
    {
        GameClient.MyGuildManager.GetMyGuildInfo(new Action<int>(this.OnMyGuildInfoReceived));
    }

    /// <summary>
    /// If achievement 41001 is missing, the widgets keep their previous values. For example, with
    /// Count 3 and CheckCount 5, the label reads "3 / 5", the gauge is 0.6, the text shows "60%"
    /// and the effect stays off. The icon's parent collider is enabled only in the Complete state.
    /// </summary>
    private void SetJoinRewardData()
    {
        AchievementPresent achievementPresent = AchievementManager.Instance.GetAchievementPresent(41001);
        if (achievementPresent == null)
        {
            return;
        }
        StringBuilder stringBuilder = new StringBuilder();
        StringBuilder stringBuilder1 = stringBuilder.AppendFormat("{0} / {1}", achievementPresent.Count, achievementPresent.CheckCount);
        this.JoinRewardCount.text = stringBuilder.ToString();
        float count = (float)achievementPresent.Count / (float)achievementPresent.CheckCount;
        this.JoinRewardGauge.fillAmount = count;
        if (count >= 1f)
        {
            this.joinRewardEffect.SetActive(true);
        }
        else
        {
            this.joinRewardEffect.SetActive(false);
        }
        this.JoinRewardGaugeLabel.text = string.Concat(((int)(count * 100f)).ToString(), "%");
        this.JoinRewardIcon.spriteName = achievementPresent.RewardInfo.ItemIcon;
        this.JoinRewardLabel.text = achievementPresent.RewardInfo.ItemName;
        if (achievementPresent.State == AchievementEnums.eProceedState.Complete)
        {
            ((Collider)this.JoinRewardIcon.transform.parent.GetComponent<BoxCollider>()).enabled = true;
        }
        else
        {
            ((Collider)this.JoinRewardIcon.transform.parent.GetComponent<BoxCollider>()).enabled = false;
        }
    }

    /// <summary>
    /// Chooses the list by the clicked object's name. Names that match none of the tabs are
    /// ignored. The list is refreshed before currentTab changes.
    /// </summary>
    private void ShowPage(MessageArg _arg)
    {
        if (_arg.gameObject.name == "GuildWarMyGuild_Tab")
        {
            if (this.currentTab == UIGuildWar_Search.GuildWarTab.e_Contribut)
            {
                return;
            }
            this.m_RankList.Reflash(UIGuildWar_Search.GuildWarTab.e_Contribut);
            this.currentTab = UIGuildWar_Search.GuildWarTab.e_Contribut;
        }
        else if (_arg.gameObject.name == "GuildWarRank_Tab")
        {
            if (this.currentTab == UIGuildWar_Search.GuildWarTab.e_Rank)
            {
                return;
            }
            this.m_RankList.Reflash(UIGuildWar_Search.GuildWarTab.e_Rank);
            this.currentTab = UIGuildWar_Search.GuildWarTab.e_Rank;
        }
        else if (_arg.gameObject.name == "GuildWarRank_Tab_BeforeSeason")
        {
            if (this.currentTab == UIGuildWar_Search.GuildWarTab.e_LastSeasonRank)
            {
                return;
            }
            this.m_RankList.Reflash(UIGuildWar_Search.GuildWarTab.e_LastSeasonRank);
            this.currentTab = UIGuildWar_Search.GuildWarTab.e_LastSeasonRank;
        }
    }

    public void Show_GuildWarReady()
    {
        GameClient.Instance.PushStage(UIStats.e_UIGUILDWAR_READY);
    }

    /// <summary>
    /// CoInit must run first so that m_RankList and currentTab are set before the simulated tab
    /// click arrives.
    /// </summary>
    private void Start()
    {
        this.CoInit();
        this.contributeTab.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        base.StartCoroutine("UpdateRemainTime");
    }

    private void StartGuildBattleTutorial()
    {
        base.StartCoroutine("StartTutorial");
    }

    /// <summary>
    /// Finishes in a single step: it looks up the event name and target object from the string
    /// table and sends the event to the target's PlayMaker FSM.
    /// </summary>
    private IEnumerator StartTutorial()
    {
        string eventName = StringLookup.GetString2(216770);
        GameObject targetObject = GameObject.Find(StringLookup.GetString2(186466));
        PlayMakerFSM playMakerFsm = targetObject.GetComponent<PlayMakerFSM>();
        playMakerFsm.SendEvent(eventName);
        yield break;
    }

    /// <summary>
    /// Shows the time left until the next UTC midnight. Rather than looping, each pass waits one
    /// second and then starts a fresh instance of itself.
    /// </summary>
    private IEnumerator UpdateRemainTime()
    {
        DateTime startTime = DateTime.UtcNow;
        // For example, at 22:30:15 UTC, TimeOfDay is 81015 seconds, so remain is 5385, which shows
        // as 1 hour, 29 minutes and 45 seconds.
        int remain = 86400 - (int)startTime.TimeOfDay.TotalSeconds;
        this.RemainTime.text = string.Format(StringLookup.GetString2(216811), remain / 3600, remain / 60 % 60, remain % 60);
        yield return new WaitForSeconds(1f);
        base.StartCoroutine(this.UpdateRemainTime());
    }

    /// <summary>
    /// One updater object serves both callbacks. isPlaying is set synchronously below, before
    /// RequestRankList is called, so UpdateRankPercent can read it.
    /// </summary>
    private void UpdateMyGuildInfo(GuildInfo myGuild)
    {
        HttpGameServer.GuildMemberEntity guildMemberEntity;
        UIGuildWar_Search.GuildRankUpdater updater = new UIGuildWar_Search.GuildRankUpdater()
        {
            owner = this,
            isPlaying = false
        };
        GameClient.MyGuildManager.GetMyGuildRank(new Action<int>(updater.UpdateRankLabels), false);
        guildMemberEntity = null;
        // The member is looked up by the current user's game usn. A missing member, or one with 0
        // points or fewer, shows the fallback string and leaves the percent blank.
        if (GameClient.MyGuildManager.MyGuildInfo.Members.TryGetValue(DummyDataManager.Instance.GameUser.m_GameUsn, out guildMemberEntity))
        {
            if (guildMemberEntity.guildWarPoint <= 0)
            {
                this.myGuildWarPoint.text = StringLookup.GetString2(19401);
                updater.isPlaying = false;
            }
            else
            {
                this.myGuildWarPoint.text = string.Format(StringLookup.GetString2(101037), guildMemberEntity.guildWarPoint);
                updater.isPlaying = true;
            }
        }
        else
        {
            this.myGuildWarPoint.text = StringLookup.GetString2(19401);
            updater.isPlaying = false;
        }
        GameClient.MyGuildManager.RequestRankList(new Action<int>(updater.UpdateRankPercent));
    }

    /// <summary>
    /// Opens the popup and replaces the grid's rows with one entry per item in the returned rank
    /// reward list. repositionNow then has the grid lay out the new children.
    /// </summary>
    private void ViewRewardList()
    {
        this.rewardListPanel.SetActive(true);
        UIBackButton.Instance.SetCurStage(UIStats.e_GUILD_REWARD_LIST_POPUP);
        ((Collider)this.rewardListPanel.transform.parent.GetComponent<BoxCollider>()).enabled = true;
        this.ClearRewardGrid();
        GuildWarRankReward component = this.rewardListPanel.GetComponent<GuildWarRankReward>();
        List<RankRewardData> rankRewardData = DataManager.Instance.GetRankRewardData(5);
        for (int i = 0; i < rankRewardData.Count; i++)
        {
            component.SetRewardData(rankRewardData[i].Name, rankRewardData[i].RwdItem1, rankRewardData[i].RwdItem1Cnt);
        }
        this.rewardGrid.repositionNow = true;
    }

    /// <summary>
    /// Reads the guild id from a sibling label and parses it with int.Parse, which throws if the
    /// text is not a whole number. It then opens the guild settings screen for that guild.
    /// </summary>
    private void VisitGuild( MessageArg _arg)
    {
        string text = _arg.gameObject.transform.parent.transform.FindChild(StringLookup.GetString2(94664)).GetComponent<UILabel>().text;
        GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
        UITopBar.Instance.IsBackButton(true);
        UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>().SetOtherGuildInfoMode(int.Parse(text));
    }

    /// <summary>
    /// The sibling "Username" label is parsed as a numeric member key. The visit opens only if that
    /// key is a member of the player's own guild; otherwise the method returns.
    /// </summary>
    private void VisitPlayer( MessageArg _arg)
    {
        long num = long.Parse(_arg.gameObject.transform.parent.transform.FindChild("Username").GetComponent<UILabel>().text);
        HttpGameServer.GuildMemberEntity guildMemberEntity = null;
        if (!GameClient.MyGuildManager.MyGuildInfo.Members.TryGetValue(num, out guildMemberEntity))
        {
            return;
        }
        GameClient.Instance.PushStage(UIStats.e_PLAYERVISIT);
        UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().PlayerVisitStart(guildMemberEntity);
    }

    /// <summary>
    /// Holds the shared state for the two rank callbacks. owner gives access to the screen's
    /// labels.
    /// </summary>
    private sealed class GuildRankUpdater
    {
        internal bool isPlaying;

        internal UIGuildWar_Search owner;

        internal void UpdateRankLabels(int inRes)
        {
            // A result of 1 is treated as success; any other value leaves the labels unchanged. A
            // rank or score of 0 or less shows the fallback string.
            if (inRes == 1)
            {
                this.owner.GuildWarRank.text = (GameClient.MyGuildManager.MyGuildInfo.Rank <= 0L ? StringLookup.GetString2(19401) : string.Format(StringLookup.GetString2(101037), GameClient.MyGuildManager.MyGuildInfo.Rank));
                this.owner.GuildWarPoint.text = (GameClient.MyGuildManager.MyGuildInfo.Score <= 0 ? StringLookup.GetString2(19401) : string.Format(StringLookup.GetString2(101037), GameClient.MyGuildManager.MyGuildInfo.Score));
            }
        }

        internal void UpdateRankPercent(int inRes)
        {
            if (inRes == 1)
            {
                // Returns if the guild list is null. Otherwise the percent is shown only when
                // isPlaying is true and is cleared when it is false.
                if (GameClient.MyGuildManager.GuildList == null)
                {
                    return;
                }
                if (this.isPlaying)
                {
                    this.owner.GuildWarRankPercent.text = string.Format(StringLookup.GetString2(174881), GameClient.MyGuildManager.MyGuildInfo.rankRate.ToString(StringLookup.GetString2(100319)));
                }
                else
                {
                    this.owner.GuildWarRankPercent.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// CoInit and ShowPage use the last three values.
    /// </summary>
    public enum GuildWarTab
    {
        e_First,
        e_Contribut,
        e_Rank,
        e_LastSeasonRank
    }
}

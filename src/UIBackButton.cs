/*
 * Drives the back button of the out-game menus. GameClient keeps a stack of UIStats values
 * (UIStage) plus CurrentStage, and SetStage(b, type) shows or hides the panel or closes the popup
 * for one state. BackBtnClick first asks the server to reload menu data, which refreshes
 * achievements and the mail badge. It then decides whether to close an overlay, a temporary stage,
 * or the top stack entry, and shows the entry beneath. When a panel has an inner popup or group
 * open, SetStage closes just that and pushes the stage back, so BackBtnClick's pop cancels the
 * push and the panel returns. SetCurStage and BackReturnStage mark and restore a temporary stage
 * that the next back press hides without popping the stack.
 */
using UnityEngine;
using System;
using System.Linq;

public class UIBackButton : MonoBehaviour {
    [HideInInspector]
    public bool isStageBack = false;
    [HideInInspector]
    public UIStats backUiStat = UIStats.e_NULL;
    [HideInInspector]
    public bool isBackState = false;
    [HideInInspector]
    public bool isMsgCurType = false;
    [HideInInspector]
    public bool isGetItemPopup = false;
    [HideInInspector]
    public bool isFriendVisit = false;
    [HideInInspector]
    public bool isChatActive = false;
    [HideInInspector]
    public UIStats prevChatStat = UIStats.e_NULL;
    [HideInInspector]
    public eBackShopTab BackShopTab;
    [HideInInspector]
    public bool isVisitBack = false;
    [HideInInspector]
    public bool isMsgBox = false;

    /// <summary>
    /// Static, so it holds for every instance. While true, BackBtnClick returns before even the
    /// server reload.
    /// </summary>
    public static bool lockBackbutton = false;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened button is the one used. SetStage does
    /// nothing while this is null.
    /// </summary>
    public static UIBackButton Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// One back press. It fires a menu reload whose callback updates badges, then closes the most
    /// specific open thing for CurrentStage, trying overlay popups first, then the isBackState
    /// stage, then the top of UIStage.
    /// </summary>
    public void BackBtnClick()
    {
        if (lockBackbutton) return;
        // While a crystal purchase is guarded against double clicks, the press is ignored
        // completely, with no reload and no navigation. SetStage applies the same guard.
        if (true == GlobalVar.preventCrystalDoubleClick) return;

        // The navigation below does not use this response, so it runs the same way whatever the
        // server returns. Each null check skips only the updates that depend on the missing part.
        HttpGameServer.RequestReloadMenu((res) =>
        {
            if (null != res)
            {
                if (null != res.userAchieveCompleteResponse)
                {
                    if (null != res.userAchieveCompleteResponse.list)
                    {
                        // Task 리스트 갱신
                        AchievementManager.Instance.UpdateProceedList(res.userAchieveCompleteResponse.list);

                        // The boss raid discovery popup is shown only when NoticePopupCondition
                        // holds and CheckNoticePopup returns false.
                        if (true == AchievementManager.Instance.NoticePopupCondition())    // 조건에 해당하는지
                        {
                            if (false == AchievementManager.Instance.CheckNoticePopup())
                            {
                                GameClient.BossRaidManager.ShowBossRaidDiscoveryPopup();
                            }
                        }

                        // The post counts are stored and the badge updated only when the top bar
                        // has a new-post icon, the response has postCountResponse, and its
                        // resultCode is 1.
                        GameObject postIcon = UITopBar.Instance.GetPostNewIcon();
                        if (null != postIcon)
                        {
                            if (null != res.postCountResponse)
                            {
                                if (1 != res.postCountResponse.resultCode)
                                {
                                    // This return leaves only the callback; it has no effect on
                                    // BackBtnClick's navigation.
                                    return;
                                }
                                
                                DummyDataManager.Instance.friendshipPostCnt = res.postCountResponse.friendshipPoint;
                                DummyDataManager.Instance.ticketPostCnt = res.postCountResponse.ticket;
                                DummyDataManager.Instance.giftPostCnt = res.postCountResponse.gift;
                                DummyDataManager.Instance.lotteryPostCnt = res.postCountResponse.roulette;

                                // The icon is shown when any of the four counts is positive. For
                                // example, counts 0, 0, 2, 0 show it, and 0, 0, 0, 0 hide it.
                                bool isNewPostExist = false;
                                if (0 < DummyDataManager.Instance.friendshipPostCnt || 0 < DummyDataManager.Instance.ticketPostCnt || 0 < DummyDataManager.Instance.giftPostCnt || 0 < DummyDataManager.Instance.lotteryPostCnt)
                                {
                                    isNewPostExist = true;
                                }

                                postIcon.gameObject.SetActive(isNewPostExist);
                            }
                        }
                    }
                }
            }
        });

        // Nothing is open to step back from. The reload request above has still been sent.
        if (GameClient.Instance.CurrentStage == UIStats.e_NULL)
        {
            return;
        }

        // These are separate ifs rather than part of the chain below. SetStage for e_BUYPOPUP,
        // e_ATTENDANCE_POPUP and e_SOCIALLOGINPOPUP reassigns CurrentStage (to e_MAIN, or
        // e_ITEMSHOP for a buy popup opened from the shop), and the chain then tests that new
        // value in the same press. Example: with a buy popup from the shop and isBackState false,
        // CurrentStage becomes e_ITEMSHOP, and the final else hides the shop and pops the stack.
        if (GameClient.Instance.CurrentStage == UIStats.e_BUYPOPUP)
        {
            Instance.SetStage(false, UIStats.e_BUYPOPUP);
        }

        if (GameClient.Instance.CurrentStage == UIStats.e_ATTENDANCE_POPUP)
        {
            Instance.SetStage(false, UIStats.e_ATTENDANCE_POPUP);
        }

        if (GameClient.Instance.CurrentStage == UIStats.e_SOCIALLOGINPOPUP)
        {
            Instance.SetStage(false, UIStats.e_SOCIALLOGINPOPUP);
        }

        // SetStage only hides the guild panel here and leaves CurrentStage as it is. The else
        // branch below therefore also runs for it: it resets VisitGuildID, hides the panel again
        // and pops the stack.
        if (GameClient.Instance.CurrentStage == UIStats.e_UIGUILDSETTING)
        {
            Instance.SetStage(false, UIStats.e_UIGUILDSETTING);
        }

        // Option popups, tooltips, chat and boss raid discovery are closed by SetStage alone, and
        // UIStage is left unchanged.
        if (GameClient.Instance.CurrentStage == UIStats.e_OUTOPTIONPOPUP)
        {
            Instance.SetStage(false, UIStats.e_OUTOPTIONPOPUP);
        }
        else if (GameClient.Instance.CurrentStage == UIStats.e_OUTOPTIONPOPUP_TOOLTIP)
        {
            Instance.SetStage(false, UIStats.e_OUTOPTIONPOPUP_TOOLTIP);
        }
        else if (GameClient.Instance.CurrentStage == UIStats.e_INVENTORYPOPUP_TOOLTIP)
        {
            Instance.SetStage(false, UIStats.e_INVENTORYPOPUP_TOOLTIP);
        }
        else if (GameClient.Instance.CurrentStage == UIStats.e_FRIEND_HELP_TOOLTIP)
        {
            Instance.SetStage(false, UIStats.e_FRIEND_HELP_TOOLTIP);
        }
        else if (GameClient.Instance.CurrentStage == UIStats.e_Chat)
        {
            SetStage(false, UIStats.e_Chat);

        }
        else if (GameClient.Instance.CurrentStage == UIStats.e_BOSSRAID_DISCOVERY)
        {
            Instance.SetStage(false, UIStats.e_BOSSRAID_DISCOVERY);
        }
        else if (isBackState)
        {
            // A temporary stage set through SetCurStage is hidden without a pop, so the screen
            // beneath stays on the stack. CurrentStage keeps its value until BackReturnStage or
            // another assignment changes it.
            isBackState = false;
            SetStage(false, GameClient.Instance.CurrentStage);
        }
        else
        {
            // The stack is empty, so nothing can be popped. Returning here guarantees that the
            // Pops below always have an entry.
            if (GameClient.Instance.UIStage.Count <= 0) return;

            if (GameClient.Instance.CurrentStage == UIStats.e_UIGUILDSETTING)
            {
                // VisitGuildID -1 is the value tested later to choose SetMyGuildInfoMode over
                // SetOtherGuildInfoMode. Resetting it here means a later return to the guild
                // screen shows the player's own guild.
                InGameData.VisitGuildID = -1;
            }

            // For each of the three ready screens, InitChangeMoney is called on its enchant buff
            // popup before the screen is left.
            if (GameClient.Instance.CurrentStage == UIStats.e_BOSSRAIDMODE)
            {
                UIBossRaidReadyPopup bossRaidPopup = UIManager.Instance.BossRaidPopup.obj.GetComponent<UIBossRaidReadyPopup>();
                if (null != bossRaidPopup)
                    bossRaidPopup.enchantBuffPopup.InitChangeMoney();
            }

            if (GameClient.Instance.CurrentStage == UIStats.e_STORYMODE)
            {
                UIReadyPopup readyPopup = UIManager.Instance.GameReady.obj.GetComponent<UIReadyPopup>();
                if (null != readyPopup)
                    readyPopup.enchantBuffPopup.InitChangeMoney();
            }

            if (GameClient.Instance.CurrentStage == UIStats.e_UIGUILDWAR_READY)
            {
                UIGuildWar_Ready readyPopup = UIManager.Instance.GuildWar_Ready.obj.GetComponent<UIGuildWar_Ready>();
                if (null != readyPopup)
                    readyPopup.enchantBuffPopup.InitChangeMoney();
            }

            // When the stage map was opened from guild setting, the top entry is popped into
            // CurrentStage. e_UIGUILDSETTING is then pushed, the guild panel's info mode is set,
            // and that pushed entry is popped again before returning. The net effect is one entry
            // removed. The stage map panel is not hidden by this branch.
            if (GameClient.Instance.CurrentStage == UIStats.e_STAGEMAP)
            {
                if (GameClient.Instance.PrevStage == UIStats.e_UIGUILDSETTING)
                {
                    GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Pop();
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
                    if (InGameData.VisitGuildID == -1)
                    {
                        UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                        guildPopup.SetMyGuildInfoMode();
                    }
                    else
                    {
                        UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                        guildPopup.SetOtherGuildInfoMode(InGameData.VisitGuildID);
                    }
                    object obj = GameClient.Instance.UIStage.Pop();

                    return;
                }
            }

            // For e_MESSAGE_POPUP, b does not choose the action: the case closes the box with OK
            // or Cancel and may reshow a stage. The stack is not popped.
            if (GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP)
            {
                SetStage(true, UIStats.e_MESSAGE_POPUP);
            }
            else if (GameClient.Instance.CurrentStage == UIStats.e_ADVENTURE_FRIEND_INFO_POPUP)
            {
                // The friend info popup is closed without popping, so the adventure screen stays
                // current.
                SetStage(false, UIStats.e_ADVENTURE_FRIEND_INFO_POPUP);
            }
            else
            {
                // General path: hide the current stage, then drop one entry.
                SetStage(false, GameClient.Instance.CurrentStage);
                // When the SetStage call above pushed the same stage back because it only closed
                // an inner popup, this Pop removes that pushed entry. The Peek below then finds
                // the same stage again, and it is shown once more.
                object obj = GameClient.Instance.UIStage.Pop();

                if (GameClient.Instance.UIStage.Count > 0)
                {
                    // Peek rather than Pop: the revealed stage stays on the stack as the new
                    // current one, so the next back press will pop it.
                    GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();

                    SetStage(true, GameClient.Instance.CurrentStage);
                    UITopBar.Instance.UpdatePositionInfo(GameClient.Instance.CurrentStage);

                    // A returned-to guild screen is reconfigured: -1 shows the player's own guild,
                    // and any other value shows the visited guild.
                    if (GameClient.Instance.CurrentStage == UIStats.e_UIGUILDSETTING)
                    {
                        if (InGameData.VisitGuildID == -1)
                        {
                            UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                            guildPopup.SetMyGuildInfoMode();
                        }
                        else
                        {
                            UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                            guildPopup.SetOtherGuildInfoMode(InGameData.VisitGuildID);
                        }
                    }

                    // Returning to a player visit restarts it with the friend stored in
                    // InGameData.Visit_FriendInfo.
                    if (GameClient.Instance.CurrentStage == UIStats.e_PLAYERVISIT)
                    {
                        UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().PlayerVisitStart(InGameData.Visit_FriendInfo);
                    }
                }
                else if (GameClient.Instance.UIStage.Count <= 0)
                {
                    // The stack is now empty, so the main screen becomes current, the top bar
                    // switches to its main layout without a back button, and the chat flag is
                    // cleared.
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    SetStage(true, GameClient.Instance.CurrentStage);
                    UITopBar.Instance.IsBackButton(false);
                    UITopBar.Instance.MainTopPanel();

                    Instance.isChatActive = false;

                }
            }
        }


    }//void BackBtnClick()

    /// <summary>
    /// b true shows the stage's panel and b false hides it. Many popup and tooltip cases ignore b
    /// and always close. Cases that push their own stage back rely on BackBtnClick's following Pop
    /// to cancel the push. The default e_NULL matches no case, so only the top panel refresh (when
    /// b is true) happens.
    /// </summary>
    public void SetStage(bool b, UIStats Type = UIStats.e_NULL)
    {
        if (Instance == null)
            return;

        // This guard also covers the recursive SetStage calls made inside the switch.
        if (GlobalVar.preventCrystalDoubleClick)
            return;

        // The top bar is refreshed before any panel is shown; hiding leaves it as it is.
        if (b)
            UITopBar.Instance.SetTopPanel();

        switch (Type)
        {
            case UIStats.e_INVENTORY:
                if (null != UIManager.Instance.Inventory.obj)
                {
                    // The panel is hidden even when an inner group is open. The push below keeps
                    // INVENTORY on the stack, so the back handler shows the panel again with that
                    // group closed.
                    UIManager.Instance.Inventory.obj.SetActive(b);
                    Inventory inven = UIManager.Instance.Inventory.obj.GetComponent<Inventory>();
                    if (b)
                    {
                        inven.Activate();
                    }
                    else
                    {
                        // The three inner groups are looked up by child name on every call.
                        Transform groupSell = UIManager.Instance.Inventory.obj.transform.FindChild("GroupSelectSell");
                        Transform groupPrice = UIManager.Instance.Inventory.obj.transform.FindChild("GroupPrice_Multi");
                        Transform expandInventory = UIManager.Instance.Inventory.obj.transform.FindChild("ExpandInventoryGroup");

                        // When no inner group is open, the inventory is fully closed: the sell
                        // selection is cancelled, the sell window closed, new-item icons cleared
                        // and the equipment slot hidden. Otherwise only the groups are closed, and
                        // INVENTORY is pushed back.
                        if (!groupSell.gameObject.activeSelf && !groupPrice.gameObject.activeSelf && !expandInventory.gameObject.activeSelf)
                        {
                            inven.CancelSelectSell();
                            inven.CloseSelectSellWindow();
                            inven.ClearNewIcon();
                            UIManager.Instance.CurrentEquipmentSlot.Show(false);
                        }
                        else
                        {
                            groupSell.gameObject.SetActive(false);
                            groupPrice.gameObject.SetActive(false);
                            expandInventory.gameObject.SetActive(false);
                            GameClient.Instance.UIStage.Push(UIStats.e_INVENTORY);
                        }
                    }

                    // The inventory background follows b in both the show and the hide branch.
                    inven.ViewInventoryBG(b);
                }
                else
                {
                    // When the inventory object does not exist, the UIManager entry's Show handles
                    // both directions.
                    UIManager.Instance.Inventory.Show(b);
                }
                break;

            case UIStats.e_ITEMSHOP:

                // The shop panel is shown or hidden first. The checks below then close its open
                // sub-popups and may push e_ITEMSHOP back so that BackBtnClick shows the shop
                // again.
                UIManager.Instance.ItemShop.Show(b);

                GameObject goldBox = UIManager.Instance.ItemShop.obj;
                if (goldBox != null)
                {
                    if (GameClient.Instance.isShopGoldTab)
                    {
                        BackShopTab = eBackShopTab.SHOP_BACK_GOLD;
                    }
                }

                GameObject DequpleGacha = UIManager.Instance.DequpleGacha_Ef.obj;
                if (DequpleGacha != null)
                {
                    // The detail popup is closed through the OK button of the ShopPopup's cloneOK
                    // child. The gacha view is closed through ConfirmButtonDown. Each flag is
                    // cleared so the next back press does not close it again.
                    if (DequpleGacha.GetComponent<UIDequpleGacha>().isDetailPopup)
                    {
                        if (!b)
                        {
                            BackShopTab = eBackShopTab.SHOP_BACK_PACKAGE;
                            DequpleGacha.GetComponent<UIDequpleGacha>().isDetailPopup = false;

                            UIManager.Instance.ShopPopup.obj.transform.Find("cloneOK").GetComponent<StatusPopup>().OnOK();
                        }
                    }
                    else if (DequpleGacha.GetComponent<UIDequpleGacha>().isGachaView)
                    {
                        if (!b)
                        {
                            BackShopTab = eBackShopTab.SHOP_BACK_PACKAGE;
                            DequpleGacha.GetComponent<UIDequpleGacha>().ConfirmButtonDown();
                            DequpleGacha.GetComponent<UIDequpleGacha>().isGachaView = false;
                        }
                    }
                    // e_ITEMSHOP is pushed back whenever the Dequple gacha object exists and the
                    // shop is being hidden, even when neither of its popups was open.
                    if (!b)
                    {
                        GameClient.Instance.UIStage.Push(UIStats.e_ITEMSHOP);
                    }
                }
                GameObject StoreBox = UIManager.Instance.StoreBox.obj;
                if (StoreBox != null)
                {
                    // The one-gacha popup is confirmed and e_ITEMSHOP pushed back whatever b is.
                    // The reference is cleared so the next back press leaves the shop.
                    if (GameClient.Instance.OneGachaPopup != null)
                    {
                        BackShopTab = eBackShopTab.SHOP_BACK_GEAR;
                        GameClient.Instance.UIStage.Push(UIStats.e_ITEMSHOP);
                        StoreBox.GetComponent<GoldBoxScene>().OnClikedOk();
                        GameClient.Instance.OneGachaPopup = null;
                    }
                }

                if (!b)
                {
                    // PrevStage e_ITEMSHOP is reset to e_MAIN and the case ends, so the guild
                    // return below is skipped for this press.
                    if (GameClient.Instance.PrevStage == UIStats.e_ITEMSHOP)
                    {
                        GameClient.Instance.PrevStage = UIStats.e_MAIN;
                        break;
                    }
                }

                if (!b)
                {
                    // When the shop was reached from guild setting, hiding it returns straight to
                    // the guild panel. PrevStage is reset to e_MAIN, and VisitGuildID picks the
                    // guild shown.
                    if (GameClient.Instance.PrevStage == UIStats.e_UIGUILDSETTING)
                    {
                        GameClient.Instance.CurrentStage = GameClient.Instance.PrevStage;
                        GameClient.Instance.PrevStage = UIStats.e_MAIN;
                        UIManager.Instance.Guild_Setting.Show(true);
                        UITopBar.Instance.UpdatePositionInfo(GameClient.Instance.CurrentStage);

                        if (GameClient.Instance.CurrentStage == UIStats.e_UIGUILDSETTING)
                        {
                            if (InGameData.VisitGuildID == -1)
                            {
                                UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                                guildPopup.SetMyGuildInfoMode();
                            }
                            else
                            {
                                UIGuildSetting guildPopup = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                                guildPopup.SetOtherGuildInfoMode(InGameData.VisitGuildID);
                            }
                        }
                    }
                }

                break;

            case UIStats.e_STORYMODE:
                {
                    GameObject readyPopup = UIManager.Instance.GameReady.obj;
                    if (readyPopup != null)
                    {
                        // With the equipment detail popup open, only that popup is closed, and
                        // e_STORYMODE is pushed back so the ready screen reappears. The ready
                        // popup itself is not hidden in that case.
                        if (GameClient.Instance.isDetailPopup)
                        {
                            readyPopup.GetComponent<UIReadyPopup>().currentEquipmentSlot._OffCurrentInvenPopup(new MessageArg());
                            GameClient.Instance.UIStage.Push(UIStats.e_STORYMODE);
                        }
                        else
                        {
                            UIManager.Instance.GameReady.Show(b);
                        }
                    }
                    else
                    {
                        UIManager.Instance.GameReady.Show(b);
                    }
                }
                break;
            case UIStats.e_BOSSRAIDLIST:
                {
                    UIManager.Instance.BossRaidList.Show(b);
                }
                break;

            case UIStats.e_BOSSRAIDMODE:
                {
                    UIManager.Instance.BossRaidPopup.Show(b);
                }
                break;
            case UIStats.e_SMITHY:
                // Checked in order, and the first match wins: the advice popup, then the
                // blacksmith confirm group, then the inventory sell group, and finally a full
                // close. Each partial close pushes e_SMITHY back so the smithy stays current.
                if (null != UIManager.Instance.Smithy.obj)
                {
                    Transform inventory = UIManager.Instance.Inventory.obj.transform.FindChild("GroupSelectSell");
                    Transform smithy = UIManager.Instance.Smithy.obj.transform.FindChild("BlackSmithGroup");
                    Transform smithyCompletePopup = smithy.FindChild("SmithyConfirm_Custom_Add");

                    if (null != UIManager.Instance.SmithyAdvicePopup.obj)
                    {
                        UIManager.Instance.SmithyAdvicePopup.Show(false);
                        GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);
                    }
                    else if (smithy.gameObject.activeSelf)
                    {
                        GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);

                        // When the custom-add confirm child is missing, the quick-upgrade confirm
                        // on BlackSmith is accepted if that object exists. Otherwise
                        // Smithy.CloseCheckPopup is used.
                        if (null == smithyCompletePopup)
                        {
                            if (null != UIManager.Instance.BlackSmith.obj)
                            {
                                StatusPopup popup = UIManager.Instance.BlackSmith.obj.transform.FindChild("SmithyConfirm_Quick_Upgrade").GetComponent<StatusPopup>();
                                popup.OnOK();
                            }
                            else
                            {
                                Smithy.Instance.CloseCheckPopup();
                            }
                        }
                        else
                        {
                            StatusPopup popup = smithyCompletePopup.gameObject.transform.FindChild("cloneOK").GetComponent<StatusPopup>();
                            popup.OnOK();
                        }
                    }
                    else if (inventory.gameObject.activeSelf)
                    {
                        // An open sell selection in the inventory is closed before the smithy
                        // itself.
                        inventory.gameObject.SetActive(false);
                        GameClient.Instance.UIStage.Push(UIStats.e_SMITHY);
                    }
                    else
                    {
                        // The full close happens only when hiding: the inventory state is set to
                        // _MAX, the smith slot cleared, and both the smithy and the inventory
                        // panel object hidden. SmithyCommentActive follows b in both directions.
                        if (!b)
                        {
                            InGameData.InvenState = e_InvenState._MAX;
                            Smithy.Instance.ClearSmithSlot();
                            UIManager.Instance.Smithy.Show(b);
                            UIManager.Instance.Inventory.obj.SetActive(b);
                        }

                        Inventory.Instance.SmithyCommentActive(b);
                    }
                }
                else
                {
                    UIManager.Instance.Smithy.Show(b);
                }
                break;
            
            case UIStats.e_PET:
                // Closing the pet screen also hides the item shop.
                UIManager.Instance.Pet.Show(b);
                if (!b)
                {
                    UIManager.Instance.ItemShop.Show(b);
                }
                break;
            case UIStats.e_TRAINING:
                UIManager.Instance.Training.Show(b);
                break;
            case UIStats.e_TEMPLE:
                UIManager.Instance.TutorialList.Show(b);

                // The out-game NPC image is loaded only when the temple list opens.
                if (true == b)
                    UIManager.Instance.Load_OutGameNpcImage();

                break;
            case UIStats.e_STAGEMAP:
                UIManager.Instance.Adventure.Show(b);

                // This runs on both show and hide, so passing through the stage map always turns
                // boss raid mode back into story mode.
                if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
                {
					GlobalVar.GameMode = EGameMode.E_GM_STORY;
                }
                break;
            case UIStats.e_RANKING:
                UIManager.Instance.Ranking.Show(b);
                break;
            case UIStats.e_MISSION:
                UIManager.Instance.Mission.Show(b);
                break;

            case UIStats.e_MISSION_PERIOD:
                UIManager.Instance.MissionPeriod.Show(b);
                break;

            case UIStats.e_RAVEN_MISSION:
                UIManager.Instance.RavenMission.Show(b);
                break;

            case UIStats.e_KAKAOFRIEND:
                UIManager.Instance.Friend.Show(b);
                break;
            case UIStats.e_MAIN:
                UIManager.Instance.Main.Show(b);
                UIManager.Instance.MainButton.Show(b);
                break;

            case UIStats.e_PLAYERVISIT:
                UIManager.Instance.PlayerVisit.Show(b);
                if (!b)
                {
                    // A visit started from chat also closes the chat and leaves only e_MAIN on the
                    // stack, so the following Peek in BackBtnClick lands on the main screen.
                    // isFriendVisit is not cleared here.
                    if (isFriendVisit)
                    {
                        SetStage(false, UIStats.e_Chat);

                        GameClient.Instance.UIStage.Clear();
                        GameClient.Instance.UIStage.Push(UIStats.e_MAIN);
                    }
                }
                break;
            case UIStats.e_CHARACTER_INVEN:
                // CharacterSelect is disposed before the panel hides, and only if the object
                // exists. On show, selection starts in Buying mode after Show has run.
                if (!b && null != UIManager.Instance.CharacterChange.obj)
                    UIManager.Instance.CharacterChange.obj.GetComponent<CharacterSelect>().Dispose();
                UIManager.Instance.CharacterChange.Show(b);
                if (b)
                    UIManager.Instance.CharacterChange.obj.GetComponent<CharacterSelect>().StartCharacterSelectScene(CharacterSelectMode.Buying);
                break;

            case UIStats.e_READYPOPUP:
                UIManager.Instance.GameReady.Show(b);
                break;
            case UIStats.e_UIGUILDSEARCH:
                UIManager.Instance.Guild_Search.Show(b);
                break;
            case UIStats.e_UIGUILDSETTING:
                UIManager.Instance.Guild_Setting.Show(b);
                break;
            case UIStats.e_UIGUILDWAR_SERACH:
                UIManager.Instance.GuildWar_Search.Show(b);
                break;

            case UIStats.e_UIGUILDWAR_READY:
                {
                    GameObject readyPopup = UIManager.Instance.GuildWar_Ready.obj;
                    if (readyPopup != null)
                    {
                        // With the member modify window open, the window is closed, its flag
                        // cleared and the stage pushed back. Show(b) still runs afterwards, so the
                        // panel is hidden in this press too, and BackBtnClick's Peek then shows it
                        // again.
                        if (readyPopup.GetComponent<UIGuildWar_Ready>().isMemberModifyWindow)
                        {
                            readyPopup.GetComponent<UIGuildWar_Ready>().CloseMemberModifyWindow();
                            readyPopup.GetComponent<UIGuildWar_Ready>().isMemberModifyWindow = false;

                            GameClient.Instance.UIStage.Push(UIStats.e_UIGUILDWAR_READY);
                        }
                    }
                    UIManager.Instance.GuildWar_Ready.Show(b);
                }
                break;
            case UIStats.e_UIGUILDWAR_LOADING:
                UIManager.Instance.GuildWar_Loading.Show(b);
                break;

            case UIStats.e_PVP_RANK:
                UIManager.Instance.PVP_Rank.Show(b);
                break;
            case UIStats.e_PVP_READY:
                UIManager.Instance.PVP_Ready.Show(b);
                break;

            case UIStats.e_PVP_LOADING:
                UIManager.Instance.PVP_Loading.Show(b);
                break;

            case UIStats.e_DAILYADVENTURE:
                UIManager.Instance.DailyAdventure.Show(b);
                break;
            case UIStats.e_ATTENDANCE:
                // Attendance sets CurrentStage directly: e_MAIN when hidden, and
                // e_ATTENDANCE_POPUP when shown.
                UIManager.Instance.Attendance.Show(b);
                if (!b)
                {
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                }
                else
                {
                    // Open, it is the popup the back key closes.
                    GameClient.Instance.CurrentStage = UIStats.e_ATTENDANCE_POPUP;
                }
                break;
            case UIStats.e_EQUIPMENTBOOK:
                {
                    UIManager.Instance.Equipmentbook.Show(b);
                    // Hiding the equipment book sets CurrentStage to e_MAIN but does not touch
                    // UIStage.
                    if (!b)
                    {
                        GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    }
                }
                break;

            case UIStats.e_BUYPOPUP:
				// b is ignored. CurrentStage goes back to the shop if the buy popup came from it,
				// and to e_MAIN otherwise, before the event window is closed.
				if (GameClient.Instance.PrevStage == UIStats.e_ITEMSHOP)
                {
                    GameClient.Instance.CurrentStage = GameClient.Instance.PrevStage;
                }
                else
                {
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                }

                {
                    BuyEventWindow eventWindow = UIManager.Instance.BuyEventWindow.obj.GetComponent<BuyEventWindow>();
                    eventWindow.CloseEventWindow(false);
                }
                break;

            case UIStats.e_ATTENDANCE_POPUP:
                // The attendance popup is always closed, and the current stage becomes e_MAIN.
                GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                {
                    Attendance attendanceOn = UIManager.Instance.Attendance.obj.GetComponent<Attendance>();
                    attendanceOn.HideAttendance();
                }
                break;

            case UIStats.e_SOCIALLOGINPOPUP:
                {
                    // The social login popup is always closed, and the current stage becomes
                    // e_MAIN.
                    GameClient.Instance.CurrentStage = UIStats.e_MAIN;
                    SocialLoginPopup socialLoginOn = UIManager.Instance.SocialLoginPopup.obj.GetComponent<SocialLoginPopup>();
                    socialLoginOn.close();
                }
                break;

            case UIStats.e_PVP_RANK_REWARD_POPUP:
                {
                    UIPVP_Rank pvpOn = UIManager.Instance.PVP_Rank.obj.GetComponent<UIPVP_Rank>();
                    pvpOn.CloseRewardList();
                }
                break;

            // isMsgBox is set while chat is open so that the next back on e_Chat closes the chat nick popup.
            // isMsgCurType chooses between OK and Cancel and is cleared once OK has been used.
            case UIStats.e_MESSAGE_POPUP:
                {
                    GameObject msgBox = UIManager.Instance.Message_Box.obj;
                    if (msgBox != null)
                    {   
                        // This is recorded before OK or Cancel runs, from whether the chat object
                        // is active in the hierarchy at this moment.
                        isMsgBox = null != UIManager.Instance.Chat.obj && UIManager.Instance.Chat.obj.activeInHierarchy;
                        if(GameClient.Instance.isMsgCurType)
                        {
                            msgBox.GetComponent<MessageBox>().OnOK();
                            GameClient.Instance.isMsgCurType = false;
                        }
                        else
                        {
                            msgBox.GetComponent<MessageBox>().OnCancel();
                        }
                    }
                        
                    // If CurrentStage is no longer e_MESSAGE_POPUP after the button handler, that
                    // stage is shown again. The chat nick popup is the exception, because it is
                    // closed instead through e_Chat's isMsgBox path.
                    if(GameClient.Instance.CurrentStage != UIStats.e_MESSAGE_POPUP)
                    {
                        if (GameClient.Instance.CurrentStage != UIStats.e_CHAT_NICK_POPUP)
                        {
                            SetStage(true, GameClient.Instance.CurrentStage);
                        }
                    }
                }
                break;

            case UIStats.e_GUILD_REWARD_LIST_POPUP:
                {
                    UIGuildWar_Search guildWar_Search = UIManager.Instance.GuildWar_Search.obj.GetComponent<UIGuildWar_Search>();
                    guildWar_Search.CloseRewardList();
                    // After the reward list closes, the guild war search screen becomes current
                    // again.
                    GameClient.Instance.CurrentStage = UIStats.e_UIGUILDWAR_SERACH;
                }
                break;

            case UIStats.e_RAID_REWARD_LIST_POPUP:
                {
                    RankingRewardList rankingRewardList = UIManager.Instance.RankingRewardList.obj.GetComponent<RankingRewardList>();
                    rankingRewardList.Close();
                }
                break;

            case UIStats.e_SHOP_HELP_TOOLTIP:
                {
                    UIShop uiShop = UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
                    uiShop.CloseDequpleTooltip();
                }
                break;
            case UIStats.e_LOCALMAP_INFO_POPUP:
                {
                    UIAdventure uiAdventure = UIManager.Instance.Adventure.obj.GetComponent<UIAdventure>();
                    // The local map info is closed first. Then either e_STAGEMAP is pushed
                    // (isStageBack), or the stage map is hidden and the story ready popup shown
                    // through two recursive SetStage calls.
                    uiAdventure._localMapInfo.GetBack();

                    if (isStageBack)
                    {                        
                        GameClient.Instance.PushStage(UIStats.e_STAGEMAP);
                    }
                    else
                    {
                        SetStage(false, UIStats.e_STAGEMAP);
                        SetStage(true, UIStats.e_STORYMODE);
                    }
                }
                break;
            case UIStats.e_STAGE_GETSTAR_HELP_TOOLTIP:
                {
                    UIAdventure uiAdventure = UIManager.Instance.Adventure.obj.GetComponent<UIAdventure>();
                    uiAdventure.OnClick_CloseMissionList(null);
                }
                break;

            case UIStats.e_OUTOPTIONPOPUP:
                {
                    UITopBar topBar = UIManager.Instance.Top.obj.GetComponent<UITopBar>();
                    topBar.CloseOptionUI();
                }
                break;

            case UIStats.e_OUTOPTIONPOPUP_TOOLTIP:
                {
                    ToolTip toolTip = UIManager.Instance.Top.obj.GetComponentInChildren<ToolTip>();
                    toolTip.OffTooltip();
                }
                break;
            case UIStats.e_INVENTORYPOPUP_TOOLTIP:
                {
                    // This tooltip is found by its scene object name rather than through
                    // UIManager.
                    ToolTip toolTip = GameObject.Find("tempServerRoot(Clone)").GetComponent<ToolTip>();
                    toolTip.OffTooltip();
                }
                break;
            case UIStats.e_FRIEND_HELP_TOOLTIP:
                {
                    UIFacebookFriendList facebookFriendList = UIManager.Instance.Friend.obj.GetComponentInChildren<UIFacebookFriendList>();
                    facebookFriendList.CloseTooltipSub();
                }
                break;
            case UIStats.e_PVP_RANK_JOINREWARD_TOOLTIP:
                {
                    EnchantBuffPopup pvpRank = UIManager.Instance.EnchantBuffPopup.obj.GetComponentInChildren<EnchantBuffPopup>();
                    pvpRank.CloseJoinRewardListWindow_PVP();
                }
                break;
            case UIStats.e_GUILDWAR_INFO_TOOLTIP:
                {
                    UIGuildInfoViewer guildinfo = UIManager.Instance.Guild_Info.obj.GetComponentInChildren<UIGuildInfoViewer>();
                    guildinfo.CloseGuildInfoWindow();
                }
                break;
            case UIStats.e_RAID_FRIEND_CHANGE_POPUP:
                {
                    BossRaidMemberPopup bossRaidMemberPopup = UIManager.Instance.BossRaidPopup.obj.GetComponentInChildren<BossRaidMemberPopup>();
                    bossRaidMemberPopup.OnCancel();
                }
                break;
            case UIStats.e_RANK_HELP_TOOLTIP:
                {
                    UIPVP_Rank pvpRank = UIManager.Instance.PVP_Rank.obj.GetComponentInChildren<UIPVP_Rank>();
                    if (null != pvpRank)
                    {
                        pvpRank.CloseLeagueQualification();
                    }
                }
                break;
            case UIStats.e_POTION_INFO_TOOLTIP:
                {
                    UIReadyPopup uiReadyPopup = UIManager.Instance.GameReady.obj.GetComponentInChildren<UIReadyPopup>();
                    uiReadyPopup.currentEquipmentSlot.ClosePotionTooltip();
                }
                break;
            case UIStats.e_GUILD_CREAT_POPUP:
                {
                    UICreateGuild uiCreateGuild = UIManager.Instance.MakeGuild.obj.transform.GetComponent<UICreateGuild>();
                    uiCreateGuild.CloseBtn();
                }
                break;
            case UIStats.e_DAILYADVENTURE_INFO_POPUP:
                {
                    DailyAdventurePopup dailyAdventurePopup = UIManager.Instance.DailyAdventure.obj.transform.GetComponent<DailyAdventurePopup>();
                    dailyAdventurePopup.GetDailyHelpPopup.OnClickPopupBtn();
                }
                break;
            case UIStats.e_ADVENTURE_FRIEND_INFO_POPUP:
                {
                    UIAdventure uiAdventure = UIManager.Instance.Adventure.obj.transform.GetComponent<UIAdventure>();
                    uiAdventure.CloseFriendsPanel();
                }
                break;
            case UIStats.e_GUILD_CHANGE_SENTENCE_POPUP:
                {
                    UIGuildManagement uiGuildManagement = UIManager.Instance.Guild_Management.obj.transform.GetComponent<UIGuildManagement>();
                    uiGuildManagement.OnChangeEmblemCancel();
                }
                break;
            case UIStats.e_GUILD_CHANGE_NAME_POPUP:
                {
                    UIGuildManagement uiGuildManagement = UIManager.Instance.Guild_Management.obj.transform.GetComponent<UIGuildManagement>();
                    uiGuildManagement.OnChangeNameCancel();
                }
                break;
            case UIStats.e_GUILD_DAILY_REWARD_POPUP:
                {
                    UIGuildWar_Search uiGuildWar_search = UIManager.Instance.GuildWar_Search.obj.transform.GetComponent<UIGuildWar_Search>();
                    uiGuildWar_search.CloseDailyRewardListWindow();
                }
                break;
            case UIStats.e_ADVENTURE_MISSION_POPUP:
                {
                    EnchantBuffPopup uiAdventureMission = UIManager.Instance.EnchantBuffPopup.obj.transform.GetComponent<EnchantBuffPopup>();
                    uiAdventureMission.OnCloseAdviceList(new MessageArg());
                }
                break;
            case UIStats.e_GUILD_JOIN_REWARD_POPUP:
                {
                    EnchantBuffPopup uiGuildJoinReward = UIManager.Instance.EnchantBuffPopup.obj.transform.GetComponent<EnchantBuffPopup>();
                    uiGuildJoinReward.CloseJoinRewardListWindow_GuildWar();
                }
                break;

            case UIStats.e_BOSSRAID_DISCOVERY:
                {
                    BossRaidDiscoveryPopup uiBossRaidDisovery = UIManager.Instance.BossRaidDiscovery.obj.transform.GetComponent<BossRaidDiscoveryPopup>();
                    uiBossRaidDisovery.OnOK();
                }
                break;

            case UIStats.e_DAILYADVENTURE_RETRY_POPUP:
                {
                    DailyAdventurePopup uiDailyAdventurePopup = UIManager.Instance.DailyAdventure.obj.transform.GetComponent<DailyAdventurePopup>();
                    MessageArg arg = new MessageArg();
                    arg.gameObject = uiDailyAdventurePopup.transform.Find("cloneCancel").gameObject;
                    // The retry popup is closed by passing its cloneCancel child as the message
                    // argument, so it is handled as a Cancel press.
                    uiDailyAdventurePopup.OnClickPopupBtn(arg);
                }
                break;
            case UIStats.e_MULTY_SELL_POPUP:
                {
                    Inventory uiInventory = UIManager.Instance.Inventory.obj.transform.GetComponent<Inventory>();
                    uiInventory.CloseSelectSellWindow();
                }
                break;

            case UIStats.e_Mail:
                // An open lottery popup is confirmed, e_Mail is pushed back and the reference
                // cleared. Only without a lottery popup is the mail panel itself shown or hidden.
                if (null != GameClient.Instance.PostLotteryPopup)
                {
                    GameClient.Instance.PostLotteryPopup.GetComponent<StatusPopup>().OnOK();
                    GameClient.Instance.UIStage.Push(UIStats.e_Mail);
                    GameClient.Instance.PostLotteryPopup = null;
                }
                else
                    UIManager.Instance.Post.Show(b);

                break;

            case UIStats.e_CHAT_NICK_POPUP:
                {
                    // The presence of indicatorServerRoot(Clone) in the scene decides which
                    // UserPopup is used. Without it, the scene's PopupRoot is used. With it, the
                    // one on the chat's OutGameRoot child is used.
                    GameObject go = GameObject.Find("indicatorServerRoot(Clone)");
                    if (null == go)
                    {
                        GameObject userPopup = GameObject.Find("PopupRoot");
                        userPopup.GetComponent<UserPopup>().HidePopup();
                    }
                    else
                    {
                        Transform _OutGameRoot = UIManager.Instance.Chat.obj.transform.Find("OutGameRoot");
                        _OutGameRoot.GetComponent<UserPopup>().HidePopup();
                    }
                }
                break;

            case UIStats.e_CHAT_FRIEND_REQUEST_POPUP:
                {
                    // This uses the same root selection as the nick popup, but cancels the friend
                    // invite instead of hiding the popup.
                    GameObject go = GameObject.Find("indicatorServerRoot(Clone)");
                    if (null == go)
                    {
                        GameObject userPopup = GameObject.Find("PopupRoot");
                        userPopup.GetComponent<UserPopup>().InviteUserCancel();
                    }
                    else
                    {
                        Transform _OutGameRoot = UIManager.Instance.Chat.obj.transform.Find("OutGameRoot");
                        _OutGameRoot.GetComponent<UserPopup>().InviteUserCancel();
                    }                    
                }
                break;
            
            case UIStats.e_Chat:
                // Checked in priority order: the item popup, then the visit back, then the message
                // box, and finally the chat itself. Each flag is cleared when used, so repeated
                // presses peel off one layer at a time.
                UI_Chat chat = UIManager.Instance.Chat.obj.GetComponent<UI_Chat>();

                if (isGetItemPopup)
                {
                    MessageArg arg = new MessageArg();
                    // The item popup is looked up under this button's root transform by name and
                    // handed to the chat to clear.
                    arg.gameObject = transform.root.Find("GetItemPopup").gameObject;

                    isGetItemPopup = false;
                    chat.OnClearPoput(arg);
                }
                else if (isVisitBack)
                {
                    // Both this flag and isMsgBox lead to the same result: the chat nick popup is
                    // closed through a recursive SetStage call.
                    isVisitBack = false;
                    SetStage(false, UIStats.e_CHAT_NICK_POPUP);
                }
                else if (isMsgBox)
                {
                    isMsgBox = false;
                    SetStage(false, UIStats.e_CHAT_NICK_POPUP);
                }
                else
                {
                    // With no inner popup pending, the chat popup itself is turned off.
                    chat.OffChatPopup();
                }
                    
                break;
        }
    }

	/// <summary>
	/// Marks stage_ as a temporary screen. The next BackBtnClick that reaches the isBackState
	/// branch hides it without popping UIStage, so the stack below stays intact.
	/// </summary>
	public void SetCurStage(UIStats stage_)
	{
		isBackState = true;
		GameClient.Instance.CurrentStage = stage_;
		backUiStat = GameClient.Instance.CurrentStage;
	}

	/// <summary>
	/// Undoes SetCurStage if nothing has moved on since. When CurrentStage still equals backUiStat,
	/// the flag is cleared and CurrentStage is taken from the stack top. With an empty stack,
	/// CurrentStage keeps its value. backUiStat itself is not reset.
	/// </summary>
	public void BackReturnStage()
	{
		if (GameClient.Instance.CurrentStage == backUiStat)
		{
			Instance.isBackState = false;

			if (GameClient.Instance.UIStage.Count > 0)
			{
				GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
			}
		}
	}
}

using UnityEngine;

public partial class UIMain : MonoBehaviour {

    // Each lobby button is locked below its contents' open level (the ContentsOpen table, by the
    // names the new-icon checks use). A locked button is disabled and shows its mark under Lock,
    // named as the contents.
    void DisableBossRaidButton(int level)       { SetContentsLock("Raid", "Btn_BossRaid", level); }
    void DisableNormalBattleButton(int level)   { SetContentsLock("Battle", "Btn_Battle", level); }
    void DisableGuildButton(int level)          { SetContentsLock("Guild", "Btn_Guild", level); }
    void DisableAdventureButton(int level)      { SetContentsLock("Adventure", "Btn_Adventure", level); }
    void DisableQuestButton(int level)          { SetContentsLock("Quest", "QuestBtn", level); }
    void DisableDailyAdventureButton(int level) { SetContentsLock("DailyAdventure", "Btn_DailyAdventure", level); }
    void DisableSmithyButton(int level)         { SetContentsLock("Smithy", "Btn_Smithy", level); }
    void DisableItemShopButton(int level)       { SetContentsLock("ItemShop", "Btn_Shop", level); }

    /// <summary>
    /// While level is under the contents' open level (a contents with no row opens at level 0),
    /// disables its button (its colliders) and shows its lock mark.
    /// </summary>
    void SetContentsLock(string contentsName, string buttonName, int level)
    {
        bool locked = level < DataManager.Instance.GetContentsOpenLevel(contentsName);
        if (locked)
            Util.UtilUI.DisableButton(transform.FindChild(buttonName).gameObject);

        if (Lock == null)
            return;

        Transform mark = Lock.FindChild(contentsName);
        if (mark != null)
            mark.gameObject.SetActive(locked);
    }
}

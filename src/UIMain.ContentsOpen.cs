using UnityEngine;

public partial class UIMain : MonoBehaviour {

    // Each lobby button is locked below its contents' open level (the ContentsOpen table, by the
    // names the new-icon checks use). A locked button shows its mark under Lock, named as the
    // contents.
    void DisableBossRaidButton(int level)       { SetContentsLock("Raid", level); }
    void DisableNormalBattleButton(int level)   { SetContentsLock("Battle", level); }
    void DisableGuildButton(int level)          { SetContentsLock("Guild", level); }
    void DisableAdventureButton(int level)      { SetContentsLock("Adventure", level); }
    void DisableQuestButton(int level)          { SetContentsLock("Quest", level); }
    void DisableDailyAdventureButton(int level) { SetContentsLock("DailyAdventure", level); }
    void DisableSmithyButton(int level)         { SetContentsLock("Smithy", level); }
    void DisableItemShopButton(int level)       { SetContentsLock("ItemShop", level); }

    /// <summary>
    /// Shows the lock mark of the contents while level is under its open level (a contents with
    /// no row opens at level 0).
    /// </summary>
    void SetContentsLock(string contentsName, int level)
    {
        if (Lock == null)
            return;

        Transform mark = Lock.FindChild(contentsName);
        if (mark != null)
            mark.gameObject.SetActive(level < DataManager.Instance.GetContentsOpenLevel(contentsName));
    }
}

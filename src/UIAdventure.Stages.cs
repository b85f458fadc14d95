using System.Collections.Generic;
using UnityEngine;

public partial class UIAdventure : MonoBehaviour
{
    /// <summary>
    /// Marks the stages of the loaded chapter: every stage of an earlier chapter is open; in the
    /// chapter in progress the stages up to the progressing stage + 1 are open; later chapters are
    /// locked. A stage's "Lock" child shows while it is locked, and its button sends to the stage
    /// popup (LocalMapInfo). With attachCharacter the character model stands on the current stage.
    /// </summary>
    private void SetupStages(bool attachCharacter)
    {
        bool chapterOpen = IsCompletedChapter(InGameData._userSelectChapter);
        int progressingStage = DummyDataManager.Instance.GameUser.m_nProgressingStage;

        foreach (KeyValuePair<int, GameObject> stage in goListStage)
        {
            bool open = chapterOpen && (bCompleted || stage.Key <= progressingStage + 1);
            Transform lockMark = stage.Value.transform.FindChild("Lock");
            if (lockMark != null)
                lockMark.gameObject.SetActive(!open);
            stage.Value.GetComponent<Raven_ButtonMessage>().target = localMapInfo;
        }

        GameObject currentStage;
        if (attachCharacter && m_CurrentModel != null && goListStage.TryGetValue(InGameData.currentStage, out currentStage))
            m_CurrentModel.transform.position = currentStage.transform.position;
    }
}

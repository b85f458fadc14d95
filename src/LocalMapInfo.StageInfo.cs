using UnityEngine;

public partial class LocalMapInfo : MonoBehaviour {

	/// <summary>
	/// Fills the stage popup for the chosen stage: keeps the chapter and stage, and shows them as
	/// "chapter-stage" (both counted from 1, as on the map buttons) in the popup header.
	/// </summary>
	private void SetStageInfo()
	{
		nChapter = InGameData.currentChapter + 1;
		nStage = InGameData.currentStage;
		_stageNumer = string.Format("{0}-{1}", nChapter, nStage);

		UILabel header = Util.ObjectFunc.GetComponentInGameObject<UILabel>(Panel, "HeaderPanel_01/Label_MAPNumber");
		if (header != null)
			header.text = _stageNumer;
	}
}

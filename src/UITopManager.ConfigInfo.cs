using UnityEngine;

public partial class UITopManager : MonoBehaviour
{
	/// <summary>
	/// Fills the config popup's pages from the options: graphic, sound and the information page
	/// (game version, user id); the toggle handlers find the graphic and sound pages kept here.
	/// </summary>
	private void SetInfomations()
	{
		GameObject graphic = Util.ObjectFunc.GetGameObjectInGameObject(ConfigPopup, "Graphic");
		_graphic_Area = graphic;
		if (graphic != null)
			setGraphicDetailData(graphic);

		GameObject sound = Util.ObjectFunc.GetGameObjectInGameObject(ConfigPopup, "Sound");
		_sound_Area = sound;
		if (sound != null)
			setSoundDetailData(sound);

		GameObject infomations = Util.ObjectFunc.GetGameObjectInGameObject(ConfigPopup, "Infomations");
		if (infomations != null)
			setInfos(infomations);
	}

	private void setGameVersionLabel(GameObject infomations)
	{
		UILabel label = Util.ObjectFunc.GetComponentInGameObject<UILabel>(infomations, "Label_Version");
		if (label != null)
			label.text = GlobalVar.GameVersion;
	}

	/// <summary>
	/// Shows the user's sign-in player id.
	/// </summary>
	private void setUserKakaoId(GameObject infomations)
	{
		UILabel label = Util.ObjectFunc.GetComponentInGameObject<UILabel>(infomations, "Label_UserID");
		if (label != null)
			label.text = NMAuthManager.Instance.PlayerID;
	}
}

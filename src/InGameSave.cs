using System.IO;
using UnityEngine;

/// <summary>
/// The device's local save: the stage the player last entered, the agreement to the terms, the
/// options (PlayerPrefs) and equipment sets (files under persistentDataPath/cache, through
/// EXPUtil).
/// </summary>
public static class InGameSave
{
	const string LastChapterKey = "LastEnterdChapter";
	const string LastStageKey = "LastEnterdStage";
	const string AgreeClauseKey = "AgreeClause";
	const string BgmKey = "Option_Bgm";
	const string EffectKey = "Option_Effect";
	const string KaKaoAlertKey = "Option_KaKaoAlert";
	const string ResolutionKey = "Option_Resolution";
	const string CameraKey = "Option_Camera";

	/// <summary>
	/// Keeps the chapter and stage the player last entered.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetInt(LastChapterKey, InGameData.userLastEnterdChapter);
		PlayerPrefs.SetInt(LastStageKey, InGameData.userLastEnterdStage);
		PlayerPrefs.Save();
	}

	public static void SaveAgreeClause(bool agree)
	{
		PlayerPrefs.SetInt(AgreeClauseKey, agree ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SaveOptionData()
	{
		OptionManager option = OptionManager.Instance;
		PlayerPrefs.SetInt(BgmKey, option._isEnabledBgm ? 1 : 0);
		PlayerPrefs.SetInt(EffectKey, option._isEnabledEffect ? 1 : 0);
		PlayerPrefs.SetInt(KaKaoAlertKey, option._isEnabledKaKaoAlert ? 1 : 0);
		PlayerPrefs.SetInt(ResolutionKey, (int)option.CurrentRes);
		PlayerPrefs.SetInt(CameraKey, (int)PlayerMoveController.commonCamera);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the saved options into OptionManager; options never saved keep their values.
	/// </summary>
	public static void Read_OptionData()
	{
		OptionManager option = OptionManager.Instance;
		option._isEnabledBgm = PlayerPrefs.GetInt(BgmKey, option._isEnabledBgm ? 1 : 0) != 0;
		option._isEnabledEffect = PlayerPrefs.GetInt(EffectKey, option._isEnabledEffect ? 1 : 0) != 0;
		option._isEnabledKaKaoAlert = PlayerPrefs.GetInt(KaKaoAlertKey, option._isEnabledKaKaoAlert ? 1 : 0) != 0;
		option.CurrentRes = (ResolutionState)PlayerPrefs.GetInt(ResolutionKey, (int)option.CurrentRes);
		PlayerMoveController.commonCamera = (PlayerMoveController.CameraMoveWork)PlayerPrefs.GetInt(CameraKey, (int)PlayerMoveController.commonCamera);
	}

	/// <summary>
	/// Writes an equipment set to the file fileName.
	/// </summary>
	public static void Save_ItemInfo(CharacterItemInfo info, string fileName)
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/cache/");
		EXPUtil.Save(fileName, info);
	}

	/// <summary>
	/// The equipment set of the file fileName, or null where there is no such file.
	/// </summary>
	public static CharacterItemInfo Load_ItemInfo(string fileName)
	{
		if (!EXPUtil.CheckFile(fileName))
			return null;
		return EXPUtil.Load(fileName) as CharacterItemInfo;
	}
}

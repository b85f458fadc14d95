// The levels' contents: no scene is written, so what a level holds that the game's code finds is
// made here, by the level's entry, each time the level loads (Engine.LevelLoaded). A level that only
// a hidden name gives (StringLookup.GetString2) has no entry.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "00_LoginScene", GameHost.LoginScene },
		{ "01_VideoLogo", Lobby },
		// the stages (host/Levels.Stage.cs): chapter 1 of the adventure and the daily dungeons
		// the prolog's stage (chapter 901, GameClient.StartPrologProc)
		{ "Map_Adventure_902-1", StageLevels.Stage },
		{ "Map_Adventure_1-1", StageLevels.Stage },
		{ "Map_Adventure_1-2", StageLevels.Stage },
		{ "Map_Adventure_1-3", StageLevels.Stage },
		{ "Map_Adventure_1-4", StageLevels.Stage },
		{ "Map_Adventure_1-5", StageLevels.Stage },
		{ "MAP_DailyAdv_Monday", StageLevels.Stage },
		{ "MAP_DailyAdv_Tuesday", StageLevels.Stage },
		{ "MAP_DailyAdv_Wednesday", StageLevels.Stage },
		{ "MAP_DailyAdv_Thursday", StageLevels.Stage },
		{ "MAP_DailyAdv_Friday", StageLevels.Stage },
		{ "MAP_DailyAdv_Saturday", StageLevels.Stage },
		{ "MAP_DailyAdv_Sunday", StageLevels.Stage },
		{ "Map_PvP_IceAge", PvpLevels.Map },
		{ "BossRaid_Ground", RaidLevels.Map },
		{ "BossRaid_Bomb", RaidLevels.Map },
		{ "BossRaid_Boom", RaidLevels.Map },
	};

	/// <summary>
	/// Runs the loaded level's entry, if it has one.
	/// </summary>
	public static void Loaded(string level)
	{
		Action entry;
		if (table.TryGetValue(level, out entry))
			entry();
	}

	/// <summary>
	/// The lobby (SCENE.VideoLogo, loaded by GameClient.goOutGameCoroutine): the 3D camera the
	/// adventure map finds by name (UIAdventure.cs:1419), and the UI camera whose event layers the
	/// tutorial's end sets (TutorialManager.cs:534).
	/// </summary>
	static void Lobby()
	{
		new GameObject("Camera3D").AddComponent<Camera>();
		GameObject ui = new GameObject("Camera_UI_Name");
		ui.AddComponent<Camera>();
		ui.AddComponent<UICamera>();
	}
}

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
		{ "Map_PvP_IceAge", PvpLevels.Map },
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
	/// adventure map finds by name (UIAdventure.cs:1419).
	/// </summary>
	static void Lobby()
	{
		new GameObject("Camera3D").AddComponent<Camera>();
	}
}

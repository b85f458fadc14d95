// The stage levels' objects (engine scenes are not written): what an adventure or daily dungeon
// map holds that the game's code finds, made when the level loads. A stage's contents follow its
// own data: from the Monster table, a wave of its first normal monster and a last wave of its boss.
using System.Collections.Generic;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;

public static class StageLevels
{
	/// <summary>
	/// An adventure map ("Map_Adventure_<chapter>-<stage>") or a daily dungeon map
	/// ("MAP_DailyAdv_<day>"): its CompulsionLoad (the in-game UI and utility prefabs), the player's
	/// start point, the main camera, the clear condition ("Cinematic"), the enemies' move point, the
	/// friends' root, the waves' spawn triggers and a cinematic trigger.
	/// </summary>
	public static void Stage()
	{
		Common();
		Waves();
		MiscLevels.CinematicTrigger();
	}

	/// <summary>
	/// What every stage and raid map holds: all of the above but the waves.
	/// </summary>
	internal static void Common()
	{
		GameObject load = new GameObject("CompulsionLoad");
		load.AddComponent<CompulsionLoad>().GameMode = GlobalVar.GameMode;

		new GameObject("[player start point]");

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// its listener is the player's while no cut-scene plays (CinematicTrigger)
		camera.AddComponent<AudioListener>().enabled = false;

		// The stage ends when its monsters are all dead.
		GameObject cinematic = new GameObject("Cinematic");
		cinematic.SetActive(false);
		ClearStage clear = new ClearStage();
		clear.condition = ClearStage.eClearCondition.E_MONSTER_CLEAR;
		PlayMakerFSM fsm = cinematic.AddComponent<PlayMakerFSM>();
		fsm.Fsm.States = new[] { new FsmState("Clear", clear) };
		fsm.Fsm.StartState = "Clear";
		cinematic.SetActive(true);

		MiscLevels.SoundManager();

		new GameObject("EnemyMovePoint");
		new GameObject("FriendRoot");
	}

	/// <summary>
	/// The waves under a WaveSpawnTrigger that the player stands in at the start: "ZST_Wave1" with
	/// the normal monster, then "ZST_Wave2" with the boss, each zone a little ahead of the start.
	/// </summary>
	static void Waves()
	{
		GameObject waves = WaveTrigger();

		List<string> normal = new List<string>(1);
		List<string> boss = new List<string>(1);
		string[] rows = File.ReadAllLines(Path.Combine(Application.dataPath, DataManager.TABLE_FOLDER, "Monster.csv"));
		List<string> header = new List<string>(rows[0].Split(','));
		for (int i = 1; i < rows.Length; i++)
		{
			string[] row = rows[i].Split(',');
			string type = row[header.IndexOf("Type")];
			List<string> wave = type == "Boss" ? boss : type == "Normal" ? normal : null;
			if (wave != null && wave.Count == 0)
				wave.Add(row[header.IndexOf("ModelPrefName")]);
		}

		Wave(waves, 1, normal, false);
		Wave(waves, 2, boss, true);
		waves.SetActive(true);
	}

	/// <summary>
	/// The WaveSpawnTrigger the player stands in at the start (inactive until its waves are added).
	/// </summary>
	internal static GameObject WaveTrigger()
	{
		GameObject waves = new GameObject("WaveSpawnTrigger");
		waves.SetActive(false);
		waves.AddComponent<WaveSpawnTrigger>();
		MiscLevels.Zone(waves, new Vector3(4f, 4f, 4f));
		return waves;
	}

	internal static void Wave(GameObject waves, int number, List<string> enemies, bool isBoss)
	{
		GameObject wave = new GameObject("ZST_Wave" + number);
		wave.SetActive(false);
		wave.transform.parent = waves.transform;
		EnemySpawnTrigger trigger = wave.AddComponent<EnemySpawnTrigger>();
		trigger.UseWaveTrigger = true;
		List<EnemyZone> zones = new List<EnemyZone>();
		foreach (string path in enemies)
		{
			GameObject at = new GameObject("EnemyZone_" + path);
			at.transform.parent = wave.transform;
			at.transform.localPosition = new Vector3(zones.Count * 2f, 0f, 6f);
			EnemyZone zone = at.AddComponent<EnemyZone>();
			// The path's extension is a hidden string: the path names it by its token.
			zone.EnemyPath = path + StaticHolders.StringLookup.GetString2(17772);
			zone.IsBoss = isBoss;
			zone.isEnemy = true;
			zone.WayPoints = new WayPointMoveZone[0];
			zone.SpawnAudioClip = new AudioClip[0];
			zones.Add(zone);
		}
		trigger.EnemyZonePoints = zones.ToArray();
		wave.SetActive(true);
	}
}

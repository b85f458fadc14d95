// The PVP maps' objects (engine scenes are not written): what a PVP map holds that the game's code
// finds, made when the level loads.
using UnityEngine;

public static class PvpLevels
{
	/// <summary>
	/// A PVP map ("Map_PvP_IceAge" for 1vs1, GameClient.CoStartPVP): its CompulsionLoad (the PVP
	/// in-game UI and the utility prefabs), the main camera, the spawn table CoStartPVP holds back
	/// until the title is shown, the "Utility" object whose presence lets it start the match, and the
	/// spawn trigger with a zone a fighter, side A (the player's)
	/// facing side B (the rival's), and the battle AI's seeds.
	/// </summary>
	public static void Map()
	{
		GameObject load = new GameObject("CompulsionLoad");
		load.AddComponent<CompulsionLoad>().GameMode = GlobalVar.GameMode;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		new GameObject("SpawnTable");
		new GameObject("Utility");

		int perSide = GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 ? 3 : 1;
		GameObject spawn = new GameObject("PVPSpawnTrigger");
		spawn.SetActive(false);
		PVPSpawnTrigger trigger = spawn.AddComponent<PVPSpawnTrigger>();
		PVPzone[] zones = new PVPzone[perSide * 2];
		for (int i = 0; i < zones.Length; i++)
		{
			PVPzone.Team team = i < perSide ? PVPzone.Team.SideA : PVPzone.Team.SideB;
			GameObject at = new GameObject("PVPzone_" + team + "_" + (i % perSide));
			at.transform.parent = spawn.transform;
			float side = team == PVPzone.Team.SideA ? -1f : 1f;
			at.transform.position = new Vector3(side * 3f, 0f, (i % perSide) * 2f);
			at.transform.rotation = Quaternion.LookRotation(new Vector3(-side, 0f, 0f));
			zones[i] = at.AddComponent<PVPzone>();
			zones[i].team = team;
			zones[i].index = i % perSide;
		}
		trigger.PVPZonePoints = zones;
		spawn.SetActive(true);

		AISeeds(BattleGameAIFolderName.PVP, BattleGameAIFolderName.Player, BattleGameAIFolderName.Enemy, BattleGameAIFolderName.Friend);
	}

	/// <summary>
	/// The BattleGameManager and its AI sets, a child a mode and side ("PVPEnemy"...) holding one
	/// seed with its default values.
	/// </summary>
	internal static void AISeeds(string mode, params string[] sides)
	{
		GameObject manager = new GameObject("BattleGameManager");
		manager.AddComponent<BattleGameManager>();
		foreach (string side in sides)
		{
			GameObject set = new GameObject(mode + side);
			set.transform.parent = manager.transform;
			GameObject seed = new GameObject("Seed");
			seed.transform.parent = set.transform;
			seed.AddComponent<BattleGameAISeed>();
		}
	}
}

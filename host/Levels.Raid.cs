// The boss raid maps' objects (engine scenes are not written): what a raid map holds that the
// game's code finds, made when the level loads. The boss is the picked raid's (the RaidBoss
// table's Model_Name).
using System.Collections.Generic;
using UnityEngine;

public static class RaidLevels
{
	/// <summary>
	/// A boss raid map ("BossRaid_Ground", "BossRaid_Bomb", "BossRaid_Boom";
	/// GameClient.CoLoadBossRaidLevels): what a stage holds (StageLevels.Common), the raid's title
	/// animation that InGameInitializer.StartBossRaid shows, one wave holding the raid's boss, and the
	/// battle AI's seeds of the player (no roll or move of its own) and the helpers.
	/// </summary>
	public static void Map()
	{
		StageLevels.Common();

		GameObject anim = new GameObject("@BossRaid_Anim");
		GameObject panel = new GameObject("BossRaid_Anim_Panel");
		panel.transform.parent = anim.transform;
		panel.SetActive(false);

		GameObject waves = StageLevels.WaveTrigger();
		RaidBossData boss = GameClient.BossRaidManager.GetSelectRaidBossData();
		StageLevels.Wave(waves, 1, new List<string> { boss.Model_Name }, true);
		waves.SetActive(true);

		PvpLevels.AISeeds(BattleGameAIFolderName.BossRaid, BattleGameAIFolderName.Player, BattleGameAIFolderName.Friend);
		// The player steers his hero with the stick and the buttons: his seed neither rolls nor moves him.
		BattleGameAISeed player = GameObject.Find("BattleGameManager/" + BattleGameAIFolderName.BossRaid + BattleGameAIFolderName.Player + "/Seed").GetComponent<BattleGameAISeed>();
		player.useRollProbability = 0f;
		player.useMoveProbability = 0f;
	}
}

/*
 * Fills a grid with the daily guild war reward rows for one grade. ShowPage compares the name of
 * the clicked object against looked-up strings and passes the matching grade to SetRewardData.
 * SetRewardData first empties the grid through ClearGrid. It then spawns one prefab row for each
 * table entry and asks the grid to lay the rows out again.
 */
using UnityEngine;
using System.Collections.Generic;//리스트를 사용할때
using StaticHolders;

public class GuildWarDailyReward : MonoBehaviour {
	
	public GameObject prefab;
	public UILabel ContiondLabel;
	public UIGrid grid;
	public GameObject SSSGradeTab;
	public class guildwarDailyRewardData
	{
		public string grade;
		public int rate;
		public int condition;
		public int itemcode;
		public string name;
		public int count_min;
		public int count_max;
	}

	public void SetRewardData(string inGrade){
		ClearGrid();
		List<GuildDayReward> table = DataManager.Instance.GetGuildDayReward(inGrade);

		for(int i = 0; i < table.Count; i++)
		{
			// This runs once per row, so the shared header label ends up showing the Condition of
			// the last entry. An empty table leaves the label unchanged.
			ContiondLabel.text = string.Format(StringTable.Get(StringLookup.GetString2(85846)),table[i].Condition);
		
			GameObject spawnObj = Instantiate(prefab) as GameObject;
			// Reparenting keeps the world scale, so localScale is reset to one after the row is
			// placed under the grid.
			spawnObj.transform.parent = grid.transform;
			spawnObj.transform.localScale = Vector3.one;
			UISprite rewardIcon = spawnObj.transform.FindChild("Reward_ICON").GetComponent<UISprite>();
			UILabel conditionLabel = spawnObj.transform.FindChild("ContiondLabel").GetComponent<UILabel>();
			// If a row lacks either child, the whole loop stops here. Later entries are not
			// spawned and the grid reposition below is skipped.
			if(rewardIcon == null || conditionLabel == null){return;}//null처리
			rewardIcon.spriteName=DataManager.Instance.GetIconNameFromItemCode(table[i].ItemCode);
			// Name acts as the format string, with Count_Min as {0} and Count_Max as {1}: for
			// example, "x{0}~{1}" with 5 and 10 gives "x5~10".
			conditionLabel.text = string.Format(table[i].Name,table[i].Count_Min,table[i].Count_Max);
		}
		grid.repositionNow = true;
	}
	void ClearGrid()
	{
		// DestroyImmediate lowers childCount at once, which lets this loop end; a deferred destroy
		// would leave the count unchanged.
		while (grid.gameObject.transform.childCount > 0)
		{
			DestroyImmediate(grid.transform.GetChild(0).gameObject);		
		}
	}

	/// <summary>
	/// There are six name checks, and the first match wins. A name that matches none leaves the
	/// grid as it is.
	/// </summary>
	public void ShowPage(MessageArg _arg){
		if(_arg.gameObject.name.Equals(StringLookup.GetString2(85910))){
			SetRewardData(StringLookup.GetString2(85933));
		}
		else if(_arg.gameObject.name.Equals(StringLookup.GetString2(85940))){
			SetRewardData(StringLookup.GetString2(85961));
		}
		else if(_arg.gameObject.name.Equals(StringLookup.GetString2(85966))){
			SetRewardData(StringLookup.GetString2(20167));
		}
		else if(_arg.gameObject.name.Equals(StringLookup.GetString2(85985))){
			SetRewardData(StringLookup.GetString2(10023));
		}
		else if(_arg.gameObject.name.Equals(StringLookup.GetString2(86004))){
			SetRewardData(StringLookup.GetString2(10020));
		}
		else if(_arg.gameObject.name.Equals(StringLookup.GetString2(86023))){
			SetRewardData(StringLookup.GetString2(86042));
		}
		
	}
}

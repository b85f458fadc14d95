/*
 * Adds one ranking reward row to a grid for each SetRewardData call. The row shows the rank text
 * and the item count.
 */
using UnityEngine;
using StaticHolders;



public class GuildWarRankReward : MonoBehaviour {
	public GameObject prefab;
	public UIGrid grid;
	static int RankRewardIndex = 0;

	public void SetRewardData(string rank ,int rewardItem, int rewardItemCnt){
		GameObject spawnObj = Instantiate(prefab) as GameObject;
		spawnObj.transform.parent = grid.transform;
		spawnObj.transform.localScale = Vector3.one;
		spawnObj.transform.localPosition = Vector3.zero;
		// For example, a rewardItemCnt of 5 shows "5" followed by the looked-up suffix.
		spawnObj.transform.FindChild("rewardCount").GetComponent<UILabel>().text = 
			rewardItemCnt.ToString() + StringTable.Get(StringLookup.GetString2(86056));
		spawnObj.transform.FindChild("rank").GetComponent<UILabel>().text = 
			rank;		
	}
}

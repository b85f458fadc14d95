/*
 * Spawns reward entries, each with an icon, a text and a count, and parents each one to one of
 * three slot transforms. SetRewardData builds one entry per call. DeleteAllRewardObject empties
 * all three slots by destroying their children immediately.
 */
using UnityEngine;
using StaticHolders;

public class GuildWarJoinReward : MonoBehaviour {

	public GameObject prefab;
	public UILabel rewardLabel;
	public Transform transform1;
	public Transform transform2;
	public Transform transform3;


	public void SetRewardData(int inNumber, string inIconName, string inText, int rewardCount){

		GameObject spawnUI = Instantiate(prefab) as GameObject;

		UISprite iconSprite = spawnUI.transform.FindChild ("Reward_ICON").GetComponent<UISprite>();
		UILabel textLabel = spawnUI.transform.FindChild ("ContiondLabel").GetComponent<UILabel>();
		UILabel countLabel = spawnUI.transform.FindChild ("countLabel").GetComponent<UILabel>();
		
		if(iconSprite == null || textLabel == null || countLabel == null){
			return;
		}
		
		iconSprite.spriteName = inIconName;
		textLabel.text = inText;	
		// The count comes first, followed by a looked-up suffix, so a rewardCount of 3 gives "3"
		// plus the suffix.
		countLabel.text = rewardCount + StringTable.Get(StringLookup.GetString2(86056));
		// An inNumber of 1 to 3 selects a slot. Any other value leaves the entry with no parent.
		switch(inNumber){
		case 1:
			spawnUI.transform.parent = transform1;
			break;
		case 2:
			spawnUI.transform.parent = transform2;
			break;
		case 3:
			spawnUI.transform.parent = transform3;
			break;
		}
		// These are set after parenting so that zero and one are relative to the chosen slot.
		spawnUI.transform.localPosition = Vector3.zero;
		spawnUI.transform.localScale = Vector3.one;

	}

	public void DeleteAllRewardObject() 
	{
		DeleteChildObject(transform1);
		DeleteChildObject(transform2);
		DeleteChildObject(transform3);
	}
	void DeleteChildObject (Transform targetObject)
	{
		while(targetObject.childCount > 0)
		{
			DestroyImmediate(targetObject.GetChild (0).gameObject);
		}
	}
}

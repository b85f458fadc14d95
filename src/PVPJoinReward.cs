/*
 * Shows reward icons in six fixed slots. SetRewardData creates an icon from the prefab, fills in
 * its sprite and score text, and puts it in a slot. selectReward puts a selection mark in a slot
 * and writes the chosen reward into the label. DeleteAllRewardObject empties every slot.
 */
using StaticHolders;
using UnityEngine;

public class PVPJoinReward : MonoBehaviour
{
	public GameObject prefab;

	public GameObject select;

	public UILabel rewardLabel;

	public Transform transform1;

	public Transform transform2;

	public Transform transform3;

	public Transform transform4;

	public Transform transform5;

	public Transform transform6;

	public void SetRewardData(int inNumber, string inIconName, string inText)
	{
		GameObject rewardIcon = Object.Instantiate(prefab) as GameObject;
		UISprite iconSprite = rewardIcon.transform.FindChild(StringLookup.GetString2(85901)).GetComponent<UISprite>();
		UILabel scoreLabel = rewardIcon.transform.FindChild("Label_Reward_Score").GetComponent<UILabel>();
		if (iconSprite == null || scoreLabel == null)
		{
			return;
		}
		iconSprite.spriteName = inIconName;
		scoreLabel.text = inText;
		// Slot numbers outside 1 to 6 match no case, so the icon is left without a parent.
		switch (inNumber)
		{
		case 1:
			rewardIcon.transform.parent = transform1;
			break;
		case 2:
			rewardIcon.transform.parent = transform2;
			break;
		case 3:
			rewardIcon.transform.parent = transform3;
			break;
		case 4:
			rewardIcon.transform.parent = transform4;
			break;
		case 5:
			rewardIcon.transform.parent = transform5;
			break;
		case 6:
			rewardIcon.transform.parent = transform6;
			break;
		}
		// Resetting the local position and scale after parenting places the icon at the slot's
		// origin at unit size.
		rewardIcon.transform.localPosition = Vector3.zero;
		rewardIcon.transform.localScale = Vector3.one;
	}

	public void selectReward(int inNumber, string RewardText)
	{
		GameObject selectMark = Object.Instantiate(select) as GameObject;
		switch (inNumber)
		{
		case 1:
			selectMark.transform.parent = transform1;
			break;
		case 2:
			selectMark.transform.parent = transform2;
			break;
		case 3:
			selectMark.transform.parent = transform3;
			break;
		case 4:
			selectMark.transform.parent = transform4;
			break;
		case 5:
			selectMark.transform.parent = transform5;
			break;
		case 6:
			selectMark.transform.parent = transform6;
			break;
		}
		selectMark.transform.localPosition = Vector3.zero;
		selectMark.transform.localScale = Vector3.one;
		rewardLabel.text = string.Format(StringTable.Get(13477), RewardText);
	}

	public void DeleteAllRewardObject()
	{
		DeleteChildObject(transform1);
		DeleteChildObject(transform2);
		DeleteChildObject(transform3);
		DeleteChildObject(transform4);
		DeleteChildObject(transform5);
		DeleteChildObject(transform6);
	}

	private void DeleteChildObject(Transform targetObject)
	{
		// DestroyImmediate removes the child at once, so childCount falls each time and the loop
		// ends. A deferred Destroy would leave the count unchanged inside this loop.
		while (targetObject.childCount > 0)
		{
			Object.DestroyImmediate(targetObject.GetChild(0).gameObject);
		}
	}
}

using UnityEngine;

/// <summary>
/// Row view of the adventure screen's act and star mission lists. Init caches the row's widgets
/// and runs before Item is set, so it reads this object's own children.
/// </summary>
public class AdventureMissionPrefab : UIScrollItemBase
{
	[HideInInspector] public UISprite missionIcon = null;
	[HideInInspector] public UILabel missionContents = null;
	[HideInInspector] public UISprite rewardSprite = null;
	[HideInInspector] public UILabel rewardLabel = null;
	[HideInInspector] public GameObject backFrame = null;
	[HideInInspector] public GameObject ReceiptBackFrame = null;

	public void Init()
	{
		missionIcon = transform.FindChild("Mission_Icon").GetComponent<UISprite>();
		missionContents = transform.FindChild("Mission_Contents").GetComponent<UILabel>();
		rewardSprite = transform.FindChild("Reward_Icon").GetComponent<UISprite>();
		rewardLabel = transform.FindChild("Reward_Label").GetComponent<UILabel>();
		backFrame = transform.FindChild("BackFrame").gameObject;
		ReceiptBackFrame = transform.FindChild("ReceiptBackFrame").gameObject;
	}
}

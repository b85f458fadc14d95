/*
 * When Init is called, it resets the item target's scale and caches its RankTxt and RewardTxt
 * labels.
 */
using UnityEngine;

public class UIRankRewardItem : UIScrollItemBase
{
    [HideInInspector]
    public UILabel lbRank;

    [HideInInspector]
    public UILabel lbReward;

    public void Init()
    {
        this.Item.Target.transform.localScale = Vector3.one;

        lbRank = this.Item.Target.transform.FindChild("RankTxt").GetComponent<UILabel>();
        lbReward = this.Item.Target.transform.FindChild("RewardTxt").GetComponent<UILabel>();
    }
}

/*
 * Holds the widgets of one achievement row in a scrolling list. Init resolves each from a named
 * child of Item.Target, replacing whatever the public fields held before, and resets the row's
 * scale to one. achievementPresent is not touched by Init; UIMission_Period.receiveReward reads
 * its SteppedCode from the row under the clicked button.
 */
using UnityEngine;

public class UIAchievementPrefab : UIScrollItemBase
{
    public UISlider slMission_Progress_Guage;
    public UISprite spMission_Progress_Guage;
    public UILabel lbMission_Progress_Guage;
    public GameObject FadeBox; // state = 2 가 되면 흐리게 하는 box

    public UILabel lbMission_Description;
    public UILabel lbMission_Title;
    public UISprite spMission_Type;
    public UILabel lbMission_Reward;
    public UISprite spMission_Reward;

    public GameObject btnMission_Reward;

    public AchievementPresent achievementPresent;

    public void Init()
    {
        // 여기서 모든 레퍼런스를 참조한다.
        Item.Target.transform.localScale = Vector3.one;

        // Transform.FindChild returns null for a missing name, so a renamed child makes the
        // chained call throw; the slider and the gauge sprite both come from this same child.
        slMission_Progress_Guage = Item.Target.transform.FindChild("Mission_Progress_Guage_Bg2").GetComponent<UISlider>();
        spMission_Progress_Guage = Item.Target.transform.FindChild("Mission_Progress_Guage_Bg2").GetComponent<UISprite>();
        lbMission_Progress_Guage = Item.Target.transform.FindChild("Mission_Progress_Guage_Text").GetComponent<UILabel>();
        FadeBox = Item.Target.transform.FindChild("FadeBoxMission").gameObject;

        lbMission_Description = Item.Target.transform.FindChild("Mission_Content").GetComponent<UILabel>();
        lbMission_Title = Item.Target.transform.FindChild("Mission_Title").GetComponent<UILabel>();
        spMission_Type = Item.Target.transform.FindChild("Mission_Type").GetComponent<UISprite>();
        lbMission_Reward = Item.Target.transform.FindChild("Mission_Reward_Point").GetComponent<UILabel>();
        spMission_Reward = Item.Target.transform.FindChild("Reward_Icon").GetComponent<UISprite>();

        btnMission_Reward = Item.Target.transform.FindChild("Reward_BtnBox").gameObject;
    }


}

/*
 * Shows a completion notice for one achievement and lets the player either acknowledge it or jump
 * to the matching mission screen. SetContents stores the achievement, its type, code and step in
 * static fields and then shows the popup. Awake and OnEnable build the message from those statics,
 * so the label shows whatever the latest SetContents call stored. OKButton confirms just that one
 * notice, while MoveToAchievement confirms all notices of the related type and pushes the stage
 * for that mission list.
 */
using UnityEngine;

public class MissionNotice : MonoBehaviour 
{
	public GameObject NpcImage = null;
	public UILabel contentsLabel = null;

	public UILabel MoveButtonLabel = null;
	public UILabel OKButtonLabel = null;

    /// <summary>
    /// Static, so SetContents can fill them before the popup object is active; every instance reads
    /// the same values.
    /// </summary>
    static AchievementPresent achievementPresent = null;
    static AchievementEnums.eAchievementType type;
    static int code;
    static byte step;

	/// <summary>
	/// Awake runs once per object; OnEnable refreshes the label with the stored contents each time
	/// the popup is shown.
	/// </summary>
	void Awake()
    {
        // Reads achievementPresent.Name with no null check, so this expects SetContents to have
        // run before the object first wakes; Unity calls OnEnable right after Awake, so on first
        // show the label is built twice.
        contentsLabel.text = BuildAchievementMessage(type, achievementPresent.Name);
        MoveButtonLabel.text = StringTable.Get(StringKey.e_Achieve_Popup_Move_Btn);
        OKButtonLabel.text = StringTable.Get(StringKey.e_Achieve_Popup_OK_Btn);
		NpcImage.SetActive(true);

	}

    void OnEnable()
    {
        // The guard lets the object be enabled before any SetContents call without throwing.
        if (achievementPresent != null)
            contentsLabel.text = BuildAchievementMessage(type, achievementPresent.Name);
    }


    string BuildAchievementMessage(AchievementEnums.eAchievementType type, string name)
    {
        // Each case fills {0} of a localized template with the achievement name; any type other
        // than these three yields an empty message.
        switch (type)
        {
            case AchievementEnums.eAchievementType.General:
                return string.Format(StringTable.Get(StringKey.e_Achievement_General_Complete_Noti), name);

            case AchievementEnums.eAchievementType.Period:
                return string.Format(StringTable.Get(StringKey.e_Achivement_Period_Complete_Noti), name);

            case AchievementEnums.eAchievementType.RavenMission:
                return string.Format(StringTable.Get(StringKey.e_Achievement_RavenMisison_Complete_Noti), name);
        }

        return string.Empty;
    }

	public static void SetContents(AchievementPresent _achievementPresent, AchievementEnums.eAchievementType _type, int _code, byte _step)
    {
		// Stored before Show(true) because the label is built from these statics, not from
		// anything passed to the instance.
		achievementPresent = _achievementPresent;
		type = _type;
		code = _code;
		step = _step;


        UIManager.Instance.MissionNotice.Show(true);
	}

    void MoveToAchievement()
    {
        // The six Raven mission pages share one branch that confirms all RavenMission notices and
        // pushes the Raven mission stage; Period goes to the period screen opened on the
        // achievement's TimeLimit, and every other view type goes to the general list opened on
        // its ViewType.
        if (achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page01 ||
            achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page02 ||
            achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page03 ||
            achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page04 ||
            achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page05 ||
            achievementPresent.ViewType == AchievementEnums.eViewType.RavenMission_Page06)
        {

            // 현재 받을 수 있는 보상을 클라이언트에서 Confirm 해준다.
            AchievementManager.Instance.NoticeConfirmAll(AchievementEnums.eAchievementType.RavenMission);

            GameClient.Instance.PushStage(UIStats.e_RAVEN_MISSION);
            UITopBar.Instance.IsBackButton(true);

            RavenMission mission = UIManager.Instance.RavenMission.obj.GetComponent<RavenMission>();
            if (mission == null)
            {
                // The Raven branch only checks that the component exists and sets no page;
                // returning here skips the Show(false) call at the end.
                return;
            }
        }
        else if (achievementPresent.ViewType == AchievementEnums.eViewType.Period)
        {
            AchievementManager.Instance.NoticeConfirmAll(AchievementEnums.eAchievementType.Period);
            GameClient.Instance.PushStage(UIStats.e_MISSION_PERIOD);
            UITopBar.Instance.IsBackButton(true);

            UIMission_Period periodmission = UIManager.Instance.MissionPeriod.obj.GetComponent<UIMission_Period>();
            if (periodmission == null)
            {
                return;
            }
            periodmission.SetPage(achievementPresent.TimeLimit);
        }
        else
        {
            AchievementManager.Instance.NoticeConfirmAll(AchievementEnums.eAchievementType.General);
            GameClient.Instance.PushStage(UIStats.e_MISSION);
            UITopBar.Instance.IsBackButton(true);

            UIMission mission = UIManager.Instance.Mission.obj.GetComponent<UIMission>();
            if (mission == null)
            {
                return;
            }
            mission.SetPage(achievementPresent.ViewType);
        }

        UIManager.Instance.MissionNotice.Show(false);
    }

    public void OKButton()
    {
		// Only this one notice (type, code, step) is confirmed, unlike MoveToAchievement, which
		// confirms a whole type.
		AchievementManager.Instance.NoticeConfirm(type, code, step);
        UIManager.Instance.MissionNotice.Show(false);

        // The check runs after this notice is confirmed; the boss raid discovery popup is shown
        // only when it returns false.
        if (AchievementManager.Instance.CheckNoticePopup() == false)
        {
            GameClient.BossRaidManager.ShowBossRaidDiscoveryPopup();
        }
    }
}

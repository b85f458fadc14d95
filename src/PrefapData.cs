/*
 * Holds per-row widget references for the scroll lists. Each class extends UIScrollItemBase, and
 * its Init resolves labels, sprites and objects under Item.Target by fixed child paths into public
 * fields. Every field starts null and is hidden in the Inspector, so Init must run before any
 * field is read. A missing child makes FindChild return null, and the following GetComponent or
 * gameObject access then throws. UIGuildPrefapData and UIRequestGuildPrefapData share the
 * Rank_NotFull subtree that GuildSearchList.JoinGuild steps past to reach a row.
 */
using UnityEngine;

/// <summary>
/// Guild row whose text and rank widgets sit under Rank_NotFull, while Join_Btn, Joinclear_Btn,
/// Disable_Btn and Auto_Join sit directly on the row root.
/// </summary>
public class UIGuildPrefapData : UIScrollItemBase 
{
	[HideInInspector]    public UISprite GuildCrest = null;
    [HideInInspector]    public UISprite GuildRankIcon = null;
    [HideInInspector]    public UILabel  GuildLevel = null;
    [HideInInspector]    public UILabel  GuildName = null;
	[HideInInspector]    public UILabel  GuildMasterName = null;
    [HideInInspector]    public UILabel GuildRank = null;
	[HideInInspector]    public UILabel GuildMemberCount = null;
	[HideInInspector]    public GameObject Auto_Join = null;
	[HideInInspector]    public GameObject Auto_Join_Button = null;
	[HideInInspector]    public GameObject Join_Button = null;
	[HideInInspector]    public GameObject Joinclear_Button = null;
    [HideInInspector]    public GameObject Disable_Button = null;

	public void Init()
    {
		GuildCrest = this.Item.Target.transform.FindChild("UI_Crest").GetComponent<UISprite>();
        GuildRank = this.Item.Target.transform.FindChild("Rank_NotFull/Rank/Rank_Number").GetComponent<UILabel>();
        // The rank icon is the Rank_Up sprite inside Img_UIfeffect_rank_lv1_Swap, next to the Rank
        // number label.
        GuildRankIcon = this.Item.Target.transform.FindChild("Rank_NotFull/Img_UIfeffect_rank_lv1_Swap/Rank_Up").GetComponent<UISprite>();
        GuildLevel = this.Item.Target.transform.FindChild("Rank_NotFull/Lv/Lv_Number").GetComponent<UILabel>();
        GuildName = this.Item.Target.transform.FindChild("Rank_NotFull/GuildName_Text").GetComponent<UILabel>();
		GuildMasterName = this.Item.Target.transform.FindChild("Rank_NotFull/Name_Text").GetComponent<UILabel>();
        GuildMemberCount = this.Item.Target.transform.FindChild("Rank_NotFull/Join_Number").GetComponent<UILabel>();
		Auto_Join = this.Item.Target.transform.FindChild("Auto_Join").gameObject;
		// AutoJoin_Btn is one level deeper than the other buttons. This is why JoinGuild moves up
		// one more parent when the button's parent is named Rank_NotFull.
		Auto_Join_Button = this.Item.Target.transform.FindChild("Rank_NotFull/AutoJoin_Btn").gameObject;
		Join_Button = this.Item.Target.transform.FindChild("Join_Btn").gameObject;
		Joinclear_Button = this.Item.Target.transform.FindChild("Joinclear_Btn").gameObject;
        Disable_Button = this.Item.Target.transform.FindChild("Disable_Btn").gameObject;
	}
}

/// <summary>
/// Member row: photo and text fields sit under Profile, and the Profile_Master, Profile_Second and
/// Profile_Member objects are direct children of the row.
/// </summary>
public class UIMemberPrefapData : UIScrollItemBase 
{
	[HideInInspector]    public UISprite Photo = null;
	[HideInInspector]    public UILabel  UserID = null;
    [HideInInspector]    public UILabel  Name = null;
    [HideInInspector]    public UILabel  Level = null;
    [HideInInspector]    public UILabel  Point = null;
    [HideInInspector]    public UILabel Grade = null;
	[HideInInspector]    public UILabel LoginTime = null;
	[HideInInspector]    public GameObject Profile_Master = null;
	[HideInInspector]    public GameObject Profile_Second = null;
	[HideInInspector]    public GameObject Profile_Member = null;

    
    public void Init()
    {
        Photo = this.Item.Target.transform.FindChild("Profile/ProFile_Img").GetComponent<UISprite>();
        UserID = this.Item.Target.transform.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>();
        Name = this.Item.Target.transform.FindChild("Profile/Name/Name_Text").GetComponent<UILabel>();
        Level = this.Item.Target.transform.FindChild("Profile/Lv/Lv_Text").GetComponent<UILabel>();
        Point = this.Item.Target.transform.FindChild("Profile/Contribution/Contribution_Number").GetComponent<UILabel>();
        // Reads Profile/Grade_Number, the same path UIMemberRankPrefapData uses for MemberRank.
        Grade = this.Item.Target.transform.FindChild("Profile/Grade_Number").GetComponent<UILabel>();
        LoginTime = this.Item.Target.transform.FindChild("Profile/Login_Number").GetComponent<UILabel>();
		Profile_Master =this.Item.Target.transform.FindChild("Profile_Master").gameObject;
		Profile_Second = this.Item.Target.transform.FindChild("Profile_Second").gameObject;
		Profile_Member = this.Item.Target.transform.FindChild("Profile_Member").gameObject;
    }	
}

/// <summary>
/// Pending-request row that uses the crest and Rank_NotFull text paths of UIGuildPrefapData,
/// without its rank widgets.
/// </summary>
public class UIRequestGuildPrefapData : UIScrollItemBase 
{
	[HideInInspector]    public UISprite GuildCrest = null;
	[HideInInspector]    public UILabel  GuildName = null;
	[HideInInspector]    public UILabel  GuildLevel = null;
	[HideInInspector]    public UILabel  GuildMasterName = null;
	[HideInInspector]    public GameObject Result1 = null;
	[HideInInspector]    public GameObject Result2 = null;
	[HideInInspector]    public GameObject BtnCancel = null;
	[HideInInspector]    public GameObject BtnClear = null;
	[HideInInspector]    public UILabel  GuildMemberCount = null;

    
    public void Init()
    {
		GuildCrest = this.Item.Target.transform.FindChild("UI_Crest").GetComponent<UISprite>();
		GuildLevel = this.Item.Target.transform.FindChild("Rank_NotFull/Lv/Lv_Number").GetComponent<UILabel>();
		GuildName = this.Item.Target.transform.FindChild("Rank_NotFull/GuildName_Text").GetComponent<UILabel>();
		GuildMasterName = this.Item.Target.transform.FindChild("Rank_NotFull/Name_Text").GetComponent<UILabel>();
		Result1 = this.Item.Target.transform.FindChild("Result1").gameObject;
		Result2 = this.Item.Target.transform.FindChild("Result2").gameObject;
		// CancelConsent and DeleteConsent read the clicked button's parent name as the guild
		// serial, and a button placed directly on a row named by that serial fits that lookup.
		BtnCancel = this.Item.Target.transform.FindChild("Cancel_Btn").gameObject;
		BtnClear = this.Item.Target.transform.FindChild("Clear_Btn").gameObject;
        GuildMemberCount = this.Item.Target.transform.FindChild("Rank_NotFull/Join_Number").GetComponent<UILabel>();
    }	
}

/// <summary>
/// Rank-list row with flat paths and no Rank_NotFull level; the crest sits one level down at
/// Crest/GuildIcon.
/// </summary>
public class UIGuildRankPrefapData : UIScrollItemBase 
{
    [HideInInspector]
    public UISprite GuildCrest = null;
    [HideInInspector]
    public UILabel GuildLevel = null;
    [HideInInspector]
    public UILabel GuildName = null;
    [HideInInspector]
    public UILabel GuildID = null;
    [HideInInspector]
    public UILabel GuildWarPoint = null;
    [HideInInspector]
    public UILabel GuildRank = null;
    [HideInInspector]
    public UISprite Background = null;

    public void Init()
    {
        GuildCrest = this.Item.Target.transform.FindChild("Crest/GuildIcon").GetComponent<UISprite>();
        GuildLevel = this.Item.Target.transform.FindChild("Lv/Lv_Number").GetComponent<UILabel>();
        GuildName = this.Item.Target.transform.FindChild("GuildName_Text").GetComponent<UILabel>();
        GuildID = this.Item.Target.transform.FindChild("Id").GetComponent<UILabel>();
        GuildWarPoint = this.Item.Target.transform.FindChild("WarPoint_Text").GetComponent<UILabel>();
        GuildRank = this.Item.Target.transform.FindChild("Rank_Number").GetComponent<UILabel>();
        // Background is the UISprite on the row root itself, so a root without one leaves it null.
        Background = this.Item.Target.GetComponent<UISprite>();
    }
}

public class UIMemberRankPrefapData : UIScrollItemBase 
{
    [HideInInspector]
    public UISprite MemberPhoto = null;
    [HideInInspector]
    public UILabel MemberLevel = null;
    [HideInInspector]
    public UILabel MemberName = null;
    [HideInInspector]
    public UILabel MemberID = null;
    [HideInInspector]
    public UILabel MemberWarPoint = null;
    [HideInInspector]
    public UILabel MemberRank = null;

    [HideInInspector]
    public GameObject MemberWarPoint_text = null;

    [HideInInspector]
    public UISprite Background = null;

    public void Init()
    {
        MemberPhoto = this.Item.Target.transform.FindChild("Profile/ProFile_Img").GetComponent<UISprite>();
        // Level reads Lv/Lv_Number here but Lv/Lv_Text in UIMemberPrefapData.
        MemberLevel = this.Item.Target.transform.FindChild("Profile/Lv/Lv_Number").GetComponent<UILabel>();
        MemberName = this.Item.Target.transform.FindChild("Profile/Name/Name_Text").GetComponent<UILabel>();
        MemberID = this.Item.Target.transform.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>();
        MemberWarPoint = this.Item.Target.transform.FindChild("Profile/Contribution/Contribution_Number").GetComponent<UILabel>();
        MemberRank = this.Item.Target.transform.FindChild("Profile/Grade_Number").GetComponent<UILabel>();
        // The Contribution object contains the MemberWarPoint label, so deactivating it also hides
        // that number.
        MemberWarPoint_text = this.Item.Target.transform.FindChild("Profile/Contribution").gameObject;
        Background = this.Item.Target.GetComponent<UISprite>();
    }
}

/// <summary>
/// Applicant row using the UIMemberPrefapData paths for photo, ID, name, level and login time,
/// without the point, grade or Profile_* objects.
/// </summary>
public class UIApplyMemberPrefabData : UIScrollItemBase
{
    [HideInInspector]
    public UISprite Photo = null;
    [HideInInspector]
    public UILabel UserID = null;
    [HideInInspector]
    public UILabel Name = null;
    [HideInInspector]
    public UILabel Level = null;
    [HideInInspector]
    public UILabel LoginTime = null;
    
    public void Init()
    {
        Photo = this.Item.Target.transform.FindChild("Profile/ProFile_Img").GetComponent<UISprite>();
        UserID = this.Item.Target.transform.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>();
        Name = this.Item.Target.transform.FindChild("Profile/Name/Name_Text").GetComponent<UILabel>();
        Level = this.Item.Target.transform.FindChild("Profile/Lv/Lv_Text").GetComponent<UILabel>();
        LoginTime = this.Item.Target.transform.FindChild("Profile/Login_Number").GetComponent<UILabel>();
    }
}

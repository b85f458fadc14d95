/*
 * Holds list-item views for two scroll lists: guild war members and guild search results. Each
 * Init looks up child widgets of Item.Target by fixed child names and caches them in the public
 * fields. The fields are hidden from the Inspector and are only filled by Init, so Init must run
 * before anything reads them. If a child is missing, FindChild returns null and the following
 * GetComponent throws.
 */
using UnityEngine;

public class UIGuildWarMemberPrefabData : UIScrollItemBase
{
	[HideInInspector] public UISprite Photo;
	[HideInInspector] public UILabel UserID;
	[HideInInspector] public UILabel Name;
	[HideInInspector] public UILabel Level;
	[HideInInspector] public UILabel Attack;
	[HideInInspector] public UILabel Defence;
	[HideInInspector] public UISprite Icon_Weapon;
	[HideInInspector] public UISprite Icon_Skill;
	[HideInInspector] public UISprite Background;
	[HideInInspector] public GameObject Invite;

	public void Init()
	{
		Photo = Item.Target.transform.FindChild("Photo").GetComponent<UISprite>();
        UserID = Item.Target.transform.FindChild("UserID").GetComponent<UILabel>();
        Name = Item.Target.transform.FindChild("Name").GetComponent<UILabel>();
        Level = Item.Target.transform.FindChild("Level").GetComponent<UILabel>();
        Attack = Item.Target.transform.FindChild("Attack").GetComponent<UILabel>();
		Defence = Item.Target.transform.FindChild("Defence").GetComponent<UILabel>();
        Icon_Weapon = Item.Target.transform.FindChild("Icon_Weapon").GetComponent<UISprite>();
        Icon_Skill = Item.Target.transform.FindChild("Icon_Skill").GetComponent<UISprite>();
		// Background is taken from the target object itself, not from a child.
		Background = Item.Target.transform.GetComponent<UISprite>();
		// Invite is kept as a GameObject, not as a widget component.
		Invite = Item.Target.transform.FindChild("Invite").gameObject;
	}
}
/// <summary>
/// Guild search result row; a missing child with any of these names makes Init throw.
/// </summary>
public class UIGuildSearchPrefapData : UIScrollItemBase
{
    [HideInInspector]public UISprite GuildCrest;
	[HideInInspector]public UILabel GuildName;
	[HideInInspector]public UILabel GuildLevel;
	[HideInInspector]public UILabel GuildRank;
	[HideInInspector]public UILabel GuildMasterName;
	[HideInInspector]public UILabel GuildMemberCount;

	public void Init()
	{
		// Child names differ from the field names, for example "Guild_Master" feeds
		// GuildMasterName and "Guild_Count" feeds GuildMemberCount.
		GuildCrest = Item.Target.transform.FindChild("Guild_Crest").GetComponent<UISprite>();
		GuildLevel = Item.Target.transform.FindChild("Guild_Level").GetComponent<UILabel>();
		GuildName = Item.Target.transform.FindChild("Guild_Name").GetComponent<UILabel>();
		GuildRank = Item.Target.transform.FindChild("Guild_Rank").GetComponent<UILabel>();
		GuildMasterName = Item.Target.transform.FindChild("Guild_Master").GetComponent<UILabel>();
		GuildMemberCount = Item.Target.transform.FindChild("Guild_Count").GetComponent<UILabel>();
	}
}

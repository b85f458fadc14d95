/*
 * Holds references to the labels and sprite of one scroll-list row, found by child name under the
 * row's Item.Target. Init must run before the fields are read, since until then they stay null.
 */
using UnityEngine;

/// <summary>
/// Adventure prefab Data
/// </summary>
public class UIAdventurePrefabData : UIScrollItemBase
{
	#region Declaration
	
	[HideInInspector] public UILabel UserID;
	[HideInInspector] public UISprite Photo;
	[HideInInspector] public UILabel Name;
	[HideInInspector] public UILabel Level;
	[HideInInspector] public UILabel Attack;
	[HideInInspector] public UILabel Defence;
	[HideInInspector] public UILabel HP;

	#endregion

	#region Constuction
	public void Init()
	{
		// Each child must exist under Item.Target; a missing name yields null and FindChild's
		// result is dereferenced immediately.
		UserID = this.Item.Target.transform.FindChild("GuildName_Text").GetComponent<UILabel>();
		Photo = this.Item.Target.transform.FindChild("Image").GetComponent<UISprite>();
		Name = this.Item.Target.transform.FindChild("Name_Text").GetComponent<UILabel>();
		Level = this.Item.Target.transform.FindChild("Level_Text").GetComponent<UILabel>();
		Attack = this.Item.Target.transform.FindChild("Attack_Text").GetComponent<UILabel>();
		Defence = this.Item.Target.transform.FindChild("Defence_Text").GetComponent<UILabel>();
		HP = this.Item.Target.transform.FindChild("HP_Text").GetComponent<UILabel>();
	}
	
	#endregion
}

/*
 * Looks up and caches the child widgets of one post list entry by their child names under
 * Item.Target, so callers can fill sender, type, time and receive-button state without searching
 * again.
 */
using UnityEngine;

public class Post_Prefab : UIScrollItemBase
{
	public UISprite btnImg;
	public UILabel sender;
	public GameObject senderSprite;
	public GameObject senderTexture;

	public UILabel commentType;
	public UILabel time;

	public UILabel RevLabel;
	public GameObject RevDisableObj;
	public GameObject RevBtn;

	/// <summary>
	/// Must run after Item.Target is set. Each lookup depends on the exact child names in the
	/// prefab, so renaming a child breaks the matching line.
	/// </summary>
	public void Init()
	{
		btnImg = Item.Target.transform.FindChild("Post_Btn_Img").GetComponent<UISprite>();

		sender = Item.Target.transform.FindChild("sender").GetComponent<UILabel>();

		senderSprite = Item.Target.transform.FindChild("Sender_Img").gameObject;

		senderTexture = Item.Target.transform.FindChild("Facebook_Profile").gameObject;

		commentType = Item.Target.transform.FindChild("commentType").GetComponent<UILabel>();

		time = Item.Target.transform.FindChild("time").GetComponent<UILabel>();

		// Label, disabled overlay and button all come from the same "Recieve_Btn" child.
		RevLabel = Item.Target.transform.FindChild("Recieve_Btn").FindChild("Spr_Label").GetComponent<UILabel>();

		RevDisableObj = Item.Target.transform.FindChild("Recieve_Btn").FindChild("DisableSpr").gameObject; 

		RevBtn = Item.Target.transform.FindChild("Recieve_Btn").gameObject;
	}

}

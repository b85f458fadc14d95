/*
 * Lists the recommended friends in InGameData.listFriendsEquip and lets the player send a buddy
 * request to one of them. Start shows the shared fade overlay, caches child transforms by name,
 * and instantiates one FriendPrefab row for each entry whose recommand flag is 1. OpenPopup
 * records the chosen row's nickname and request button. RequestFriend sends the request, and on
 * success greys out that button and switches to the completion popup. Closing the screen hides the
 * fade and clears listFriendsEquip.
 */
using UnityEngine;

internal sealed class RecommendFriendAdd : MonoBehaviour {
	
	private	Transform	CloseBtn;
	private	Transform	RequestPopup;
	private	Transform	RequestCompletePopup;
	private	GameObject	Prefab;
	
	private	UIGrid		Grid;
	
	private	UIPanel		Panel;
	
	private	string	selUserName;
	private	GameObject	selJoinBtn;
	
	/// <summary>
	/// The lookups use fixed names, so the hierarchy must contain bg/CloseBtn, RequestPopup,
	/// RequestCompletePopup, FriendPrefab and ScrollView/Panel/Grid. FriendAdd runs last because
	/// Add needs Prefab and Grid.
	/// </summary>
	void Start () {
		
		TweenAlpha alpha = UITopManager.Instance.FadeOut;
		alpha.gameObject.SetActive(true);
		alpha.Play(true);
		
		CloseBtn			= transform.FindChild("bg").FindChild("CloseBtn");
		RequestPopup		= transform.FindChild("RequestPopup");
		RequestCompletePopup= transform.FindChild("RequestCompletePopup");
		
		Prefab				= transform.FindChild("FriendPrefab").gameObject;
		
		Panel				= transform.FindChild("ScrollView").FindChild("Panel").GetComponent<UIPanel>();
		Grid				= Panel.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		FriendAdd();
			
	}
	
	/// <summary>
	/// Besides destroying this object, it empties the shared listFriendsEquip, so any other reader
	/// of that list then finds it empty.
	/// </summary>
	private void Hide()
	{
		TweenAlpha alpha = UITopManager.Instance.FadeOut;
		alpha.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
		
		InGameData.listFriendsEquip.Clear();
	}
	
	void FriendAdd()
	{
		foreach(InGameFriendData data in InGameData.listFriendsEquip)
		{
			if(1 == data.recommand)
				Add(data);
		}
	}
	
	/// <summary>
	/// The copy is parented under the grid, then its position and scale are reset so it sits at
	/// unit scale in grid space. The grid lays it out once SetInfo sets repositionNow.
	/// </summary>
	void Add(InGameFriendData _Data)
	{
		GameObject go = Instantiate(Prefab) as GameObject;
		
		go.transform.parent = Grid.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		SetInfo(go, _Data);
	}
	
	void SetInfo(GameObject _component, InGameFriendData _data)
	{
		UISprite	CharacterIcon	= _component.transform.FindChild("CharacterIcon").GetComponent<UISprite>();
		UISprite	CharacterThum	= _component.transform.FindChild("CharacterThum").GetComponent<UISprite>();
		UILabel		Level			= _component.transform.FindChild("Level").GetComponent<UILabel>();
		UILabel		UserNickName	= _component.transform.FindChild("UserNickName").GetComponent<UILabel>();			
		UISprite	WeaponGradeBG	= _component.transform.FindChild("EquipWeaponIcon").FindChild("bg").FindChild("GradeIcon").GetComponent<UISprite>();
		UISprite	WeaponIcon		= _component.transform.FindChild("EquipWeaponIcon").FindChild("bg").FindChild("WeaponIcon").GetComponent<UISprite>();
		UISprite	ArmorGrade		= _component.transform.FindChild("EquipArmorIcon").FindChild("bg").FindChild("ArmorGrade").GetComponent<UISprite>();			
		UISprite	AccessoryGrade	= _component.transform.FindChild("EquipArmorIcon").FindChild("bg").FindChild("AccessoryGrade").GetComponent<UISprite>();
		
		// Any character code other than these three keeps the prefab's sprite.
		switch(_data.CharItemInfo.Character.Code)
		{
		case 1000100			: CharacterIcon.spriteName	= "CharacterIcon_001"; break;
		case 1000200			: CharacterIcon.spriteName	= "CharacterIcon_002"; break;
		case 1000300			: CharacterIcon.spriteName	= "CharacterIcon_003"; break;
		}
		UserNickName.text = _data.UserNickName;
		Level.text = "Lv : " + _data.CharItemInfo.Character.Level;
		
		WeaponData_TorraLor weapon = DataManager.Instance.GetWeaponData_Code(_data.CharItemInfo.Weapon.Code);
		// The weapon's Class is cast to eItemClass and the enum name becomes the sprite name. A
		// class named X selects sprite "X" and the thumbnail "bg_player_X".
		WeaponGradeBG.spriteName = ((eItemClass)weapon.Class).ToString();
		WeaponIcon.spriteName = weapon.Type.ToString();
		WeaponGradeBG.transform.parent.gameObject.SetActive(true);		
		CharacterThum.spriteName = "bg_player_" + ((eItemClass)weapon.Class).ToString();
		
		SetArmorInfo(ArmorGrade, _data);
		// The accessory grade is looked up only for a positive code, and its icon group is shown
		// only in that case.
		if(0 < _data.CharItemInfo.Accessory.Code)
		{
			AccessoryData_TorraLor accessory = DataManager.Instance.GetAccessoryData_Code(_data.CharItemInfo.Accessory.Code);
			AccessoryGrade.spriteName = ((eItemClass)accessory.Class).ToString();
		}
		AccessoryGrade.transform.parent.gameObject.SetActive(0 < _data.CharItemInfo.Accessory.Code);
		Grid.repositionNow =true;
	}

	/// <summary>
	/// Sums the class of each equipped armor piece and always divides by four using integer
	/// division. Body 3 plus helmet 2 gives 5 / 4 = 1; all four at 3 give 12 / 4 = 3. The armor
	/// group is hidden when nothing is equipped.
	/// </summary>
	void SetArmorInfo(UISprite ArmorGrade, InGameFriendData _data)
	{
		bool IsEquip = false;
		int equipSum = 0;
		
		if(0 < _data.CharItemInfo.Body.Code)
		{
			equipSum += DataManager.Instance.GetArmorData_Code(_data.CharItemInfo.Body.Code).Class;
			IsEquip = true;
		}
		if(0 < _data.CharItemInfo.Helmet.Code)
		{
			equipSum += DataManager.Instance.GetArmorData_Code(_data.CharItemInfo.Helmet.Code).Class;
			IsEquip = true;
		}
		if(0 < _data.CharItemInfo.Gloves.Code)
		{
			equipSum += DataManager.Instance.GetArmorData_Code(_data.CharItemInfo.Gloves.Code).Class;
			IsEquip = true;
		}
		if(0 < _data.CharItemInfo.Shoes.Code)
		{
			equipSum += DataManager.Instance.GetArmorData_Code(_data.CharItemInfo.Shoes.Code).Class;
			IsEquip = true;
		}

		equipSum /= 4;
		ArmorGrade.spriteName = ((eItemClass)equipSum).ToString();
		ArmorGrade.transform.parent.gameObject.SetActive(IsEquip);
	}
	
	/// <summary>
	/// Finds the target by nickname, so if two entries share a nickname only the first is
	/// requested, and break stops after that single request.
	/// </summary>
	void RequestFriend()
	{
		foreach(InGameFriendData data in InGameData.listFriendsEquip)
		{
			if(data.UserNickName.Equals(selUserName))
			{
				HttpGameServer.RequestBuddyRequest(data.FriendUSN, (res) =>{
				
					// On a null response, an error box is shown if the string table supplies a
					// message, and the popup and button stay as they were.
					if( res == null ) {
						
						// 실패 팝업 출력.
						string errorMsg = StringTable.Get("RequestBuddyRequest_" + (res == null ? string.Empty : res.resultCode.ToString()));
						if( string.Empty != errorMsg ) {
							
							var messageBox = MessageBox.Show("", errorMsg, true, null, MessageBox.PopupDepth.RefPrefab);

						}
						
						return;
					}
					
					Disable();
					RequestPopup.gameObject.SetActive(false);
					RequestCompletePopup.gameObject.SetActive(true);
				
				});
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Relies on selJoinBtn having been set by OpenPopup. It turns off the button's collider so it
	/// takes no more clicks, greys every child sprite, then clears the selection.
	/// </summary>
	void Disable()
	{
		selJoinBtn.GetComponent<BoxCollider>().enabled = false;
		
		foreach(UISprite spr in selJoinBtn.GetComponentsInChildren<UISprite>())
		{
			spr.color = Color.gray;
		}

		selJoinBtn = null;
		selUserName = "";
	}
	
	/// <summary>
	/// Reads the nickname label and RequestBtn from the parent of the clicked object, so it expects
	/// a child of a row built from FriendPrefab.
	/// </summary>
	void OpenPopup(MessageArg _arg)
	{
		selUserName = _arg.gameObject.transform.parent.FindChild("UserNickName").GetComponent<UILabel>().text;
		selJoinBtn = _arg.gameObject.transform.parent.FindChild("RequestBtn").gameObject;
		
		UILabel Name_Text	= RequestPopup.FindChild("UserNickName").GetComponent<UILabel>();
		Name_Text.text	= selUserName;

		RequestPopup.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Cancelling hides the request popup and drops the stored selection along with it.
	/// </summary>
	void ClosePopup()
	{
		RequestPopup.gameObject.SetActive(false);
		selJoinBtn = null;
		selUserName = "";
	}
	
	void CloseCompletePopup()
	{
		RequestCompletePopup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Unlike Hide, this only deactivates the object instead of destroying it, and calls
	/// Play(false) on the fade tween. It still clears listFriendsEquip.
	/// </summary>
	void AllOffPopup()
	{
		TweenAlpha alpha = UITopManager.Instance.FadeOut;
		alpha.gameObject.SetActive(false);
		alpha.Play(false);
		this.transform.gameObject.SetActive(false);
		
		RequestPopup.gameObject.SetActive(false);
		InGameData.listFriendsEquip.Clear();
	}
}

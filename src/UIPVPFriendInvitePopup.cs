/*
 * Runs the friend invite popup. Start calls Init, which first wires the close button through
 * InitTemp and then finds the draggable panel under Grid. It then empties ItemGrid and sets up the
 * list with UIPVPFriendInvitePopupItem rows. OnListCallBack gives each row its list entry, and
 * OnClose just deactivates the popup.
 */
using UnityEngine;

public class UIPVPFriendInvitePopup : MonoBehaviour
{
	private UICustomDraggablePanel ListDrag;

	void Start()
	{
		Init();
	}

	void Init()
	{
		InitTemp();

		ListDrag = Util.ObjectFunc.GetComponentInGameObject<UICustomDraggablePanel>(gameObject, "Grid");
		// This runs before ListDrag.Init, so any children already under ItemGrid are removed
		// before the list is set up.
		Util.ObjectFunc.DeactiveAndDestroyAllChild(Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "001_Popup_MainFrame/ScrollObject/ItemGrid"));

		ListDrag.Init<UIPVPFriendInvitePopupItem>(100, OnListCallBack);
	}

	//-------------------------------------------------------------------
	// CallBack
	//-------------------------------------------------------------------
	void OnListCallBack(UIListItem item, int index)
	{
		// Stores the entry on the row so the row can later read its Index, as
		// UIPVPFriendInvitePopupItem.OnJoin does.
		item.Target.GetComponent<UIPVPFriendInvitePopupItem>().Item = item;
	}

	//-------------------------------------------------------------------
	// Event
	//-------------------------------------------------------------------
	void OnClose()
	{
		gameObject.SetActive(false);
	}
	//-------------------------------------------------------------------
	// Util
	//-------------------------------------------------------------------

	#region MSG

	void InitTemp()
	{
		Raven_ButtonMessage RBM = Util.ObjectFunc.GetComponentInGameObject<Raven_ButtonMessage>(gameObject, "Bt_Close");

		if (RBM != null)
		{
			RBM.target = gameObject;
			// The button calls the method by this string name, so renaming OnClose breaks the
			// close button.
			RBM.functionName = "OnClose";
		}
	}

	#endregion
}

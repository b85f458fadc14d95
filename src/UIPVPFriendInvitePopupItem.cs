/*
 * One row of the friend invite list. InitTemp wires the BT_Join button to OnJoin. OnJoin looks for
 * a UIReadyPopup among the parents and passes it this row's Index. If there is no such parent, the
 * click does nothing.
 */
using UnityEngine;

public class UIPVPFriendInvitePopupItem : UIScrollItemBase
{
	void Start()
	{
		Init();
	}

	void Init()
	{
		InitTemp();
	}

	//-------------------------------------------------------------------
	// Event
	//-------------------------------------------------------------------
	void OnJoin()
	{
		UIReadyPopup RP = Util.ObjectFunc.GetComponentInParentGameObject<UIReadyPopup>(gameObject);

		if (RP == null)
			return;

		RP.OnJoinPVPFriendInvite(Item.Index);
	}

	//-------------------------------------------------------------------
	// Util
	//-------------------------------------------------------------------

	#region MSG

	void InitTemp()
	{
		Raven_ButtonMessage RBM = Util.ObjectFunc.GetComponentInGameObject<Raven_ButtonMessage>(gameObject, "BT_Join");

		if (RBM != null)
		{
			RBM.target = gameObject;
			RBM.functionName = "OnJoin";
		}
	}

	#endregion
}

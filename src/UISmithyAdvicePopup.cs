/*
 * Shows at most one of three smithy help panels: SetPopup hides all three, then turns on the one
 * matching the type, and ClosePopup hides the popup through UIManager.
 */
using UnityEngine;

public class UISmithyAdvicePopup : MonoBehaviour {

	public enum smithyPopupType
	{
		e_Mix,
		e_Upgrade,
		e_Smithy_advice,
	};

	public GameObject Inventory_Popup_Mix;
	public GameObject Inventory_Popup_Upgrade;
	public GameObject Smithy_Advice;

	public void SetPopup(smithyPopupType type)
	{
		Inventory_Popup_Mix.SetActive(false);
		Inventory_Popup_Upgrade.SetActive(false);
		Smithy_Advice.SetActive(false);

		switch(type)
		{
		case smithyPopupType.e_Mix:
			Inventory_Popup_Mix.SetActive(true);
			break;
		case smithyPopupType.e_Upgrade:
			Inventory_Popup_Upgrade.SetActive(true);
			break;
		case smithyPopupType.e_Smithy_advice:
			Smithy_Advice.SetActive(true);
			break;
		}
	}

	public void ClosePopup()
	{
		UIManager.Instance.SmithyAdvicePopup.Show(false);
	}

}

/*
 * Shows and hides a popup panel for the mix flow, picking its notice text from the requested state
 * and keeping that state in State. Show fades the top bar out and Hide fades it back in, so calls
 * to the two should be paired. A state without its own branch in Show only opens the panel,
 * records the state and fades the bar.
 */
using UnityEngine;



public class PetPopup : Popup
{
	public enum EPopState
	{
		 ePopState_Warning,
		 ePopState_WarningMixClass,		//조합 불가 동족
		 ePopState_WrningNotEnoughMoney,//조합비용 부족
		 ePopState_Close,
		 ePopState_Do,					//조합하러가기
		 ePopState_NotSelectedBase,
		 ePopState_NotSelectedStuff,
		 ePopState_MixFail,
	}
	public EPopState	State = EPopState.ePopState_Close;

	public PetPopup(Transform _root) : base(_root) 	{ }

	public void Show(EPopState state, string msg = null)
	{
		SetActive(true);
		State = state;

		if (state == EPopState.ePopState_WarningMixClass)
		{
			ActiveButton(64);
			GetComponent<UILocalize>("txt_notice").key = "ANGELMIX_06_TEXT_022";
			GetComponent<UILocalize>("txt_notice").gameObject.SetActive(true);
			GetComponent<UILocalize>("txt_tilte").gameObject.SetActive(false);
		}
		else if (state == EPopState.ePopState_NotSelectedBase)
		{
			ActiveButton(64);
			GetComponent<UILocalize>("txt_notice").key = "ANGELMIX_06_TEXT_020";
			GetComponent<UILocalize>("txt_notice").gameObject.SetActive(true);
			GetComponent<UILocalize>("txt_tilte").gameObject.SetActive(false);
		}
		else if (state == EPopState.ePopState_NotSelectedStuff)
		{
			ActiveButton(64);
			GetComponent<UILocalize>("txt_notice").key = "ANGELMIX_06_TEXT_021";
			GetComponent<UILocalize>("txt_notice").gameObject.SetActive(true);
			GetComponent<UILocalize>("txt_tilte").gameObject.SetActive(false);
		}
		else if (state == EPopState.ePopState_WrningNotEnoughMoney)
		{
			// The money-shortage state closes this popup and opens NotEnoughBox instead, but State
			// is still set and the top bar still fades out below.
			SetActive(false);
			NotEnoughBox.Show(eSaleType.None, null, StringTable.Get("MSG_GOLD_SHORTAGE"));
		}
		else if (state == EPopState.ePopState_MixFail)
		{
			ActiveButton(64);
			GetComponent<UILocalize>("txt_notice").enabled = true;
			this.GetComponent<UILocalize>("txt_notice").key = "ANGELMIX_06_TEXT_029";
			GetComponent<UILocalize>("txt_notice").enabled = false;
			// The notice text goes after msg, and a null msg adds nothing. With msg "Lv 3 " the
			// label reads "Lv 3 " and then the notice text.
			msg += GetComponent<UILocalize>("txt_notice").GetComponent<UILabel>().text;
			GetComponent<UILocalize>("txt_notice").GetComponent<UILabel>().text = msg;
			GetComponent<UILocalize>("txt_notice").gameObject.SetActive(true);
			GetComponent<UILocalize>("txt_tilte").gameObject.SetActive(false);
		}

		
		UITopBar.Instance.IsFadeOut( true );
	}

	public void Hide(EPopState state)
	{
		State = state;
		SetActive(false);
		
		UITopBar.Instance.IsFadeOut( false );
	}


}

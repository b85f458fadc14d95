/*
 * Training warning popup built on Popup. Show turns it on, records the state and, for the three
 * warning states, sets the buttons and the localized warning before fading in. Hide records the
 * new state and fades out.
 */
using UnityEngine;

public class TrainingPopup : Popup {

	public enum EPopState
	{
		ePopState_WarningNotEquipWeapon,
		ePopState_WarningMaxLevel,
		ePopState_NotEnoughMoney,
		ePopState_Close,
		ePopState_Do,
	}

	public int EnchantPoint;
	public EPopState State = EPopState.ePopState_Close;

	public TweenAlpha Fadeout;

	public TrainingPopup(Transform _root ) : base(_root)
	{
	}

	public void Show( EPopState state, string msg = null )
	{
		SetActive(true);
		State = state;
		// Each warning state shows Warning_Text with its own localization key and hides
		// EnchantPoint. The buttons are combined as flags with |.
		if(state == EPopState.ePopState_WarningMaxLevel )
		{
			ActiveButton(EButton.eButton_OK);
			GetComponent<UILocalize>("Warning_Text").key = UILocalizer.eLocalKey.MaxEnchant.ToString();
			GetComponent<UILocalize>("Warning_Text").gameObject.SetActive(true);
			GetComponent<UILocalize>("EnchantPoint").gameObject.SetActive(false);
		}
		else if(state == EPopState.ePopState_NotEnoughMoney)
		{
			ActiveButton(EButton.eButton_Purchase|EButton.eButton_Cancel);
			GetComponent<UILocalize>("Warning_Text").key = UILocalizer.eLocalKey.NotEnoughGemDoYouBuy.ToString();
			GetComponent<UILocalize>("Warning_Text").gameObject.SetActive(true);
			GetComponent<UILocalize>("EnchantPoint").gameObject.SetActive(false);
		}
		else if(state == EPopState.ePopState_WarningNotEquipWeapon )
		{
			ActiveButton(EButton.eButton_OK|EButton.eButton_Cancel);
			GetComponent<UILocalize>("Warning_Text").key = UILocalizer.eLocalKey.EnchantWeaponAllStat.ToString();
			GetComponent<UILocalize>("Warning_Text").gameObject.SetActive(true);
			GetComponent<UILocalize>("EnchantPoint").gameObject.SetActive(false);
		}

		// ePopState_Close and ePopState_Do change no buttons or labels and only fade in.
		Fadeout.gameObject.SetActive(true);
		Fadeout.Play(true);
	}

	public void Hide( EPopState state )
	{
		State = state;
		SetActive(false);
		// The tween is played backwards before its object is switched off.
		Fadeout.Play(false);
		Fadeout.gameObject.SetActive(false);
	}


}

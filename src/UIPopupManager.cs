/*
 * Shows and hides the review popup while switching the shared fade-out tween from UITopManager on
 * or off with it. Instance is assigned in Start, so it stays null until this component has
 * started.
 */
using UnityEngine;

public class UIPopupManager : MonoBehaviour 
{
	// Singleton
	[HideInInspector]
	public static UIPopupManager Instance;
	
	public GameObject Review_Popup;

	// Use this for initialization
	void Start () 		// 시작할때 한번
	{
		Instance = this;
	}

	private void setActiveReviewPopup( string nClickQuestCode )
	{
		// Any quest code other than this one leaves both the popup and the fade untouched.
		if( "US_MOBILEREVIEW" != nClickQuestCode )
			return;

		activatedFadeOut();

		this.Review_Popup.gameObject.SetActive( true );
	}
	public void Review_No()
	{
		if( null == Review_Popup )
			return; 

		deActivatedFadeOut();
		this.Review_Popup.gameObject.SetActive( false );
	}

	public void Review_Ok()
	{
		if( null == Review_Popup )
			return; 

		deActivatedFadeOut();
		this.Review_Popup.gameObject.SetActive( false );
	}	

	private void activatedFadeOut()
	{
		TweenAlpha tween = UITopManager.Instance.FadeOut;
		
		tween.gameObject.SetActive(true);
		tween.Play(true);
	}
	
	private void deActivatedFadeOut()
	{		
		TweenAlpha tween = UITopManager.Instance.FadeOut;
		
		tween.gameObject.SetActive(false);
		tween.Play( false );
	}
}

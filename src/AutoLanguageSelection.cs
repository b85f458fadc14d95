/*
 * Sets the NGUI Localization language to the inspector value selectLanguage at start and again
 * every frame while the Localization instance exists.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Auto Language Selection")]
public class AutoLanguageSelection : MonoBehaviour
{
	public string selectLanguage = "KOR";
	
	void Start()
	{
		if( Localization.instance != null )
		{
			Localization.instance.currentLanguage = selectLanguage;
		}
	}
	
	void Update()
	{
		if( Localization.instance != null )
		{
			Localization.instance.currentLanguage = selectLanguage;
		}
	}
}

/*
 * Button handlers close tutorial popups; the rare boss one also clears its playing flag, restores
 * normal time scale and requests that tutorial's completion.
 */
using UnityEngine;

public class TutorialPopupFunction : MonoBehaviour {

	
	public void PressedRareBossPopup() 
	{
        GlobalVar.isRareBossTutorialPlaying = false;
        Time.timeScale = 1.0f;
		UIManager.Instance.RareBossTutorial.Show(false);

		TutorialManager.Instance.RequestCompleteTutorialAchievement(TutorialManager.RAREBOSS_TUTORIAL_CODE);
	}
	
	void PressedSmithyEffectPopup()
	{
		UIManager.Instance.TutorialSmithyEffect.Show(false);
	}
}

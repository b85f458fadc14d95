/*
 * Every frame, plays this object's TweenTransform forward while any of the weapon, skill, pet or
 * roulette toggles is checked, and backward once none of them are.
 */
using UnityEngine;

public class UICharacterMoveController : MonoBehaviour {

    public GameObject ShopButton; //상점버튼
    public GameObject WeaponButton; //무기버튼
    public GameObject SkillButton; //스킬버튼
    public GameObject PetButton; //펫버튼
    public GameObject Roullette; //룰렛버튼

    public UICharacterMoveController() { }
	
	// Use this for initialization
	void Start () {
	}
	
	void CharacterWindowLeftMove()
	{
        if (WeaponButton.GetComponent<UIToggle>().isChecked || this.SkillButton.GetComponent<UIToggle>().isChecked ||
            PetButton.GetComponent<UIToggle>().isChecked || Roullette.GetComponent<UIToggle>().isChecked)
		{
			// Play is called again on every frame that the condition holds, not only when a toggle
			// changes.
			this.GetComponent<TweenTransform>().Play (true);
		}
	}

    void CharacterWindowRightMove() 
	{
        // The two conditions are opposites, so exactly one of these methods plays the tween each
        // frame.
        if (!WeaponButton.GetComponent<UIToggle>().isChecked &&
            !this.SkillButton.GetComponent<UIToggle>().isChecked &&
            !PetButton.GetComponent<UIToggle>().isChecked &&
            !Roullette.GetComponent<UIToggle>().isChecked)
		{
			this.GetComponent<TweenTransform>().Play (false);
		}
	}

	// Update is called once per frame
	void Update () {
        CharacterWindowLeftMove();
        CharacterWindowRightMove();
    }
}

/*
 * Drives a passive-skill button. UsePassive fires the player's passive skill, locks the button,
 * disables its collider and sets coolTime to coolTimeMax. Update counts the cooldown down each
 * frame and fills the slider, then restores the button at zero. A coroutine shows the whole
 * seconds left until the cooldown ends or the player dies.
 */
using UnityEngine;
using System.Collections;

public class PassiveSkillController : MonoBehaviour {

	public float coolTimeMax = 0;
	public float coolTime = 0;

	UISlider slider;
	UILabel label;
    BoxCollider collider;
    public GameObject unableSkillImage;

	bool buttonLock = false;

	[HideInInspector]
	public PlayerActor Player;

	// Use this for initialization
	void Start () {
		Player = InGameInitializer.Instance.PlayerActorInst;
		slider = GetComponent<UISlider>();
        collider = GetComponent<BoxCollider>();
		label = transform.FindChild("coolTimeLabel").GetComponent<UILabel>();
		coolTime = 0;
		slider.enabled = false;
		slider.sliderValue = 1;
	}

	public bool UsePossible(){
		if (buttonLock == true)
			return false;

		// Fetches the player again in case it was still null when Start ran.
		if (Player == null){
			Player = InGameInitializer.Instance.PlayerActorInst;
		}

		if (coolTime > 0)
			return false;

		return true;

	}
	
	// Update is called once per frame
	void Update () {
		if(coolTime > 0)
		{
			coolTime -= Time.deltaTime;
			if(coolTime <= 0)
			{
				coolTime = 0;
				slider.enabled = false;
				slider.sliderValue = 1;
				collider.enabled = true;
				buttonLock = false;
			}
			else
			{
				// Example: coolTimeMax 10 and coolTime 2.5 give 1 - 0.25 = 0.75.
				float percent = 1-(coolTime/coolTimeMax);
				slider.sliderValue = percent;
			}
		}
	}

	public void UsePassive()
	{
		if (UsePossible() == false)
			return;

		bool isUse = Player.OnActiveSkill( Player.MineProperty.passiveSkilldata );
	    // The lock and the disabled collider stay in place until Update sees coolTime reach zero.
	    buttonLock = true;
	    slider.enabled = true;
	    collider.enabled = false;

	    coolTime = coolTimeMax;
	    StartCoroutine( UpdateCoolTime() );
	}

	public void LockButton( bool _bLock = true)
	{
	    buttonLock = _bLock;
	}

	IEnumerator UpdateCoolTime()
	{
	    label.enabled = true;
	    while (false == Player.IsDead)
	    {
	        // The cast truncates, so 2.7 seconds shows "2". The label refreshes once a second, not
	        // every frame.
	        int leftTime = (int)coolTime;
	        label.text = leftTime.ToString();
	        if (coolTime <= 0)
	        {
	            label.enabled = false;
	            break;
	        }
	        yield return new WaitForSeconds(1f);
	    }
	    label.enabled = false;

	}

	void CreateParticle()
	{
		Player.MineProperty.totalSet.transform.FindChild( "_Effect").FindChild( "f_spark_pair").gameObject.SetActive( true );
		ParticleSystem[] transform = Player.MineProperty.totalSet.transform.FindChild( "_Effect").FindChild( "f_spark_pair").GetComponentsInChildren<ParticleSystem>();

		foreach( ParticleSystem pEffect in transform )
		{
			pEffect.Play();
		}
	}
}

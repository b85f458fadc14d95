/*
 * Shows a skill button's cooldown from the player FSM's CoolTimes table. Each frame it reads the
 * time left and the total time for its button. While the skill is cooling down, it shows a
 * rounded-up seconds label, fills the slider and disables the collider. When the skill is ready,
 * it hides the label, fills the slider, re-enables input and plays the Effect child once.
 * IsUseSkill separately checks that the player's movement isn't locked and that the button's own
 * coolTime, which Update counts down, has run out.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {
    public int Button_number;
    private GameObject CoolTime;
    private UISlider CoolTimeSlider;
    private Collider CoolTimeCollider;
    GameObject PressSkillImg;

    public float coolTime = 0.0f;
    public float coolTimeMax = 0.0f;
    PlayerMoveController moveCtrl;

	// Use this for initialization
	void Start () {
        CoolTime = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "CoolTime");
        CoolTimeSlider = GetComponent<UISlider>();
        CoolTimeCollider = GetComponent<Collider>();
        PressSkillImg = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "PressSkillImg");
        if (PressSkillImg != null)
        {
            PressSkillImg.SetActive(true);
        }

        Effect = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "Effect");
        if(Effect != null)
        {
            Effect.SetActive(false);
        }
        
	}

  public bool IsUseSkill()
  {
    PlayerActor activePlayer = InGameInitializer.Instance.PlayerActorInst;
    if (activePlayer == null)
    {
      return false;
    }

    moveCtrl = activePlayer.MineProperty.moveCtrl;
    if (moveCtrl == null)
    {
      return false;
    }

    if (moveCtrl.IsLockMovement())
    { 
        return false;
    }

    if (coolTime <= 0)
    {
        // Starting the local cooldown here makes any call before coolTimeMax seconds pass return
        // false, whatever the FSM table shows.
        coolTime = coolTimeMax;
        CoolTimeSlider.foreground.gameObject.SetActive(true);
        return true;
    }
    
    return false;
  }
  
    GameObject Effect;
	void Update () {
        if (coolTime > 0)
        {
            coolTime -= Time.deltaTime;
        }
        // Does nothing else until the initializer, player, FSM and cooldown table all exist.
        if (InGameInitializer.Instance == null)
        {
            return;
        }
        PlayerActor activePlayer = InGameInitializer.Instance.PlayerActorInst;
        if (activePlayer == null)
        {
            return;
        }
        if (activePlayer.playerFSM == null)
        {
            return;
        }

        if (activePlayer.playerFSM.CoolTimes == null)
        {
            return;
        }

        int btn;
        // Button number 0 is looked up under key 101. Any other number is used as its own key.
        if (Button_number == 0)
        {
            btn = 101;
        }
        else
        {
            btn = Button_number;
        }

        float curTime = activePlayer.playerFSM.CoolTimes.GetLeftTime(btn);
        float maxTime = activePlayer.playerFSM.CoolTimes.GetDuringTime(btn);
        float percent = curTime / maxTime;
        if (curTime > 0)
        {
            CoolTime.SetActive(true);
            // Adding 1 after truncation rounds up: 2.3 seconds left shows "3", and 0.1 shows "1".
            CoolTime.GetComponent<UILabel>().text = ((int)curTime + 1).ToString();
            // Example: 3 of 12 seconds left gives percent 0.25 and a slider value of 0.75.
            CoolTimeSlider.sliderValue = 1 - percent;
            CoolTimeCollider.enabled = false;
            
            if (null != Effect)
            {
                Effect.SetActive(false);
            }
        }
        else
        {

            CoolTime.SetActive(false);
            CoolTimeSlider.sliderValue = 1;
            CoolTimeCollider.enabled = true;
            
            if (null != Effect)
            {
                // Checking activeSelf makes OnEffect run once per ready period instead of
                // restarting the tween every frame. The cooling branch hides Effect again, so it
                // can play next time.
                if (!Effect.activeSelf)
                {
                    OnEffect(Effect);
                }
            }
        }
        
	}
    public void OnEffect( GameObject effect  )
    {
        effect.SetActive(true);
        TweenAlpha tween = effect.GetComponentInChildren<TweenAlpha>();
        if (tween != null)
        {
            // Rewinding first makes the fade replay from its start each time the effect appears.
            tween.ResetToBeginning();
            tween.enabled = true;
            tween.Play(true);
        }
    }
}

/*
 * Turns presses on a UI button into player actions: a ray from the UI camera through the touch or
 * mouse point must hit this object on the UI layer. OnAction then forwards actionID to the player
 * unless movement is locked or a non-health skill is in use. In the editor, the mouse stands in
 * for touch and keyboard keys fire the matching button's action. On a device, fingers 0 and 1 are
 * checked every frame.
 */
using UnityEngine;

public class NGUIActionButtonHandler : MonoBehaviour
{
	static public int HealthPotionActionID = new int();

	public int actionID;
	bool isTouched;
	MessageArg msgArg;

	/// <summary>
	/// Shows the cooldown sprite and label children; a missing child or component ends the method,
	/// so a missing CountDown also leaves the label untouched.
	/// </summary>
	void Start()
	{
		Transform trCountDown = transform.FindChild("CountDown");
		if(trCountDown == null) return;
		UISprite spCooltime = trCountDown.GetComponent<UISprite>();
		if(spCooltime == null) return;
		if(!spCooltime.enabled)
			spCooltime.enabled = true;

		Transform trCountText = transform.FindChild("CounturLbl");
		if(trCountText == null) return;
		UILabel spCooltext = trCountText.GetComponent<UILabel>();
		if(spCooltext == null) return;
		if(!spCooltext.enabled)
			spCooltext.enabled = true;
	}

	void OnEnable()
	{
		isTouched = false;
	}

	void OnAction()
	{
		PlayerActor myPlayerActor = InGameInitializer.Instance.PlayerActorInst;
		if (myPlayerActor == null)
			return;
		if (myPlayerActor.MineProperty.moveCtrl.IsLockMovement())
			return;
		// Health stays usable while a skill runs; every other action is dropped.
		if (myPlayerActor.MineProperty.IsUseSkill && actionID != (int)EOurHeroActionID.HEALTH)
			return;

		myPlayerActor.OnActionBtnHandler(actionID);
	}

	void Update()
	{
		if (Application.isEditor)
		{
			if (InGameInitializer.Instance == null)
				return;

			PlayerActor myPlayerActor = InGameInitializer.Instance.PlayerActorInst;

			// A held button calls OnAction every frame the ray hits, not only on the press.
			if (Input.GetMouseButton(0))
			{
				Ray touchRay = InputDispatcher.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit touchHit;

				if (Physics.Raycast(touchRay, out touchHit, float.PositiveInfinity, 1 << InputDispatcher.Instance.UIUnityLayerID))
				{
					if (touchHit.transform.gameObject == gameObject)
					{
						OnAction();
						isTouched = true;
					}
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if(isTouched){
					isTouched = false;
				}                
			}

			// 에디터 전용 --------------------------------------------------------------------------------------
			if (Input.GetKeyDown(KeyCode.L))
			{
				// Each key fires only on the button whose actionID matches; the keys form an
				// else-if chain, so at most one is handled per frame.
				if (actionID == (int)EOurHeroActionID.ATTACKnMOVE && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.ATTACKnMOVE);

			}
			else if (Input.GetKeyDown(KeyCode.X))
			{
				if (actionID == (int)EOurHeroActionID.RECALL && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.RECALL);

			}
			else if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				if (actionID == (int)EOurHeroActionID.SKILL && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.SKILL);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				if (actionID == (int)EOurHeroActionID.SKILL1 && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.SKILL1);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				if (actionID == (int)EOurHeroActionID.SKILL2 && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.SKILL2);
			}
			else if (Input.GetKeyDown(KeyCode.Alpha4))
			{
				if (actionID == (int)EOurHeroActionID.SKILL3 && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.SKILL3);
			}
			else if (Input.GetKeyDown(KeyCode.P))
			{
				if (actionID == (int)EOurHeroActionID.HEALTH && myPlayerActor != null)
					myPlayerActor.OnActionBtnHandler((int)EOurHeroActionID.HEALTH);
			}
			else if (Input.GetKeyDown(KeyCode.M))
			{
				// Turning auto on also notifies InputDispatcher; turning it off only clears the
				// flag.
				if (actionID == (int)EOurHeroActionID.AUTO)
				{
					if (!InGameData.AutoPlay)
					{
						InGameData.AutoPlay = true;
						InputDispatcher.Instance.OnAutoButtonOn();
					}
					else
					{
						InGameData.AutoPlay = false;
					}
				}
			}
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.fingerId != 0 && touch.fingerId != 1)
					continue;

				// Moved touches are skipped, while Stationary ones fire again every frame the
				// finger rests on the button.
				if (touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Stationary)
					continue;

				Ray touchRay = InputDispatcher.Instance.UICamera.ScreenPointToRay(touch.position);
				RaycastHit touchHit;

				if (Physics.Raycast(touchRay, out touchHit, float.PositiveInfinity, 1 << InputDispatcher.Instance.UIUnityLayerID))
				{
					if (touchHit.transform.gameObject == gameObject)
					{
						OnAction();
					}
				}
			}
		}
	}
}

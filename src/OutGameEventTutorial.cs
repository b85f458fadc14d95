/*
 * Runs one step of an out-of-game tutorial as a PlayMaker state action. On entry it gathers the
 * overlay objects held by UIManager: a pointer icon, a tooltip popup, an optional picture and a
 * highlight hole. It then starts a coroutine on GameClient that checks every 0.1 seconds for the
 * UI element picked by OutGameTutorialType and OutGameTutorialLevel. Each finder method maps a
 * level to a child path under a UIManager screen, returning null until it exists.
 * SetOutGameTutorial then attaches the icon and popup to the target and routes taps. OnExit or
 * DisableTutorialObject put the objects back.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

// 튜토리얼 액션
[ActionCategory("Raven Quest")]
public class OutGameEventTutorial : FsmStateAction
{
    /// <summary>
    /// Set in OnEnter and cleared in OnExit and DisableTutorialObject, so outside code can reach
    /// the action whose state is active. If two of these actions overlap, the later entry wins and
    /// the first exit clears it for both.
    /// </summary>
    static public OutGameEventTutorial Instance = null;
    /// <summary>
    /// Selects which finder method FindTargetObject calls. Quest starts at 8 and each later member
    /// adds one, so EntranceAdventureAlarm is 23. Unity stores enum fields by their integer value,
    /// so inserting or reordering members changes which branch states that were already set up will
    /// pick.
    /// </summary>
    public enum OUTGAME_TUTORIAL_TYPE
    {
        /// <summary>
        /// The trailing Korean comments name the on-screen button each member points at.
        /// </summary>
        Quest = 8,	// 퀘스트버튼
        Quest_02_Start,	// 수락하기버튼
        Quest_03_Start,	// 퀘스트상세정보버튼
        Quest_03_End,	// 창닫기버튼
        Shop,	// 상점버튼
        Post,	// 우편함버튼
        Inventory,	// 인벤토리버튼
        AdventureEntry,	// 모험진입버튼
        RavenMission,	// 레이븐도전버튼
        NormalBattle,	// 레이븐봉인진형성버튼
        BossRaid,	// 보스토벌버튼
        Guild,	// 세력점령버튼
        Smithy,	// 연성소버튼
        GuildBattle,	// 세력연성소버튼
        DailyAdventure,	//	일일모험버튼
        EntranceAdventureAlarm	// 모험입장유도알림
    }
    /// <summary>
    /// Chosen per state in the PlayMaker editor; the switch in FindTargetObject covers every
    /// member.
    /// </summary>
    public OUTGAME_TUTORIAL_TYPE OutGameTutorialType;
    /// <summary>
    /// Step number within the chosen type, starting at 1. The default 0 matches no case in any
    /// finder, so the search would keep returning null and polling without end. Each finder accepts
    /// a different top level, for example 9 for Inventory and 12 for BossRaid.
    /// </summary>
    public int OutGameTutorialLevel = 0;

    /// <summary>
    /// Sprite name for the optional full-screen picture. Null or empty hides the picture. A name
    /// ending in '_' gets a character-specific letter added in OnEnter.
    /// </summary>
    public FsmString sTextureName;
    /// <summary>
    /// Only 1, 2 and 3 change the arrow sprite in SetOutGameTutorial, and all three set the same
    /// name. Any other value leaves the sprite as it is.
    /// </summary>
    public int iArrowShape = 0;
    /// <summary>
    /// Local x and y of the arrow child under the icon. SetOutGameTutorial sets its z to -1000.
    /// </summary>
    public FsmVector2 vArrowPosition;
    /// <summary>
    /// Degrees about the z axis, applied after the optional 180 degree flip around y.
    /// </summary>
    public float iArrowRotation = 0f;
    /// <summary>
    /// When true the arrow is mirrored by a 180 degree turn about y, so it points the other way.
    /// The z rotation still applies on top.
    /// </summary>
    public FsmBool isLeft;

    /// <summary>
    /// Title and message are keys passed through StringTable.Get, not the text shown.
    /// </summary>
    public FsmString sToolTipTitle;
    public FsmString sToolTipMessage;
    /// <summary>
    /// Turns the tap collider on the icon's button child on or off. With it off the overlay does
    /// not catch taps at all.
    /// </summary>
    public FsmBool bToolTipCollider;
    /// <summary>
    /// Defaults to true. False hides the popup's inner "UIPanel" child, but the popup object itself
    /// is still activated.
    /// </summary>
    public FsmBool bToolTipPopup = true;
    /// <summary>
    /// Local x and y of the popup under the target element. Z is fixed at -1000 except for Shop
    /// level 3.
    /// </summary>
    public FsmVector2 vToolTipPosition;

    /// <summary>
    /// Sent by SendFinishEvent. Left unset, the state neither gets the event nor calls Finish.
    /// </summary>
    public FsmEvent FinishEvent;

    /// <summary>
    /// Position and sizes handed to the highlight hole by SetEnableHightLight. The circle size is
    /// used only when bHighLightIsRect is false; the rect size is written to width and height in
    /// both cases.
    /// </summary>
    public FsmVector2 vHighLightPos;
    public FsmVector2 vHighLightCircleSize;
    public FsmVector2 vHighLightRectSize;
    FsmFloat fHighLightAlpha;
    /// <summary>
    /// Passed on as the final visible state of the highlight hole, so false leaves the hole hidden.
    /// </summary>
    public FsmBool bHighLightEnable = false;
    public FsmBool bHighLightIsRect = false;
    /// <summary>
    /// True makes a tap on the overlay call the real button's target and function, copied from its
    /// Raven_ButtonMessage. False leaves the overlay with no forwarding call.
    /// </summary>
    public FsmBool bRealClick = false;
    /// <summary>
    /// Decides between a collider sized to the target with a pulsing ButtonEffect, and a 5000 by
    /// 5000 collider covering the screen with no effect.
    /// </summary>
    public FsmBool bButtonPointEnable = false;
    /// <summary>
    /// Pixel width and height for the ButtonEffect sprite. They are cast to int, so fractions are
    /// dropped, for example 120.7 becomes 120.
    /// </summary>
    public FsmVector2 vButtonPointSize;
    public FsmVector2 vButtonPointModifyPos;

    /// <summary>
    /// The tutorial object created through GameClient. Its PlayMakerFSM is handed to UIManager on
    /// the first entry of this action instance.
    /// </summary>
    GameObject OutGameTutorial = null;
    /// <summary>
    /// Cached on the first entry. It is kept hidden until SetEnableHightLight decides whether to
    /// show it.
    /// </summary>
    GameObject _highLightHole = null;
    GameObject TargetObj1 = null;
    /// <summary>
    /// Shared with other code through UIManager.OutGameTutorialObj. It is moved under each target,
    /// so the Reset methods must return it to a known state.
    /// </summary>
    GameObject OutGameTutorialIcon = null;	// 튜토리얼 Icon
    /// <summary>
    /// Shared through UIManager.TutorialPopup. It is reparented under each target and renamed back
    /// on reset.
    /// </summary>
    GameObject OutGameTutorialPopup = null;	// 튜토리얼 Popup
    bool tutorialiconWest = false;
    bool tutorialiconUp = false;
    bool tutorialiconDown = false;
    GameObject _Panel = null;

    /// <summary>
    /// Set only when sTextureName has a value. DisableTutorialObject destroys it, while OnExit
    /// leaves it in place.
    /// </summary>
    GameObject textureTutorial = null;	// 튜토리얼 Texture

    public GameObject tempGameObject = null;	// 테스트용 임시 게임오브젝트

    /// <summary>
    /// The CamHole_Control under the highlight hole. SetEnableHightLight writes its position, size,
    /// shape and alpha.
    /// </summary>
    CamHole_Control hole = null;

    /// <summary>
    /// The running search, so OnExit can stop it before the shared objects are reset.
    /// </summary>
    Coroutine findCoroutine = null;

    /// <summary>
    /// Fields keep their values while the same action instance is re-entered, so each block guarded
    /// by a null check does its lookup or creation only the first time. Later entries reuse the
    /// cached objects.
    /// </summary>
    public override void OnEnter()
    {
        Instance = this;
        // Tries the portrait canvas first and falls back to the landscape one. If neither exists,
        // _Panel stays null and the picture block below cannot be reparented.
        _Panel = GameObject.Find("OutGameCanvasPortrait/UI Root/Camera/Panel");
        if (null == _Panel)
        {
            _Panel = GameObject.Find("OutGameCanvas/UI Root/Camera/Panel");
        }
        // CreateOutGameTutorial must run before GetOutGame_Tutorial, which returns the object it
        // made. Its FSM then becomes UIManager.fsm.
        if (null == OutGameTutorial)
        {
            GameClient.Instance.CreateOutGameTutorial();
            OutGameTutorial = GameClient.Instance.GetOutGame_Tutorial();

            // GetComponent returns null if the object carries no PlayMakerFSM, and that null is
            // stored as is.
            UIManager.Instance.fsm = OutGameTutorial.GetComponent<PlayMakerFSM>();
        }

        // Each of the three shared objects follows the same pattern: reuse the existing obj, or
        // call Show(true) so UIManager creates it, then read obj again.
        if (null == _highLightHole)
        {
            if (null != UIManager.Instance.HighLightHole.obj)
            {
                _highLightHole = UIManager.Instance.HighLightHole.obj;
            }
            else
            {
                UIManager.Instance.HighLightHole.Show(true);
                _highLightHole = UIManager.Instance.HighLightHole.obj;
            }

            // The hole must have a child named "CamHole" with a CamHole_Control. Without one, the
            // chained GetComponent call fails here.
            hole = _highLightHole.transform.FindChild("CamHole").GetComponent<CamHole_Control>();

            // Hidden at once so the hole does not flash before the target is found.
            // SetEnableHightLight shows it later if bHighLightEnable is true.
            _highLightHole.SetActive(false);
        }

        // The icon is not hidden here. It stays in whatever state ResetOutGameTutorialIcon or
        // other code left it until SetOutGameTutorial activates it.
        if (null == OutGameTutorialIcon)
        {
            if (null != UIManager.Instance.OutGameTutorialObj.obj)
            {
                OutGameTutorialIcon = UIManager.Instance.OutGameTutorialObj.obj;
            }
            else
            {
                UIManager.Instance.OutGameTutorialObj.Show(true);
                OutGameTutorialIcon = UIManager.Instance.OutGameTutorialObj.obj;
            }
        }
        // The popup is hidden as soon as it is obtained, and becomes visible again only at the end
        // of SetOutGameTutorial.
        if (null == OutGameTutorialPopup)
        {
            if (null != UIManager.Instance.TutorialPopup.obj)
            {
                OutGameTutorialPopup = UIManager.Instance.TutorialPopup.obj;
            }
            else
            {
                UIManager.Instance.TutorialPopup.Show(true);
                OutGameTutorialPopup = UIManager.Instance.TutorialPopup.obj;
            }
            // The check against string.Empty also keeps the last-character index below from
            // running on a zero-length name.
            OutGameTutorialPopup.SetActive(false);
        }

        // The picture is parented under _Panel with unit scale and a fixed 5 unit x offset.
        // Show(true) runs on every entry that has a name, so UIManager decides whether a new
        // object is made.
        if (sTextureName.Value != null && sTextureName.Value != string.Empty)
        {
            UIManager.Instance.TextureTutorial.Show(true);
            textureTutorial = UIManager.Instance.TextureTutorial.obj;
            textureTutorial.transform.parent = _Panel.transform;
            textureTutorial.transform.localScale = Vector3.one;
            textureTutorial.transform.localPosition = new Vector3(5f, 0f, 0f);
            string TutorialImage = sTextureName.Value;

            // A name ending in '_' is completed with the main character's letter, for example
            // "guide_" becomes "guide_s" for SPEED. Other character codes add nothing, so the
            // trailing underscore stays.
            if (TutorialImage[TutorialImage.Length - 1] == '_')
            {
                switch ((CharacterCode)InGameData.mainCharacterCode)
                {
                    case CharacterCode.NORMAL:
                        TutorialImage += "n";
                        break;
                    case CharacterCode.SPEED:
                        TutorialImage += "s";
                        break;
                    case CharacterCode.POWER:
                        TutorialImage += "p";
                        break;
                }
            }

            // The sprite comes from the atlas UIManager returns for tutorial images. The chained
            // FindChild assumes a child named "TextureD".
            UISprite sprite = textureTutorial.transform.FindChild("TextureD").GetComponent<UISprite>();
            if (null != sprite)
            {
                sprite.atlas = UIManager.Instance.GetTutorialImg();
                sprite.spriteName = TutorialImage;
            }
        }
        else
            UIManager.Instance.TextureTutorial.Show(false);

        // FsmStateAction is not a MonoBehaviour, so the coroutine runs on GameClient. The handle
        // is kept, and OnExit stops it.
        GameObject inTarget = null;
        // inTarget is always null and is only passed to the coroutine, which resets its own copy
        // at once. Each entry starts a new search; an older one is stopped only through OnExit.
        System.Collections.IEnumerator test = FindTargetObject(inTarget);
        findCoroutine = GameClient.Instance.StartCoroutine(test);
    }
    /// <summary>
    /// Returns the icon to a neutral state: renamed, hidden, at the local origin with unit scale.
    /// Its button child's collider is shrunk to zero size with its center pushed to z -120, so it
    /// no longer catches taps wherever the icon ends up.
    /// </summary>
    void ResetOutGameTutorialIcon()
    {
        if (null != OutGameTutorialIcon)
        {
            // SetOutGameTutorial renames the button child, not the icon, so this name on the icon
            // is a plain reset.
            OutGameTutorialIcon.transform.name = "OutGameTutorialIcon";

            OutGameTutorialIcon.SetActive(false);
            OutGameTutorialIcon.transform.localPosition = Vector3.zero;
            OutGameTutorialIcon.transform.localScale = new Vector3(1f, 1f, 1f);

            Transform childUI = null;

            Raven_ButtonMessage[] RavenButtonMessageComponent = OutGameTutorialIcon.GetComponentsInChildren<Raven_ButtonMessage>(true);

            if (RavenButtonMessageComponent == null)
                return;

            childUI = RavenButtonMessageComponent[0].transform;

            // The first Raven_ButtonMessage found, including on inactive children, is taken as the
            // button child. The same choice is made in SetOutGameTutorial, so both work on one
            // collider.
            childUI.GetComponent<BoxCollider>().size = Vector3.zero;
            childUI.GetComponent<BoxCollider>().center = new Vector3(0, 0, -120f);
        }
    }

    /// <summary>
    /// Hides the popup and zeroes its local position under its current parent. Its parent stays the
    /// last target, and its scale is not changed.
    /// </summary>
    void ResetOutGameTutorialPopup()
    {
        if (null != OutGameTutorialPopup)
        {
            OutGameTutorialPopup.transform.name = "OutGameTutorialPopup";

            OutGameTutorialPopup.SetActive(false);
            OutGameTutorialPopup.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Nothing happens per frame. All waiting happens in the coroutine on GameClient.
    /// </summary>
    public override void OnUpdate()
    {
    }

    /// <summary>
    /// The coroutine is stopped before the reset, so a poll cannot place the icon again after it
    /// has been hidden. Unlike DisableTutorialObject, this does not hide the highlight hole or
    /// destroy the picture.
    /// </summary>
    public override void OnExit()
    {
        if (null != findCoroutine)
        {
            GameClient.Instance.StopCoroutine(findCoroutine);
            findCoroutine = null;
        }
        // Icon before popup has no dependency; both only touch their own objects.
        ResetOutGameTutorialIcon();
        ResetOutGameTutorialPopup();
        
        // Sends FinishEvent from inside OnExit when it is set. Instance is cleared last, so code
        // reacting to the event can still read it.
        SendFinishEvent();
        Instance = null;
    }

    /// <summary>
    /// Public so other code holding Instance can end the step. Fsm.Event triggers the transition
    /// and Finish marks the action done. Both are skipped when no event is assigned.
    /// </summary>
    public void SendFinishEvent()
    {
        if (FinishEvent != null)
        {
            Fsm.Event(FinishEvent);
            Finish();
        }
    }

    /// <summary>
    /// Runs on GameClient, started from OnEnter. It loops until a finder returns an object, then
    /// calls SetOutGameTutorial once and ends. There is no time limit: a screen that never opens
    /// keeps it polling until OnExit stops it.
    /// </summary>
    System.Collections.IEnumerator FindTargetObject(GameObject outTarget)
    {
        // The argument is cleared so the loop condition starts true.
        outTarget = null;

        // These switch between the two tutorial overlays held by UIManager: the generic icon is
        // hidden and the out-of-game tutorial is shown.
        UIManager.Instance.TutorialIcon.Show(false);
        UIManager.Instance.OutgameTutorial.Show(true);
        

        // WaitForSeconds follows scaled time, so with Time.timeScale at 0 the 0.1 second waits do
        // not end and the search stalls.
        while (null == outTarget)
        {
            // 아이콘/팝업 null 체크
            if (null == OutGameTutorialIcon)
            {
                // Rebuilds the icon if it was destroyed after OnEnter, then waits one tick before
                // searching, so a new object has a frame to set up.
                UIManager.Instance.OutGameTutorialObj.Show(true);
                OutGameTutorialIcon = UIManager.Instance.OutGameTutorialObj.obj;
                yield return new WaitForSeconds(0.1f);
                continue;
            }
            // The popup gets the same treatment and is hidden right away, matching OnEnter.
            if (null == OutGameTutorialPopup)
            {
                UIManager.Instance.TutorialPopup.Show(true);
                OutGameTutorialPopup = UIManager.Instance.TutorialPopup.obj;
                OutGameTutorialPopup.SetActive(false);
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            // Each finder is run again on every tick, so side effects inside them repeat on each
            // tick until a target is found. Examples are hiding TutorialSkip, showing an effect or
            // requesting the achievement.
            switch (OutGameTutorialType)
            {
                case OUTGAME_TUTORIAL_TYPE.Quest:			// 퀘스트버튼
                    outTarget = OutGameTutorial_Quest();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Quest_02_Start:	// 수락하기버튼
                    outTarget = OutGameTutorial_Quest_02_Start();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Quest_03_Start:	// 퀘스트상세정보버튼(Start)
                    outTarget = OutGameTutorial_Quest_03_Start();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Quest_03_End:	// 퀘스트상세정보버튼(End)
                    outTarget = OutGameTutorial_Quest_03_End();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Shop:	// 상점버튼
                    outTarget = OutGameTutorial_Shop();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Post:	// 우편함버튼
                    outTarget = OutGameTutorial_Post();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Inventory:	// 인벤토리버튼
                    outTarget = OutGameTutorial_Inventory();
                    break;
                case OUTGAME_TUTORIAL_TYPE.AdventureEntry:	// 모험진입버튼
                    outTarget = OutGameTutorial_AdventureEntry();
                    break;
                case OUTGAME_TUTORIAL_TYPE.RavenMission:	// 레이븐도전버튼
                    outTarget = OutGameTutorial_RavenMission();
                    break;
                case OUTGAME_TUTORIAL_TYPE.NormalBattle:	// 레이븐봉인진형성버튼
                    outTarget = OutGameTutorial_NormalBattle();
                    break;
                case OUTGAME_TUTORIAL_TYPE.BossRaid:	// 보스토벌버튼
                    outTarget = OutGameTutorial_BossRaid();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Guild:	// 세력점령버튼
                    outTarget = OutGameTutorial_Guild();
                    break;
                case OUTGAME_TUTORIAL_TYPE.Smithy:	// 연성소버튼
                    outTarget = OutGameTutorial_Smithy();
                    break;
                case OUTGAME_TUTORIAL_TYPE.GuildBattle:	// 세력연성소버튼
                    outTarget = OutGameTutorial_GuildBattle();
                    break;
                case OUTGAME_TUTORIAL_TYPE.DailyAdventure:	// 일일모험버튼
                    outTarget = OutGameTutorial_DailyAdventure();
                    break;
                case OUTGAME_TUTORIAL_TYPE.EntranceAdventureAlarm:	// 모험입장유도알림
                    outTarget = OutGameTutorial_EntranceAdventureAlarm();
                    break;
            }

            // With the screen still closing or opening the finder gives null, for example Post
            // level 2 before the post box is open. The loop then tries again in 0.1 seconds.
            if (null == outTarget)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // yield break ends the coroutine, so the overlay is set up exactly once per
                // search.
                SetOutGameTutorial(outTarget);
                yield break;
            }
        }
    }

    /// <summary>
    /// Applies the inspector settings in order: highlight, icon placement, collider size, arrow,
    /// button effect, click routing, tooltip text, popup placement, then two level-specific
    /// overrides. The icon and popup are activated last. The parameter hides the TargetObj1 field
    /// of the same name.
    /// </summary>
    void SetOutGameTutorial(GameObject TargetObj1)
    {
        // The highlight is set before the null check, so it updates even when no target is given.
        SetEnableHightLight(vHighLightPos, vHighLightCircleSize, vHighLightRectSize, bHighLightIsRect, fHighLightAlpha, bHighLightEnable);

        // Only reached with null when called directly; FindTargetObject passes a found object.
        if (null == TargetObj1)
        {
            return;
        }
        Transform childUI = null;

        // The icon must have at least one Raven_ButtonMessage below it, taken as the button child,
        // and that child must hold at least two of them for the routing below.
        Raven_ButtonMessage[] RavenButtonMessageComponent = OutGameTutorialIcon.GetComponentsInChildren<Raven_ButtonMessage>(true);

        if (RavenButtonMessageComponent == null)
            return;

        // The button child takes the target's name, so handlers that look at the clicked object's
        // name see the real button's name.
        childUI = RavenButtonMessageComponent[0].transform;

        childUI.name = TargetObj1.transform.name;

        // Parented to the target so the position below is local to it. Unity's parent setter keeps
        // the world position, and the next line overwrites it.
        OutGameTutorialIcon.transform.parent = TargetObj1.transform;

        // A target with a BoxCollider puts the icon at the collider's center in x and y. Otherwise
        // the target's own local position is used as the offset. For a collider centered at (10,
        // -4, 0) the icon goes to (10, -4, 0).
        if (null == TargetObj1.transform.GetComponent<BoxCollider>())
        {
            OutGameTutorialIcon.transform.localPosition = new Vector3(TargetObj1.transform.localPosition.x, TargetObj1.transform.localPosition.y, 0f);
        }
        else
        {
            OutGameTutorialIcon.transform.localPosition = new Vector3(TargetObj1.transform.GetComponent<BoxCollider>().center.x, TargetObj1.transform.GetComponent<BoxCollider>().center.y, 0f);
        }

        OutGameTutorialIcon.transform.localScale = new Vector3(1, 1, 1);

        // With button point on, the tap area matches the target's collider, or 300 by 300 if it
        // has none, and the Sprite_Tutorial_UI collider is on. With it off, a 5000 by 5000 area
        // blocks taps across the screen and that collider is off.
        if (bButtonPointEnable.Value)
        {
            if (null == TargetObj1.transform.GetComponent<BoxCollider>())
            {
                childUI.GetComponent<BoxCollider>().size = new Vector3(300, 300, 0f);
            }
            else
            {
                childUI.GetComponent<BoxCollider>().size = TargetObj1.transform.GetComponent<BoxCollider>().size;
            }
            OutGameTutorialIcon.transform.FindChild("Sprite_Tutorial_UI").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            childUI.GetComponent<BoxCollider>().size = new Vector3(5000, 5000, 0f);
            OutGameTutorialIcon.transform.FindChild("Sprite_Tutorial_UI").GetComponent<BoxCollider>().enabled = false;
        }

        // An icon without a UIPanel skips this; enabling it lets the panel draw the icon again.
        UIPanel thisPanel = OutGameTutorialIcon.GetComponent<UIPanel>();
        if (null != thisPanel)
        {
            thisPanel.enabled = true;
        }

        // The chained lookup assumes a child named "Tutorial_Text_shape" under the icon.
        UISprite arrowSprite = OutGameTutorialIcon.transform.FindChild("Tutorial_Text_shape").GetComponent<UISprite>();

        if (arrowSprite != null)
        {
            // Any iArrowShape other than 1 to 3, including the default 0, keeps the sprite the
            // prefab already has.
            switch (iArrowShape)
            {
                case 1:
                    arrowSprite.spriteName = "Kor_arrow1";
                    break;
                case 2:
                    arrowSprite.spriteName = "Kor_arrow1";
                    break;
                case 3:
                    arrowSprite.spriteName = "Kor_arrow1";
                    break;
            }

            // Example: isLeft true with iArrowRotation 45 gives Euler (0, 180, 45), a mirrored
            // arrow turned 45 degrees.
            if (isLeft.Value)
            {
                arrowSprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, iArrowRotation));
            }
            else
            {
                arrowSprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, iArrowRotation));
            }
        }

        // The arrow is placed at z -1000 so it sorts in front of the target. Shop level 3 later
        // returns it to z 0.
        OutGameTutorialIcon.transform.FindChild("Tutorial_Text_shape").localPosition = new Vector3(vArrowPosition.Value.x, vArrowPosition.Value.y, -1000f);

        // ButtonEffect size and offset come from vButtonPointSize and vButtonPointModifyPos, only
        // when button point is on. Otherwise the effect is hidden.
        if (bButtonPointEnable.Value)
        {
            OutGameTutorialIcon.transform.FindChild("ButtonEffect").gameObject.SetActive(true);
            OutGameTutorialIcon.transform.FindChild("ButtonEffect").GetComponent<UISprite>().width = (int)vButtonPointSize.Value.x;
            OutGameTutorialIcon.transform.FindChild("ButtonEffect").GetComponent<UISprite>().height = (int)vButtonPointSize.Value.y;
            OutGameTutorialIcon.transform.FindChild("ButtonEffect").transform.localPosition = new Vector3(vButtonPointModifyPos.Value.x, vButtonPointModifyPos.Value.y, 0f);
        }
        else
        {
            OutGameTutorialIcon.transform.FindChild("ButtonEffect").gameObject.SetActive(false);
        }

        // The button child carries at least two Raven_ButtonMessage components. Index 1 always
        // reports to UIManager, and index 0 is the one that may forward to the real button.
        Raven_ButtonMessage[] InteractionsButtonMessageComponent = childUI.GetComponents<Raven_ButtonMessage>();
        InteractionsButtonMessageComponent[1].target = UIManager.Instance.gameObject;

        // Copying target and functionName makes a tap on the overlay call the same handler as the
        // real button. The target must carry a Raven_ButtonMessage for this step.
        if (bRealClick.Value)
        {
            // Moving the icon up to the target's parent keeps its world position, so it stays over
            // the button but is no longer a child of it.
            OutGameTutorialIcon.transform.parent = TargetObj1.transform.parent;
            InteractionsButtonMessageComponent[0].target = TargetObj1.GetComponent<Raven_ButtonMessage>().target;
            InteractionsButtonMessageComponent[0].functionName = TargetObj1.GetComponent<Raven_ButtonMessage>().functionName;
        }
        else
        {
            // With no parent the icon sits at the scene root. Its world position is kept, and both
            // forwarding fields are cleared so a tap calls nothing on index 0.
            OutGameTutorialIcon.transform.parent = null;
            InteractionsButtonMessageComponent[0].target = null;
            InteractionsButtonMessageComponent[0].functionName = null;
        }


        // Applied after the size change above, so a disabled collider keeps its new size for the
        // next step.
        if (!bToolTipCollider.Value)
        {
            childUI.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            childUI.GetComponent<BoxCollider>().enabled = true;
        }

        // Text is set on the popup held by UIManager, which is the same object as
        // OutGameTutorialPopup when OnEnter or the coroutine fetched it.
        if (bToolTipPopup.Value)
        {
            UIManager.Instance.TutorialPopup.obj.transform.FindChild("UIPanel").gameObject.SetActive(true);
            UIManager.Instance.TutorialPopup.obj.GetComponent<CDlgPopup>().SetTitle(StringTable.Get(sToolTipTitle.Value));
            UIManager.Instance.TutorialPopup.obj.GetComponent<CDlgPopup>().Settext(StringTable.Get(sToolTipMessage.Value));
        }
        else
        {
            UIManager.Instance.TutorialPopup.obj.transform.FindChild("UIPanel").gameObject.SetActive(false);
        }

        // The popup stays under the target even when the icon has been moved to the target's
        // parent or the root.
        OutGameTutorialPopup.transform.parent = TargetObj1.transform;
        OutGameTutorialPopup.transform.localPosition = new Vector3(vToolTipPosition.Value.x, vToolTipPosition.Value.y, -1000f);

        // Shop level 3 pulls the icon, arrow and popup back to z 0 and resets the popup's scale.
        // These values overwrite the -1000 depths set earlier.
        if (OutGameTutorialType == OUTGAME_TUTORIAL_TYPE.Shop && OutGameTutorialLevel == 3)
        {
            OutGameTutorialIcon.transform.localPosition = new Vector3(OutGameTutorialIcon.transform.localPosition.x, OutGameTutorialIcon.transform.localPosition.y, 0);
            OutGameTutorialIcon.transform.FindChild("Tutorial_Text_shape").localPosition = new Vector3(OutGameTutorialIcon.transform.FindChild("Tutorial_Text_shape").localPosition.x, OutGameTutorialIcon.transform.FindChild("Tutorial_Text_shape").localPosition.y, 0);

            OutGameTutorialPopup.transform.localPosition = new Vector3(OutGameTutorialPopup.transform.localPosition.x, OutGameTutorialPopup.transform.localPosition.y, 0);
            OutGameTutorialPopup.transform.localScale = Vector3.one;
        }

        // NormalBattle level 2 re-parents the icon to the target after the routing step and places
        // it 330 units above. This overrides the parent chosen by bRealClick.
        if (OutGameTutorialType == OUTGAME_TUTORIAL_TYPE.NormalBattle && OutGameTutorialLevel == 2)
        {
            OutGameTutorialIcon.transform.parent = TargetObj1.transform;
            OutGameTutorialIcon.transform.localPosition = new Vector3(0, 330, 0);
        }

        // Both objects are shown only after all placement is done, so no half-set frame is seen.
        OutGameTutorialIcon.SetActive(true);
        OutGameTutorialPopup.SetActive(true);
    }

    // 튜토리얼 대상 레텍시(GameObject 검색)
    GameObject OutGameTutorial_Quest()	// 퀘스트버튼
    {
        // Hides the tutorial skip button on every poll. Level 1 looks for QuestBtn on the main
        // screen, level 2 on the tutorial list, and any other level returns null.
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;
                RTarget = FindObjectNullCheck(PanelObj, "QuestBtn");
                break;
            case 2:
                if (UIManager.Instance.TutorialList.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.TutorialList.obj;
                RTarget = FindObjectNullCheck(PanelObj, "QuestBtn");
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Only level 1 is handled; it waits for the tutorial list and its Button_Start child.
    /// </summary>
    GameObject OutGameTutorial_Quest_02_Start()	// 수락하기버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.TutorialList.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.TutorialList.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Start");
                break;
        }
        return RTarget;
    }
    GameObject OutGameTutorial_Quest_03_Start()	// 퀘스트상세정보버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.TutorialList.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.TutorialList.obj;
                // Button_Details is looked up only after a QuestItem child exists. Both are direct
                // paths under the list root, not under each other.
                RTarget = FindObjectNullCheck(PanelObj, "QuestItem");


                if (null == RTarget)
                {
                    return null;
                }
                RTarget = FindObjectNullCheck(PanelObj, "Button_Details");
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Level 1 targets the close button on the top bar and requests achievement 0 on every poll
    /// that reaches it, whether or not Button_Close is found yet.
    /// </summary>
    GameObject OutGameTutorial_Quest_03_End()	// 창닫기버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                break;
        }
        return RTarget;
    }

    /// <summary>
    /// Four levels lead through opening the shop, its two tabs and closing it.
    /// </summary>
    GameObject OutGameTutorial_Shop()	// 상점버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.ItemShop.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.ItemShop.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Btn_tutorial");
                break;
            case 2:
                // Levels 2 and 3 search the whole scene by absolute path instead of using a
                // UIManager screen. A shop root not named "Shop" keeps these levels polling.
                PanelObj = GameObject.Find("Shop/TabMenu/Bg_BL/Tab00");
                RTarget = FindObjectNullCheck(PanelObj, "Label_Title");
                break;
            case 3:
                PanelObj = GameObject.Find("Shop/TabMenu/Bg_BL/Tab01"); ;
                RTarget = FindObjectNullCheck(PanelObj, "Label_Title");
                break;
            case 4:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                // The step that closes the shop does not request an achievement, unlike the last
                // steps of the other types.
                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");                
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Opens the post box from the top bar, picks the first list slot, presses Get, then closes and
    /// requests achievement 0.
    /// </summary>
    GameObject OutGameTutorial_Post()	// 우편함버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_PostBox");
                break;
            case 2:
                if (UIManager.Instance.Post.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Post.obj;

                // The slot and button are reached by multi-level paths, so each named level must
                // exist for a match.
                RTarget = FindObjectNullCheck(PanelObj, "Panel/ListPanel/Slot 0");
                break;
            case 3:
                if (UIManager.Instance.Post.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Post.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Panel_Item/Button_Get");
                break;
            case 4:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Nine levels; the TutorialSkip button is not hidden here.
    /// </summary>
    GameObject OutGameTutorial_Inventory()	// 인벤토리버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.MainButton.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.MainButton.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Inventory");
                break;
            case 2:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;

                RTarget = FindObjectNullCheck(PanelObj, "CharacterListPanel/UIListView/Slot 0");
                break;
            case 3:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;
                RTarget = FindObjectNullCheck(PanelObj, "TabMenu/Tab 1");
                break;
            case 4:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;

                // Level 4 widens the skill list's clip region from the 554 used at level 5 to
                // 2000, so the first slot is not clipped while it is highlighted. Level 5 sets it
                // back; a sequence that skips level 5 leaves it wide.
                UIPanel slotListUIPanel = PanelObj.transform.FindChild("SkillList").GetComponent<UIPanel>();
                if (null != slotListUIPanel)
                {
                    slotListUIPanel.baseClipRegion = new Vector4(0, 0, 2000f, 444f);
                }
                Transform skillListView = PanelObj.transform.FindChild("SkillList/UIListView");
                // The first child of the list view is the target. An empty list keeps this level
                // polling until a slot appears. The chained FindChild calls assume both SkillList
                // objects exist.
                Transform topChildSlot = skillListView.childCount > 0 ? skillListView.GetChild(0) : null;
                if (topChildSlot != null)
                {
                    RTarget = topChildSlot.gameObject;
                }
                else
                {
                    RTarget = null;
                }
                break;
            case 5:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;

                // Restores the clip region that level 4 widened before pointing at the tab again.
                UIPanel slotListUIPanel2 = PanelObj.transform.FindChild("SkillList").GetComponent<UIPanel>();
                if (null != slotListUIPanel2)
                {
                    slotListUIPanel2.baseClipRegion = new Vector4(0, 0, 554f, 444f);
                }
                RTarget = FindObjectNullCheck(PanelObj, "TabMenu/Tab 1");
                break;
            case 6:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;
                RTarget = FindObjectNullCheck(PanelObj, "CharacterListPanel/UIListView/Slot 0");
                break;
            case 7:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;
                RTarget = FindObjectNullCheck(PanelObj, "CharacterEvolution/EvolutionButton");
                break;
            case 8:
                if (UIManager.Instance.Inventory.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Inventory.obj;
                RTarget = FindObjectNullCheck(PanelObj, "delivery");
                break;
            case 9:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                // The achievement request runs on each poll once the top bar exists, before
                // Button_Close is confirmed.
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Leads from the main screen's adventure button through a slot, the enter button, the buff
    /// popup's Next and the start button.
    /// </summary>
    GameObject OutGameTutorial_AdventureEntry()	// 모험진입버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "AdventureBtn");
                break;
            case 2:
                if (UIManager.Instance.Adventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Adventure.obj;

                // "Panel/slot_1" is a fixed name, not the first active slot.
                RTarget = FindObjectNullCheck(PanelObj, "Panel/slot_1");
                break;
            case 3:
                if (UIManager.Instance.Adventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Adventure.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Panel/Event_Panel/Button_Enter");

                break;
            case 4:
                if (UIManager.Instance.EnchantBuffPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.EnchantBuffPopup.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Btn_Next");
                break;
            case 5:
                if (UIManager.Instance.GameReady.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GameReady.obj;
                // The achievement is requested at the start button of the game-ready screen, the
                // last of the five levels.
                RTarget = FindObjectNullCheck(PanelObj, "QuestStart/Start_gr/Btn_GameStart_Raven");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// The last level also calls SetNoticeHoldback(false) on AchievementManager, as the last steps
    /// of most later types do.
    /// </summary>
    GameObject OutGameTutorial_RavenMission()	// 레이븐도전버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.MainButton.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.MainButton.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Raven_Mission");
                break;
            case 2:
                if (UIManager.Instance.RavenMission.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.RavenMission.obj;
                RTarget = FindObjectNullCheck(PanelObj, "List/Slot 0");
                break;
            case 3:
                if (UIManager.Instance.RavenMission.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.RavenMission.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Button_Start");
                break;
            case 4:
                if (UIManager.Instance.RavenMission.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.RavenMission.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Popup_StartBattle/AllBattle/BattleStart_Button");
                break;
            case 5:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");

                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Level 2 points at a back-to-main button on the top bar. SetOutGameTutorial also gives this
    /// level a fixed icon offset.
    /// </summary>
    GameObject OutGameTutorial_NormalBattle()	// 레이븐봉인진형성버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Pvp_Banner");
                break;
            case 2:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Btn_BackMain");
                break;
            case 3:
                if (UIManager.Instance.PVP_Rank.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.PVP_Rank.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Btn_seal_form");
                break;
            case 4:
                if (UIManager.Instance.PVP_Rank.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.PVP_Rank.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup/AllBattle/BattleStart_Button");
                break;
			case 5:
                if (UIManager.Instance.PVP_Rank.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.PVP_Rank.obj;
                
                // Levels 5 and 6 use the same child path on two different screens, PVP_Rank and
                // then GameReady.
                RTarget = FindObjectNullCheck(PanelObj, "QuestStart/Start_gr/Btn_GameStart_Raven");
				break;
            case 6:
                if (UIManager.Instance.GameReady.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GameReady.obj;

                RTarget = FindObjectNullCheck(PanelObj, "QuestStart/Start_gr/Btn_GameStart_Raven");

                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Twelve levels, hiding the skip button on each poll. Levels 7 and 8 pick a slot by its
    /// on-screen position instead of by name.
    /// </summary>
    GameObject OutGameTutorial_BossRaid()	// 보스토벌버튼
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "BossRaidBtn");
                break;
            case 2:
                if (UIManager.Instance.Ranking.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Ranking.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Menu/Join");
                break;
            case 3:
                if (UIManager.Instance.Ranking.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Ranking.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Menu/Select_boss");
                break;
            case 4:
                if (UIManager.Instance.Ranking.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Ranking.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Menu/Table");
                break;
            case 5:
                if (UIManager.Instance.BossRaidList.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidList.obj;
                Transform Content = PanelObj.transform.FindChild("Panel/Content");

                GameObject AlreadyEnterList = null;
                // Takes the first child of Panel/Content whose own active flag is set. With no
                // active child the search yields null and polls again. The chained FindChild
                // assumes Panel/Content exists.
                for (int i = 0; i < Content.childCount; ++i)
                {
                    if (Content.GetChild(i).gameObject.activeSelf == true)
                    {
                        AlreadyEnterList = Content.GetChild(i).gameObject;
                        break;
                    }
                }
                
                RTarget = FindObjectNullCheck(AlreadyEnterList, "Btn_start");

                
                break;
            case 6:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Panel_Scenario/Btn_nextArrow");
                break;
            case 7:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;
                // Only children whose name contains "Slot_" are considered. The top-left one wins:
                // largest local y, with ties broken by the smaller x.
                Transform slotParentList = PanelObj.transform.FindChild("Panel/Panel_Slot");

                GameObject topSlot = null;
                GameObject childSlot = null;
                // Example: slots at (0,100), (-50,200) and (30,200) give (-50,200), because two
                // share the top y of 200 and -50 is further left.
                for (int i = 0; i < slotParentList.childCount; ++i)
                {
                    childSlot = slotParentList.GetChild(i).gameObject;

                    if (!childSlot.name.Contains("Slot_"))
                        continue;

                    // The first matching child seeds the choice and is then compared with itself,
                    // which changes nothing.
                    if (null == topSlot)
                        topSlot = childSlot;

                    if (childSlot.transform.localPosition.y > topSlot.transform.localPosition.y)
                        topSlot = childSlot;
                    else if (childSlot.transform.localPosition.y == topSlot.transform.localPosition.y)
                    {
                        if (childSlot.transform.localPosition.x < topSlot.transform.localPosition.x)
                            topSlot = childSlot;
                    }
                }
                RTarget = FindObjectNullCheck(topSlot, "Sprite_Mask/Slot");
                // The chosen slot is also exposed through the public tempGameObject field.
                tempGameObject = RTarget;
                break;
            case 8:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;

                UIPanel SlotUIPanel = PanelObj.transform.FindChild("Slot_AllRecord").GetComponent<UIPanel>();
                if (null != SlotUIPanel)
                {
                    // Widens the record list's clip region to 1500, from the 560 restored at level
                    // 9, so the chosen record is not cut off. Inactive children are skipped when
                    // picking the top-left entry.
                    SlotUIPanel.baseClipRegion = new Vector4(-21f, -33f, 1500f, 390f);
                }

                Transform slotAllRecordParentList = PanelObj.transform.FindChild("Slot_AllRecord/SlotView");

                GameObject topSlot_AllRecord = null;
                GameObject childSlot_AllRecord = null;
                for (int i = 0; i < slotAllRecordParentList.childCount; ++i)
                {
                    childSlot_AllRecord = slotAllRecordParentList.GetChild(i).gameObject;
                    if (!childSlot_AllRecord.activeSelf)
                        continue;

                    if (null == topSlot_AllRecord)
                        topSlot_AllRecord = childSlot_AllRecord;

                    if (childSlot_AllRecord.transform.localPosition.y > topSlot_AllRecord.transform.localPosition.y)
                        topSlot_AllRecord = childSlot_AllRecord;
                    else if (childSlot_AllRecord.transform.localPosition.y == topSlot_AllRecord.transform.localPosition.y)
                    {
                        if (childSlot_AllRecord.transform.localPosition.x < topSlot_AllRecord.transform.localPosition.x)
                            topSlot_AllRecord = childSlot_AllRecord;
                    }
                }
                RTarget = FindObjectNullCheck(topSlot_AllRecord, "Bg_slot/Slot_1");
                tempGameObject = RTarget;
                break;
            case 9:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;

                UIPanel SlotUIPanel2 = PanelObj.transform.FindChild("Slot_AllRecord").GetComponent<UIPanel>();
                if (null != SlotUIPanel2)
                {
                    // Restores the narrower clip region that level 8 opened up.
                    SlotUIPanel2.baseClipRegion = new Vector4(-21f, -33f, 560f, 390f);
                }

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Panel_Reward/Btn_start");
                break;
            case 10:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Back");
                break;
            case 11:
                if (UIManager.Instance.EnchantBuffPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.EnchantBuffPopup.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Btn_Next");
                break;
            case 12:
                if (UIManager.Instance.BossRaidPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.BossRaidPopup.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Panel_Reward/Accomplish/Btn_OK");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Walks from the main screen's guild button through create, confirm and two request
    /// confirmations.
    /// </summary>
    GameObject OutGameTutorial_Guild()	// 세력점령버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "GuildBtn");
                break;
            case 2:
                if (UIManager.Instance.Guild_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Guild_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Create");
                break;
            case 3:
                if (UIManager.Instance.Guild_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Guild_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup_Create/OK");
                break;
            case 4:
                if (UIManager.Instance.Guild_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Guild_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup_Request/Yes");
                break;
            case 5:
                if (UIManager.Instance.Guild_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Guild_Search.obj;
                // Level 5 points at the same button as level 4. It differs only in requesting the
                // achievement and releasing the notice hold.
                RTarget = FindObjectNullCheck(PanelObj, "Popup_Request/Yes");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Eleven levels through the forge screen. Levels 3 and 4 share one path, and level 10 opens an
    /// effect object before searching it.
    /// </summary>
    GameObject OutGameTutorial_Smithy()	// 연성소버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Smithy");
                break;
            case 2:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Menu/Button_Enchant");
                break;
            case 3:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                // These deep paths need every named object to exist under the Smithy screen,
                // active or not, since Transform.Find also walks inactive children.
                RTarget = FindObjectNullCheck(PanelObj, "weapon_synthesisPopup/Popup/Screen_Synthesis/Schedule/open_before/Synthesis_progress/Synthesis_Button");
                break;
            case 4:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "weapon_synthesisPopup/Popup/Screen_Synthesis/Schedule/open_before/Synthesis_progress/Synthesis_Button");
                break;
            case 5:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "rare_forgoePopup/popup/Screen_Forgo/Sort/Forgo_check/Forgo_checkbox");
                break;
            case 6:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Panel/item/Item_slot1/slot");
                break;
            case 7:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Panel/Synthesis_Button");
                break;
            case 8:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Panel/Enchant_Button");
                break;
            case 9:
                if (UIManager.Instance.Smithy.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Smithy.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Panel/Equipment_Reload");
                break;
            case 10:
                // Show(true) runs before the null check on each poll, so UIManager gets asked to
                // show the effect until the Btn_touch child is found.
                UIManager.Instance.TutorialSmithyEffect.Show(true);

                if (UIManager.Instance.TutorialSmithyEffect.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.TutorialSmithyEffect.obj;
                RTarget = FindObjectNullCheck(PanelObj, "Init/Btn_touch");
                break;
            case 11:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }
    /// <summary>
    /// Ten levels across the guild setting, guild war search and war ready screens. The buff
    /// popup's Next appears at level 9.
    /// </summary>
    GameObject OutGameTutorial_GuildBattle()	// 세력연성소버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Guild_Setting.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Guild_Setting.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Guild_Member/MemberInfo/Battle_Smithy");
                break;
            case 2:
                if (UIManager.Instance.GuildWar_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Buttons_Control/Button_Setting");
                break;
            case 3:
                if (UIManager.Instance.GuildWar_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup_War_Start/Btn_OK");
                break;
            case 4:
                if (UIManager.Instance.GuildWar_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup_War_Preview/Button_Position");
                break;
            case 5:
                if (UIManager.Instance.GuildWar_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Popup_war_Position/Panel_Chat/Btn_SendChat");
                break;
            case 6:
                if (UIManager.Instance.GuildWar_Search.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Search.obj;

                RTarget = FindObjectNullCheck(PanelObj, "QuestStart/Start_gr/Btn_GameStart_Raven");
                break;
            case 7:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                break;
            case 8:
                if (UIManager.Instance.GuildWar_Ready.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Ready.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Btn_GameStart_Top");
                break;
            case 9:
                if (UIManager.Instance.EnchantBuffPopup.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.EnchantBuffPopup.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Btn_Next");
                break;
            case 10:
                if (UIManager.Instance.GuildWar_Ready.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.GuildWar_Ready.obj;

                RTarget = FindObjectNullCheck(PanelObj, "QuestStart/Start_gr/Btn_GameStart_Raven");
                // The last level requests achievement 0 and releases the notice hold, like the
                // other final steps.
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }

    /// <summary>
    /// The daily adventure screen must be open already; level 1 does not open it from the main
    /// screen.
    /// </summary>
    GameObject OutGameTutorial_DailyAdventure() // 일일모험버튼
    {
        GameObject RTarget = null;
        GameObject PanelObj = null;

        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.DailyAdventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.DailyAdventure.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Event List/Slot_0");
                break;
            case 2:
                if (UIManager.Instance.DailyAdventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.DailyAdventure.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/Event_Panel/Button_Enter");
                break;
            case 3:
                if (UIManager.Instance.DailyAdventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.DailyAdventure.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/PopUp_StartB/AllBattle/BattleStart_Button");
                break;
            case 4:
                if (UIManager.Instance.DailyAdventure.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.DailyAdventure.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Panel/PopUp_StartB/AllBattle/Button_Cancel");
                break;
            case 5:
                if (UIManager.Instance.Top.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Top.obj;

                RTarget = FindObjectNullCheck(PanelObj, "Button_Close");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }

    /// <summary>
    /// A single level points at the main adventure button. Both the achievement request and the
    /// notice release happen as soon as the main screen exists.
    /// </summary>
    GameObject OutGameTutorial_EntranceAdventureAlarm() // 모험입장알림
    {
        UIManager.Instance.TutorialSkip.Show(false);
        GameObject RTarget = null;
        GameObject PanelObj = null;
        switch (OutGameTutorialLevel)
        {
            case 1:
                if (UIManager.Instance.Main.obj == null)
                {
                    return null;
                }
                PanelObj = UIManager.Instance.Main.obj;

                RTarget = FindObjectNullCheck(PanelObj, "AdventureBtn");
                TutorialManager.Instance.RequestCompleteTutorialAchievement(0);
                AchievementManager.Instance.SetNoticeHoldback(false);
                break;
        }
        return RTarget;
    }

    /// <summary>
    /// Copies the highlight settings into the CamHole_Control. Nothing happens if the hole was
    /// never obtained in OnEnter.
    /// </summary>
    public void SetEnableHightLight(FsmVector2 inPos, FsmVector2 inCircleSize, FsmVector2 inRectSize, FsmBool inIsRect, FsmFloat inAlpha, FsmBool inIsEnable)
    {
        Vector2 pos = new Vector2(inPos.Value.x, inPos.Value.y);
        Vector2 circleSize = new Vector2(inCircleSize.Value.x, inCircleSize.Value.y);
        Vector2 rectSize = new Vector2(inRectSize.Value.x, inRectSize.Value.y);
        bool isRect = inIsRect.Value;
        // The alpha given to the hole is fixed at 0.5; inAlpha's value is not read.
        float alpha = 0.5f;
        bool enable = inIsEnable.Value;

        if (null == _highLightHole)
            return;

        if (null != hole)
        {
            hole.pos = pos;
            // A rectangular hole gets a fixed 62.5 by 62.5 size, with its shape given by width and
            // height. A circular one takes circleSize.
            if (inIsRect.Value)
                hole.size = new Vector2(62.5f, 62.5f);
            else
                hole.size = circleSize;

            hole.rect = isRect;
            hole.width = rectSize.x;
            hole.height = rectSize.y;
            hole.alpha = alpha;
            // Turning it off before setting the final state means a show always goes through
            // Unity's disable and enable, even if the hole was already visible.
            _highLightHole.SetActive(false);
            _highLightHole.SetActive(enable);
        }
    }

    /// <summary>
    /// Returns the child at a slash-separated path such as "Panel/ListPanel/Slot 0", or null when
    /// the root is null or any part of the path is missing. This lets every finder return null and
    /// keep polling.
    /// </summary>
    GameObject FindObjectNullCheck(GameObject inTarget, string path)
    {
        if (null == inTarget)
            return null;

        // The path is searched relative to the given object only, never across the whole scene.
        Transform targetTransform = inTarget.transform.FindChild(path);
        if (targetTransform != null)
        {
            return targetTransform.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Public teardown for use from outside the state. It resets the icon and popup, destroys the
    /// picture and hides the hole. It does not stop the search coroutine or send FinishEvent.
    /// </summary>
    public void DisableTutorialObject()
    {
        ResetOutGameTutorialIcon();
        ResetOutGameTutorialPopup();

        // Destroy acts at the end of the frame; the field still refers to the object until then.
        if (null != textureTutorial)
        {
            GameObject.Destroy(textureTutorial);
        }

        if (null != _highLightHole)
            _highLightHole.SetActive(false);

        // Cleared even if another action instance set Instance after this one.
        Instance = null;
    }
}

/*
 * Scene component that builds one friend-selection popup according to its kind field and forwards
 * show, hide, release, helper preload, click and sort requests to it. Init must run first, since
 * every forwarding method dereferences the popup that Init creates. Hiding also drives the 3vs3
 * PvP flow when that game mode is set and the first-3vs3 flag is off. Clicks pass through a
 * tutorial hook that can swap the clicked object before the popup sees it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectFriend : MonoBehaviour
{
    //--------------------------------------------------
    // 멤버 변수
    //--------------------------------------------------
    public Style style;

    /// <summary>
    /// Null until Init; holds a story, boss or PvP popup chosen by MakePopup.
    /// </summary>
    private SelectFriendPopup popup;

    /// <summary>
    /// Passed to the boss and PvP popups as their pick cap; the story popup does not take it.
    /// </summary>
    public int summonLimit = 1; // 소환 가능한 아이템 개수
    public Kind kind = Kind.Story; // 컨텐츠 종류

    //--------------------------------------------------
    // 선택 컨텐츠 종류
    //--------------------------------------------------
    public enum Kind
    {
        PVP,
        Boss,
        Story,
    }

    //-------------------------------------------------
    // 소환 가능한 아이템 개수
    //-------------------------------------------------
    public int SummonLimit
    {
        get { return summonLimit; }
    }

    //-------------------------------------------------
    // 선택 종류
    //-------------------------------------------------
    public Style SelectStyle
    {
        get { return style; }
    }
    
    //-------------------------------------------------
    // 팝업 종류
    //-------------------------------------------------
    public Kind PopupKind
    {
        get { return kind; }
    }

    //--------------------------------------------------
    // 팝업 생성
    //--------------------------------------------------
    public void Init()
    {
        popup = MakePopup();
    }

    //-------------------------------------------------
    // 팝업 종류별 생성
    //-------------------------------------------------
    private SelectFriendPopup MakePopup()
    {
        SelectFriendPopup select = null;

        // 그리드 UI 스타일에 따라 팝업 생성
        switch (kind)
        {
            case Kind.Story: // 스토리 모드
                select = new SelectFriendPopup(base.transform, style);
                break;
            case Kind.Boss: // 보스 모드
                select = new BossSelectFriendPopup(base.transform, summonLimit, style);
                break;
            case Kind.PVP: // PVP 모드
                select = new PVPSelectFriendPopup(base.transform, summonLimit, style);
                break;
            // Any unlisted kind falls back to the plain popup, the same as Story.
            default:
                select = new SelectFriendPopup(base.transform, style);
                break;
        }

        return select;
    }

    //--------------------------------------------------
    // 해제
    //--------------------------------------------------
    public void Release()
    {
        popup.Release();
    }

    //--------------------------------------------------
    // 팝업 보기
    //--------------------------------------------------
    public void Show(SelectFriendInfoDelegate callback)
    {
        popup.Show(callback);
    }

    //--------------------------------------------------
    // 헬퍼 추가
    //--------------------------------------------------
    public void AddHelper(List<HelperInfo> _helperList)
    {
        popup.AddHelper(_helperList);
    }

    //--------------------------------------------------
    // 팝업 숨김
    //--------------------------------------------------
    public void Hide()
    {
        // The popup's Hide runs first, so its callback receives the selection before the popup
        // releases it.
        popup.Hide();

        if (InGameData.bFristPvp3vs3 == false)
        {
            if (GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3)
            {
                if (null == UIMainManager.Instance.OutGame_PvP)
                {
                    // The PvP out-game UI is loaded from Resources only when no instance is held
                    // yet, and the new instance is stored for reuse on later hides.
                    UIMainManager.Instance.OutGame_PvP = GameObject.Instantiate(Resources.Load("GUI/OutGame/GUIOutGame_PvP")) as GameObject;
                }

                PlayMakerFSM pvpFSM = UIMainManager.Instance.OutGame_PvP.GetComponent<PlayMakerFSM>();
                // The event goes to the PlayMakerFSM component on that object; if the object has
                // none, pvpFSM is null.
                pvpFSM.SendEvent("GO_3vs3");
            }
        }
    }

    //--------------------------------------------------
    // 이벤트 메시지
    //--------------------------------------------------
    private void ClickFriend(MessageArg _arg)
    {
        // During tutorial step 200008, when the tutorial holds a stored object, that object
        // replaces the clicked one and the tutorial's finish event is sent before the click is
        // forwarded.
        if (GlobalVar.isTutorialPlaying)
        {
            if (TutorialManager.Instance.GetCurrentTutorialCode() == 200008 && OutGameEventTutorial.Instance != null)
            {
                if (OutGameEventTutorial.Instance.tempGameObject != null)
                {
                    _arg.gameObject = OutGameEventTutorial.Instance.tempGameObject;
                    OutGameEventTutorial.Instance.SendFinishEvent();
                }
            }
        }

        popup.Click(_arg.gameObject.transform);
    }

    /// <summary>
    /// Both sorts reorder the popup's rows in place and rebuild its grid.
    /// </summary>
    private void SortByAttackPoint()
    {
        popup.SortHelperByAttackPoint();
    }

    private void SortByHealthPoint()
    {
        popup.SortHelperByHealthPoint();
    }
}

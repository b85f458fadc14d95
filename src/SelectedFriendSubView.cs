/*
 * Shows the currently selected helpers in a second scrollable grid. SetActive takes the caller's
 * list by reference, toggles the object and, when activating, rebuilds the grid with one row per
 * entry. SetData fills those rows much as the main popup does and adds a class-based photo frame.
 * Clicking a row passes that entry's nGridRegistIdx to the callback given in SetActive, after the
 * same tutorial hook the main popup's clicks go through.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectedFriendSubView : MonoBehaviour
{
    //--------------------------------------------------
    // 멤버 변수
    //--------------------------------------------------
    private UICustomDraggablePanel m_draggablePanel;
    /// <summary>
    /// This is the caller's list, not a copy: the caller's changes show on the next rebuild, and
    /// Release empties the caller's list too.
    /// </summary>
    private List<HelperInfo> m_selHelper;

    private UILabel FriendCount;
    /// <summary>
    /// Set by SetActive after the grid is rebuilt; UnSelectedFriend invokes it directly.
    /// </summary>
    private UnSelectFriendInfoDelegate mCallback;

    //-------------------------------------------------
    // 서브 뷰 활성화
    //-------------------------------------------------
    public void SetActive(bool active, List<HelperInfo> helper, UnSelectFriendInfoDelegate callback)
    {
        // Stored before activation because InitObject reads the row count from it.
        m_selHelper = helper;

        gameObject.SetActive(active);

        // Deactivating skips the rebuild, so the old rows stay until the next activation.
        if (active)
        {
            InitObject();
        }

        mCallback = callback;
    }

    //-------------------------------------------------
    // 오브젝트 초기화
    //-------------------------------------------------
    private void InitObject()
    {
        // The panel is looked up once and cached across activations.
        if (null == m_draggablePanel)
        {
            m_draggablePanel = transform.FindChild("Helper_List").FindChild("container").GetComponent<UICustomDraggablePanel>();
        }

        m_draggablePanel.Init<UIFriendPrefab>(m_selHelper.Count, SetData);
        // Repositioning is requested so the grid lays out for the new row count.
        m_draggablePanel.transform.FindChild("grid").GetComponent<UIGrid>().repositionNow = true;
    }

    //-------------------------------------------------
    // 해제
    //-------------------------------------------------
    public void Release()
    {
        m_selHelper.Clear();
    }

    //--------------------------------------------------
    // 리스트 항목 데이터 설정
    //--------------------------------------------------
    private void SetData(UIListItem item, int index)
    {
        // Rows built while this view is inactive are skipped, which is why SetActive activates the
        // object before InitObject.
        if (false == gameObject.activeInHierarchy)
            return;

        if (0 == m_selHelper.Count)
        {
            item.Target.SetActive(false);
            return;
        }
        else
        {
            item.Target.SetActive(true);
        }
        
        // index is the row position, which matches the position in m_selHelper because the grid
        // was built with its count.
        HelperInfo helpInfo = m_selHelper[index];

        var friend = item.Target.GetComponent<UIFriendPrefab>();
        friend.Item = item;
        friend.Photo.spriteName = helpInfo.photo;


        friend.NickName.text = helpInfo.nickName;

        friend.Level.text = "Lv " + helpInfo.nCharacterLevel.ToString();
        
        WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(helpInfo.nWeaponCode);

        friend.Equips[ItemType.eWeapon].Grade.spriteName = ((eItemClass)weaponData.Class).ToString();
        friend.Equips[ItemType.eWeapon].Icon.spriteName = weaponData.Type.ToString();
        friend.Equips[ItemType.eWeapon].Grade.transform.parent.gameObject.SetActive(true);
        // The photo frame reuses the weapon's class, so a class named X gives the frame sprite
        // class_X.
        friend.PhotoFrame.spriteName = "class_" + ((eItemClass)weaponData.Class).ToString();

        //방어구 정보 입력                                                      
        SetArmorInfo(friend.Equips[ItemType.eArmor].Grade, helpInfo);

        //악세사리 정보 입력                                                      
        if (0 < helpInfo.nAccessoryCode)
        {
            AccessoryData_TorraLor accData = DataManager.Instance.GetAccessoryData_Code(helpInfo.nAccessoryCode);
            friend.Equips[ItemType.eAccessory].Grade.spriteName = ((eItemClass)accData.Class).ToString();
        }

        friend.Equips[ItemType.eAccessory].Grade.transform.parent.gameObject.SetActive(0 < helpInfo.nAccessoryCode);

        //장비 창 리포지셔닝
        friend.EquipGrid.repositionNow = true;
    }

    //-------------------------------------------------
    // 방어구 정보 갱신 
    //-------------------------------------------------
    private void SetArmorInfo(UISprite ArmorGrade, HelperInfo helpInfo)
    {
        // Averages with a fixed divisor of four whatever the number of pieces worn: helmet class 4
        // alone gives 4 / 4 = 1. When no piece is worn, the slot is hidden.
        bool IsUse = false;
        int tmp = 0;
        if (0 < helpInfo.nBodyCode)
        {
            tmp += DataManager.Instance.GetArmorData_Code(helpInfo.nBodyCode).Class;
            IsUse = true;
        }

        if (0 < helpInfo.nHelmetCode)
        {
            tmp += DataManager.Instance.GetArmorData_Code(helpInfo.nHelmetCode).Class;
            IsUse = true;
        }

        if (0 < helpInfo.nGlovesCode)
        {
            tmp += DataManager.Instance.GetArmorData_Code(helpInfo.nGlovesCode).Class;
            IsUse = true;
        }

        if (0 < helpInfo.nShoesCode)
        {
            tmp += DataManager.Instance.GetArmorData_Code(helpInfo.nShoesCode).Class;
            IsUse = true;
        }

        tmp /= 4;
        ArmorGrade.spriteName = ((eItemClass)tmp).ToString();

        ArmorGrade.transform.parent.gameObject.SetActive(IsUse);
    }

    //--------------------------------------------------
    // 클릭된 해제 친구 정보
    //--------------------------------------------------
    private void UnSelectedFriend(MessageArg _arg)
    {
        // In tutorial step 200008, when the tutorial holds a stored object, that object replaces
        // the clicked one and the finish event is sent.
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

        var friend = _arg.gameObject.transform.parent.GetComponent<UIFriendPrefab>();
        // The row's item index selects the entry in m_selHelper. The callback receives that
        // entry's nGridRegistIdx, which is set from the main grid's row on a click pick, or 0 to 3
        // when preloaded.
        HelperInfo helpInfo = m_selHelper[friend.Item.Index];

        mCallback(helpInfo.nGridRegistIdx);
    }

}

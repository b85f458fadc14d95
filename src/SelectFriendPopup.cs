/*
 * Base friend-selection popup that shows a scrollable grid built from a snapshot of the helper
 * pool and lets clicks check rows. Picks are kept in a selected list whose entries carry their
 * grid row in nGridRegistIdx, or -1 when unpicked. Show activates the UI, copies the pool into
 * m_helpers, builds the grid through SetData and stores the callback; Hide reports the selection
 * to that callback and then Release clears it. Sorting reorders m_helpers and rebuilds the grid.
 * Subclasses change the click rules and add work in InitObject, which runs after every grid build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SelectFriendPopup : ISelectFriend
{
    //--------------------------------------------------
    // 멤버 변수
    //--------------------------------------------------
    protected Transform mRoot;
    protected UICustomDraggablePanel m_draggablePanel;
    /// <summary>
    /// Null until Show; it is a new list over the pool's entries, so sorting it leaves the pool's
    /// own order alone.
    /// </summary>
    protected List<HelperInfo> m_helpers;
    /// <summary>
    /// Picks are kept in the order made; index 0 is the oldest, which the click handlers evict
    /// first.
    /// </summary>
    protected List<HelperInfo> m_selHelpers = new List<HelperInfo>();

    protected Style mStyle;

    /// <summary>
    /// Set by Show and invoked from Click and Hide with m_selHelpers itself, not a copy.
    /// </summary>
    private SelectFriendInfoDelegate mCallback;

    //--------------------------------------------------
    // 생성자
    //--------------------------------------------------
    public SelectFriendPopup(Transform root, Style style)
    {
        mRoot = root;
        mStyle = style;

        m_draggablePanel = mRoot.FindChild("boardSelectFriend/friendDraggablePanelView").FindChild("friendDraggablePanel").GetComponent<UICustomDraggablePanel>();
    }

    //-------------------------------------------------
    // 초기화
    //-------------------------------------------------
    public void Init()
    {
        // The row count comes from m_helpers, so Init must follow the assignment in Show; the
        // panel calls SetData to fill each row.
        m_draggablePanel.Init<UIFriendPrefab>(m_helpers.Count, SetData);
        // Subclasses hook in here; the boss popup positions the root and refreshes its sub view.
        InitObject();
    }
    
    // 오브젝트 초기화. 상속을 위한 가상함수
    public virtual void InitObject() { }

    //-------------------------------------------------
    // 해제
    //-------------------------------------------------
    public void Release()
    {
        // Each picked entry is reset to -1 before the list is cleared, so RefreshSelectedItem no
        // longer reads it as selected.
        foreach(var helpInfo in m_selHelpers) {
            helpInfo.nGridRegistIdx = -1;
        }

        m_selHelpers.Clear();
    }

    //-------------------------------------------------
    // 선택된 헬퍼 초기화.
    //-------------------------------------------------
    public void AddHelper(List<HelperInfo> _helperList)
    {
        // 최대 4개까지 등록
        int index = 0;
        // Preloads up to four picks and gives them registration indices 0 to 3 in list order; with
        // six helpers passed, the fifth and sixth are skipped. Picks already held are not cleared
        // first.
        foreach (var helper in _helperList)
        {
            if (index == 4) break;

            helper.nGridRegistIdx = index;
            m_selHelpers.Add(helper);
            index++;
        }
    }

    //--------------------------------------------------
    // 팝업 보기
    //--------------------------------------------------
    public void Show(SelectFriendInfoDelegate callback)
    {
        // The parent and root are activated before Init because SetData skips every row while the
        // root is inactive in the hierarchy.
        UITopBar.Instance.IsFadeOut(true);

        var parent = mRoot.parent;
        var obj = parent.gameObject;
        obj.SetActive(true);

        var game = mRoot.gameObject;
        game.SetActive(true);

        // The rows are the helper pool as it stands now.
        m_helpers = new List<HelperInfo>(GameClient.HelperManager.SortedHelperInfoList);
        Init();
  
        mCallback = callback;
    }

    //--------------------------------------------------
    // 팝업 숨김
    //--------------------------------------------------
    public void Hide()
    {
        if (null != mCallback)
        {
            // The callback runs before Release, which resets and clears this same list; a receiver
            // that keeps the reference will see it emptied.
            mCallback(m_selHelpers);
        }

        var parent = mRoot.parent;
        var obj = parent.gameObject;
        obj.SetActive(false);

        var game = mRoot.gameObject;
        game.SetActive(false);

        UITopBar.Instance.IsFadeOut(false);

        Release();
    }

    //-------------------------------------------------
    // 클릭된 선택 된 아이템을 표시
    //-------------------------------------------------
    public virtual void RefreshSelectedItem(UIFriendPrefab ui, HelperInfo helpInfo)
    {
        // Zero or more in nGridRegistIdx means selected. Toggle is called only when the check
        // state disagrees with that, so repeated calls leave the row as it is.
        if (0 <= helpInfo.nGridRegistIdx)
        {
            if (ui.IsChecked == false)
                ui.Toggle();
        }
        else
        {
            if (ui.IsChecked == true)
                ui.Toggle();
        }
    }

    //--------------------------------------------------
    // 리스트 항목 데이터 설정
    //--------------------------------------------------
    public void SetData(UIListItem item, int index)
    {
        if (false == mRoot.gameObject.activeInHierarchy)
            return;

        // An empty helper list hides the row instead of reading m_helpers[index].
        if (m_helpers.Count <= 0)
        {
            item.Target.SetActive(false);
            return;
        }
        else
        {
            item.Target.SetActive(true);
        }

        var friend = item.Target.GetComponent<UIFriendPrefab>();
        // The row keeps its list item so Click can map it back to m_helpers through Item.Index.
        friend.Item = item;

        //--------------------------------------------------
        // 정보 입력
        HelperInfo helpInfo = m_helpers[index];
        friend.Photo.spriteName = helpInfo.photo;

        friend.NickName.text = helpInfo.nickName;

        friend.Level.text = "Lv " + helpInfo.nCharacterLevel.ToString();
        if (0 < helpInfo.adventureBuddyDate)
        {
            // A nonzero adventureBuddyDate is shown as the largest nonzero unit of its local time,
            // padded to two digits: 0 hours and 7 minutes gives "07" plus the minute text, and
            // 0:00:42 gives "42" plus the second text. Such rows are then disabled.
            DateTime convertTmc = Util.UtilTime.ConvertLocalTime(helpInfo.adventureBuddyDate);

            if (0 < convertTmc.Hour)
            {
                friend.JoinBtn.label.text = string.Format("{0:00}{1}", convertTmc.Hour, StringTable.Get(StringTable.eStr.STR_JOIN_CURRENT_HOUR));
            }
            else if (0 < convertTmc.Minute)
            {
                friend.JoinBtn.label.text = string.Format("{0:00}{1}", convertTmc.Minute, StringTable.Get(StringTable.eStr.STR_JOIN_CURRENT_MIN));
            }
            else
            {
                friend.JoinBtn.label.text = string.Format("{0:00}{1}", convertTmc.Second, StringTable.Get(StringTable.eStr.STR_JOIN_CURRENT_SEC));
            }
        
            friend.Disable();
        }
        else
        {
            friend.Enable();
        }

        //무기 정보 입력
        WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(helpInfo.nWeaponCode);
        // The weapon grade and icon are always shown; the class number is cast to eItemClass and
        // its name is used as the sprite name.
        friend.Equips[ItemType.eWeapon].Grade.spriteName = ((eItemClass)weaponData.Class).ToString();
        friend.Equips[ItemType.eWeapon].Icon.spriteName = weaponData.Type.ToString();
        friend.Equips[ItemType.eWeapon].Grade.transform.parent.gameObject.SetActive(true);


        //방어구 정보 입력                                                      
        SetArmorInfo(friend.Equips[ItemType.eArmor].Grade, helpInfo);

        //악세사리 정보 입력                                                      
        if (0 < helpInfo.nAccessoryCode)
        {
            AccessoryData_TorraLor accData = DataManager.Instance.GetAccessoryData_Code(helpInfo.nAccessoryCode);
            friend.Equips[ItemType.eAccessory].Grade.spriteName = ((eItemClass)accData.Class).ToString();
        }

        // The accessory slot is shown only when its code is above zero; otherwise it is hidden
        // with whatever sprite it had before.
        friend.Equips[ItemType.eAccessory].Grade.transform.parent.gameObject.SetActive(0 < helpInfo.nAccessoryCode);

        //장비 창 리포지셔닝
        friend.EquipGrid.repositionNow = true;

        //데이터 갱신 버튼 비활성, 전송된 아이템 친구는 비활성화
        InGameFriendData find = InGameData.listFriendsEquip.Find(x => x.FriendUSN == helpInfo.friendUSN);
        if (find != null)
        {
            // Friends whose USN appears in InGameData.listFriendsEquip get their join button
            // disabled by message, and DontRequireReceiver keeps a missing handler from raising an
            // error.
            friend.JoinBtn.root.SendMessage("Disable", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    //-------------------------------------------------
    // 방어구 정보 갱신 
    //-------------------------------------------------
    private void SetArmorInfo(UISprite ArmorGrade, HelperInfo helpInfo)
    {
        // Sums the classes of the worn armor pieces and always divides by four, so unworn pieces
        // pull the grade down: body class 3 and helmet class 2 with nothing else give 5 / 4 = 1.
        // The slot is hidden when no piece has a code above zero.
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

    //-------------------------------------------------
    // 시간변환
    //-------------------------------------------------
    private DateTime ConvertJavaMiliSecondToDateTime(long javaMS)
    {
        // Reads the value as milliseconds since the Unix epoch, where one millisecond is 10,000
        // ticks of 100 ns: 1,500 gives 15,000,000 ticks, 1.5 s after the epoch, which is then
        // converted to local time.
        DateTime unixRef = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        long time = unixRef.Ticks + (javaMS * 10000);
        DateTime tmc = new DateTime(time, DateTimeKind.Utc);

        return tmc.ToLocalTime();
    }

    //--------------------------------------------------
    // 클릭
    //--------------------------------------------------
    public virtual void Click(Transform obj)
    {
        // 선택된 항목 추가하기
        var friend = obj.parent.GetComponent<UIFriendPrefab>();
        // The row is toggled first, and its new check state decides whether the entry is added or
        // removed.
        friend.Toggle();
        var info = m_helpers[friend.Item.Index];

        if (friend.IsChecked == true)
        {
            info.nGridRegistIdx = friend.Item.Index;
            m_selHelpers.Add(info);
        }
        else
        {
            info.nGridRegistIdx = -1;
            m_selHelpers.Remove(info);
        }

        // A second pick makes the oldest one leave: holding A and clicking B checks B, then
        // unchecks A's row and drops A, leaving only B.
        if (1 < m_selHelpers.Count)
        {
            HelperInfo unSelectInfo = m_selHelpers.ToArray()[0];
            var unSelectIdx = m_helpers.IndexOf(unSelectInfo);
            // The row is looked up by the entry's current position in m_helpers, so sorting or
            // preloaded picks do not affect it.
            var unSelectUI = m_draggablePanel.FindItem(unSelectIdx);
            var unSelectFrend = unSelectUI.Target.GetComponent<UIFriendPrefab>();
            unSelectFrend.Toggle();

            unSelectInfo.nGridRegistIdx = -1;
            m_selHelpers.Remove(unSelectInfo);
        }

        // The callback fires on every click with the current picks, not only on Hide.
        if (null != mCallback)
        {
            mCallback(m_selHelpers);
        }
    }

    //--------------------------------------------------
    // 캐릭터 인벤토리 정보 생성
    //--------------------------------------------------
    private CharacterItemInfo CreateCharacterItemInfo(HelperInfo inInfo)
    {
        // Builds the character and equipment record that the stat calculation takes, copying each
        // slot's code, level and option array.
        CharacterItemInfo charInfo = new CharacterItemInfo();
        charInfo.Character.Code = inInfo.nCharacterCode;
        charInfo.Character.Level = inInfo.nCharacterLevel;
        charInfo.Weapon.InputData(inInfo.nWeaponCode, inInfo.nWeaponLevel, inInfo.WeaponOptionDataArray);
        charInfo.Body.InputData(inInfo.nBodyCode, inInfo.nBodyLev, inInfo.BodyOptionDataArray);
        charInfo.Helmet.InputData(inInfo.nHelmetCode, inInfo.nHelmetLev, inInfo.HelmetOptionDataArray);
        charInfo.Gloves.InputData(inInfo.nGlovesCode, inInfo.nGlovesLev, inInfo.GlovesOptionDataArray);
        charInfo.Shoes.InputData(inInfo.nShoesCode, inInfo.nShoesLev, inInfo.ShoesOptionDataArray);
        charInfo.Accessory.InputData(inInfo.nAccessoryCode, inInfo.nAccessoryLevel, inInfo.AccessoryOptionDataArray);

        return charInfo;
    }

    //-------------------------------------------------
    // 헬퍼 리스트를 전투력 기준으로 정렬
    //-------------------------------------------------
    public void SortHelperByAttackPoint()
    {
        // The comparer returns -1 when A's attack is higher, 0 on a tie and 1 when it is lower, so
        // the list ends in descending attack order. List.Sort is unstable, so tied helpers may
        // change places. Each comparison rebuilds both records and recomputes their stats.
        m_helpers.Sort(delegate(HelperInfo infoA, HelperInfo infoB)
        {
            int index = -1;

            //캐릭터 인벤토리 정보 생성
            var C_Item_InfoA = CreateCharacterItemInfo(infoA);
            var C_Item_InfoB = CreateCharacterItemInfo(infoB);

            int attack_Point_A = 0;
            int defence_Point_A = 0;
            int health_Point_A = 0;
            int DPS_A = 0;

            int attack_Point_B = 0;
            int defence_Point_B = 0;
            int health_Point_B = 0;
            int DPS_B = 0;

            var temp1 = DataManager.Instance.Calculate_Attack_Defense_HP_Points(C_Item_InfoA, out attack_Point_A, out defence_Point_A, out health_Point_A, out DPS_A);
            var temp2 = DataManager.Instance.Calculate_Attack_Defense_HP_Points(C_Item_InfoB, out attack_Point_B, out defence_Point_B, out health_Point_B, out DPS_B);

            if (attack_Point_A > attack_Point_B)
            {
                index *= 1;
            }
            else if (attack_Point_A == attack_Point_B)
            {
                index *= 0;
            }
            else if (attack_Point_A < attack_Point_B)
            {
                index *= -1;
            }

            return index;
        });


        // The grid is rebuilt because rows map to list positions, and the sort has changed them.
        UpdateGrid();
    }

    //-------------------------------------------------
    // 헬퍼 리스트를 체력 기준으로 정렬
    //-------------------------------------------------
    public void SortHelperByHealthPoint()
    {
        // Same comparer shape as the attack sort, keyed on health, so higher health comes first.
        m_helpers.Sort(delegate(HelperInfo infoA, HelperInfo infoB)
        {
            int index = -1;

            //캐릭터 인벤토리 정보 생성
            var C_Item_InfoA = CreateCharacterItemInfo(infoA);
            var C_Item_InfoB = CreateCharacterItemInfo(infoB);

            int attack_Point_A = 0;
            int defence_Point_A = 0;
            int health_Point_A = 0;
            int DPS_A = 0;

            int attack_Point_B = 0;
            int defence_Point_B = 0;
            int health_Point_B = 0;
            int DPS_B = 0;

            var temp1 = DataManager.Instance.Calculate_Attack_Defense_HP_Points(C_Item_InfoA, out attack_Point_A, out defence_Point_A, out health_Point_A, out DPS_A);
            var temp2 = DataManager.Instance.Calculate_Attack_Defense_HP_Points(C_Item_InfoB, out attack_Point_B, out defence_Point_B, out health_Point_B, out DPS_B);

            if (health_Point_A > health_Point_B)
            {
                index *= 1;
            }
            else if (health_Point_A == health_Point_B)
            {
                index *= 0;
            }
            else if (health_Point_A < health_Point_B)
            {
                index *= -1;
            }

            return index;
        });

        UpdateGrid();
    }

    //-------------------------------------------------
    // 정렬 후 그리드 업데이트
    //-------------------------------------------------
    private void UpdateGrid()
    {
        // 먼저 있던 친구들 지우기
        int i = 0;
        Transform grid = m_draggablePanel.transform.GetChild(0);
        // Children are removed from the last index down because each removal shifts the later
        // ones. DestroyImmediate takes them out at once, before Init builds new rows in the same
        // call.
        for (i = grid.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(grid.GetChild(i).gameObject);
        }

        m_draggablePanel.Init<UIFriendPrefab>(m_helpers.Count, SetData);
        // InitObject runs again so subclass work, such as the boss sub view refresh, follows every
        // rebuild.
        InitObject();
    }
}

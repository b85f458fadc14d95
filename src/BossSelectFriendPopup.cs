/*
 * Narrows the friend picker to a capped multi-pick where clicks only add friends, and each picked
 * row is checked and disabled so a click cannot undo it. The selected list inherited from the base
 * popup is handed by reference to a sibling sub view. That sub view is rebuilt after each grid
 * build and after every successful pick. Once the summon limit is reached, a click shows a message
 * box instead of selecting.
 */
using System;
using UnityEngine;

public class BossSelectFriendPopup : SelectFriendPopup
{
    private int mSummonLimit;
    private SelectedFriendSubView mSubView;

    //--------------------------------------------------
    // 생성자
    //--------------------------------------------------
    public BossSelectFriendPopup(Transform root, int summonLimit, Style style)
        : base(root, style)
    {
        mSummonLimit = summonLimit;

        // The sub view is a sibling of the popup root, found by name under the root's parent; if
        // no such child exists, mSubView stays null.
        var m_selFriendList = mRoot.parent.FindChild("Friend_Info");
        if (null != m_selFriendList)
        {
            mSubView = m_selFriendList.GetComponent<SelectedFriendSubView>();
        }
    }

    //-------------------------------------------------
    // 오브젝트 초기화
    //-------------------------------------------------
    public override void InitObject()
    {
        // 사이즈 고정
        mRoot.localPosition = new Vector3(-225, -27, 0);

        // 서브 뷰 갱신
        mSubView.SetActive(true, m_selHelpers, UnSelectedFriend);
    }

    /// <summary>
    /// Besides syncing the check mark with nGridRegistIdx (zero or more means selected), this keeps
    /// picked rows disabled and unpicked rows enabled.
    /// </summary>
    public override void RefreshSelectedItem(UIFriendPrefab ui, HelperInfo helpInfo)
    {
        // 버튼 체크
        if (0 <= helpInfo.nGridRegistIdx)
        {
            if (ui.IsChecked == false) ui.Toggle();

            // 토글 버튼 비활성개
            if (ui.IsEnable == true)
                ui.Disable();
        }
        else
        {
            if (ui.IsChecked == true) ui.Toggle();

            // 토글 버튼 활성화
            if (ui.IsEnable == false)
                ui.Enable();
        }
    }

    //--------------------------------------------------
    // 클릭된 친구 정보
    //--------------------------------------------------
    public override void Click(Transform obj)
    {
        var friend = obj.parent.GetComponent<UIFriendPrefab>();
        // Checked rows are ignored, so a click in this popup never removes a pick.
        if (friend.IsChecked == true)
            return;

        // 선택된 아이템 개수가 최대 개수와 같으면
        if (mSummonLimit <= m_selHelpers.Count)
        {
            // 더 이상 선택이 불가능합니다.
            var box = MessageBox.Show(null, StringTable.Get(StringTable.eStr.STR_CANNOT_MAX_SELECTED_FRIEND), true);
            // With a limit of 3 and three picks held, only the message appears and the selection
            // and grid stay as they were.
            return;
        }
            // 아닌 경우
        else
        {
            // 해당 버튼 체크
            friend.Toggle();
            // 토글 버튼 비활성개
            friend.Disable();
            // 메모리 관련 작업
            HelperInfo helpInfo = m_helpers[friend.Item.Index];
            // The row index doubles as the registration index, which marks the entry as selected
            // for RefreshSelectedItem and for the reset in Release.
            helpInfo.nGridRegistIdx = friend.Item.Index;
            m_selHelpers.Add(helpInfo);
        }

        // 사이즈 고정
        mRoot.localPosition = new Vector3(-225, -27, 0);

        // 서브 뷰 갱신
        mSubView.SetActive(true, m_selHelpers, UnSelectedFriend);

    }

    //--------------------------------------------------
    // 클릭된 해제 친구 정보
    //--------------------------------------------------
    private void UnSelectedFriend(int index)
    {
    }


}

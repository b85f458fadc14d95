/*
 * Lets the player pick friends up to a summon limit. A new pick made while the limit is already
 * reached pushes out the oldest pick instead of being refused. Below the limit, a click simply
 * toggles the row and adds or removes its entry in the shared selected list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPSelectFriendPopup : SelectFriendPopup
{
    private int mSummonLimit;

    //--------------------------------------------------
    // 생성자
    //--------------------------------------------------
    public PVPSelectFriendPopup(Transform root, int summonLimit, Style style)
        : base(root, style)
    {
        mSummonLimit = summonLimit;
    }

    //--------------------------------------------------
    // 클릭된 친구 정보
    //--------------------------------------------------
    public override void Click(Transform obj)
    {
        // At the limit, with a limit of 1 and friend X held, clicking Y checks Y and appends it,
        // then unchecks X's row and drops X, the first entry, so the count stays 1.
        if (mSummonLimit <= m_selHelpers.Count)
        {
            var friend = obj.parent.GetComponent<UIFriendPrefab>();
            HelperInfo info = m_helpers[friend.Item.Index];
            friend.Toggle();



            if (friend.IsChecked == true)
            {
                info.nGridRegistIdx = friend.Item.Index;
                m_selHelpers.Add(info);

                HelperInfo unSelectInfo = m_selHelpers.ToArray()[0];
                var unSelectIdx = m_helpers.IndexOf(unSelectInfo);
                // FindItem needs the entry's current row, its position in m_helpers.
                var unSelectUI = m_draggablePanel.FindItem(unSelectIdx);
                var unSelectFrend = unSelectUI.Target.GetComponent<UIFriendPrefab>();
                unSelectFrend.Toggle();

                unSelectInfo.nGridRegistIdx = -1;
                m_selHelpers.Remove(unSelectInfo);
            }
            else
            {
                // Unchecking a row while at the limit just removes its entry, and nothing is
                // evicted.
                info.nGridRegistIdx = -1;
                m_selHelpers.Remove(info);
            }
        }
        else
        {
            var friend = obj.parent.GetComponent<UIFriendPrefab>();
            friend.Toggle();
            var info = m_helpers[friend.Item.Index];

            if (friend.IsChecked == true)
            {
                info.nGridRegistIdx = friend.Item.Index;
                m_selHelpers.Add(info);
            }
            else
            {
                // -1 marks the entry as not selected, which RefreshSelectedItem and Release rely
                // on.
                info.nGridRegistIdx = -1;
                m_selHelpers.Remove(info);
            }
        }
    }
}

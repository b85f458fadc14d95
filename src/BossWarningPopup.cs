/*
 * Shows or hides a warning popup whose label and button layout depend on the EPopState it is
 * opened with, and runs a fade tween with it. Show and Hide both store the given state in State,
 * so other code can read which warning was last opened or closed.
 */
using UnityEngine;

public class BossWarningPopup : Popup
{

    public TweenAlpha  Fadeout;

    public enum EPopState
    {
        ePopState_WarningNotEquipWeapon,
        ePopState_NotEnoughTicket,
        ePopState_NotEnoughGamer,
        ePopState_Close
    }

    public EPopState State = EPopState.ePopState_Close;

    // =============================================================================================
    /// <summary>
    /// 생성자
    /// </summary>
    public BossWarningPopup(Transform _root) : base(_root)
    {


    }

    // =============================================================================================
    /// <summary>
    /// 팝업 오픈
    /// </summary>
    public void Show(EPopState state, string msg = null)
    {
        SetActive(true);

        State = state;

        // Show requires the popup root to have a child named "Contents" with a UILabel, even for
        // states that leave its text alone.
        UILabel NotEnoughText = root.transform.FindChild("Contents").GetComponent<UILabel>();
        // The weapon warning only calls ActiveButton, with 640 instead of 384, and keeps whatever
        // text the label already has; ePopState_Close changes neither.
        if ((int)state == (int)EPopState.ePopState_WarningNotEquipWeapon)
        {
            ActiveButton(640);
        }
        else if (state == EPopState.ePopState_NotEnoughTicket)
        {
             ActiveButton(384);
             NotEnoughText.overflowMethod = UILabel.Overflow.ResizeHeight;
             NotEnoughText.width = 450;
             NotEnoughText.text = StringTable.Get(eText.NotEnoughBossAmmo) + StringTable.Get(eText.InsufficientItem);
        }
        else if (state == EPopState.ePopState_NotEnoughGamer)
        {
            ActiveButton(384);
            NotEnoughText.overflowMethod = UILabel.Overflow.ResizeHeight;
            NotEnoughText.width = 450;
            NotEnoughText.text = StringTable.Get(eText.NotEnoughGamer);
        } 

        // The fade object is switched on before Play(true) so the forward tween runs on an active
        // object; Hide plays it back and then switches it off.
        Fadeout.gameObject.SetActive(true);
        Fadeout.Play(true);
    }

    // =============================================================================================
    /// <summary>
    /// 팝업 Close
    /// </summary>
    public void Hide(EPopState state)
    {
        State = state;
        SetActive(false);
        Fadeout.Play(false);
        Fadeout.gameObject.SetActive(false);
    }
}

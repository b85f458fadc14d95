/*
 * Fills a notice label; DestroyThisObject hides the notice UI through UIManager.
 */
using UnityEngine;

public class TextNotice : MonoBehaviour
{
    public UILabel noticeLabel;

    public void SetText(string inMsg)
    {
        noticeLabel.text = inMsg; 
    }

    public void DestroyThisObject()
    {
        UIManager.Instance.TextNoticeUI.Show(false);
    }
}

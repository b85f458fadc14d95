/*
 * Every frame, recolors the labels of three toggle buttons. A checked toggle's label gets the PvP
 * label's starting color, and an unchecked one gets white. PVPBtn and its child label must be
 * assigned before Start runs, because the checked color is captured from them.
 */
using UnityEngine;

public class MainModeBtnTextChange : MonoBehaviour
{
    public GameObject PVPBtn;
    public GameObject AcadeBtn;
    public GameObject StoryBtn;

    Color PvPBtnColor;
    Color AcadeBtnColor;
    Color StoryBtnColor;
    Color DisableColor;
    Color CheckColor;

    // Use this for initialization
    void Start()
    {
        // CheckColor is read once, before any recoloring. It keeps the PvP label's designed color
        // even after Update later turns that label white.
        CheckColor = PVPBtn.GetComponentInChildren<UILabel>().color;
        DisableColor = Color.white;
    }

    void BtnColorChange()
    {
        if (PVPBtn.GetComponent<UIToggle>().isChecked)
        {
            PVPBtn.GetComponentInChildren<UILabel>().color = CheckColor;
        }
        else
        {
            PVPBtn.GetComponentInChildren<UILabel>().color = DisableColor;
        }

        if (AcadeBtn.GetComponent<UIToggle>().isChecked)
        {
            AcadeBtn.GetComponentInChildren<UILabel>().color = CheckColor;
        }
        else
        {
            AcadeBtn.GetComponentInChildren<UILabel>().color = DisableColor;
        }

        if (StoryBtn.GetComponent<UIToggle>().isChecked)
        {
            StoryBtn.GetComponentInChildren<UILabel>().color = CheckColor;
        }
        else
        {
            StoryBtn.GetComponentInChildren<UILabel>().color = DisableColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        BtnColorChange();
    }
}

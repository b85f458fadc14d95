using UnityEngine;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the inventory's character window (the 3D character beside the lists).
    /// </summary>
    public void ViewCharacterWindow(bool bShow)
    {
        if (CharacterWnd != null)
            CharacterWnd.gameObject.SetActive(bShow);
    }
}

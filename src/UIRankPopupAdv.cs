/*
 * Caches the popup's panel, scroll view, spring and grid components when it starts, and empties
 * the grid's children whenever the list is cleared or all rankings are shown.
 */
using UnityEngine;
using Util;

public class UIRankPopupAdv : MonoBehaviour
{
    public string userId;
    public string rankMode;

    private UIPanel Rank_Panel;
    private UIScrollView Rank_Drag;
    private SpringPanel Rank_Spring;
    private UIGrid Rank_Grid;

    void Start()
    {
        Init();
    }

    void Init()
    {
        Rank_Panel = ObjectFunc.GetComponentInGameObject<UIPanel>(gameObject, "Panel");
        Rank_Drag = ObjectFunc.GetComponentInGameObject<UIScrollView>(gameObject, "Panel");
        Rank_Spring = ObjectFunc.GetComponentInGameObject<SpringPanel>(gameObject, "Panel");
        Rank_Grid = ObjectFunc.GetComponentInGameObject<UIGrid>(gameObject, "Grid");
    }

    void OnClose()
    {
      
    }

    /// <summary>
    /// This needs Init to have run first, because Rank_Grid is only assigned there.
    /// </summary>
    void ClearList()
    {
        Util.ObjectFunc.DeactiveAndDestroyAllChild(Rank_Grid.gameObject);
    }
    
    void ShowAllRankingProc()
    { 
        Util.ObjectFunc.DeactiveAndDestroyAllChild(Rank_Grid.gameObject);
    }

}

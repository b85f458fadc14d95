/*
 * Base for one category of missions shown in a UI tab. The constructor stores the category type
 * together with the panel, draggable list and tab that the category drives. Each subclass supplies
 * Show, Hide, a refresh and its list of sMission rows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public abstract class AbMission
{
	protected GameObject m_Prefab;		
	protected ArrayList m_Slot = new ArrayList();	

    /// <summary>
    /// Pairs a row object with an isn; the one-argument constructor leaves the object null.
    /// </summary>
    public struct sMissionSlot
    {
        public long isn;
        public GameObject component;

        public sMissionSlot(GameObject _comp, long _isn)
        {
            this.component = _comp;
            this.isn = _isn;
        }

        public sMissionSlot(long _isn)
        {
            this.isn = _isn;
            this.component = null;
        }
    }

    /// <summary>
    /// One mission row as a subclass fills it; State decides how the row is drawn and where it is
    /// sorted.
    /// </summary>
    public struct sMission
    {
        public int code;
        public MissionType Type;
        public string MissionName;
        public int MissionType;
        public int MissionCount;
        public string MissionText;
        public string MissionTypeName;
        public int RewardItemCount;
        public int RewardItemCode;
        public int check;
        public int State;
    }

    protected long m_ISN;
    protected MissionType m_Type;

    protected UIPanel m_Panel;
    protected UICustomDraggablePanel m_DraggablePanel;
    protected GameObject m_Tab;

    public AbMission(MissionType type, UIPanel panel, UICustomDraggablePanel draggablePanel, GameObject tab)
    {
        m_Type = type;
        m_Panel = panel;
        m_Tab = tab;
        m_DraggablePanel = draggablePanel;
    }

    /// <summary>
    /// The finalizer only empties the slot list.
    /// </summary>
    ~AbMission()
    {
        m_Slot.Clear();
    }

    public MissionType Type
    {
        get { return m_Type; }
    }

    public abstract void Show(bool isStart);
    public abstract void Hide();
    public abstract void RefreshAchievement();
    public abstract List<sMission> GetListMission();
}

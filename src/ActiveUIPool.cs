/*
 * Keeps floating combat UI objects (gauge bars and four kinds of HUD text) in one stack per kind,
 * so they are reused instead of rebuilt. A caller takes an object from a Get method. That method
 * pops one, or creates one when its stack is empty, and tracks it in the in-use list. Each
 * LateUpdate turns the tracked objects toward the camera and moves them to their owner's actor.
 * ReturnActiveUI parks an object under the root made by PreLoadPool, stops tracking it and pushes
 * it onto the stack that matches its type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActiveUIPool : MonoBehaviour
{
    private static ActiveUIPool instance;

    public static ActiveUIPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ActiveUIPool>();
            }

            if (instance == null)
            {
                GameObject obj = GameObject.Find("@ActiveUIPool");
                if (obj == null)
                {
                    obj = new GameObject("@ActiveUIPool");
                }

                instance = obj.AddComponent<ActiveUIPool>();
                DontDestroyOnLoad(obj);
            }

            return instance;
        }
    }

    private static bool applicationDestroyed = false;

    private ActiveUIPool() { }

    /// <summary>
    /// The capacities are only starting sizes, since the stacks grow without limit. Being last-in
    /// first-out, the most recently returned object is the next one handed out.
    /// </summary>
    private Stack<ActiveUIGauge> gaugeBarPool = new Stack<ActiveUIGauge>(16);
    private Stack<ActiveUIHUD> damageTextPool = new Stack<ActiveUIHUD>(16);
    private Stack<ActiveUIHUD> criticalTextPool = new Stack<ActiveUIHUD>(8);
    private Stack<ActiveUIHUD> playerDamagePool = new Stack<ActiveUIHUD>(4);
    private Stack<ActiveUIHUD> healingPool = new Stack<ActiveUIHUD>(4);
    /// <summary>
    /// Holds every object given out by a Get method until ReturnActiveUI removes it. LateUpdate
    /// walks this list each frame.
    /// </summary>
    private List<ActiveUI> usingActiveUI = new List<ActiveUI>();

    public Transform activeUIRoot { get; private set; }

    public GameObject gaugeBarPrefab;
    public GameObject damageTextPrefab;
    public GameObject crirticalTextPrefab;
    public GameObject playerDamagedTextPrefab;
    public GameObject healingTextPrefab;

    /// <summary>
    /// Passed as the second argument of ActiveUIHUD.Create for each HUD kind, both when preloading
    /// and when a stack runs dry.
    /// </summary>
    static uint defaultDamageObjCount = 3;
    static uint defaultCriticialObjCount = 1;
    static uint defaultPlayerDamageObjCount = 6;
    static uint defaultHealingObjCount = 6;

    /// <summary>
    /// Returned objects are moved up to y 1000, away from the actors. Non-enemy actors get their UI
    /// 1.8 units above their position.
    /// </summary>
    static Vector3 initialPos = new Vector3(0f, 1000f, 0f);
    static Vector3 playerUIOffset = new Vector3(0f, 1.8f, 0f);

    /// <summary>
    /// Runs after the Update calls, so positions match where actors moved this frame. Nothing is
    /// done without a main camera. The list must not change during this loop, since a foreach over
    /// a List throws when it does.
    /// </summary>
    void LateUpdate()
    {
        if (null == Camera.main)
        {
            return;
        }

        foreach (ActiveUI activeUI in usingActiveUI)
        {
            // The rotation is set before the owner checks, so UI whose owner is gone still faces
            // the camera.
            activeUI.transform.forward = Camera.main.transform.forward;

            if (null == activeUI.owner || false == activeUI.owner.IsAlive)
            {
                continue;
            }

            // Objects named "playerHUD" follow only non-enemy actors. When the target is an
            // EnemyActor, their position is left unchanged.
            if (activeUI.name == "playerHUD")
            {
                Actor player = (activeUI.owner.Target as Actor);
                if (null == player)
                {
                    continue;
                }

                EnemyActor enemy = player as EnemyActor;
                if (null == enemy)
                {
                    activeUI.transform.position = player.transform.position + playerUIOffset;
                }
            }
            else
            {
                Actor who = (activeUI.owner.Target as Actor);
                if (null == who)
                {
                    continue;
                }

                // Enemy targets place the UI on the HP bar held in TotalSet. Any other actor uses
                // the 1.8 unit offset.
                EnemyActor target = who as EnemyActor;
                if (null != target)
                {
                    activeUI.transform.position = target.TotalSet.HPBar.transform.position;
                }
                else
                {
                    activeUI.transform.position = who.transform.position + playerUIOffset;
                }
            }
        }
    }

    /// <summary>
    /// Each call builds a new root at y -100 and preloads each kind, and a count of 0 preloads
    /// nothing. For example, PreLoadPool(4, 10) makes 4 gauges and 10 damage texts and no other
    /// kinds.
    /// </summary>
    public void PreLoadPool(uint gaugeCount = 0, uint damageCount = 0, uint criticalCount = 0, uint playerDamageCount = 0, uint healingCount = 0)
    {
        activeUIRoot = new GameObject("activeUIRoot").transform;
        if (null == activeUIRoot.gameObject.GetComponent<UIPanel>())
        {	//ImageChanger handles UI positions with copy of its localPosition. However, if this is hidden inside UIPanel, then localPosition will be out of UIPanel's local 0 position, which results in deviant billboards.
            UIPanel activeUI = activeUIRoot.gameObject.AddComponent<UIPanel>();
        }
        Vector3 pos = Vector3.zero;
        pos.y = -100f;
        activeUIRoot.position = pos;

        PreLoadGaugeBars(gaugeCount);
        PreLoadDamageTexts(damageCount);
        PreLoadCriticalTexts(criticalCount);
        PreLoadPlayerDamagedText(playerDamageCount);
        PreLoadHealingTexts(healingCount);
    }

    /// <summary>
    /// All Get methods share this pattern. With 2 preloaded and 3 requests, two objects are popped
    /// and the third is created. After all three are returned, the stack holds 3.
    /// </summary>
    public ActiveUIGauge GetGaugeBarObject()
    {
        ActiveUIGauge retVal = null;
        if (gaugeBarPool.Count <= 0)
        {
            retVal = ActiveUIGauge.Create();
        }
        else
        {
            retVal = gaugeBarPool.Pop();
        }

        usingActiveUI.Add(retVal);
        return retVal;
    }

    public ActiveUIHUD GetDamageTextObejct()
    {
        // 사용 가능한 damage text가 부족한 경우, 즉석에서 만들어 낸다.
        ActiveUIHUD retVal = null;
        if (damageTextPool.Count <= 0)
        {
            retVal = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Damage, defaultDamageObjCount);
        }
        else
        {
            retVal = damageTextPool.Pop();
        }

        usingActiveUI.Add(retVal);
        return retVal;
    }

    public ActiveUIHUD GetCriticalTextObejct()
    {
        ActiveUIHUD retVal = null;
        if (criticalTextPool.Count <= 0)
        {
            retVal = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Critical, defaultCriticialObjCount);
        }
        else
        {
            retVal = criticalTextPool.Pop();
        }

        usingActiveUI.Add(retVal);
        return retVal;
    }

    public ActiveUIHUD GetHealingTextObejct()
    {
        ActiveUIHUD retVal = null;
        if (healingPool.Count <= 0)
        {
            retVal = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Healing, defaultHealingObjCount);
        }
        else
        {
            retVal = healingPool.Pop();
        }

        usingActiveUI.Add(retVal);
        return retVal;
    }

    public ActiveUIHUD GetPlayerDamagedTextObject()
    {
        ActiveUIHUD retVal = null;
        if (playerDamagePool.Count <= 0)
        {
            retVal = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.PlayerDamaged, defaultPlayerDamageObjCount);
        }
        else
        {
            retVal = playerDamagePool.Pop();
        }

        usingActiveUI.Add(retVal);
        return retVal;
    }

    /// <summary>
    /// A null argument is ignored. The object moves under activeUIRoot, or to the scene root if
    /// PreLoadPool never ran, and is then parked at initialPos.
    /// </summary>
    public void ReturnActiveUI(ActiveUI activeUI)
    {
        if (null == activeUI)
        {
            return;
        }

        // 부모와의 연결을 끊어 주자,
        activeUI.transform.parent = activeUIRoot;
        // 그리고 먼 곳으로 치우자!
        activeUI.transform.position = initialPos;
        // 그리고! 연결된 owner는 해제!
        if (null != activeUI.owner && true == activeUI.owner.IsAlive)
        {
            activeUI.owner = null;
        }

        bool ret = usingActiveUI.Remove(activeUI);

        // 자신의 타입에 맞게 pool로 돌아가자~!
        if (null != (activeUI as ActiveUIHUD))
        {
            HUDText logic = (activeUI as ActiveUIHUD).logic;
            switch (logic.HUDType)
            {
                case ActiveUIHUD.HUDTextType.Damage:
                    damageTextPool.Push(activeUI as ActiveUIHUD);
                    break;
                case ActiveUIHUD.HUDTextType.Critical:
                    criticalTextPool.Push(activeUI as ActiveUIHUD);
                    break;
                case ActiveUIHUD.HUDTextType.PlayerDamaged:
                    playerDamagePool.Push(activeUI as ActiveUIHUD);
                    break;
                case ActiveUIHUD.HUDTextType.Healing:
                    healingPool.Push(activeUI as ActiveUIHUD);
                    break;
            }
        }
        else if(null != (activeUI as ActiveUIGauge))
        {
            gaugeBarPool.Push(activeUI as ActiveUIGauge);
        }
    }

    /// <summary>
    /// Destroys every pooled and in-use object at once and empties all lists. Unity's null check
    /// skips objects already destroyed. activeUIRoot is kept, so later Get calls create fresh
    /// objects.
    /// </summary>
    public void DestroyPools()
    {
        foreach (ActiveUI activeUI in gaugeBarPool)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        gaugeBarPool.Clear();

        foreach (ActiveUI activeUI in damageTextPool)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        damageTextPool.Clear();

        foreach (ActiveUI activeUI in criticalTextPool)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        criticalTextPool.Clear();

        foreach (ActiveUI activeUI in playerDamagePool)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        playerDamagePool.Clear();

        foreach (ActiveUI activeUI in healingPool)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        healingPool.Clear();

        foreach (ActiveUI activeUI in usingActiveUI)
        {
            if (null != activeUI)
            {
                DestroyImmediate(activeUI.gameObject);
            }
        }
        usingActiveUI.Clear();
    }

    public void PushActiveUI(System.WeakReference activeUIRef)
    {
        if (null != activeUIRef)
        {
            // Returns the object only while its reference is alive. It goes through Instance, so
            // the object ends up in the singleton's pools even when this is called on another
            // component.
            if (true == activeUIRef.IsAlive)
            {
                Instance.ReturnActiveUI((ActiveUI)activeUIRef.Target);
                activeUIRef = null;
            }
        }
    }

    /// <summary>
    /// Each PreLoad method pushes count newly created objects of its kind, using the same defaults
    /// as the Get methods.
    /// </summary>
    void PreLoadGaugeBars(uint count)
    {
        for (int i = 0; i < count; ++i)
        {
            gaugeBarPool.Push(ActiveUIGauge.Create());
        }
    }
    
    void PreLoadDamageTexts(uint count)
    {
        for (int i = 0; i < count; ++i)
        {
            ActiveUIHUD damageText = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Damage, defaultDamageObjCount);
            damageTextPool.Push(damageText);
        }
    }

    void PreLoadHealingTexts(uint count)
    {
        for (int i = 0; i < count; ++i)
        {
            ActiveUIHUD healingText = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Healing, defaultHealingObjCount);
            healingPool.Push(healingText);
        }
    }

    void PreLoadCriticalTexts(uint count)
    {
        for (int i = 0; i < count; ++i)
        {
            ActiveUIHUD criticalText = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.Critical, defaultCriticialObjCount);
            criticalTextPool.Push(criticalText);
        }
    }

    void PreLoadPlayerDamagedText(uint count)
    {
        for (int i = 0; i < count; ++i)
        {
            ActiveUIHUD playerDamage = ActiveUIHUD.Create(ActiveUIHUD.HUDTextType.PlayerDamaged, defaultPlayerDamageObjCount);
            playerDamagePool.Push(playerDamage);
        }
    }
}

/*
 * Builds buff icons under the BuffItem parent and drives their cooldown fill. Item buffs and
 * passive skills get icons in one row spaced 40 units apart, tracked by nCount. Cooldown icons go
 * into listBuff and a ten-slot grid of two rows of five. A cooldown runs through CoBuffCoolTime:
 * AttachBufficon builds an icon from the player's passive skill, and the coroutine registers it in
 * InGameData.DicBufflist and buffDic, shrinks its radial fill until the time is up, then destroys
 * it. Update also counts down every buffDic entry each frame and removes the ones that go
 * inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffIconListController : MonoBehaviour
{
    public GameObject BuffItem;
    public GameObject BuffIconPrefab;
    /// <summary>
    /// Running count of row icons. Each icon placed by AddBuffIcon or an AddPassiveIcon overload
    /// sits at x = 130 + nCount * 40 and then increments it, so the fourth icon (nCount 3) lands at
    /// x 250.
    /// </summary>
    private int nCount = 0;
    private int removeidx;
    private bool isPassiveCooltime;
    /// <summary>
    /// Seconds added up by Update while isPassiveCooltime is set; CoBuffCoolTime resets it to zero
    /// when the cooldown ends.
    /// </summary>
    public float passiveDurationtime;
    public UISprite spBuff;
    /// <summary>
    /// Icon GameObject built by AttachBufficon, with spBuff as its sprite; CoBuffCoolTime adds it
    /// to listBuff and later finds it there by reference to remove it.
    /// </summary>
    public GameObject component;

    /// <summary>
    /// Grid size used by AddNonFixedCoolTimeBuffIcon: slots 0 to 9 map to positions in
    /// _SetBuffIconPos.
    /// </summary>
    private readonly int SHOWMAXICON = 10;
    private readonly float TopPos = 15.0f;
    private readonly float BottomPos = -25.0f;
    /// <summary>
    /// Column x values are 40 units apart and TopPos and BottomPos give the two rows, so slot 7 is
    /// (ThirdPos, BottomPos) = (205, -25).
    /// </summary>
    private readonly float FirstPos = 125.0f;
    private readonly float SecondPos = 165.0f;
    private readonly float ThirdPos = 205.0f;
    private readonly float FourthPos = 245.0f;
    private readonly float FifthPos = 285.0f;

    /// <summary>
    /// Cooldown icons in grid order; an icon's index here is the slot it was placed in when it was
    /// added.
    /// </summary>
    [HideInInspector]
    public List<GameObject> listBuff = new List<GameObject>();

    public SkillData_TorraLor _skilldata = new SkillData_TorraLor();

    [HideInInspector]
    public InGameBuffManager buffManager = new InGameBuffManager();

    /// <summary>
    /// Set in Awake, so Instance returns the most recently awakened controller, and null before any
    /// Awake has run.
    /// </summary>
    private static BuffIconListController instance;


    public static BuffIconListController Instance
    {
         get
         {
            return instance;
         }
     }

    void Awake()
    {
        instance = this;
    }
	
    void Start()
    {
        AddBuffIcon();
    }

    /// <summary>
    /// Called once from Start. Reads InGameData.Buff_TypeCode and
    /// DataManager.Instance.UserBuybuffData at the same index as Buff_ItemValue, so both must be at
    /// least as long as Buff_ItemValue. Does nothing if no prefab is assigned.
    /// </summary>
    void AddBuffIcon()
    {
        if (null == BuffIconPrefab)
            return;

        for (int index = 0; index < InGameData.Buff_ItemValue.Length; index++)
        {
            // (Code와 Count) > 0 일경우에만 아이콘을 추가한다.. 
            if (0 >= InGameData.Buff_TypeCode[index].get())
                continue;
            if (0 >= InGameData.Buff_ItemValue[index].get())
                continue;
            
            GameObject LoadBuffIconItem = Instantiate(BuffIconPrefab) as GameObject;
            LoadBuffIconItem.transform.parent = BuffItem.transform;

            // In 1-vs-1 PVP the row sits 30 units lower (y -30 instead of 0).
            if(GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, -30.0f, 0.0f);
            else
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, 0.0f, 0.0f);


            LoadBuffIconItem.transform.localScale = Vector3.one;

            BuffData_TorraLor buffdata = DataManager.Instance.UserBuybuffData[index];
            LoadBuffIconItem.transform.GetComponent<UISprite>().spriteName = buffdata.IconName;

            nCount++;
        }
    }

    /// <summary>
    /// Adds one hidden icon per skill in the player's listSkillData; the icons stay hidden until
    /// ActivePassiveIcon shows them by name. Returns without changes when no player actor exists
    /// yet.
    /// </summary>
    public void AddPassiveIcon()
    {
        if (null == InGameInitializer.Instance.PlayerActorInst)
            return;

        List<SkillData_TorraLor> listSkillData = InGameInitializer.Instance.PlayerActorInst.listSkillData;

        foreach (SkillData_TorraLor skillData in listSkillData)
        {
            GameObject LoadBuffIconItem = Instantiate(BuffIconPrefab) as GameObject;
            // The name is the lookup key for ActivePassiveIcon; icons from AddBuffIcon and the
            // private overload keep the clone name given by Instantiate.
            LoadBuffIconItem.name = skillData.IconName;
            LoadBuffIconItem.transform.parent = BuffItem.transform;

            if(GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, -30.0f, 0.0f);
            else
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, 0.0f, 0.0f);
            
            LoadBuffIconItem.transform.localScale = Vector3.one;

            LoadBuffIconItem.transform.GetComponent<UISprite>().spriteName = skillData.IconName;
            LoadBuffIconItem.SetActive(false);
            nCount++;
        }
    }

    /// <summary>
    /// Same layout as the public overload for a single skill, but the icon is not renamed, so
    /// ActivePassiveIcon cannot find it by the skill's icon name.
    /// </summary>
    void AddPassiveIcon(SkillData_TorraLor _skillData)
    {
            GameObject LoadBuffIconItem = Instantiate(BuffIconPrefab) as GameObject;
            LoadBuffIconItem.transform.parent = BuffItem.transform;

            if(GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, -30.0f, 0.0f);
            else
                LoadBuffIconItem.transform.localPosition = new Vector3(130 + (float)nCount * 40.0f, 0.0f, 0.0f);

            LoadBuffIconItem.transform.localScale = Vector3.one;

            LoadBuffIconItem.transform.GetComponent<UISprite>().spriteName = _skillData.IconName;
            LoadBuffIconItem.SetActive(false);
            nCount++;
    }

    /// <summary>
    /// Shows or hides the first child of BuffItem whose name equals strIconName; later children
    /// with the same name are left as they are, and an unknown name changes nothing.
    /// </summary>
    public void ActivePassiveIcon(string strIconName, bool bActive)
    {
         if (null == BuffItem)
		 {
		 	// Falls back to the scene object named "Buffs" when no parent was assigned; if no such
		 	// object exists, BuffItem stays null and the loop below throws.
		 	BuffItem = GameObject.Find("Buffs");
         }

        for (int index = 0; index < BuffItem.transform.childCount; index++)
        {
            GameObject BuffIcon = BuffItem.transform.GetChild(index).gameObject;

            if (BuffIcon.name == strIconName)
            {
                BuffIcon.SetActive(bActive);
                return;
            }
        }
    }

     public void AddFixedBuffIcon(int _index, int _Code)
     {
     }

     /// <summary>
     /// Builds a radial cooldown icon from _skilldata and places it in the grid, then starts
     /// CoBuffCoolTime, which builds and tracks a second icon of its own from the player's passive
     /// skill.
     /// </summary>
     public void AddNonFixedCoolTimeBuffIcon(KeyValuePair<int, int> _dicNonFixedBuff, SkillData_TorraLor _skilldata)
     {
           GameObject LoadCooltimeIconItem = Instantiate(BuffIconPrefab) as GameObject;
           LoadCooltimeIconItem.transform.parent = BuffItem.transform;

           UISprite spriteCoolTime = LoadCooltimeIconItem.transform.GetComponent<UISprite>();
           spriteCoolTime.spriteName = _skilldata.IconName;
           // With Radial360 and fillAmount 1 the sprite starts as a full circle, and lowering
           // fillAmount toward 0 sweeps it away.
           spriteCoolTime.type = UIBasicSprite.Type.Filled;
           spriteCoolTime.fillDirection = UIBasicSprite.FillDirection.Radial360;
           spriteCoolTime.fillAmount = 1;

           listBuff.Add(LoadCooltimeIconItem);

           // Only the first ten icons get a grid slot. The slot number is the list count before
           // this icon was added.
           if (SHOWMAXICON >= listBuff.Count)
               _SetBuffIconPos(listBuff.Count - 1, LoadCooltimeIconItem);

           Coroutine A = StartCoroutine(CoBuffCoolTime());
     }

     /// <summary>
     /// Maps a slot number to a grid position and resets scale. Slots 0 to 4 fill the top row left
     /// to right and 5 to 9 the bottom row; any other value, including negatives or 10 and up,
     /// reuses slot 9's position.
     /// </summary>
     private void _SetBuffIconPos(int _Buff, GameObject _component)
     {
         switch (_Buff)
         {
              case 0:
                    _component.transform.localPosition = new Vector3(FirstPos, TopPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 1:
                    _component.transform.localPosition = new Vector3(SecondPos, TopPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 2:
                    _component.transform.localPosition = new Vector3(ThirdPos, TopPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 3:
                    _component.transform.localPosition = new Vector3(FourthPos, TopPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 4:
                    _component.transform.localPosition = new Vector3(FifthPos, TopPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 5:
                    _component.transform.localPosition = new Vector3(FirstPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 6:
                    _component.transform.localPosition = new Vector3(SecondPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 7:
                    _component.transform.localPosition = new Vector3(ThirdPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 8:
                    _component.transform.localPosition = new Vector3(FourthPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              case 9:
                    _component.transform.localPosition = new Vector3(FifthPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
              default:
                    _component.transform.localPosition = new Vector3(FifthPos, BottomPos, 0.0f);
                    _component.transform.localScale = Vector3.one;
                    break;
        }
    }

    /// <summary> 아이콘리스트 _list에서 _index 에 있는 아이콘을 파괴한다. </summary>
    private void SortBuffIconPos(List<GameObject> _list, int _index)
    {
        // Moves the icon at _index to its slot, switching its sprite to "Box" beyond slot 9, then
        // destroys it at once. The other icons keep their positions, and each one after it moves
        // down one index in listBuff.
        int nCount = _index;

        switch (nCount)
        {
            case 0:
                _list[nCount].transform.localPosition = new Vector3(FirstPos, TopPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 1:
                _list[nCount].transform.localPosition = new Vector3(SecondPos, TopPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 2:
                _list[nCount].transform.localPosition = new Vector3(ThirdPos, TopPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 3:
                _list[nCount].transform.localPosition = new Vector3(FourthPos, TopPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 4:
                _list[nCount].transform.localPosition = new Vector3(FifthPos, TopPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 5:
                _list[nCount].transform.localPosition = new Vector3(FirstPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 6:
                _list[nCount].transform.localPosition = new Vector3(SecondPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 7:
                _list[nCount].transform.localPosition = new Vector3(ThirdPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 8:
                _list[nCount].transform.localPosition = new Vector3(FourthPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            case 9:
                _list[nCount].transform.localPosition = new Vector3(FifthPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
            default:
                _list[nCount].GetComponent<UISprite>().spriteName = "Box";
                _list[nCount].transform.localPosition = new Vector3(FifthPos, BottomPos, 0.0f);
                _list[nCount].transform.localScale = Vector3.one;
                break;
        }

        DestroyImmediate(_list[_index]);
        // Removal is from listBuff rather than _list; the one caller passes listBuff, so both
        // refer to the same list.
        listBuff.RemoveAt(_index);
    }

    /// <summary>
    /// Advances passiveDurationtime during a passive cooldown, then runs the buffDic countdown
    /// every frame.
    /// </summary>
    void Update()
    {
        if (isPassiveCooltime)
        {
            passiveDurationtime += Time.deltaTime;
        }
  
        updateActivateBuff();
    }

    /// <summary>
    /// Builds the passive-skill cooldown icon into component and spBuff for CoBuffCoolTime. A skill
    /// whose S_Param2 is zero or less gets no icon, and component and spBuff keep their previous
    /// values.
    /// </summary>
    public void AttachBufficon()
    {       
        if(0 >= InGameInitializer.Instance.PlayerActorInst.MineProperty.passiveSkilldata.S_Param2)
        {
            return;
        }
        _skilldata = InGameInitializer.Instance.PlayerActorInst.MineProperty.passiveSkilldata;

        // The scene objects named "BuffIconPrefab" and "Buffs" replace whatever was assigned in
        // the Inspector.
        BuffIconPrefab = GameObject.Find("BuffIconPrefab");
        BuffItem = GameObject.Find("Buffs");

        component = Instantiate(BuffIconPrefab) as GameObject;
        component.transform.parent = BuffItem.transform;
        component.name = _skilldata.IconName;
        spBuff = component.transform.GetComponent<UISprite>();
        spBuff.spriteName = _skilldata.IconName;
        spBuff.type = UIBasicSprite.Type.Filled;
        spBuff.fillDirection = UIBasicSprite.FillDirection.Radial360;
        spBuff.fillAmount = 1;
    }
     /// <summary>
     /// Starts a passive-skill cooldown and animates its icon until the time runs out. The check
     /// after AttachBufficon repeats its S_Param2 test because AttachBufficon returns no result.
     /// </summary>
     public IEnumerator CoBuffCoolTime()
     {
         /* 버프리스트 (버프 코드,재사용시간) 등록 */
         AttachBufficon();        
         if (0 >= InGameInitializer.Instance.PlayerActorInst.MineProperty.passiveSkilldata.S_Param2)
             yield break;
         // DicBufflist gets the key Count + 1 from before the add, while buffDic's key is computed
         // after it, so with an empty DicBufflist the keys are 1 and 2. Dictionary.Add throws if
         // the key already exists.
         InGameData.DicBufflist.Add(InGameData.DicBufflist.Count + 1,_skilldata.Code);
         // S_Param2 is scaled by 0.001 into seconds, so 5000 gives a 5-second cooldown.
         InGameData.buffDic.Add(InGameData.DicBufflist.Count + 1, new BuffItem(_skilldata.Code,_skilldata.S_Param2 * 0.001f,spBuff));

         listBuff.Add(component);

         // The first buffDic entry takes slot 0; otherwise the icon takes the slot equal to its
         // index in listBuff.
         if (1 == InGameData.buffDic.Count)
             _SetBuffIconPos(0, component);
         else
            _SetBuffIconPos(listBuff.Count-1, component);

         isPassiveCooltime = true;

         float fCoolTime = Time.time;

         float fDurationTime = _skilldata.S_Param2 * 0.001f;
         
         float fRemainTime = 0;
         float fLeftCoolTime = 0;

        while (true)
        {
            // Remaining time is measured from the start time on each resume. For a 5-second
            // cooldown after 2 seconds this gives 3, and the fill below becomes 3 / 5 = 0.6.
            // updateActivateBuff also writes this sprite's fillAmount from its buffDic entry every
            // frame.
            fRemainTime = fCoolTime + fDurationTime - Time.time;

            fLeftCoolTime = fRemainTime / fDurationTime;

            if (fRemainTime > 0)
                spBuff.fillAmount = fLeftCoolTime;
            else
            {
                isPassiveCooltime = false;
                passiveDurationtime = 0;

                // Finds the icon by reference; if it is no longer in listBuff nothing is
                // destroyed, but the coroutine still ends.
                for (int index = 0; index < listBuff.Count; index++)
                {
                    if (listBuff[index].Equals(component))
                    {
                        removeidx = index;
                        SortBuffIconPos(listBuff, index);
                        break;
                    }
                    else
                        continue;

                }
                break;
            }

            // Waits one frame before the next check.
            yield return 0;
        }
    }

    /// <summary>
    /// Counts down every buffDic entry by the frame time and sets its sprite fill to remaining /
    /// total. An entry with coolTime 5 and 2 seconds left shows 0.4; the * 100 on both sides
    /// cancels out.
    /// </summary>
    private void updateActivateBuff()
    {
        if (null == InGameData.buffDic)
            return;

        foreach(BuffItem item in InGameData.buffDic.Values)
        {
            // The item's nowCoolTime holds the remaining time and is updated here.
            float remainCoolTime = item.nowCoolTime;
            remainCoolTime -= Time.deltaTime;

            item.spriteObj.fillAmount = (remainCoolTime * 100) / (item.coolTime * 100);
            item.nowCoolTime = remainCoolTime;
            
            // The entry is marked inactive once its nowCoolTime no longer exceeds this frame's
            // deltaTime.
            if (remainCoolTime <= 0)
                item.IsActivate = false;
        }

        // Keys are gathered first and removed in a separate pass, because changing a Dictionary
        // while enumerating it throws InvalidOperationException.
        List<int> listRemoveKey = new List<int>();

        foreach (KeyValuePair<int, BuffItem> dic in InGameData.buffDic)
        {
            if (!(dic.Value.IsActivate))
            {
                listRemoveKey.Add(dic.Key);
            }

        }

        foreach (int key in listRemoveKey)
        {
            bool bRemoveBUff = InGameData.buffDic.Remove(key);
        }

    }
}

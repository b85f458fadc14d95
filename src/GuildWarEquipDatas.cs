/*
 * Loads and saves a set of character item records, one per file name in f_EquipData_FileName_Set.
 * Awake publishes the component through the static Instance, so other code can reach it only after
 * Awake has run. Load_SavedEquipDatas fills f_EquipData_Set from those files, and
 * Save_Cur_MainChar_EquipData writes the current character's item info to the file at a given
 * index.
 */
using System;
using UnityEngine;

[Serializable]
public class GuildWarEquipDatas : MonoBehaviour
{
    [HideInInspector]
    public string[] f_EquipData_FileName_Set;

    [HideInInspector]
    public CharacterItemInfo[] f_EquipData_Set;

    public static GuildWarEquipDatas Instance;

    public GuildWarEquipDatas()
    {
    }

    static GuildWarEquipDatas()
    {
    }

    private void Awake()
    {
        GuildWarEquipDatas.Instance = this;
    }

    public void Load_SavedEquipDatas()
    {
        // One slot per file name. A null name leaves its slot null, and num still advances, so
        // slot i always matches name i.
        this.f_EquipData_Set = new CharacterItemInfo[(int)this.f_EquipData_FileName_Set.Length];
        int num = 0;
        string[] strArrays = this.f_EquipData_FileName_Set;
        for (int i = 0; i < (int)strArrays.Length; i++)
        {
            string str = strArrays[i];
            if (str != null)
            {
                this.f_EquipData_Set[num] = InGameSave.Load_ItemInfo(str);
            }
            num++;
        }
    }

    public void Save_Cur_MainChar_EquipData(int _idx)
    {
        // Indices outside 0 to Length-1 return without saving. For example, with three names, 3 or
        // -1 does nothing.
        if (_idx < 0)
        {
            return;
        }
        if (_idx >= (int)this.f_EquipData_FileName_Set.Length)
        {
            return;
        }
        InGameSave.Save_ItemInfo(InGameData.CharItemInfo, this.f_EquipData_FileName_Set[_idx]);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}

using System.Collections.Generic;
using UnityEngine;

public partial class ArmorInven : AbInventory {

    /// <summary>
    /// Puts the pieces of one armor set next to each other, keeping the order the type arrangement
    /// gave otherwise: a set is the armors sharing a model (ArmorData ModelName), placed where its
    /// first piece stands. Slots without an item or armor data stay where they are, after the sets.
    /// </summary>
    private void ArrangeByItemSet() {
        Dictionary<long, CItem> items = DummyDataManager.Instance.GameUser.TotalInventory;
        List<string> setOrder = new List<string>();
        Dictionary<string, List<InvenSlot>> sets = new Dictionary<string, List<InvenSlot>>();
        List<InvenSlot> others = new List<InvenSlot>();

        foreach (InvenSlot slot in m_Slots) {
            CItem item;
            ArmorData_TorraLor armorData = null;
            if (items.TryGetValue(slot.isn, out item))
                armorData = DataManager.Instance.GetArmorData_Code(item.ItemCode);

            if (armorData == null || string.IsNullOrEmpty(armorData.ModelName)) {
                others.Add(slot);
                continue;
            }

            List<InvenSlot> set;
            if (!sets.TryGetValue(armorData.ModelName, out set)) {
                set = new List<InvenSlot>();
                sets.Add(armorData.ModelName, set);
                setOrder.Add(armorData.ModelName);
            }
            set.Add(slot);
        }

        List<InvenSlot> arranged = new List<InvenSlot>();
        foreach (string model in setOrder)
            arranged.AddRange(sets[model]);
        arranged.AddRange(others);

        m_Slots.Clear();
        foreach (InvenSlot slot in arranged) {
            m_Slots.Add(slot);

            if (slot.component != null) {
                slot.component.transform.SetParent(null, false);
                slot.component.transform.SetParent(m_Grid.transform, false);
            }
        }
    }
}

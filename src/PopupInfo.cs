using UnityEngine;

/// <summary>
/// The widgets of one smithy confirm popup: the base card's slot, the grid of material cards with
/// the card prefab, costs and the level and exp read-outs.
/// </summary>
public class PopupInfo : MonoBehaviour
{
	public GameObject MainSlot;
	public UIGrid SlotGrid;
	public GameObject SlotPrefab;

	public UILabel GoldCost;
	public UILabel HeavenCost;
	public UISlider ExpGauge;
	public UILabel ExpGaugeLabel;

	public UILabel ItemLevel;
	public UILabel ItemMaxLevel;
	public UILabel NextItemLevel;
	public UILabel NextItemMaxLevel;

	/// <summary>
	/// Removes the cards the popup was filled with.
	/// </summary>
	public void ClearPopup()
	{
		DestroyChildren(MainSlot != null ? MainSlot.transform : null);
		DestroyChildren(SlotGrid != null ? SlotGrid.transform : null);
	}

	private static void DestroyChildren(Transform parent)
	{
		if (parent == null) return;

		for (int i = parent.childCount - 1; i >= 0; --i)
		{
			GameObject child = parent.GetChild(i).gameObject;
			child.transform.parent = null;
			Destroy(child);
		}
	}
}

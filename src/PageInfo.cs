using UnityEngine;

/// <summary>
/// The widgets of one smithy page: costs, the start button, the base and material slots and the
/// level and exp read-outs.
/// </summary>
public class PageInfo : MonoBehaviour
{
	public UILabel GoldPrice;
	public UILabel HeavenPrice;
	public GameObject ActiveButton;
	public GameObject BasicSlot;
	public GameObject StuffSlot;

	public UILabel lItemLevel;
	public UILabel lItemExp;
	public UISlider lExpGauge;

	public UILabel tCurrentLevel;
	public UILabel tCurrentMaxLevel;
	public UILabel tNextLevel;
	public UILabel tNextMaxLevel;

	/// <summary>
	/// Back to the empty page: no costs, no level read-outs, the slots show their hints again.
	/// </summary>
	public void ClearPage()
	{
		ClearLabel(GoldPrice);
		ClearLabel(HeavenPrice);
		// The check popup reads the stone price as a number on every page that has one.
		if (HeavenPrice != null) HeavenPrice.text = "0";
		ClearLabel(lItemLevel);
		ClearLabel(tCurrentLevel);
		ClearLabel(tCurrentMaxLevel);
		ClearLabel(tNextLevel);
		ClearLabel(tNextMaxLevel);

		if (lItemExp != null) lItemExp.text = "-";
		if (lExpGauge != null) lExpGauge.value = 0.0f;

		ShowSlotHint(BasicSlot);
		ShowSlotHint(StuffSlot);
	}

	private static void ClearLabel(UILabel label)
	{
		if (label != null)
		{
			label.text = string.Empty;
			label.color = Color.white;
		}
	}

	private static void ShowSlotHint(GameObject slot)
	{
		if (slot == null) return;

		ItemCard card = slot.GetComponent<ItemCard>();
		if (card != null && card.SlotDescript != null)
		{
			card.SlotDescript.SetActive(true);
		}
	}
}

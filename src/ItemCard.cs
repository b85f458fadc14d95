using UnityEngine;

/// <summary>
/// An item card in the smithy's slots and popups and in the gacha result. InGameData.CreateItemCard
/// fills its widgets; SlotDescript is the hint shown while the slot is empty.
/// </summary>
public class ItemCard : MonoBehaviour
{
	public GameObject SlotDescript;
	public UISprite ItemIcon;
	public UISprite GradeIcon;
	public UILabel ItemLevel;
	public UILabel ItemName;

	/// <summary>
	/// Hides the card once its fly-in tween has landed.
	/// </summary>
	public void HideItemCard()
	{
		gameObject.SetActive(false);
	}
}

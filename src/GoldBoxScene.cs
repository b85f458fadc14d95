using UnityEngine;

/// <summary>
/// The store box (gacha) result scene: the card of the item drawn; OK closes it.
/// </summary>
public class GoldBoxScene : MonoBehaviour
{
	public ItemCard Card;

	public void SetItem(CItem item)
	{
		InGameData.CreateItemCard(Card, item, DataManager.Instance.GetData(item.ItemCode));
	}

	public void OnClikedOk()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The "not enough gold / crystals / stones" box. Show makes one from its prefab; its shop button
/// (when offered) goes to the item shop, its close button just closes it.
/// </summary>
public class NotEnoughBox : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/UI/NotEnoughBox";

	public UILabel Title;
	public UILabel Message;
	public GameObject ShopButton;

	private eSaleType saleType = eSaleType.None;

	public static NotEnoughBox Show(eSaleType type, string title, string message, bool showShopButton = false, GameObject parent = null)
	{
		NotEnoughBox prefab = Resources.Load(PrefabPath, typeof(NotEnoughBox)) as NotEnoughBox;
		if (prefab == null)
		{
			return null;
		}

		GameObject obj = Instantiate(prefab.gameObject) as GameObject;
		Transform root = (parent != null) ? parent.transform : (UIManager.Instance != null ? UIManager.Instance.transform : null);
		obj.transform.parent = root;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);

		NotEnoughBox box = obj.GetComponent<NotEnoughBox>();
		box.saleType = type;
		if (box.Title != null) box.Title.text = (title != null) ? title : string.Empty;
		if (box.Message != null) box.Message.text = message;
		if (box.ShopButton != null) box.ShopButton.SetActive(showShopButton);

		return box;
	}

	public void OnClickClose()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the item shop, on its crystal tab when crystals ran short.
	/// </summary>
	public void OnClickShop()
	{
		Destroy(gameObject);
		GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);

		if (saleType == eSaleType.Crystal && UIManager.Instance.ItemShop.obj != null)
		{
			UIShop shop = UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
			if (shop != null)
			{
				shop.MoveToCrystalTab();
			}
		}
	}
}

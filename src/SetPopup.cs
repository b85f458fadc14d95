using UnityEngine;

/// <summary>
/// The result popup of the smithy and the pet nest (prefab "GetItemPopup"): the item that came
/// out, success or failure, and for level-up the exp the base item had.
/// </summary>
public class SetPopup : MonoBehaviour
{
	public ItemCard Card;
	public UILabel ResultLabel;
	public UILabel ExpLabel;
	public GameObject SuccessMark;
	public GameObject FailMark;

	private System.Action onOK;
	private System.Action onCancel;

	/// <summary>
	/// The pet nest's result: the pet made (or kept) and whether the combine succeeded.
	/// </summary>
	public void Show(CItem item, bool success)
	{
		Show(eSmithyPage.eNone, item, success, 0, null, null);
	}

	public void Show(eSmithyPage page, CItem item, bool success, int baseItemExp, System.Action ok, System.Action cancel)
	{
		gameObject.SetActive(true);
		onOK = ok;
		onCancel = cancel;

		if (Card == null)
		{
			Card = GetComponentInChildren<ItemCard>();
		}
		if (Card != null && item != null)
		{
			DBInfomation_TorraLor itemInfo = DataManager.Instance.GetData(item.ItemCode);
			InGameData.CreateItemCard(Card, item, itemInfo);
		}

		if (SuccessMark != null) SuccessMark.SetActive(success);
		if (FailMark != null) FailMark.SetActive(!success);
		if (ResultLabel != null) ResultLabel.text = StringTable.Get(success ? "SMITHY_RESULT_SUCCESS" : "SMITHY_RESULT_FAIL");
		if (ExpLabel != null) ExpLabel.text = (page == eSmithyPage.eLevelUp) ? baseItemExp.ToString() : string.Empty;
	}

	/// <summary>
	/// The popup's OK button: it closes and hands over to the caller.
	/// </summary>
	public void OnOK()
	{
		gameObject.SetActive(false);

		System.Action callback = onOK;
		onOK = null;
		onCancel = null;
		if (callback != null) callback();
	}

	public void OnCancel()
	{
		gameObject.SetActive(false);

		System.Action callback = onCancel;
		onOK = null;
		onCancel = null;
		if (callback != null) callback();
	}
}

using UnityEngine;

/// <summary>
/// An item's status window (inventory popups, smithy and shop results). Refresh shows an item;
/// the callback form also waits for OK or Cancel. Finish is raised when the window is confirmed.
/// </summary>
public class StatusPopup : MonoBehaviour
{
	public System.Action Finish;

	private CItem item;
	private System.Action onOK;
	private System.Action onCancel;

	/// <summary>
	/// Shows the item's level, grade and combat power; showButtons and showCompare switch the
	/// window's button row and comparison part.
	/// </summary>
	public void Refresh(CItem inItem, bool showButtons, bool showCompare = false)
	{
		item = inItem;
		gameObject.SetActive(true);

		if (item != null)
		{
			SetText("ItemLevel", item.ItemLevel.ToString() + "/" + item.ItemLevel_Max.ToString());
			SetText("GradeText", ((eItemClass)item.ItemClass).ToString());
			SetText("CombatPower", ((int)item.GetCombatPower()).ToString());
		}

		SetChildActive("Buttons", showButtons);
		SetChildActive("Compare", showCompare);
	}

	/// <summary>
	/// Shows the item and keeps the answers for OK and Cancel; skillLevelUp shows the skill
	/// level-up mark.
	/// </summary>
	public void Refresh(CItem inItem, System.Action ok, System.Action cancel, bool skillLevelUp)
	{
		Refresh(inItem, true, false);
		onOK = ok;
		onCancel = cancel;
		SetChildActive("SkillLevelUp", skillLevelUp);
	}

	public void OnOK()
	{
		System.Action callback = onOK;
		onOK = null;
		onCancel = null;

		if (callback != null)
		{
			callback();
		}

		if (Finish != null)
		{
			Finish();
		}
	}

	public void OnCancel()
	{
		System.Action callback = onCancel;
		onOK = null;
		onCancel = null;

		if (callback != null)
		{
			callback();
		}
	}

	private Transform FindDeep(Transform parent, string childName)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == childName) return child;
			Transform found = FindDeep(child, childName);
			if (found != null) return found;
		}
		return null;
	}

	private void SetText(string childName, string text)
	{
		Transform child = FindDeep(transform, childName);
		if (child == null) return;

		UILabel label = child.GetComponent<UILabel>();
		if (label != null)
		{
			label.text = text;
		}
	}

	private void SetChildActive(string childName, bool active)
	{
		Transform child = FindDeep(transform, childName);
		if (child != null)
		{
			child.gameObject.SetActive(active);
		}
	}
}

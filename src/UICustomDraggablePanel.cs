using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A draggable list that makes one row per entry from TemplatePrefab. Init builds the rows under
/// the panel's grid (or the panel itself), gives each row its view component T and asks the
/// caller to fill it.
/// </summary>
public class UICustomDraggablePanel : Raven_DraggablePanel
{
	public GameObject TemplatePrefab;

	private List<UIListItem> items = new List<UIListItem>();

	public void Init<T>(int count, Action<UIListItem, int> setData) where T : Component
	{
		Clear();

		UIGrid grid = GetComponentInChildren<UIGrid>();
		Transform parent = (grid != null) ? grid.transform : transform;

		for (int i = 0; i < count; ++i)
		{
			GameObject row = Instantiate(TemplatePrefab) as GameObject;
			row.name = TemplatePrefab.name + i.ToString();
			row.transform.parent = parent;
			row.transform.localPosition = Vector3.zero;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);

			if (row.GetComponent<T>() == null)
			{
				row.AddComponent<T>();
			}

			UIListItem item = new UIListItem();
			item.Target = row;
			item.Index = i;
			items.Add(item);

			setData(item, i);
		}

		if (grid != null)
		{
			grid.Reposition();
		}
	}

	/// <summary>
	/// The row at index, or null.
	/// </summary>
	public UIListItem FindItem(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return null;
		}

		return items[index];
	}

	private void Clear()
	{
		foreach (UIListItem item in items)
		{
			if (item.Target != null)
			{
				item.Target.transform.parent = null;
				Destroy(item.Target);
			}
		}

		items.Clear();
	}
}

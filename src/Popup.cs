using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup frame in the scene: its buttons are registered by type and switched on by a mask of
/// EBtnType bits; named parts are found under the root (or registered with AddComponent).
/// </summary>
public class Popup
{
	protected Transform root;

	private Dictionary<EBtnType, GameObject> buttons = new Dictionary<EBtnType, GameObject>();
	private Dictionary<string, Component> components = new Dictionary<string, Component>();

	public Popup(Transform _root)
	{
		root = _root;
	}

	public Transform Root
	{
		get { return root; }
	}

	public void AddBtn(EBtnType type, GameObject button)
	{
		buttons[type] = button;
	}

	public void AddComponent(string name, Component component)
	{
		components[name] = component;
	}

	/// <summary>
	/// Shows each registered button whose bit is in mask and hides the others.
	/// </summary>
	public void ActiveButton(int mask)
	{
		foreach (KeyValuePair<EBtnType, GameObject> pair in buttons)
		{
			if (pair.Value != null)
			{
				pair.Value.SetActive(0 != (mask & (int)pair.Key));
			}
		}
	}

	public void ActiveButton(EBtnType mask)
	{
		ActiveButton((int)mask);
	}

	/// <summary>
	/// The training popup's buttons: OK is the confirm button, Cancel the close button and
	/// Purchase the move-to-shop button.
	/// </summary>
	public void ActiveButton(EButton mask)
	{
		int btnMask = 0;
		if (0 != (mask & EButton.eButton_OK)) btnMask |= (int)EBtnType.eBtn_Confirm;
		if (0 != (mask & EButton.eButton_Cancel)) btnMask |= (int)EBtnType.eBtn_Close;
		if (0 != (mask & EButton.eButton_Purchase)) btnMask |= (int)EBtnType.eBtn_MoveShop;
		ActiveButton(btnMask);
	}

	public void SetActive(bool active)
	{
		root.gameObject.SetActive(active);
	}

	/// <summary>
	/// The component T of the part registered under name, else of the first object named name
	/// under the root.
	/// </summary>
	public T GetComponent<T>(string name) where T : Component
	{
		Component registered;
		if (components.TryGetValue(name, out registered) && registered != null)
		{
			T found = registered as T;
			return found != null ? found : registered.GetComponent<T>();
		}

		Transform child = FindDeep(root, name);
		return child != null ? child.GetComponent<T>() : null;
	}

	private static Transform FindDeep(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}

			Transform found = FindDeep(child, name);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}
}

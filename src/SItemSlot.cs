using UnityEngine;

/// <summary>
/// The widgets of one item slot of a combine page: name, grade, icon, the empty-slot hint and the
/// attribute frame.
/// </summary>
public struct SItemSlot
{
	public GameObject Name;
	public UISprite Grade;
	public UISprite Icon;
	public GameObject Info;
	public UISprite Attribute;
}

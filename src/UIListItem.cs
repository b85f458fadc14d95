using UnityEngine;

/// <summary>
/// One row of a UICustomDraggablePanel: the row's object and its index in the list.
/// </summary>
public class UIListItem
{
	public GameObject Target;
	public int Index;
}

using UnityEngine;

/// <summary>
/// Base of the row views of the draggable lists; Item is the row it shows.
/// </summary>
public class UIScrollItemBase : MonoBehaviour
{
	[HideInInspector] public UIListItem Item;
}

using System;

/// <summary>
/// An entry of a hero's catalogue: the item and how it is shown.
/// </summary>
[Serializable]
public class CatalogueInfo
{
	public int		ItemCode;
	public string	ItemName;
	public string	ItemIcon;
}

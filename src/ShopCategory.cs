/// <summary>
/// Shop tabs.
/// </summary>
public enum ShopCategory
{
	cat_Gold = 0,
	cat_Crystal,
	cat_Item,
}

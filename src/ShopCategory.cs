/// <summary>
/// Shop tabs.
/// </summary>
public enum ShopCategory
{
	cat_Gold = 0,
}

/// <summary>
/// Resource folders.
/// </summary>
public enum EResPath
{
	Prefab_Shop = 0,
}

/// <summary>
/// Crowd control on an enemy; 0 is none.
/// </summary>
public enum EnemyCC_Type
{
	None = 0,
}

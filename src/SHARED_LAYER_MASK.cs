/// <summary>
/// Layer numbers.
/// </summary>
public enum SHARED_LAYER_MASK
{
	ENEMY = 9,
	RAGDOLL = 10,
}

/// <summary>
/// Names of shared scene objects of the effect system.
/// </summary>
public static class W3Const
{
	/// <summary>
	/// The object holding the EffectPool_Man.
	/// </summary>
	public const string W3_OBJNAME_EFFECTPOOL = "EffectPool";
}

/// <summary>
/// Smithy registration results; ESmithyState_Close means it went through.
/// </summary>
public enum ESmithyState
{
	ESmithyState_Close = 0,
	ESmithyState_Warning,
	ESmithyState_WarningLowLevel,
	ESmithyState_WarningMixClass,
	ESmithyState_DifferenceType,
	ESmithyState_NoMoreEnchant,
}

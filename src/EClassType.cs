/// <summary>
/// Hero classes by character code, in hero order.
/// </summary>
public enum EClassType
{
	EClassType_Fighter = 1000100,
	EClassType_Wizard = 1000200,
	EClassType_Ranger = 1000300,
}

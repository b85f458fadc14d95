/// <summary>
/// How an item is registered in the smithy.
/// </summary>
public enum RegistType
{
	eNone = 0,
	eBase,
	eMaterial,
	eSuccess,
	eFail,
}

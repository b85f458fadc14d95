/// <summary>
/// The hero an item is bound to (onlyCharIdx); 0 is none.
/// </summary>
public enum eCharacterType
{
	Leonar = 1,
	Silvara = 2,
	Kaiho = 3,
}

/// <summary>
/// Item grades. Data Class holds the value; the code compares them, so E is the lowest and S the
/// highest. The names are also sprite names.
/// </summary>
public enum eItemClass
{
	E = 1,
	D,
	C,
	B,
	A,
	S,
}

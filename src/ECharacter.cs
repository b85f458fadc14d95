/// <summary>
/// Helpers on the heroes' character codes.
/// </summary>
public static class ECharacter
{
	/// <summary>
	/// The playable heroes, in hero order.
	/// </summary>
	public static eCharacterCode[] CharCode_Set = { eCharacterCode.E_LUKE, eCharacterCode.E_NYEL, eCharacterCode.E_BANGO };

	/// <summary>
	/// The hero's index, counted from 1 (the eCharacterType value): 1000100 gives 1, 1000200 gives 2.
	/// </summary>
	public static int GetCharaterIndex(eCharacterCode code)
	{
		return ((int)code / 100) % 100;
	}

	/// <summary>
	/// The hero's name (its eCharacterType name), or null for a code of no hero.
	/// </summary>
	public static string GetCharaterFullName(eCharacterCode code)
	{
		eCharacterType type = (eCharacterType)GetCharaterIndex(code);
		if (!System.Enum.IsDefined(typeof(eCharacterType), type))
			return null;
		return type.ToString();
	}

	/// <summary>
	/// The model name of the hero's bare piece for an armour part, e.g. "Leonar_Body_Nude"; null
	/// for a code of no hero.
	/// </summary>
	public static string GetArmorResourcesNudeFileName(eCharacterCode code, eArmorType part)
	{
		string name = GetCharaterFullName(code);
		if (name == null)
			return null;
		return name + "_" + part + "_Nude";
	}
}

/// <summary>
/// The names of the game's sounds and other indexed strings: the StringTable text keyed by the
/// EStringIndex name, or the name itself where the table has none.
/// </summary>
public class StrDataManager
{
	static StrDataManager instance;

	public static StrDataManager Instance
	{
		get
		{
			if (instance == null)
				instance = new StrDataManager();
			return instance;
		}
	}

	public string GetString(EStringIndex index)
	{
		return StringTable.Get(index.ToString());
	}
}

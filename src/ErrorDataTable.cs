using System.Collections.Generic;

/// <summary>
/// The server error table, read once from Raw/ErrorDataTable.txt ("idx TAB type TAB
/// description"; type is the int of ErrorCode.Code).
/// </summary>
public static class ErrorDataTable
{
	public class Data
	{
		public int Idx;
		public int Type;
		public string Description;
	}

	static Dictionary<int, Data> table;

	static void Load()
	{
		table = new Dictionary<int, Data>();
		foreach (string[] cols in TextTableFile.Read("ErrorDataTable").Values)
		{
			Data data = new Data();
			data.Idx = int.Parse(cols[0]);
			data.Type = cols.Length > 1 ? int.Parse(cols[1]) : 0;
			data.Description = cols.Length > 2 ? cols[2] : string.Empty;
			table[data.Idx] = data;
		}
	}

	/// <summary>
	/// The row of the error code, or null where the table has none.
	/// </summary>
	public static Data Get(int idx)
	{
		if (table == null)
			Load();

		Data data;
		table.TryGetValue(idx, out data);
		return data;
	}

	/// <summary>
	/// The description of the error code; the code itself where the table has no row for it.
	/// </summary>
	public static string GetDescription(int idx)
	{
		Data data = Get(idx);
		if (data == null || string.IsNullOrEmpty(data.Description))
			return idx.ToString();
		return data.Description;
	}
}

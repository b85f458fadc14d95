using System.Collections.Generic;

public partial class BannedStringManager
{
	/// <summary>
	/// Reads a banned word table from Raw/&lt;name&gt;.txt ("index TAB word" rows), in file order.
	/// The chat table's words are later masked (SetChangeText); the create table's are only searched.
	/// A missing file gives an empty table.
	/// </summary>
	private static cTextData[] LoadTable( string name, bool bChat )
	{
		List<cTextData> list = new List<cTextData>();
		foreach( KeyValuePair<string, string[]> row in TextTableFile.Read( name ) )
		{
			if( row.Value.Length < 2 || row.Value[1].Length == 0 )
				continue;

			cTextData data = new cTextData();
			int.TryParse( row.Key, out data.Index );
			data.Text = row.Value[1];
			list.Add( data );
		}
		return list.ToArray();
	}
}

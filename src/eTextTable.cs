/// <summary>
/// Text tables; with a number, a text of that table.
/// </summary>
public enum eTextTable
{
	eText_Alram = 0,
	eText_MissionTable,
	eText_Notice_Not_Enough,
}

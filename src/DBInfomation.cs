using System;

/// <summary>
/// The raw row every item table shares (code, class, name, icon). DBInfomation_TorraLor keeps it in
/// secure form.
/// </summary>
[Serializable]
public class DBInfomation
{
	public int		Code;
	public int		Class;
	public string	Name;
	public string	IconName;
}

using System;

/// <summary>
/// A row of the raid boss table: the boss (Code), its name, level and model.
/// </summary>
[Serializable]
public class RaidBossData
{
	public int		Code;
	public string	Name;
	public int		Level;
	public string	Model_Name;
}

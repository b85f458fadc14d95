using System.Collections.Generic;

/// <summary>
/// The enemy info table, read once from Raw/EnemyInfoTable.txt ("index TAB counter-attacked slow
/// time in seconds").
/// </summary>
public class EXPTableManager
{
	public class SlowTime
	{
		public float time;
	}

	public class EnemyInfo
	{
		public int Index;
		public SlowTime CounterAttackedSlowTime = new SlowTime();
	}

	private static EXPTableManager instance;

	public static EXPTableManager Instance
	{
		get
		{
			if (instance == null)
				instance = new EXPTableManager();
			return instance;
		}
	}

	private List<EnemyInfo> enemyInfos = new List<EnemyInfo>();

	private EXPTableManager()
	{
		foreach (KeyValuePair<string, string[]> row in TextTableFile.Read("EnemyInfoTable"))
		{
			EnemyInfo info = new EnemyInfo();
			int.TryParse(row.Key, out info.Index);
			if (row.Value.Length > 1)
				float.TryParse(row.Value[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out info.CounterAttackedSlowTime.time);
			enemyInfos.Add(info);
		}
	}

	/// <summary>
	/// The index-th row in file order; null past the end.
	/// </summary>
	public EnemyInfo GetEnemyInfoByIndex(int index)
	{
		if (index < 0 || index >= enemyInfos.Count)
			return null;
		return enemyInfos[index];
	}
}

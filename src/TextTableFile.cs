using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the game's plain text tables shipped under Application.dataPath/Raw: one row a line,
/// columns split by tabs, the first column the key. Empty lines and lines starting with '#' are
/// skipped. A missing file gives an empty table.
/// </summary>
public static class TextTableFile
{
	public static Dictionary<string, string[]> Read(string name)
	{
		Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
		string path = Application.dataPath + "/Raw/" + name + ".txt";
		if (!File.Exists(path))
			return rows;

		foreach (string line in File.ReadAllLines(path))
		{
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] cols = line.Split('\t');
			// Texts keep their line breaks written as \n.
			for (int i = 1; i < cols.Length; ++i)
				cols[i] = cols[i].Replace("\\n", "\n");
			rows[cols[0]] = cols;
		}
		return rows;
	}
}

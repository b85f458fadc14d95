// Stand-in for the NGUI plug-in: see README.md.
using UnityEngine;

static public class NGUITools
{
	static public bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

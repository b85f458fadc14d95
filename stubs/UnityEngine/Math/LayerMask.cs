// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// No project settings here: the built-in layers are known and each other name gets the next free
	// user layer (8..31) when first asked, so the same name always answers the same layer.
	[Serializable]
	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();

		static LayerMask()
		{
			string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
			for (int i = 0; i < builtin.Length; i++)
			{
				if (builtin[i] == null) continue;
				s_Names[i] = builtin[i];
				s_Layers[builtin[i]] = i;
			}
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Layers)
			{
				int layer;
				if (s_Layers.TryGetValue(layerName, out layer)) return layer;
				for (int i = 8; i < 32; i++)
				{
					if (s_Names[i] != null) continue;
					s_Names[i] = layerName;
					s_Layers[layerName] = i;
					return i;
				}
				return -1;
			}
		}
	}
}

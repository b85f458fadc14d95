using System;

/// <summary>
/// Layer helpers for the enemy effects: the name of a layer number of the game's layer enums
/// (SHARED_LAYER_MASK, LAYERTYPE), and the way back.
/// </summary>
public static class IFUtil
{
	public static string GetLayerStrByLayerNum(int layer)
	{
		if (Enum.IsDefined(typeof(SHARED_LAYER_MASK), layer))
			return ((SHARED_LAYER_MASK)layer).ToString();
		if (Enum.IsDefined(typeof(LAYERTYPE), layer))
			return ((LAYERTYPE)layer).ToString();
		return layer.ToString();
	}

	/// <summary>
	/// The layer number of a name given by GetLayerStrByLayerNum, or -1.
	/// </summary>
	public static int GetLayerNumByLayerStr(string layerName)
	{
		object parsed;
		if (Enum.TryParse(typeof(SHARED_LAYER_MASK), layerName, out parsed))
			return (int)(SHARED_LAYER_MASK)parsed;
		if (Enum.TryParse(typeof(LAYERTYPE), layerName, out parsed))
			return (int)(LAYERTYPE)parsed;
		int layer;
		if (int.TryParse(layerName, out layer))
			return layer;
		return -1;
	}
}

/// <summary>
/// Layer numbers; helpers go on 15.
/// </summary>
public enum LAYERTYPE
{
	LAYER_FRIEND = 15,
}

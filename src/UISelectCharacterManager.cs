using UnityEngine;

/// <summary>
/// Names of the hero-select scene's assets: the scene's UI bundle and the three hero model
/// objects.
/// </summary>
public class UISelectCharacterManager : MonoBehaviour
{
	public const string AssetFileName = "UISelectCharacter";
	public const string LukeFileName = "SelectCharacter_Luke";
	public const string NyelFileName = "SelectCharacter_Nyel";
	public const string BangoFileName = "SelectCharacter_Bango";
}

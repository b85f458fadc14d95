/*
 * Holds result sound groups and maps each game mode to one of five sound categories; any mode not
 * listed here falls back to ADVENTURE_MODE.
 */
using UnityEngine;

[System.Serializable]
public class InGameResultSoundSet : MonoBehaviour
{
	public enum Type
	{
		ADVENTURE_MODE,
		BOSSRAID_MODE,
		DAILYADVENTURE_MODE,
		GUILD_MODE,
		PVP_MODE,
		/// <summary>
		/// _MAX follows the last real entry, so its value, 5, equals the number of categories.
		/// </summary>
		_MAX
	};

	[HideInInspector]
	public InGameResultSoundGroupData[] SoundSet;

	static public Type GetGameMode( EGameMode _mode)
	{
	    switch (_mode) {
	    case EGameMode.E_GM_BOSSRAID:
	    	return Type.BOSSRAID_MODE;
	    case EGameMode.E_GM_DAILY_ADVENTURE:
			return Type.DAILYADVENTURE_MODE;
	    case EGameMode.E_GM_GUILD_WAR:
			return Type.GUILD_MODE;
	    // All three PvP modes share the PVP_MODE category.
	    case EGameMode.E_GM_PVP_1vs1:
	    case EGameMode.E_GM_PVP_3vs3:
	    case EGameMode.E_GM_PVP_Friendly:
			return Type.PVP_MODE;
	    default:
	        return Type.ADVENTURE_MODE;
	    }
	}
}

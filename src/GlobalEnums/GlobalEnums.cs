/*
 * Declares game-wide codes for boss raid type, item label display and account link state.
 */
namespace GlobalEnums
{
	public enum eBossRaidType
	{
	    eDragon  = 1,
	    eGiantWorm = 2,
	    /// <summary>
	    /// eNon takes 3, following eGiantWorm.
	    /// </summary>
	    eNon,
	}	

	public enum eShowItmeLabelType
	{
	    eItemName  = 0,
	    eItemCount,
	    eItemeNameAndCount,
	    eNon,
	}

	public enum eUserAccountConnectionInfo
	{
	    eGuest  = 1,
	    eEveryFenretoOnly,
	    eGooglePlusOnly,
	    eFaceBookOnly,
	    eBothConnection,
	    eAppleGameCenter,
	}
}

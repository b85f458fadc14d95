/*
 * Holds the SDK's runtime settings in a single shared object. The values are copied from
 * NMConfigSetting.Instance when that object is first built, and the setters then change only this
 * copy, not the source settings.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class NMConfigurationManager
{
    /// <summary>
    /// Built on the first read of Instance and kept from then on; nothing here resets it.
    /// </summary>
    private static NMConfigurationManager instance;

    private string gameCode;

	private string zone;
	
	private bool useLog;
	
	private int httpTimeOutSec;
	
	private int maxGameLogDataCount;
	
	private int sendGameLogDataIntervalMin;
	
	private bool isGlobalGame;
	
	private bool useHeartBeat;
	
	private bool useFacebookLoginViewInApp;
	
	private string regionMode;

    /// <summary>
    /// Private, so Instance is the only way to build one. Each value is read once, so later edits
    /// to NMConfigSetting.Instance never reach this object.
    /// </summary>
    private NMConfigurationManager()
    {
        gameCode = NMConfigSetting.Instance.GameCode;
		zone = NMConfigSetting.Instance.Zone;
		
		useLog = NMConfigSetting.Instance.UseLog;
		httpTimeOutSec = NMConfigSetting.Instance.HttpTimeOutSec;
		maxGameLogDataCount = NMConfigSetting.Instance.MaxGameLogDataCount;
		sendGameLogDataIntervalMin = NMConfigSetting.Instance.SendGameLogDataIntervalMin;
		isGlobalGame = NMConfigSetting.Instance.GlobalGame;
		
		useFacebookLoginViewInApp = NMConfigSetting.Instance.UseFacebookLoginViewInApp;
		
		regionMode = NMConfigSetting.Instance.RegionMode;
		
		// Heartbeat is not taken from NMConfigSetting. It always starts off, and only the
		// UseHeartBeat setter can turn it on.
		useHeartBeat = false;
    }

    public static NMConfigurationManager Instance
    {
        get
        {
            // Lazy creation: the first caller triggers the settings copy, and every later call
            // returns that same object.
            if (instance == null) {
                instance = new NMConfigurationManager();
            }

            return instance;
        }
    }

    public string GameCode
    {
        get { return gameCode; }
        set { gameCode = value; }
    }
	
	public string Zone
    {
        get { return zone; }
        set { zone = value; }
    }
	
	public bool UseLog
    {
        get { return useLog; }
        set { useLog = value; }
    }
	
	public int HttpTimeOutSec
    {
        get { return httpTimeOutSec; }
        set { httpTimeOutSec = value; }
    }
	
	public int MaxGameLogDataCount
    {
        get { return maxGameLogDataCount; }
        set { maxGameLogDataCount = value; }
    }

    public int SendGameLogDataIntervalMin
    {
        get { return sendGameLogDataIntervalMin; }
        set { sendGameLogDataIntervalMin = value; }
    }
	
	/// <summary>
	/// Backed by NMConfigSetting's GlobalGame value, read under a different name.
	/// </summary>
	public bool IsGlobalGame
    {
        get { return isGlobalGame; }
        set { isGlobalGame = value; }
    }
	
	public bool UseHeartBeat
    {
        get { return useHeartBeat; }
        set { useHeartBeat = value; }
    }
	
	public bool UseFacebookLoginViewInApp
    {
        get { return useFacebookLoginViewInApp; }
        set { useFacebookLoginViewInApp = value; }
    }
	
	public string RegionMode
    {
        get { return regionMode; }
        set { regionMode = value; }
    }
}

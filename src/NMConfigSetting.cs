/*
 * Holds the SDK's project settings as a Unity ScriptableObject: game identifiers, logging and HTTP
 * limits, push and player-ID flags, login-provider keys and Android build values. The static
 * Instance property loads the asset named "NMConfigSetting" from a Resources folder on first use
 * and caches it. If no such asset exists, it falls back to a new in-memory object that carries the
 * field initializers below. Every property reads or writes its backing field directly, with no
 * validation. NMEditorConfigurationManager copies a subset of these values once, when it is
 * constructed.
 */
using UnityEngine;


public class NMConfigSetting : ScriptableObject
{
	/// <summary>
	/// Unity fills the serialized fields from the asset, so these initializers only show up on a
	/// fresh object, such as the fallback Instance creates.
	/// </summary>
	[SerializeField] private string zone = string.Empty;
	[SerializeField] private string gameCode = string.Empty;
	[SerializeField] private string market = string.Empty;
	[SerializeField] private bool useLog = true;
	/// <summary>
	/// A fallback instance reports 15 here, 50 for MaxGameLogDataCount and 1 for
	/// SendGameLogDataIntervalMin; nothing in this class bounds these ints, so zero or negative
	/// values are stored as given.
	/// </summary>
	[SerializeField] private int httpTimeOutSec = 15;
	[SerializeField] private int maxGameLogDataCount = 50;
	[SerializeField] private int sendGameLogDataIntervalMin = 1;
    [SerializeField] private bool globalGame = true;
    [SerializeField] private bool useFacebookLoginViewInApp;
	/// <summary>
	/// Starts as "Auto"; the setter accepts any string, so nothing here limits it to the Auto and
	/// Local values named on the RegionMode property.
	/// </summary>
	[SerializeField] private string regionMode = "Auto";

	[SerializeField] private bool usePush = true;
    [SerializeField] private bool useFixedPlayerID;
    
    /// <summary>
    /// This field is not serialized and has no setter, so EveryFenreto always returns true.
    /// </summary>
    private bool everyFenreto = true;
    [SerializeField] private bool facebook;
    [SerializeField] private string facebookAppID = string.Empty;
    [SerializeField] private bool googlePlus;
    [SerializeField] private string googlePlusClientID = string.Empty;
    [SerializeField] private string gmsAppID;
    [SerializeField] private bool kakao;
    [SerializeField] private string kakaoClientID = string.Empty;
    [SerializeField] private string kakaoClientSecret = string.Empty;
    [SerializeField] private bool renlaren;
    [SerializeField] private string renlarenAppName = string.Empty;
    [SerializeField] private string renlarenClientID = string.Empty;
    [SerializeField] private string renlarenClientIDSecret = string.Empty;
    [SerializeField] private string renlarenURLScheme = string.Empty;
    [SerializeField] private string renlarenCallbackURL = string.Empty;
    
    [SerializeField] private string sdkPath = string.Empty;
    [SerializeField] private string senderID = string.Empty;
    [SerializeField] private string mainActivity = "com.unity3d.player.UnityPlayerActivity";

    /// <summary>
    /// Static cache filled by Instance, shared by all callers for as long as the static field
    /// lives.
    /// </summary>
    private static NMConfigSetting instance;

	/// <summary>
	/// Not serialized, so it starts at 0 on every load, and a value set through IsUse is never
	/// written into the asset.
	/// </summary>
	private int isUse;
    
    public int IsUse
    {
        get { return this.isUse; }
        set { this.isUse = value; }
    }
    
    public string Zone
    {
        get { return this.zone; }
        set { this.zone = value; }
    }

    public string GameCode
    {
        get { return this.gameCode; }
        set { this.gameCode = value; }
    }

    public string Market
    {
        get { return this.market; }
        set { this.market = value; }
    }
    
    public bool UseLog
    {
        get { return this.useLog; }
        set { this.useLog = value; }
    }

    public int HttpTimeOutSec
    {
        get { return this.httpTimeOutSec; }
        set { this.httpTimeOutSec = value; }
    }

    public int MaxGameLogDataCount
    {
        get { return this.maxGameLogDataCount; }
        set { this.maxGameLogDataCount = value; }
    }

    public int SendGameLogDataIntervalMin
    {
        get { return this.sendGameLogDataIntervalMin; }
        set { this.sendGameLogDataIntervalMin = value; }
    }

    public bool GlobalGame
    {
        get { return this.globalGame; }
        set { this.globalGame = value; }
    }

    public bool UseFacebookLoginViewInApp
    {
        get { return this.useFacebookLoginViewInApp; }
        set { this.useFacebookLoginViewInApp = value; }
    }

	// 지역 구분 옵션( RegionMode : Auto, Local )
	public string RegionMode
	{
		get { return this.regionMode; }
		set { this.regionMode = value; }
	}

    public bool UsePush
    {
        get { return this.usePush; }
        set { this.usePush = value; }
    }

    public bool UseFixedPlayerID
    {
        get { return this.useFixedPlayerID; }
        set { this.useFixedPlayerID = value; }
    }

    public bool EveryFenreto
    {
        get { return this.everyFenreto; }
    }

	public bool Facebook
	{
		get { return this.facebook; }
		set{
			// Assigns only when the new value differs from the stored one.
			if (this.facebook != value)
			{
				this.facebook = value;
			}
		}
	}

    public string FacebookAppID
    {
        get { return this.facebookAppID; }
        set { this.facebookAppID = value; }
    }

    public bool GooglePlus
    {
        get { return this.googlePlus; }
        set { this.googlePlus = value; }
    }

    public string GooglePlusClientID
    {
        get { return this.googlePlusClientID; }
        set { this.googlePlusClientID = value; }
    }

    public string GmsAppID
    {
        get { return this.gmsAppID; }
        set { this.gmsAppID = value; }
    }

    public bool Kakao
    {
        get { return this.kakao; }
        set { this.kakao = value; }
    }

    public string KakaoClientID
    {
        get { return this.kakaoClientID; }
        set { this.kakaoClientID = value; }
    }

    public string KakaoClientSecret
    {
        get { return this.kakaoClientSecret; }
        set { this.kakaoClientSecret = value; }
    }

    public bool Renlaren
    {
        get { return this.renlaren; }
        set { this.renlaren = value; }
    }

    public string RenlarenAppName
    {
        get { return this.renlarenAppName; }
        set { this.renlarenAppName = value; }
    }

    public string RenlarenClientID
    {
        get { return this.renlarenClientID; }
        set { this.renlarenClientID = value; }
    }

    public string RenlarenClientIDSecret
    {
        get { return this.renlarenClientIDSecret; }
        set { this.renlarenClientIDSecret = value; }
    }

    public string RenlarenURLScheme
    {
        get { return this.renlarenURLScheme; }
        set { this.renlarenURLScheme = value; }
    }

    public string RenlarenCallbackURL
    {
        get { return this.renlarenCallbackURL; }
        set { this.renlarenCallbackURL = value; }
    }

    public string SdkPath
    {
        get { return this.sdkPath; }
        set { this.sdkPath = value; }
    }

    public string SenderID
    {
        get { return this.senderID; }
        set { this.senderID = value; }
    }

    public string MainActivity
    {
        get { return this.mainActivity; }
        set { this.mainActivity = value; }
    }

    public static NMConfigSetting Instance
    {
        get
        {
            // Each access such as NMConfigSetting.Instance.GameCode passes this check, and only
            // the first access does any loading.
            if (instance == null)
            {
                // Resources.Load gives null when no resource of this name exists, and the "as"
                // cast gives null when it exists but is another type; both cases reach the
                // fallback.
                instance = Resources.Load("NMConfigSetting") as NMConfigSetting;
                if (instance == null)
                {
                    // The fallback object comes from CreateInstance and is not an asset on disk.
                    // For example, with no asset present, the first call creates it with Zone
                    // empty and HttpTimeOutSec 15, and later calls return that same object because
                    // instance is no longer null.
                    instance = NMConfigSetting.CreateInstance<NMConfigSetting>();
                }
            }
            return instance;
        }
    }
}

/*
 * Keeps the values shown in the game editor interface's settings tab, and stores and reads the
 * editor language. A lazily created singleton copies its starting values from
 * NMConfigSetting.Instance once, in its private constructor. After that its fields change only
 * through its own setters. The language is stored in PlayerPrefs as a string under
 * NMEditorConstants.KEY_LANGUAGE. Both language setters write that pref and then call
 * NMEditorSessionManager.Instance.SetLanguage().
 */
using System;
using UnityEngine;

/// <summary>
/// 게임 에디터 인터페이스의 설정 탭 옵션 값들 관리
/// </summary>
public class NMEditorConfigurationManager
{
    /// <summary>
    /// Singleton cache; the constructor is private, so the Instance property is the only way to get
    /// an object.
    /// </summary>
    private static NMEditorConfigurationManager instance;

    private string gameCode;
    private string zone;
    private bool useLog;
    private string market;
    private int httpTimeOutSec;
    private int maxGameLogDataCount;
    private int sendGameLogDataIntervalMin;
    private bool isGlobalGame;
    private bool useHeartBeat;
    private bool useFacebookLoginViewInApp;
    private bool usePush;
    private bool useFixedPlayerId;

	// 지역 구분 옵션( RegionMode : Auto, Local )
	private string regionMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="NMEditorConfigurationManager"/> class.
    /// </summary>
    private NMEditorConfigurationManager() 
    {
        // The first read of NMConfigSetting.Instance here triggers that asset's load if nothing
        // has loaded it yet. The values are copied, so later setter calls on this manager do not
        // reach the asset, and later asset edits are not picked up unless a new manager is built.
        gameCode = NMConfigSetting.Instance.GameCode;
        zone = NMConfigSetting.Instance.Zone;
        market = NMConfigSetting.Instance.Market;
        useLog = NMConfigSetting.Instance.UseLog;
        httpTimeOutSec = NMConfigSetting.Instance.HttpTimeOutSec;
        maxGameLogDataCount = NMConfigSetting.Instance.MaxGameLogDataCount;
        sendGameLogDataIntervalMin = NMConfigSetting.Instance.SendGameLogDataIntervalMin;
        isGlobalGame = NMConfigSetting.Instance.GlobalGame;
        useFacebookLoginViewInApp = NMConfigSetting.Instance.UseFacebookLoginViewInApp;
		regionMode = NMConfigSetting.Instance.RegionMode;
        usePush = NMConfigSetting.Instance.UsePush;
        useFixedPlayerId = NMConfigSetting.Instance.UseFixedPlayerID;
        // NMConfigSetting has no heartbeat value, so this starts false for each new manager,
        // whatever was set before.
        useHeartBeat = false;
    }

    public static NMEditorConfigurationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NMEditorConfigurationManager();
            }
            return instance;
        }
    }

    public string GameCode
    {
        get { return this.gameCode; }
        set { this.gameCode = value; }
    }
    
    public string Zone
    {
        get { return this.zone; }
        set { this.zone = value; }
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

    public bool IsGlobalGame
    {
        get { return this.isGlobalGame; }
        set { this.isGlobalGame = value; }
    }

    public bool UseHeartBeat
    {
        get { return this.useHeartBeat; }
        set { this.useHeartBeat = value; }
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
        get { return this.useFixedPlayerId; }
        set { this.useFixedPlayerId = value; }
    }

    public NMLanguage GetLanguage()
    {
        // Reads the stored language string and maps it back to the enum by exact, case-sensitive
        // comparison with the eight language constants.
        string language = PlayerPrefs.GetString(NMEditorConstants.KEY_LANGUAGE);

        if (language.Equals(NMEditorConstants.NMLANGUAGE_KOREAN))
        {
            return NMLanguage.Korean;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_JAPANESE))
        {
            return NMLanguage.Japanese;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_ENGLISH))
        {
            return NMLanguage.English;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_THAI))
        {
            return NMLanguage.Thai;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_SIMPLIFIED_CHINESE))
        {
            return NMLanguage.SimplifiedChinese;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_TRADITIONAL_CHINESE))
        {
            return NMLanguage.TraditionalChinese;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_TURKISH))
        {
            return NMLanguage.Turkish;
        }
        else if (language.Equals(NMEditorConstants.NMLANGUAGE_ARABIC))
        {
            return NMLanguage.Arabic;
        }
        else
        {
            // Any string that matches none of the constants ends here, including codes stored
            // through SetCustomLamguage. GetCustomLanguage returns such a code as the raw string.
            return NMLanguage.None;
        }
    }

    public void SetLanguage(NMLanguage language)
    {
        // The initial value is kept for NMLanguage.None and any enum value not tested below, so
        // those calls store string.Empty.
        string strLanguage = string.Empty;
        if (language == NMLanguage.Korean)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_KOREAN;
        }
        else if (language == NMLanguage.Japanese)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_JAPANESE;
        }
        else if (language == NMLanguage.English)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_ENGLISH;
        }
        else if (language == NMLanguage.Thai)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_THAI;
        }
        else if (language == NMLanguage.SimplifiedChinese)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_SIMPLIFIED_CHINESE;
        }
        else if (language == NMLanguage.TraditionalChinese)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_TRADITIONAL_CHINESE;
        }
        else if (language == NMLanguage.Turkish)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_TURKISH;
        }
        else if (language == NMLanguage.Arabic)
        {
            strLanguage = NMEditorConstants.NMLANGUAGE_ARABIC;
        }

        // The pref is written before the session manager is told, so if that call reads
        // KEY_LANGUAGE from PlayerPrefs, it sees the new value.
        PlayerPrefs.SetString(NMEditorConstants.KEY_LANGUAGE, strLanguage);

        NMEditorSessionManager.Instance.SetLanguage();
    }

    public string GetCustomLanguage()
    {
        // Returns the stored string unmapped, so codes outside the enum are visible here.
        return PlayerPrefs.GetString(NMEditorConstants.KEY_LANGUAGE);
    }

    public void SetCustomLamguage(string languageCode)
    {
        // The code is stored unchecked, in the same key that GetLanguage and SetLanguage use, so
        // it replaces any language chosen through the enum.
        PlayerPrefs.SetString(NMEditorConstants.KEY_LANGUAGE, languageCode);

        NMEditorSessionManager.Instance.SetLanguage();
    }
}

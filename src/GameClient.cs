using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;


using ICSharpCode.SharpZipLib.GZip;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography;

using DraveLio.IAP;
using DraveLio;

//최상단에 위치하는 GameClient 클래스
//모든 게임 처리하는 공간 
public partial class GameClient : MonoBehaviour
{
    public static string AppStoreURL_iOS = string.Empty;
    public static string AppStoreURL_Android = string.Empty;
#if FINAL_KOR_REAL
    private static string cdnRavenURLDirectory = "https://cdn.example/content/KOR";
#elif FINAL_GLOBAL_REAL
    private static string cdnRavenURLDirectory = "https://cdn.example/content/RU";
#elif FINAL_JP_REAL
    private static string cdnRavenURLDirectory = "https://cdn.example/content/JP";
#elif FINAL_TW_REAL
    private static string cdnRavenURLDirectory = "https://cdn.example/content/TW";
#else
	private static string cdnRavenURLDirectory        = "https://cdn.example/content/SANDBOX";

#endif
    private static string xmlFileExt = "xml";

    public static string _buildVer = $"_{GlobalVar.CURRENT_SERVER}_v{GlobalVar.GameVersion}";
    private static string urlInfoFileName = "url_info" + _buildVer;
    private static string chatServerInfoFileName = "chat_server_info" + _buildVer;
    private static string configFileName = "config" + _buildVer;
    private static string serverDownSetFileName = "server_down_set_info.txt";
    static float TimeoutSec			= 15f;

    private static GameClient _Instance;
    public static GameClient Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject obj;

                obj = GameObject.Instantiate(AssetBundleManager.Instance.GetUtility("GameClient")) as GameObject;
                obj.name = "GameClient";
                _Instance = obj.GetComponent<GameClient>();

                if (_Instance == null)
                {
                    _Instance = obj.AddComponent<GameClient>();
                }
            }

            return (_Instance);
        }
    }

    private static GameObject     Utility;
    private static GameObject     ComboTotalFrame;

    private static GameObject     tableData;

    private static GameObject     Utility_InGameInitializer;
    private static GameObject     Utility_InputDispatcher;    
    private static GameObject     Utility_EnenmyManager;
    public GameObject titleIamge;

    private static GameObject     OutGame_Tutorial;

    public UIStats           FirstStage;
    public UIStats           SecondStage;
    public UIStats           ThirdStage;

    public UIStats	         CurrentStage;
    public UIStats	         PrevStage;

    public System.Collections.Stack UIStage = new System.Collections.Stack();    //Back Key에서 사용하는 Stage Stack

    //자동로그인시 이슈로 인해 로비에 있는 이전정보 저장.
    public UIStats      broadcast_PrevStats;

    public DataManager DataManager;

    
    public static GuildManager  MyGuildManager;					// 길드 매니저
    public static ForbiddenWordManger MyForbiddenWordManger;		// 금칙어 매니저

    public static GuildWar.GuildWar_OutGameMan GuildWar_OutGameManager;//길드 라이드


    public static EventItemMnger MyEventItemMnger;          // 이벤트 아이템 매니저
    
    public static FriendManager MyFriendManager;

    public static BattleSystem BattleSystem { get; set; }

    public static NetworkCacheSystem NetworkCacheSystem { get; set; }

    public static HelperManager HelperManager { get; set; }

    public static TcpChatGameServer TcpChatGameServer{ get; set; }

    public static BossRaidManager BossRaidManager{ get; set; }

    public Encryption encryption;
    public static HttpGameServer_PacketDispatcher packetDispatcher;
    public RavLogAPI FenretoLogAPI { get; set; }

    private string certValue;
    public string CertValue
    {
        set 
        {   
            certValue = value;
        }
        get
        {
            return certValue;
        }
    }
    public static bool AgreeClause = false;
    public UIPolicyWeb policyWeb;

    public static ContentsOnOffData Contents_On_Off_Data;
    public static int UserReview_Chapter = 0;
    public static int UserReview_Stage = 0;
    public static int UserBMPageage_Level = 0;

    private string urlInfo;
    private string configInfo;
    private string serverType;
    private string chatServer;

    void Awake() 
	{
        ThirdParytSDKManager.instance.GrowMobileReportOpen();

        GlobalVar.GameVersion = NativeUtils.GetVersion();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            configInfo = GlobalVar.GameVersion + "_ios";
        }
        else
        {
            configInfo = GlobalVar.GameVersion + "_android";
        }
        urlInfo = GlobalVar.GameVersion;

        serverType = NativeUtils.GetServerType();
        _Instance = this;

        DontDestroyOnLoad(gameObject);

        OptionManager.Initialize_Language();
        InGameSave.Read_OptionData();
        CurrentStage = UIStats.e_MAIN;
        this.InitializeManager();
        this.certValue = string.Empty;

        NativeUtils.AddEventHandler(OnReceivedMessage);


        if (packetDispatcher == null)
        {
            packetDispatcher = gameObject.AddComponent<HttpGameServer_PacketDispatcher>();
        }
    }

    public void NextBI()
    {

        DummyDataManager.Instance = null;

        InGameData.Initialize();
        GlobalVar._init();

        if (titleIamge)
            titleIamge.SetActive(true);

        UIManager.Instance.Game_BI.Show(false);
        UIManager.Instance.ChatAlarm.Show(true);
        UIManager.Instance.ChatAlarm.obj.transform.localPosition = new Vector3(0.0f, -15.0f, 0.0f);
        UIManager.Instance.ChatAlarm.obj.SetActive(false);
        StartSleepTimeOut();

        StartFadeScreen();
        Coroutine Do_StartLogin = StartCoroutine(this.StartLogin());
    }

    IEnumerator StartLogin()
    {
        string 	uri 		= GlobalVar.Config_URL + configInfo + @"." + xmlFileExt;
        WWW 	configFile 	= new WWW(uri);
        float 	startTime	= 0f;

        while(false == configFile.isDone)
        {
            yield return null;
            startTime += Time.deltaTime;

            if (startTime >= TimeoutSec)
            {
                UIManager.Instance.Game_BI.SetText(StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_INFO_MSG));
                break;
            }
        }

        string 	SD_URI 	    = "file://" + Config_isExistFile(serverDownSetFileName);
        WWW 	SD_File 	    = new WWW(SD_URI);
        yield return SD_File;
        if( SD_File.error != null && SD_File.error.Length > 0 )
        {
            UnityEngine.Debug.Log(serverDownSetFileName + " : file is not exist~!!!");
            yield return new WaitForSeconds(0.1f);
            StartCoroutine( LoadLocalConfigFIle() );
        }
        else
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            if (!string.IsNullOrEmpty(SD_File.text))
                xmlDoc.InnerXml = SD_File.text;
            bool result = SetConfigData(xmlDoc);

            result = result ? CDMManager.Instance.CDM_Result() : result;

            if(!result)
                yield break;

            UIManager.Instance.Game_BI.SetText(StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_INFO_MSG));
        }

        if (configFile.error != null && configFile.error.Length > 0)
        {
                string content = StringTable.Get( StringData.STR_GAMECLIENT_CONFIG_DOWNLOAD_FAIL_RETRY_MSG );
                MessageBox.Show(null, content, true, Application.Quit, MessageBox.PopupDepth.RefPrefab);
                yield break;
        }
        else if ( Config_isExistFile(configFileName) != null )
        {
            StartCoroutine( LoadConfigFile() );
        }
        else
        {
            string content = StringTable.Get( StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG );
            MessageBox.Show(null, content, true, Application.Quit, MessageBox.PopupDepth.RefPrefab);
            yield break;
        }

        CDMManager.Instance.CDM_Work();
    }

    IEnumerator LoadServerDownSettingFile()
    {
        string SD_URI = "file://" + Config_isExistFile(serverDownSetFileName);
        UnityEngine.Debug.Log( SD_URI );
        WWW SD_File = new WWW(SD_URI);
        yield return SD_File;

        if (SD_File.error == null || SD_File.error.Length <= 0)
        {
            if ( Config_CheckFileDecode(SD_File.text) )
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.InnerXml = SD_File.text;

                if (Config_FileSave(SD_File.bytes, serverDownSetFileName))
                {
                    yield return new WaitForSeconds(0.1f);
                    yield return StartCoroutine(CheckServerDown(xmlDoc));
                }
                else
                {
                    yield return StartCoroutine(CheckServerDown(xmlDoc));
                }
            }
        }
    }

    IEnumerator CheckServerDown(XmlDocument xmlDoc)
    {
        XmlDocument xmlDoc2 = xmlDoc;
        XmlNode node = xmlDoc2.SelectSingleNode("server_down_set_info/the_server_session");
        XmlNode node2 = node.SelectSingleNode("key");
        string value = node2.Attributes.GetNamedItem("activation").Value;
        string value2 = node2.Attributes.GetNamedItem("startup_date").Value;
        string value3 = node2.Attributes.GetNamedItem("server_down_date").Value;

        UIManager.Instance.Game_BI.SetText(StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_INFO_MSG));
        string content;

        if ("true" == value.ToLower() && System.DateTime.Compare(System.DateTime.Now, System.DateTime.Parse(value2)) >= 0)
        {
            if (System.DateTime.Compare(System.DateTime.Now, System.DateTime.Parse(value3)) >= 0)
            {
                if (node != null)
                {
                    foreach (XmlNode node3 in node.ChildNodes)
                    {
                        if (node3.Name != "key")
                        {
                            string text = node3.Attributes.GetNamedItem("activation").Value;
                            string value4 = node3.Attributes.GetNamedItem("startup_date").Value;
                            string value5 = node3.Attributes.GetNamedItem("server_down_date").Value;

                            if ("true" == text.ToLower() && System.DateTime.Compare(System.DateTime.Now, System.DateTime.Parse(value4)) >= 0)
                            {   //이벤트 데이터 입력.

                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {


                content = StringTable.Get(StringData.STR_MAINTENANCE_DESC_MAIN);

                MessageBox.Show(null, content, true, Application.Quit, MessageBox.PopupDepth.RefPrefab);
                yield break;
            }
        }

        yield break;
    }

    /// <summary>config선언</summary>
    IEnumerator LoadConfigFile()
    {
        Debug.Log("[LoadConfigFile] : [" + configFileName + "]");
        string uri = "file://" + GetConfigInfoFilePath(configFileName, xmlFileExt, false);
        Debug.Log("[LoadConfigFile] Uri : [" + uri + "]");

        WWW file = new WWW(uri);

        while (!file.isDone)
        {
            yield return null;
        }

        if (file.error == null || file.error.Length <= 0)
        {

        }
        else
        {
            string content = StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG);
            MessageBox.Show(null, content, true, Application.Quit, MessageBox.PopupDepth.RefPrefab);
        }
    }

    IEnumerator LoadLocalConfigFIle()
    {
        string uri = "file://" + Config_isExistFile(configFileName);
        UnityEngine.Debug.Log(uri);
        WWW file = new WWW(uri);
        while (!file.isDone)
        {
            yield return null;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        if (!string.IsNullOrEmpty(file.text))
            xmlDoc.InnerXml = file.text;
        bool result = SetConfigData(xmlDoc);
        if(!result)
            yield break;

        result = result ? DataManager.Instance.LoadFromDirectory(file) : result;
        if(!result)
            yield break;

        result = result ? SCPManager.Instance.SetLocalConfigData() : result;

        if (!result)
        {
            Config_onNoFile();
            yield break;
        }

        result = result ? CT_TableManager.Instance.SetLocalConfigData() : result;

        if (!result)
        {
            Config_onNoFile();
            yield break;
        }

    }

    private bool SetConfigData(XmlDocument xmlDoc)
    {
        if (xmlDoc == null)
        {
            return false;
        }

        try
        {

            XmlNode xmlAppNode = xmlDoc.SelectSingleNode(GlobalVar.APPCONFIG_ROOT_NODE_ID);

            XmlNode nodeContentsOnOff = xmlAppNode.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_ID);
            SetContentsOnOff(nodeContentsOnOff);
            XmlNode nodeUserReview = xmlAppNode.SelectSingleNode(GlobalVar.APPCONFIG_USERREVIEW_ID);
            SetUserReviewData(nodeUserReview);
        }
        catch //format error
        {

            string content = StringTable.Get(StringData.STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG) + "\n" + "format error";
            MessageBox.Show(null, content, true, (()=> { IxvaVelDraveLioHandler.Instance.Restart_App(); }) , MessageBox.PopupDepth.RefPrefab);
            return false;
        }

        return true;
    }

    void SetContentsOnOff(XmlNode _Node)
    {
        if (_Node == null)
        {
            return;
        }

        string content;

        XmlNode xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_COUPON_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Coupon = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_FRIENDSHIPSEND_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_FriendShipSend = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_SNSCONNECT_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_SNSConnect= (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_REVIEW_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Review = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_ERROCODE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_ErrorCode = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_FACEBOOKFRIEND_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_FacebookFriend = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_CRYSTALTAB_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_ShopCrystalTab = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_BOSSRAID_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_BossRaid = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_PVP_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_PvP = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_GUILD_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Guild = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_ADVENTURE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Adventure = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_QUEST_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Quest = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_DAILYADVENTURE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_DailyAdventure = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_SMITHY_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Smithy = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_RANDOMPACKAGE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_RandomPackage = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_MONTHFIRSTPACKAGE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_MonthFirstPackage = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_PERIODBMPACKAGE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_PeriodBMPackage = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }
        
        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_TICKEVENT_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_TicketEvent = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false;
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_WARNINGMESSAGEFORGUESTUSER_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_WarningMessageForGuestUser = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_ENGLISH_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_English = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_FRENCH_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_French = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_GERMAN_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_German = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_ITALIAN_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Italian = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_SPANISH_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Spanish = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_PORTUGUESE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Portuguese = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_TAIWANESE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Taiwanese = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_KOREAN_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Korean = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_CHINESE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Chinese = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_JAPANESE_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Japanese = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_TURKISH_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Turkish = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_THAI_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Thai = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_INDONESIAN_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Indonesian = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

        xmlNode = _Node.SelectSingleNode(GlobalVar.APPCONFIG_CONTENTS_ONOFF_RUSSIAN_ID);
        if (xmlNode != null)
        {
            content = xmlNode.Attributes.GetNamedItem(GlobalVar.APPCONFIG_ENABLE_ID).Value;
            GameClient.Contents_On_Off_Data.Contents_On_Off_Russian = (content.ToLower() == GlobalVar.TRUE_STRING) ? true : false; 
        }

    }


    private UnityEngine.Color sPrevColor = UnityEngine.Color.black;
    public  bool _skuListInit = false;
    public  List<IAPSku> _mSkuList = new List<IAPSku>();


    [HideInInspector]
    public eInGameUIStats InGameUIStats;
    [HideInInspector]
    public eMessageStats  MessageStats;

    [HideInInspector]
    public bool isBackState;                   // Back key에 사용됩니다.

    [HideInInspector]
    public bool isMsgCurType;                  // 쪽지 탭상태


    [HideInInspector]
    public bool isShopGoldTab;                 // 상점 탭상태
    [HideInInspector]
    public GameObject PostLotteryPopup;        // 답장 뽑기 팝업
    [HideInInspector]
    public GameObject OneGachaPopup;           // 상점 뽑기 팝업
    [HideInInspector]
    public bool isGameStart;
    [HideInInspector]
    public bool isDetailPopup;
    public bool _isSocialCharacterSelectPopup;
    public bool _isPatch;
    public bool _isAttendance;
    public bool _isSlectCharacter;
    public bool _isViewLevel;
    public bool _isGamePlay;
    static int TorraLorMakeCnt = 0;
    static int TorraLorReleaseCnt = 0;
    static int TorraLorErrorCnt = 0;
    private Dictionary<string, WeakReference[]> attackedSounds = new Dictionary<string, WeakReference[]>();
    public bool fenretoIAPInitFiinish = false;

    private Texture2D fadeTexture;
    private UnityEngine.Color fadeColor;
    private UnityEngine.Color fadeTargetColor;
    private float fadeStartTime;
    private float fadeTargetTime;

    public bool LoadStage = true;

    private bool isAchievementUpdateProgress = false;
    private bool isAchievementFirstLoad = false;

    public static float LoadingProgress;

    private IngameEnterFuncPointer IngameEnterFunc;
    private int nPrevMask;
    private int nPrevUIMask;
    private PVPGameMode _pvpGameModeInfo;
    public bool patchCompleted;
}

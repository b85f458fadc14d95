using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;

#if UNITY_IPHONE
#endif

public partial class GameClient : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(.3f);

        string result = NativeUtils.UpdateNetworkState();
        bool connect = NativeUtils.internetConnected;

        while( ! connect )
        {
            titleIamge.SetActive(true);

            bool isConnect = false;
            GameL.MessageBox p = GameL.MessageBox.Show( string.Empty, LoginStringTable.Get( 212627), true, LoginStringTable.Get( 212662), LoginStringTable.Get( 8545),
                                                       () => {
                isConnect = true;
                UIManager.Instance.StartIndicator( LoginStringTable.Get( 214772) );
            },
                                                       () => {
                MessageBox d = MessageBox.Show(string.Empty, LoginStringTable.Get( 212914), true, () => {
                    isConnect = true;
                    IxvaVelDraveLioHandler.Instance.Restart_App();
                }, MessageBox.PopupDepth.RefPrefab );

            }, MessageBox.PopupDepth.RefPrefab);

            while(!isConnect) yield return new WaitForSeconds(.5f);

            yield return new WaitForSeconds(5);

            result = NativeUtils.UpdateNetworkState ();
            connect = NativeUtils.internetConnected;

            UIManager.Instance.StopIndicator();
        }
        // 서버다운 셋팅
        IIndicator indi = IndicatorManager.StartIndicator(string.Empty, false, true);
        yield return StartCoroutine( LoadServerDownSettingFile() );

        indi.Stop();
        indi = IndicatorManager.StartIndicator(string.Empty, false, true);
        yield return StartCoroutine( LoadURLInfoFile() );

        indi.Stop();
        indi = IndicatorManager.StartIndicator(string.Empty, false, true);
        yield return StartCoroutine( LoadChatInfoFile() );

        indi.Stop();

        URLSetting.SetURL();

        indi = IndicatorManager.StartIndicator(string.Empty, false, true);
        yield return StartCoroutine( LoadConfigFile() );

        indi.Stop();

        URLSetting.SetChat();

        yield return new WaitForSeconds(1f);

        {
            bool resultSession = NMSession.CreateSession();
            NMSession.GetInstance().SignIn(IxvaVelDraveLioHandler.Instance.OnSignIn);

            //DEBUG & RELEASE 모드인경우 로그끄고 배포하기
            if(Application.platform != RuntimePlatform.Android &&
               Application.platform != RuntimePlatform.IPhonePlayer)
            {
                NMConfiguration.SetUseLog(false);
            }
        }

        
        bool signInNM_1 = false;
        
        while (IxvaVelDraveLioHandler.Instance.signedIn == false)
        {
            if (IxvaVelDraveLioHandler.Instance.signedFail)
            {
                // 로그인 상태 콜백 재설정
                signInNM_1 = true;
                IxvaVelDraveLioHandler.Instance.signedIn = true;
            }

            yield return null;
        }

        if (signInNM_1)
        {
            IxvaVelDraveLioHandler.Instance.signedIn = false;

            bool flag = false;
            GameL.MessageBox.Show (null, LoginStringTable.Get(57189), true, () =>
            {
                flag = true;
                IxvaVelDraveLioHandler.Instance.Restart_App();
            }, MessageBox.PopupDepth.RefPrefab);

            while (flag == false)
            {
                yield return new WaitForSeconds(.5f);
            }

            yield break;
        }

        yield return StartCoroutine(StartPatch());

        GoServerConnection();

        yield return null;
    }

#if UNBUILT_COPY
    // A second copy of LoadServerDownSettingFile/CheckServerDown (the /Config format). The copy in
    // GameClient.cs is the one built: it reads server_down_set_info.txt, which the boot ships.
    IEnumerator LoadServerDownSettingFile()
    {
        string serverDownSetting = Application.dataPath + "/Raw/" + configInfo;

        if(File.Exists(serverDownSetting))
        {
            XmlDocument serverDownSettingDoc = new XmlDocument();
            serverDownSettingDoc.LoadXml(File.ReadAllText(serverDownSetting));
            
            bool c = SetConfigData(serverDownSettingDoc);
        }

        yield break;
    }

    IEnumerator CheckServerDown(XmlDocument xmlDoc)
    {
        if (xmlDoc == null)
            yield break;

        bool isConnect = false;

        try
        {
            XmlNode config = xmlDoc.SelectSingleNode("/Config");

            string serverStatus = config.SelectSingleNode("serverStatus").InnerText;
            string serverDownMessage = config.SelectSingleNode("serverDownMessage").InnerText;
            string scheduleStart = config.SelectSingleNode("scheduleStart").InnerText;
            string scheduleEnd = config.SelectSingleNode("scheduleEnd").InnerText;
            string serverName = config.SelectSingleNode("serverName").InnerText;
            string zone = config.SelectSingleNode("zone").InnerText;

            serverType = serverName;
            NMConfiguration.SetZone(zone);

            DateTime scheduleStartDate = DateTime.ParseExact(scheduleStart, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            DateTime scheduleEndDate = DateTime.ParseExact(scheduleEnd, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

            if(serverStatus.Equals("ON"))
            {
                if( DateTime.UtcNow > scheduleStartDate &&
                   DateTime.UtcNow < scheduleEndDate)
                {
                    MessageBox.Show (null, serverDownMessage, true, () => {
                        
                        IxvaVelDraveLioHandler.Instance.Restart_App();
                        isConnect = true;
                        
                    }, MessageBox.PopupDepth.RefPrefab);
                }
                // 로그인 가능
                else
                {
                    yield break;
                }
            }
            // 로그인 가능
            else if(serverStatus.Equals("OFF"))
            {
                isConnect = true;
            }
        }
        catch (Exception e)
        {
            CrittercismAndroid.LeaveBreadcrumb("CheckServerDown exception");
            CrittercismAndroid.LogHandledException(e);
            yield break;
        }

        while (isConnect == false)
        {
            yield return new WaitForSeconds (.5f);
        }
    }

#endif

    public IEnumerator GotoPlatformUnSupportScene()
    {
        UIManager.Instance.showLoginPanel(false);

        if(titleIamge)
            titleIamge.SetActive(false);

        DestroyServerConnectionGameObject();
        
        yield return Application.LoadLevelAsync( (int)SCENE.PlatFormUnSupport );
    }

    private IEnumerator _GoServerConnection (bool firstUser)
    {
        yield return StartCoroutine(AssetBundleManager.Instance.LoadCharacterSelectScene_BundleProc());

        BannedStringManager.Load();
        
        if(!firstUser)
        {
            Coroutine cor = StartCoroutine(AssetBundleManager.Instance.LoadBasicGameSceneBundleProc());
            UIManager.Instance.Loading.Show(true);
            if(UIManager.Instance.Loading.obj)
            {
                UIManager.Instance.Loading.obj.transform.localPosition = new Vector3(0, 0, -1000);
            }
            GoOutGame();
            
        }
        else
        {
            GoCreateAccount();
        }
    }

    private IEnumerator goOutGameCoroutine()
    {
        yield return Application.LoadLevelAsync( (int)SCENE.VideoLogo );
        
        UIManager.Instance.Loading.Show(false);
        StartCoroutine(Beging_Quick_Send_LoadingMain());
    }

    private IEnumerator _goOutGameByPartialResource(string name)
    {
        yield return StartCoroutine(AssetBundleManager.Instance.LoadPartialInGameBundlesProc());

        yield return Application.LoadLevelAsync(name);
    }

    private IEnumerator _goOutGameByPartialResource(int idx)
    {
        yield return StartCoroutine(AssetBundleManager.Instance.LoadPartialInGameBundlesProc());
        
        yield return Application.LoadLevelAsync (idx);
    }

    public IEnumerator PlayBackGroundMusic(string path, AudioSource audiosource, float volume)
    {
        WWW www = new WWW(SecretGlobal.GetScriptSoundPath() + path);
        while(!www.isDone)
        {
            yield return null;
        }
        if(www.audioClip != null)
        {
            if (audiosource != null)
            {
                audiosource.PlayOneShot(www.audioClip, volume);
            }
        }
        www.Dispose();
    }

    public IEnumerator ShowTip()
    {
        int count = 0;        
        while (true)
        {
            yield return new WaitForSeconds(150);

            if (GlobalVar.TipTable != null && GlobalVar.TipTable.Count > 0)
            {
                count = UnityEngine.Random.Range(0, GlobalVar.TipTable.Count);
                Chat_Funtor.AddSystemChat(GlobalVar.TipTable[count], Chat_Funtor.ESystemType._Tip);
            }

            yield return new WaitForSeconds(150);
        }
    }
}

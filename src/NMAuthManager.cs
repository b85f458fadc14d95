  /*
   * A lazily created singleton that holds the player ID, game token and a cipher dictionary, and
   * sends form POST requests to an auth server. Each request method builds its URL from the
   * DM_MP_UTOKEN_NEW constant, starts a coroutine on NMUnity's controller, and returns the WWW at
   * once. The coroutine waits for the response, then passes the text to a ProcessData overload or
   * reports the error through the callback. GetFacebookPlayerID and GetChannelIDs send the stored
   * gameToken and playerID, so those must be set before either is called.
   */
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using LitJson;
  using UnityEngine;
  
  public partial class NMAuthManager
  {
      private static NMAuthManager instance;
      private string playerID;
      private string gameToken;
      /// <summary>
      /// The constructor creates this, and CipherDataDic hands it out by reference, so callers
      /// change this same dictionary.
      /// </summary>
      private Dictionary<NMCipherType, NMCipher> cipherDataDic;
  
      private NMAuthManager(){
          cipherDataDic = new Dictionary<NMCipherType, NMCipher>();
      }
      
      /// <summary>
      /// Gets the instance.
      /// </summary>
      /// <value>
      /// The instance.
      /// </value>
      public static NMAuthManager Instance
      {
          get
          {
              if(instance == null)
              {
                  instance = new NMAuthManager();
              }
              return instance;
          }
      }
  
      public Dictionary<NMCipherType, NMCipher> CipherDataDic
      {
          get{ return cipherDataDic; }
      }
      
      public string PlayerID
      {
          get{ return playerID; }
          set { playerID = value; }
      }
      
      public string GameToken
      {
          get{ return gameToken; }
          set { gameToken = value; }
      }
      
      /// <summary>
      /// Returns null with no callback when there is no controller, and null with a
      /// PROCESSING_FAILED callback when the constant table is empty. Otherwise it returns the
      /// running WWW, and the result is delivered later.
      /// </summary>
      public WWW SignIn(string accessToken, SignInDelegate callback)
      {
          if(NMUnity.Instance.Controller == null)
          {
              return null;
          }
  
          if(NMGMC2ServiceManager.Instance.GetConstantDic().Count == 0)
          {
              // For a non-null callback the type test always holds, so only a null callback skips
              // the report.
              if(callback != null && callback is SignInDelegate)
              {
                  NMResult result = new NMResult("NMAuthManager.SignIn", NMErrorType.PROCESSING_FAILED, "NMGMC2ServiceManager.Instance.GetConstantDic().Count == 0");
                  callback(result);
                  NMLog.Log("DraveLio Auth :: SignIn =>" + result + " Failed.");
              }
              
              return null;
          }
          
          //// 0. 서버 URL 조립하기.
          string resultURL = NMGMC2ServiceManager.Instance.GetConstantDic()["DM_MP_UTOKEN_NEW"];
          // The {1} placeholder becomes soa/auth, so a base of X/{1} gives the final URL
          // X/soa/auth/signIn. A null base still yields the bare path /signIn, because
          // concatenation treats null as empty.
          if(resultURL != null )
          {
              resultURL  = resultURL.Replace("{1}","soa/auth");
          }
          resultURL  += "/signIn";
          
          NMLog.Log("Auth SignIn Request URL ::" + resultURL);
          
          
          
          //// 1. 요청 데이터 구성 하기.
          WWWForm form = new WWWForm();
          form.AddField("gameCode",NMConfiguration.GetGameCode());
          // GetChannelIDs sends -1 here to the same getFacebookPlayerID endpoint.
          form.AddField("methodday",1);
          form.AddField("serviceToken",accessToken);
          
          //// 2. Request Header 구성.
          Dictionary<string, string> headers = new Dictionary<string, string>();
          // Headers passed to the WWW constructor are used in place of form.headers, so the form
          // content type is set by hand.
          headers["Content-Type"] = "application/x-www-form-urlencoded";
          headers["User-Agent"] = "Fenreto/MGToJSON";
          
          //// 3. 서버로 요청.
          WWW www = new WWW(resultURL, form.data, headers);   
          // The coroutine runs on the controller's MonoBehaviour and stops if that object is
          // destroyed or deactivated, in which case the callback is never called.
          Coroutine coroutine = NMUnity.Instance.Controller.StartCoroutine (WaitForSignIn(www, callback));
          return www;
      }
      
      private IEnumerator WaitForSignIn(WWW www, SignInDelegate callback)
      {
          // Wait for download to complete
          yield return www;
          
          NMLog.Log("DraveLio Auth SignIn response ::" + www.text + "\n" + www.error );
          // A null error means only that the request completed; judging the response body is left
          // to ProcessData, chosen by this callback's type.
          if( www.error == null )
          {
              ProcessData(www.text, callback);
          }else{
              
              if(callback != null && callback is SignInDelegate){
                  NMResult result = new NMResult("NMAuthManager.SignIn", NMErrorType.PROCESSING_FAILED, www.error);
                  callback(result);
                  NMLog.Log("DraveLio Auth :: SignIn =>" + result + " Failed.");
              }
          }
      }
      
      /// <summary>
      /// Sends one platform log with the sign-in log type, the game code and an empty extra-info
      /// entry.
      /// </summary>
      private void SendSignInPlatformLog(){
          Dictionary<string, object> additionals = new Dictionary<string, object>();
          additionals.Add(NMLogDefine.PLATFORM_LOG_LOGTYPE_KEY, NMLogDefine.PLATFORM_LOG_LOGTYPE_SIGNIN);
          additionals.Add(NMLogDefine.PLATFORM_LOG_GAMECODE_KEY, NMConfiguration.GetGameCode());
          additionals.Add(NMLogDefine.PLATFORM_LOG_EXTRAINFO_KEY, string.Empty);
          NMLogManager.Instance.SendPlatformLog(NMLogDefine.PLATFORM_LOG_TRAKING_TYPE_PLATFORM, NMLogDefine.PLATFORM_LOG_SERVICE_TYPE_SDK_PLATFORM, additionals);
      }

      /// <summary>
      /// Unlike SignIn, this does not check that the constant table is non-empty before indexing
      /// it.
      /// </summary>
      public WWW GetFacebookPlayerID(List<NMFacebookProfile> facebookProfileList, GetFacebookPlayerIDDelegate callback)
      {
          if(NMUnity.Instance.Controller == null)
          {
              return null;
          }
          
          //// 0. 서버 URL 조립하기.
          string resultURL = NMGMC2ServiceManager.Instance.GetConstantDic()["DM_MP_UTOKEN_NEW"];
          if(resultURL != null )
          {
              resultURL  = resultURL.Replace("{1}","soa/auth");
          }
          resultURL  += "/getFacebookPlayerID";
              
          
          //// 1. 요청 데이터 구성 하기.
          WWWForm form = new WWWForm();
          form.AddField("gameCode",NMConfiguration.GetGameCode());
          form.AddField("methodday",1);
          form.AddField("gameToken", gameToken);
          form.AddField("playerID",playerID);
          
          string memberList = null;
          // Joins the profiles' FacebookID values with KEY_CONCAT and no trailing separator, so A,
          // B and C give A+KEY_CONCAT+B+KEY_CONCAT+C. An empty list leaves memberList null, and a
          // null list throws here.
          foreach(NMFacebookProfile profile in facebookProfileList)
          {
              if(memberList == null)
              {
                  memberList = profile.FacebookID;
              }
              else
              {
                  memberList = memberList + NMCoreConstant.KEY_CONCAT + profile.FacebookID;
              }
          }
          form.AddField("memberList", memberList);
         
          //// 2. Request Header 구성.
          Dictionary<string, string> headers = new Dictionary<string, string>();
          headers["Content-Type"] = "application/x-www-form-urlencoded";
          headers["User-Agent"] = "Fenreto/MGToJSON";
          
          //// 3. 서버로 요청.
          WWW www = new WWW(resultURL, form.data, headers);   
          // The profile list travels with the request and is handed to ProcessData together with
          // the response text.
          Coroutine coroutine = NMUnity.Instance.Controller.StartCoroutine (WaitForGetFacebookPlayerID(www, facebookProfileList, callback));
          return www;
      }
      
      private IEnumerator WaitForGetFacebookPlayerID(WWW www, List<NMFacebookProfile> facebookProfileList, GetFacebookPlayerIDDelegate callback)
      {
          // Wait for download to complete
          yield return www;
          
          //서버로 처리 성공
          if( www.error == null )
          {
              ProcessData(www.text, facebookProfileList, callback);
          }else{
              
              if(callback != null && callback is GetFacebookPlayerIDDelegate)
              {
                  NMResult result = new NMResult("NMAuthManager.SignIn", NMErrorType.PROCESSING_FAILED, www.error);
                  callback(result,null);
                  NMLog.Log("DraveLio Auth :: GetFacebookPlayerID =>" + result + " Failed.");
              }
          }
      }

      public WWW GetChannelIDs(List<string> playerIDList, GetChannelIDDelegate callback)
      {
          if(NMUnity.Instance.Controller == null)
          {
              return null;
          }
          
          //// 0. 서버 URL 조립하기.
          string resultURL = NMGMC2ServiceManager.Instance.GetConstantDic()["DM_MP_UTOKEN_NEW"];
          if(resultURL != null )
          {
              resultURL  = resultURL.Replace("{1}","soa/auth");
          }
          resultURL  += "/getFacebookPlayerID";
          
          
          //// 1. 요청 데이터 구성 하기.
          WWWForm form = new WWWForm();
          form.AddField("gameCode",NMConfiguration.GetGameCode());
          // Same endpoint and form as GetFacebookPlayerID, except that methodday is -1 and the
          // member list holds player IDs.
          form.AddField("methodday",-1);
          form.AddField("gameToken", gameToken);
          form.AddField("playerID",playerID);
          
          string memberList = null;
          // This loop variable hides the playerID field only inside the loop; the field was
          // already added to the form above.
          foreach(string playerID in playerIDList)
          {
              if(memberList == null)
              {
                  memberList = playerID;
              }
              else
              {
                  memberList = memberList + NMCoreConstant.KEY_CONCAT + playerID;
              }
          }
          form.AddField("memberList", memberList);
          
          //// 2. Request Header 구성.
          Dictionary<string, string> headers = new Dictionary<string, string>();
          headers["Content-Type"] = "application/x-www-form-urlencoded";
          headers["User-Agent"] = "Fenreto/MGToJSON";
          
          //// 3. 서버로 요청.
          WWW www = new WWW(resultURL, form.data, headers);   
          Coroutine coroutine = NMUnity.Instance.Controller.StartCoroutine (WaitForGetChannelIDs(www, callback));
          return www;
      }
      
      private IEnumerator WaitForGetChannelIDs(WWW www, GetChannelIDDelegate callback)
      {
          // Wait for download to complete
          yield return www;
          
          //서버로 처리 성공
          if( www.error == null )
          {
              // Resolves to the ProcessData overload that takes a GetChannelIDDelegate.
              ProcessData(www.text, callback);
          }else{
              
              if(callback != null && callback is GetChannelIDDelegate)
              {
                  NMResult result = new NMResult("NMAuthManager.SignIn", NMErrorType.PROCESSING_FAILED, www.error);
                  // On failure the list argument is null, as in the other lookup's error path.
                  callback(result,null);
                  NMLog.Log("DraveLio Auth :: GetChannelIDs =>" + result + " Failed.");
              }
          }
      }
      
      /// <summary>
      /// Callbacks receive an NMResult and, for the two lookups, a list that the error paths leave
      /// null.
      /// </summary>
      public delegate void SignInDelegate(NMResult result);
      public delegate void GetFacebookPlayerIDDelegate(NMResult result, List<NMFacebookProfile> facebookProfileList);
      public delegate void GetChannelIDDelegate(NMResult result, List<string> channelIDList);
  }

  /*
   * A Unity component singleton that forwards IIAP calls to native functions linked into the app
   * through __Internal. Each call stores the listener in one static field, then passes the native
   * side this object's name and the name of an on* handler. Those public handlers take one string
   * and pass it unchanged to the stored listener with the matching CallbackType. Both createIAP
   * overloads make no native call and report OK at once.
   */
  using System;
  using System.Runtime.InteropServices;
  using UnityEngine;
  
  namespace DraveLio.IAP
  {
      internal sealed class IOSRaven : MonoBehaviour, IIAP
      {
          private static IOSRaven _instance;
          /// <summary>
          /// The GameObject created by Instance gets this name, and the same string is passed as
          /// the target to every native call that takes one.
          /// </summary>
          private static string objectName = "IOSRavenObject";
          /// <summary>
          /// This field is static and shared by all operations, so a later call replaces the
          /// listener that any pending native response will reach.
          /// </summary>
          private static OnCallback callback;
          //we call this from Unity
          [DllImport ("__Internal")] private static extern void _setSkuZone(string _zone);
          [DllImport ("__Internal")] private static extern void _startupSkuService(string _gamecode);
          [DllImport ("__Internal")] private static extern void _initialize(string _object, string _callback);
          [DllImport ("__Internal")] private static extern void _purchase(string _object, string _callback, string _tid, string _itemid);
          [DllImport ("__Internal")] private static extern void _getReaminTransactions(string _object, string _callback);
          [DllImport ("__Internal")] private static extern void _consume(string _object, string _callback, string _purchases);
          [DllImport ("__Internal")] private static extern void _skuList(string _object, string _callback, string _info);
  
      
          private void Awake()
          {
          }
          
          /// <summary>
          /// Looks for an existing IOSRaven in the scene before creating one. Only a created object
          /// is kept across scene loads, and only that one is sure to carry objectName.
          /// </summary>
          public static IOSRaven Instance
          {
              get
              {
                  if (null == _instance)
                  {
                      _instance = FindObjectOfType(typeof(IOSRaven)) as IOSRaven;
              
                      if (null == _instance)
                      {
                          _instance = new GameObject(objectName).AddComponent<IOSRaven>();
                          DontDestroyOnLoad(_instance);
                      }
                  }
                  
                  return _instance;
              }
          }
          
  #region IIAP implementation
          public void setSkuZone(string zone)
          {
              _setSkuZone(zone);
          }
          
          /// <summary>
          /// The store type is ignored; only the game code reaches the native side.
          /// </summary>
          public void startupSkuService(StoreType storeType, string gameCode)
          {
              _startupSkuService(gameCode);
          }
          
          public void createIAP(StoreType storeType, bool debuggable, OnCallback listener)
          {
              callback = listener;
              
              IAPResult result = new IAPResult(ResultCode.OK, "iOS Store");
              callback.onResponse(CallbackType.CREATE, result.toJSONString());
          }
          
          public void createIAP(string storeType, bool debuggable, OnCallback listener)
          {
              callback = listener;
              
              IAPResult result = new IAPResult(ResultCode.OK, "iOS Store");

              callback.onResponse(CallbackType.CREATE, result.toJSONString());
          }
          
          /// <summary>
          /// The application id is not used.
          /// </summary>
          public void initialize(string applicationId, OnCallback listener)
          {
              callback = listener;
  
              // The handler names passed here and below are the names of this class's on* methods,
              // so renaming a method means changing its string too.
              _initialize(objectName, "onInitialize");
          }
          
          public void getRemainTransactions(OnCallback listener)
          {
              callback = listener;
              _getReaminTransactions(objectName, "onGetRemainTransactions");
              
          }
          
          public void consumeItems(string purchases, OnCallback listener)
          {
              callback = listener;
              _consume(objectName, "onConsumeItems", purchases);
          }
          
          public void purchase(string itemInfo, long transactionId, OnCallback listener)
          {
              callback = listener;
              
              // Only the product id is read from the item info. The transaction id is passed as
              // its decimal string, so 1024 becomes "1024".
              string itemId = JSONParser.getValue(ItemKeys.PRODUCT_ID, itemInfo);

              _purchase(objectName, "onPurchase", transactionId.ToString(), itemId);
          }
          
          public void skuList(string skuInfo, OnCallback listener)
          {
              callback = listener;

              _skuList(objectName, "onSkuList", skuInfo);
          }



          public void onCreateIAP(String response)
          {
              callback.onResponse(CallbackType.CREATE, response.ToString());
          }
        
          /// <summary>
          /// A null response throws at ToString, and with no listener stored yet, onResponse throws
          /// as well.
          /// </summary>
          public void onInitialize(String response)
          {
              callback.onResponse(CallbackType.INITIALIZE, response.ToString());
          }
          
          public void onGetRemainTransactions(String response)
          {
              callback.onResponse(CallbackType.GETREMAIN, response.ToString());
          }
          
          public void onConsumeItems(String response)
          {
              callback.onResponse(CallbackType.CONSUME, response.ToString());
          }
          
          public void onPurchase(String response)
          {
              callback.onResponse(CallbackType.PURCHASE, response.ToString());
          }
          
          public void onSkuList(String response)
          {
              callback.onResponse(CallbackType.SKULIST, response.ToString());
          }

  #endregion
      }
  }

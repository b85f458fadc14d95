  /*
   * A Unity component, reached through a lazily created singleton, that answers the IIAP calls
   * without any store behind them. Both createIAP overloads report NO_SUPPORTED_API at once with a
   * fixed store label, and most other calls only store the listener. purchase parses the item JSON
   * into the transaction, user and product fields and reports only failures; a valid request gets
   * no response at all. makePurchaseData then combines those fields with the application id from
   * initialize and the store type from the StoreType overload of createIAP into a Purchase JSON
   * string, so its data is complete only after those calls.
   */
  using System;
  using System.Text;
  using UnityEngine;
  using LitJson;
  
  namespace DraveLio.IAP
  {
      internal sealed class FacebookRaven : MonoBehaviour, IIAP
      {
          // Dummy!!
  
          private static FacebookRaven _instance;
          private static string objectName = "FacebookRavenObject";
    
          /// <summary>
          /// Every method that takes a listener replaces this, so only the listener of the latest
          /// call receives responses.
          /// </summary>
          private OnCallback callback;
          /// <summary>
          /// Only the StoreType overload of createIAP sets this; the string overload leaves it as
          /// it was, which is null if it was never set.
          /// </summary>
          private string storeType;
  
  
      
          /// <summary>
          /// These four fields are filled by initialize and purchase and read later by
          /// makePurchaseData.
          /// </summary>
          private string applicationId;
          private long transactionId;
          private string userId;
          private string itemId;
        
          private void Awake()
          {
          }
          
          /// <summary>
          /// Returns the stored instance, else a FacebookRaven already in the scene, else a new
          /// GameObject with one attached; only a newly created object is kept across scene loads.
          /// </summary>
          public static FacebookRaven Instance
          {
              get
              {
                  if (null == _instance)
                  {
                      _instance = FindObjectOfType(typeof(FacebookRaven)) as FacebookRaven;
              
                      if (null == _instance)
                      {
                          _instance = new GameObject(objectName).AddComponent<FacebookRaven>();
                          DontDestroyOnLoad(_instance);
                      }
                  }
                  
                  return _instance;
              }
          }
          
  #region IIAP implementation
          public void setSkuZone(string zone)
          {
          }
          
          public void startupSkuService(StoreType storeType, string gameCode)
          {
          }
          
          /// <summary>
          /// The response is sent before the method returns, so a null listener makes onResponse
          /// throw a NullReferenceException.
          /// </summary>
          public void createIAP(StoreType storeType, bool debuggable, OnCallback listener)
          {
              this.storeType = storeType.ToString();
              
              callback = listener;
              
              IAPResult result = new IAPResult(ResultCode.NO_SUPPORTED_API, "Facebook Store");
              callback.onResponse(CallbackType.CREATE, result.toJSONString());
          }
          
          public void createIAP(string storeType, bool debuggable, OnCallback listener)
          {
              callback = listener;
              
              IAPResult result = new IAPResult(ResultCode.NO_SUPPORTED_API, "Facebook Store");

              callback.onResponse(CallbackType.CREATE, result.toJSONString());
          }
          
          /// <summary>
          /// No response is sent; the id becomes both APP_ID and applicationId in makePurchaseData.
          /// </summary>
          public void initialize(string applicationId, OnCallback listener)
          {
              this.applicationId = applicationId;

              callback = listener;

          }
          
          public void getRemainTransactions(OnCallback listener)
          {
              callback = listener;
          }
          
          public void consumeItems(string purchases, OnCallback listener)
          {
              callback = listener;
          }
          
          public void purchase(string itemInfo, long transactionId, OnCallback listener)
          {
              this.transactionId = transactionId;

              callback = listener;
              
              try
              {
                  JsonData jd = JsonMapper.ToObject(itemInfo);
                  
                  userId = jd[ItemKeys.ACCOUNT_SEQ].ToString();
                  itemId = jd[ItemKeys.PRODUCT_ID].ToString();
              }
              catch(Exception e)
              {
                  // This runs on malformed JSON or a failed key read. By then transactionId is
                  // already overwritten, and if only the product read fails, userId holds the new
                  // value while itemId keeps the previous one. The exception text goes only to the
                  // console.
                  IAPResult error = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception!! - ");
                  callback.onResponse(CallbackType.PURCHASE, error.toJSONString());
                  Console.WriteLine(e.ToString());
                  return;
              }
              
              // A zero transaction id, or a null or zero-length id, gives PARAMETER_INVALIDATE.
              // For example, transactionId 7 with both ids non-empty passes the check, and the
              // method returns with no callback.
              if (this.transactionId == 0 || userId == null || userId.Length <= 0 || itemId == null || itemId.Length <= 0)
              {
                  //param invalidate.
                  IAPResult error = new IAPResult(ResultCode.PARAMETER_INVALIDATE, "param is empty.");
                  this.callback.onResponse(CallbackType.PURCHASE, error.toJSONString());
                  return;
              }
            
          }
          
          public void skuList(string skuInfo, OnCallback listener)
          {
              callback = listener;
          }
          
          /// <summary>
          /// Every value is written with ToString, so a numeric ITEM_COUNT of 2 becomes the JSON
          /// string "2". A key missing from data throws out of this method, because nothing here
          /// catches it.
          /// </summary>
          public string makePurchaseData(ref JsonData data)
          {
              string userIP = string.Empty;
              string totalPrice = string.Empty;
              userIP = data[ItemKeys.USER_IP].ToString();
              totalPrice = data[ItemKeys.TOTAL_PRICE].ToString();
              
              StringBuilder builder = new StringBuilder();
              JsonWriter writer = new JsonWriter(builder);
              writer.WriteObjectStart();
              writer.WritePropertyName("APP_ID");
              writer.Write(applicationId);
              writer.WritePropertyName(ItemKeys.PLAYERID);
              writer.Write(userId);
              writer.WritePropertyName(ItemKeys.ITEM_ID);
              writer.Write(data[ItemKeys.ITEM_ID].ToString());
              writer.WritePropertyName(ItemKeys.ITEM_NAME);
              writer.Write(data[ItemKeys.ITEM_NAME].ToString());
              writer.WritePropertyName(ItemKeys.ITEM_COUNT);
              writer.Write(data[ItemKeys.ITEM_COUNT].ToString());
              writer.WritePropertyName(ItemKeys.ITEM_PRICE);
              writer.Write(data[ItemKeys.ITEM_PRICE].ToString());
              writer.WriteObjectEnd();
              
              // The product is the itemId stored by purchase, not data's ITEM_ID, so the two can
              // differ. totalPrice fills both the price and the amount, and the currency is fixed.
              Purchase purchase = new Purchase(storeType, // storeType
                                               applicationId, // applicationId
                                               transactionId,
                                               itemId, // product
                                               userIP, // userIP
                                               builder.ToString(), // extraPurchaseInfo
                                               totalPrice, // paymentPrice
                                               totalPrice, // paymentAmount
                                               string.Empty, // advertisingIdentifier
                                               string.Empty, // advertisingTrackingEnabled
                                               "USD", // paymentCurrency
                                               null); // originalJSON
  
              return purchase.toJSONString();
          }
  
  #endregion
      }
  }

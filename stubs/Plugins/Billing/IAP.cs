// Stand-in for the billing SDK: see README.md.
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace DraveLio.IAP
{
	/// <summary>A store adapter. Each call answers through listener.onResponse with a JSON text.</summary>
	public interface IIAP
	{
		void setSkuZone(string zone);
		void startupSkuService(StoreType storeType, string gameCode);
		void createIAP(StoreType storeType, bool debuggable, OnCallback listener);
		void createIAP(string storeType, bool debuggable, OnCallback listener);
		void initialize(string applicationId, OnCallback listener);
		void getRemainTransactions(OnCallback listener);
		void consumeItems(string purchases, OnCallback listener);
		void purchase(string itemInfo, long transactionId, OnCallback listener);
		void skuList(string skuInfo, OnCallback listener);
	}

	public interface OnCallback
	{
		void onResponse(CallbackType type, string response);
	}

	public enum CallbackType
	{
		CREATE,
		INITIALIZE,
		GETREMAIN,
		CONSUME,
		PURCHASE,
		SKULIST
	}

	public enum StoreType
	{
	}

	public static class ItemKeys
	{
		public const string ACCOUNT_SEQ = "ACCOUNT_SEQ";
		public const string PLAYERID = "PLAYERID";
		public const string PRODUCT_ID = "PRODUCT_ID";
		public const string ITEM_ID = "ITEM_ID";
		public const string ITEM_NAME = "ITEM_NAME";
		public const string ITEM_COUNT = "ITEM_COUNT";
		public const string ITEM_PRICE = "ITEM_PRICE";
		public const string TOTAL_PRICE = "TOTAL_PRICE";
		public const string USER_IP = "USER_IP";
	}

	public static class JSONParser
	{
		/// <summary>The value of a top-level key as text, or null when the text is no JSON object or lacks the key.</summary>
		public static string getValue(string key, string json)
		{
			try
			{
				JsonData data = JsonMapper.ToObject(json);
				if (data.IsObject && data.ContainsKey(key) && data[key] != null)
					return data[key].IsString ? (string)data[key] : data[key].ToJson();
			}
			catch (JsonException)
			{
			}
			return null;
		}
	}

	public class IAPResult
	{
		int code;
		string message;

		public IAPResult(int code, string message)
		{
			this.code = code;
			this.message = message;
		}

		public string toJSONString()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			w.WriteObjectStart();
			w.WritePropertyName("code");
			w.Write(code);
			w.WritePropertyName("message");
			w.Write(message);
			w.WriteObjectEnd();
			return sb.ToString();
		}
	}

	public class Purchase
	{
		string[] names = { "storeType", "applicationId", "transactionId", "productId", "userIP", "extraPurchaseInfo", "paymentPrice", "paymentAmount", "advertisingIdentifier", "advertisingTrackingEnabled", "paymentCurrency", "originalJSON" };
		string[] values;

		public Purchase(string storeType, string applicationId, long transactionId, string productId, string userIP, string extraPurchaseInfo, string paymentPrice, string paymentAmount, string advertisingIdentifier, string advertisingTrackingEnabled, string paymentCurrency, string originalJSON)
		{
			values = new string[] { storeType, applicationId, transactionId.ToString(), productId, userIP, extraPurchaseInfo, paymentPrice, paymentAmount, advertisingIdentifier, advertisingTrackingEnabled, paymentCurrency, originalJSON };
		}

		public string toJSONString()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter w = new JsonWriter(sb);
			w.WriteObjectStart();
			for (int i = 0; i < names.Length; i++)
			{
				w.WritePropertyName(names[i]);
				w.Write(values[i]);
			}
			w.WriteObjectEnd();
			return sb.ToString();
		}
	}

	/// <summary>A store product as listed by the store.</summary>
	public class IAPSku
	{
		public class Reward
		{
		}

		string marketId;
		string amount;
		string currencySymbol;
		string dispName;
		string dispNote;

		public string getMarketId() { return marketId; }
		public string getAmount() { return amount; }
		public string getCurrencySymbol() { return currencySymbol; }
		public string getDispName() { return dispName; }
		public string getDispNote() { return dispNote; }
		public void setMarketId(string value) { marketId = value; }
		public void setAmount(string value) { amount = value; }
		public void setCurrencySymbol(string value) { currencySymbol = value; }
		public void setDispName(string value) { dispName = value; }
		public void setDispNote(string value) { dispNote = value; }
	}

	/// <summary>
	/// The store of this build: nothing can be bought. Set-up calls succeed, the product and
	/// pending lists are empty, and a purchase always answers "cancelled" (unpaid).
	/// </summary>
	public sealed class StandInStore : IIAP
	{
		public const int OK = 0;
		public const int CANCELLED = 1;

		public void setSkuZone(string zone) { }
		public void startupSkuService(StoreType storeType, string gameCode) { }
		public void createIAP(StoreType storeType, bool debuggable, OnCallback listener) { Answer(listener, CallbackType.CREATE, OK, null); }
		public void createIAP(string storeType, bool debuggable, OnCallback listener) { Answer(listener, CallbackType.CREATE, OK, null); }
		public void initialize(string applicationId, OnCallback listener) { Answer(listener, CallbackType.INITIALIZE, OK, null); }
		public void getRemainTransactions(OnCallback listener) { Answer(listener, CallbackType.GETREMAIN, OK, "[]"); }
		public void consumeItems(string purchases, OnCallback listener) { Answer(listener, CallbackType.CONSUME, OK, null); }
		public void skuList(string skuInfo, OnCallback listener) { Answer(listener, CallbackType.SKULIST, OK, "[]"); }

		public void purchase(string itemInfo, long transactionId, OnCallback listener)
		{
			Answer(listener, CallbackType.PURCHASE, CANCELLED, null);
		}

		/// <summary>Answers {"code":..,"message":..[,"data":..]} where data is raw JSON.</summary>
		static void Answer(OnCallback listener, CallbackType type, int code, string dataJson)
		{
			if (listener == null)
				return;
			string result = new IAPResult(code, code == OK ? "OK" : "cancelled").toJSONString();
			if (dataJson != null)
				result = result.Substring(0, result.Length - 1) + ",\"data\":" + dataJson + "}";
			listener.onResponse(type, result);
		}
	}
}

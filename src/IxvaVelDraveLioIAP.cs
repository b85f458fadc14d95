/*
 * Starts a one-item store purchase and sends the store's answer to one of three callbacks.
 * BuyingItem keeps the item code and callbacks in fields, builds the purchase JSON and passes
 * itself to the store as the listener. onResponse later reads those fields, so a second BuyingItem
 * before the answer replaces them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using DraveLio.IAP;

/// <summary>
/// Buys a store item through the platform's billing adapter and tells the caller the outcome:
/// the bought items (success), a failure, or a cancel. A store that answers "cancelled" ends in
/// the cancel callback; no item is granted without the store's OK.
/// </summary>
public class IxvaVelDraveLioIAP : MonoBehaviour, OnCallback
{
    public delegate void ItemPurchaseRoutineCallbackFunc(bool isSuccess, string message, List<VerifyTransaction> gettingItemList);
    public delegate void ItemPurchaseFailCallbackFunc();
    public delegate void ItemPurchaseCancelCallbackFunc();

    /// <summary>
    /// Store result code that goes to the cancel callback; every code other than this one and
    /// ResultCode.OK goes to the fail callback.
    /// </summary>
    private const int RESULT_CANCELLED = 1;

    private IIAP store = null;
    private int purchasingItemCode;
    private ItemPurchaseRoutineCallbackFunc routineCallback;
    private ItemPurchaseFailCallbackFunc failCallback;
    private ItemPurchaseCancelCallbackFunc cancelCallback;

    /// <summary>
    /// The billing adapter of the platform: the iOS one on iPhone, the build's store elsewhere.
    /// </summary>
    IIAP Store
    {
        get
        {
            if (store == null)
            {
                // The adapter is chosen once, on first use, and kept for later purchases.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    store = IOSRaven.Instance;
                else
                    store = new StandInStore();
            }
            return store;
        }
    }

    public void BuyingItem(int itemCode, string marketItemID, string extraInfo, ItemPurchaseRoutineCallbackFunc onRoutine, ItemPurchaseFailCallbackFunc onFail, ItemPurchaseCancelCallbackFunc onCancel)
    {
        purchasingItemCode = itemCode;
        routineCallback = onRoutine;
        failCallback = onFail;
        cancelCallback = onCancel;

        StringBuilder sb = new StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();
        writer.WritePropertyName(ItemKeys.PRODUCT_ID);
        writer.Write(marketItemID);
        writer.WritePropertyName(ItemKeys.ITEM_ID);
        writer.Write(itemCode.ToString());
        writer.WritePropertyName(ItemKeys.ITEM_COUNT);
        // Each purchase asks for exactly one unit, which matches the single entry built on
        // success.
        writer.Write("1");
        writer.WritePropertyName("EXTRA");
        writer.Write(extraInfo);
        writer.WriteObjectEnd();

        // The current UTC ticks are sent with the request, and this object gets the store's answer
        // through onResponse.
        Store.purchase(sb.ToString(), DateTime.UtcNow.Ticks, this);
    }

    public void onResponse(CallbackType type, string response)
    {
        if (type != CallbackType.PURCHASE)
            return;

        string codeText = JSONParser.getValue("code", response);
        string message = JSONParser.getValue("message", response);
        // A missing code becomes -1 and is then handled like any other code.
        int code = codeText == null ? -1 : int.Parse(codeText);

        if (code == ResultCode.OK)
        {
            // The granted list comes from the remembered item code, not from the response. For
            // example, BuyingItem(5001, ...) followed by OK gives one entry with itemId "5001" and
            // itemAmt 1.
            List<VerifyTransaction> items = new List<VerifyTransaction>();
            VerifyTransaction item = new VerifyTransaction();
            item.itemId = purchasingItemCode.ToString();
            item.itemAmt = 1;
            items.Add(item);

            if (routineCallback != null)
                routineCallback(true, message, items);
        }
        else if (code == RESULT_CANCELLED)
        {
            if (cancelCallback != null)
                cancelCallback();
        }
        else
        {
            if (failCallback != null)
                failCallback();
        }
    }
}

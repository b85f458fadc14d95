/*
 * Defines the contract for a purchasable item and the callback interfaces that receive in-app
 * purchase results. ISku pairs a getter with a setter for each field, every one a string except
 * the reward list. Each listener has one method taking an IAPResult, and the purchase and
 * remaining-transaction callbacks also pass Purchase data.
 */
using System.Collections.Generic;


namespace DraveLio.IAP
{
	internal interface ISku
	{
		string getProductId();
		string getMarketId();
		/// <summary>
		/// Amount, currency and rate values are strings, so callers must parse them before any
		/// arithmetic.
		/// </summary>
		string getAmount();
		string getCurrencyCd();
		string getCurrencySymbol();
		string getDispAmount();
		string getDispName();
		string getDispNote();
		string getDsntRate();
		string getImgUrl();
		List<IAPSku.Reward> getRewards();

		void setProductId(string productId);
		void setMarketId(string marketId);
		void setAmount(string amount);
		void setCurrencyCd(string currencyCd);
		void setCurrencySymbol(string currencySymbol);
		void setDispAmount(string dispAmount);
		void setDispName(string dispName);
		void setDispNote(string dispNote);
		void setDsntRate(string dsntRate);
		void setImgUrl(string imgUrl);
		void setRewards(List<IAPSku.Reward> rewards);
	}

	public interface OnConsumeItemsListener
	{
		void onConsumeItems(IAPResult result);
	}

	public interface OnCreateIAPListener
	{
		void onCreateIAP(IAPResult result);
	}

	public interface OnGetRemainTransactionsListener
	{
		void onGetRemainTransactions(IAPResult result, List<Purchase> purchases);
	}

	public interface OnInitializeListener
	{
		void onInitialize(IAPResult result);
	}

	public interface OnPurchaseListener
	{
		void onPurchase(IAPResult result, Purchase purchase);
	}

	public interface OnSkuListener
	{
		void onSkuList(IAPResult result, List<IAPSku> skuList);
	}
}

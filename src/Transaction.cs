/*
 * Holds the details of one purchase as mutable strings. The constructor fills five of them, and
 * every field can be read or replaced through its property, which has no checks or other logic.
 */
using UnityEngine;

public class Transaction{
	private string productId = string.Empty;
	private string purchaseType = string.Empty;
	private string giftFlag = string.Empty;
	private string countryCode = string.Empty;
	private string languageCode = string.Empty;
	/// <summary>
	/// Purchases and VerifyType are not constructor arguments, so they stay empty strings until
	/// their setters are called.
	/// </summary>
	private string purchases = string.Empty;
	private string verifyType = string.Empty;
	
	/// <summary>
	/// The five arguments replace the string.Empty defaults as they are given, null included.
	/// </summary>
	public Transaction(string productId, string purchaseType, string giftFlag, string countryCode, string languageCode){
		this.productId = productId;
		this.purchaseType = purchaseType;
		this.giftFlag = giftFlag;
		this.countryCode = countryCode;
		this.languageCode = languageCode;
	}
	
	public string ProductId{
		get { return productId;  }
		set { productId = value; }
	}

	public string PurchaseType{
		get { return purchaseType;  }
		set { purchaseType = value; }
	}
	
	public string GiftFlag{
		get { return giftFlag;  }
		set { giftFlag = value; }
	}
	
	public string CountryCode{
		get { return countryCode;  }
		set { countryCode = value; }
	}

	public string LanguageCode{
		get { return languageCode;  }
		set { languageCode = value; }
	}
	
	public string Purchases{
		get { return purchases;  }
		set { purchases = value; }
	}

	public string VerifyType{
		get { return verifyType;  }
		set { verifyType = value; }
	}
}

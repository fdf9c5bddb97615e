/*
 * Runs in-app purchases through Unity IAP, with a server round trip before and after the store
 * purchase. BuyProduct_Ralvaren stores the purchase context in fields and asks the server for a
 * developer payload. When that reply arrives, the matching store product is bought with the
 * payload attached. The store's ProcessPurchase callback sends the receipt to the server for
 * verification. Only a successful verification reply grants the reward, marks the user as a buyer
 * and hides the banner. Server replies share the OnRalvarenResponse event, and each handler picks
 * out its own by request id.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Request body for the payload call. JsonUtility writes these public fields under their own names,
/// so renaming a field changes the JSON key the server receives.
/// </summary>
[System.Serializable]

public class GetGooglePayLoadPost
{
	public string userId;
	public int itemId;
	public int price;

	public GetGooglePayLoadPost( string userId, int itemId, int price)
	{
		this.userId = userId;
		this.itemId = itemId;
		this.price = price;
	}
}

/// <summary>
/// Filled by JsonUtility from keys of the same names. Only developerPayLoad is read, and it is
/// handed to the store as the purchase payload.
/// </summary>
[System.Serializable]
public class GetGooglePayLoadResponse
{

	public string developerPayLoad;
	public int created_time;



	public GetGooglePayLoadResponse(string developerPayLoad, int created_time)
	{

		this.developerPayLoad = developerPayLoad;
		this.created_time = created_time;
	}
}

[System.Serializable]
public class VerifyGooglePayLoadPost
{


	public object purchaseData;
	public int check;
	

	public VerifyGooglePayLoadPost(
		object purchaseData)
	{
		this.purchaseData = purchaseData;
		check = 0;
	}
}

[System.Serializable]
public class VerifyLoadResponse
{
	public bool success;
	public int detail;

	public VerifyLoadResponse(bool success, int detail) 
	{
		this.success = success;
		this.detail = detail;
	}
}
public class IAPManager : MonoBehaviour, IStoreListener
{
	public static IAPManager instance;

	// IAP 객체
	private static IStoreController storeController;
	private static IExtensionProvider extensionProvider;

	/// <summary>
	/// buyIndex selects an entry here both for the store purchase and for the tracking call.
	/// </summary>
	public string[] productIds;
	public string[] productPrices;
	public int[] coinBuffTimes;

	/// <summary>
	/// Context of the purchase in progress. BuyProduct_Ralvaren writes it, and PushReward and the
	/// tracking call read it after verification. A newer call replaces it, so the fields describe
	/// one purchase at a time.
	/// </summary>
	public int buyIndex;
	public int buyTypeIndex;
	public int buyPrice;
	public StoreIcon.ProductType buyType;

	public Dictionary<string, string> productInfoDic = new Dictionary<string, string>();
	public Dictionary<string, int> coinBuffDic = new Dictionary<string, int>();

	void Start()
	{
		// 생성과 함께 초기화
		InitializePurchasing();
	}

	/// <summary>
	/// Needs OnInitialized to have run first, because storeController is null before that.
	/// </summary>
	public static String GetLocalPriceString(String productId)
	{		// product 키 값으로 현지화된 가격을 가져옵니다.
		Product product = storeController.products.WithID(productId);
		return product.metadata.localizedPriceString;    
	}

	void PushReward()
	{
		
		if (buyIndex < 0 || buyIndex >= IAPManager.instance.productIds.Length)
		{
			Debug.Log("Index Error!");
			WarningCanvas.instance.OnMessage("Index Error! : " + buyIndex);
		}

		// CoinBuff extends the buff: with a stored time of 100 and coinBuffTimes[buyTypeIndex] of
		// 600, the new time is 700. Case unlocks the case at buyTypeIndex and makes it the current
		// frame. The save coroutine then stores either change.
		switch (buyType)
		{
			case StoreIcon.ProductType.CoinBuff:
				DataManager.instance.SetCoinBuffTime(buyTypeIndex, DataManager.instance.GetCoinBuffTime(buyTypeIndex) + coinBuffTimes[buyTypeIndex]);
				break;
			case StoreIcon.ProductType.Case:
				DataManager.instance.SetCaseState(buyTypeIndex);
				DataManager.instance.FrameIndex = buyTypeIndex;
				break;

		}
		StartCoroutine(OptionManager.SaveCoroutine(false));
	}

	void Fail()
	{
		
	}

	void Awake()
	{
		// A later copy destroys itself at once, and the first copy survives scene loads, so the
		// store listener stays alive.
		if (instance)
		{
			DestroyImmediate(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private bool IsInitialized()
	{
		return (storeController != null && extensionProvider != null);
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		// Each product ID is registered as a consumable under the same ID on both the Apple and
		// Google stores. The result comes back through OnInitialized or OnInitializeFailed.
		for (int i = 0; i < productIds.Length; i++)
			builder.AddProduct(productIds[i], ProductType.Consumable, new IDs()
			{
				{productIds[i], AppleAppStore.Name},
				{productIds[i], GooglePlay.Name}
			});
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// The store purchase itself starts only after the server answers the payload request, in
	/// GetGooglePayLoadResult.
	/// </summary>
	public void BuyProduct_Ralvaren(int produceIndex, int typeIndex, int price, StoreIcon.ProductType tBuyType)
	{
		buyIndex = produceIndex;
		buyTypeIndex = typeIndex;
		buyType = tBuyType;
		buyPrice = price;
		GetGooglePayLoad(GooglePlayManager.GooglePlayId, buyIndex, price);
	}

	public void BuyProductID(string productId, string payload)
	{
		try
		{
			if (IsInitialized())
			{
				Product product = storeController.products.WithID(productId);
				// Logs and does nothing if the product is missing or not available to purchase.
				if (product != null && product.availableToPurchase)
				{
					storeController.InitiatePurchase(product, payload);
				}
				else
				{
					Debug.Log("구매 실패 #1");
				}
			}
			else
			{
				Debug.Log("구매 실패 #2");
			}
		}
		catch (Exception e)
		{
			Debug.Log("구매 실패 #" + e);
		}
	} 

    public void BuyProductID(string productId)
    {
		try
		{
			if (IsInitialized())
			{
				Product product = storeController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					storeController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("구매 실패 #1");
				}
			}
			else
			{
				Debug.Log("구매 실패 #2");
			}
		}
		catch (Exception e)
		{
			Debug.Log("구매 실패 #" + e);
		}
	}

	public void RestorePurchase()
	{
		if (!IsInitialized())
		{
			Debug.Log("초기화 실패");
			return;
		}
		// Restore is attempted only on iPhone and macOS players, and the callback only logs the
		// result.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) =>
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("현재 플랫폼은 지원하지 않습니다.");
		}
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		storeController = sc;
		extensionProvider = ep;
	}

	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		Debug.Log("초기화 실패 #" + reason);
	}

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// Returns Complete straight away, so the store finishes the transaction before the
		// verification reply arrives. The reward waits for VerifyGooglePayLoadResult.
		VerifyGooglePayLoad(args.purchasedProduct.receipt);

		return PurchaseProcessingResult.Complete;
	}

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
    }

	void GetGooglePayLoad( string userId, int itemId, int price)
	{
		SelreDexRest rest = SelreDexRest.Instance;
		rest.OnRalvarenResponse += GetGooglePayLoadResult;


		var postJsonText = JsonUtility.ToJson(new GetGooglePayLoadPost(
			userId, itemId, price));

		rest.post(4, "getGooglePayLoad", postJsonText);
	}

	void GetGooglePayLoadResult(int id, string resJson) 
	{
		SelreDexRest rest = SelreDexRest.Instance;
		// Other requests share this event, so a reply with another id is ignored and the
		// subscription stays in place.
		if (id != 4) return;
		rest.OnRalvarenResponse -= GetGooglePayLoadResult;

		if (resJson != null && resJson.Length > 0)
		{
			Debug.Log(resJson);
	
			var res = JsonUtility.FromJson<GetGooglePayLoadResponse>(resJson);


			Debug.Log(res.developerPayLoad);

			// buyIndex still holds the value from BuyProduct_Ralvaren, so this buys the product
			// the payload was requested for.
			BuyProductID(productIds[buyIndex], res.developerPayLoad);
		}
		else
		{
			Debug.Log("Fail..");
		}
	}

	void VerifyGooglePayLoad(string receipt)
	{
		SelreDexRest rest = SelreDexRest.Instance;
		rest.OnRalvarenResponse += VerifyGooglePayLoadResult;

		// The receipt is unwrapped through three JSON layers: the outer object's Payload string,
		// then that object's json string. The innermost object is sent as purchaseData.
		var obj = Json.Deserialize(receipt) as Dictionary<string, object>;
		var obj2 = Json.Deserialize(obj["Payload"] as string) as Dictionary<string, object>;

		var obj3 = Json.Deserialize(obj2["json"] as string) as Dictionary<string, object>;

		string ss = Json.Serialize(new Dictionary<string, object>() {
			{
				"purchaseData", obj3
			}
		});

		rest.post(5, "verifyGooglePayLoad", ss);
	}

	void VerifyGooglePayLoadResult(int id, string resJson)
	{
		SelreDexRest rest = SelreDexRest.Instance;
		if (id != 5) return;
		rest.OnRalvarenResponse -= VerifyGooglePayLoadResult;

		if (resJson != null && resJson.Length > 0)
		{
			Debug.Log(resJson);

			var res = JsonUtility.FromJson<VerifyLoadResponse>(resJson);

			// On success, the buyer flag is saved, the banner is hidden, the reward is granted and
			// the product ID and price are reported. A failed verification only logs.
			if(res.success)
			{
				AvoEx.EncryptPrefs.SetInt("IAPUser", 1);
				GoogleAdsManager.instance.HideBannerView();

				//여기서 게임에 보상 
				PushReward();

				FbManager.Instance.InAppFaceBookTracking(productIds[buyIndex], buyPrice.ToString());
			}
			else 
			{
				Debug.Log("Verify Fail..");
			}


		}
		else
		{
			Debug.Log("Fail..");
		}
	}

	/// <summary>
	/// Posts the user id, the price and the receipt's Payload value with id 6.
	/// VerifyIOSPayLoadResult handles the reply the same way as the Google result.
	/// </summary>
	void VerifyIOSPayLoad(string userId, int price, string receipt)
	{
		SelreDexRest rest = SelreDexRest.Instance;
		rest.OnRalvarenResponse += VerifyIOSPayLoadResult;

		var obj = Json.Deserialize(receipt) as Dictionary<string, object>;

		string ss = Json.Serialize(new Dictionary<string, object>() {
			{
				"userId", userId
			},
			{
				"price", price
			},
			{
				"receipt", obj["Payload"]
			}
		});

		rest.post(6, "verifyiOSPurchase", ss);
	}

	void VerifyIOSPayLoadResult(int id, string resJson)
	{
		SelreDexRest rest = SelreDexRest.Instance;
		if (id != 6) return;
		rest.OnRalvarenResponse -= VerifyIOSPayLoadResult;

		if (resJson != null && resJson.Length > 0)
		{
			Debug.Log(resJson);

			var res = JsonUtility.FromJson<VerifyLoadResponse>(resJson);

			if (res.success)
			{
				AvoEx.EncryptPrefs.SetInt("IAPUser", 1);
				GoogleAdsManager.instance.HideBannerView();

				//여기서 게임에 보상 
				PushReward();

				FbManager.Instance.InAppFaceBookTracking(productIds[buyIndex], buyPrice.ToString());
			}
			else
			{
				Debug.Log("Verify Fail..");
			}


		}
		else
		{
			Debug.Log("Fail..");
		}
	}



}

/*
 * Sells coin packs through Google Play in-app billing and credits the coins to saved user data.
 * PackDescription ties each pack's store id to a coin amount and to a localized price that is
 * filled in after products are retrieved. Start runs Init once; Init subscribes to billing events,
 * registers every pack's product id and connects. A successful connection retrieves product
 * details, updates prices and consumes owned products. A purchase is consumed on success, and the
 * consume callback grants the coins. A purchase requested before billing connects is kept and
 * retried when the connection result arrives.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PackDescription {
	public PurchaseIDs ids;
	public ShopScreen.PurchasePacks pack;
	public int Coins;

    [System.NonSerialized]
	public string localizedPrice = System.String.Empty;
}

public class PurchaseController : MonoBehaviour
{
    public bool DebugMode;
    public PackDescription[] packs;

    /// <summary>
    /// Assigned in the constructor. RemoteConfig reads and overwrites packs through this instance,
    /// so the instance must exist before that runs.
    /// </summary>
    private static PurchaseController _instance;

    public PurchaseController()
	{
        _instance = this;
	}

    public static PurchaseController Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool isInited = false;

    /// <summary>
    /// Set when BuyAndroid must connect first. OnBillingConnected reads it together with
    /// PendingPurchaseID and always clears it.
    /// </summary>
    private bool IsPurchasePending = false;

    private string PendingPurchaseID;

	void Start()
	{
        Init();
	}

    public void Init()
    {
        if (isInited)
        {
            return;
        }
        isInited = true;

        InitAndroid();
	}

	public void BuyNOADS() {

	}

    /// <summary>
    /// A linear search by Android product id that returns the first match or null, so duplicate ids
    /// in packs resolve to the earliest entry.
    /// </summary>
    private PackDescription findByProductID(string id) {
        foreach (var pack in packs)
        {
            string productID = pack.ids.AndroidPurchaseID;
		    if (productID == id)
		    {
				return pack;
		    }
		}
		return null;
    }

	public void BuyItem(PurchaseIDs purchaseIDs)
	{
        BuyAndroid(purchaseIDs);
	}

	/// <summary>
	/// Restored purchases grant nothing. Otherwise the matching pack's Coins, which remote config
	/// may have changed, are added to starPoints, and the user data is saved right away.
	/// </summary>
	private void UnlockProducts(string productIdentifier, bool restored=false)
	{
        if (restored) {
            return;
        }
        
        Debug.Log("PurchaseController: unlock product " + productIdentifier);

		PackDescription pack = findByProductID(productIdentifier);
		if (pack != null)
		{
            UserData.LoadedInstance.starPoints += pack.Coins;

            AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object> { {"amount", pack.Coins}, {"from", "PurchasedPack"} });

            UserDataStorage.Instance.SaveData();
		} else {
			Debug.LogError("PurchaseController: pack not found");
		}
	}

	public void Restore()
	{
        RestoreAndroid();
	}

    private void InitAndroid()
    {
        // These handlers are added without a prior removal, so Init's guard is what stops them
        // from being subscribed twice.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        foreach(var pack in packs)
        {
            AndroidInAppPurchaseManager.Client.AddProduct(pack.ids.AndroidPurchaseID);
        }

        AndroidInAppPurchaseManager.Client.Connect();
    }

	private void OnBillingConnected(BillingResult result)
	{
        // The handler unsubscribes itself, so it handles a single setup result.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

		if(result.IsSuccess) {
            RetrieveProducts();
            
            if (IsPurchasePending) {
                AndroidInAppPurchaseManager.Client.Purchase(PendingPurchaseID);
            }
        } else {
            // On failure the player is told only if a purchase was waiting. They get a no-internet
            // message when the device has no network, and a store-failure message otherwise.
            if (IsPurchasePending) {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    ShowMessage("msgbox_iap_nointernet_title", "msgbox_iap_nointernet_content");
                } else {
                    ShowMessage("msgbox_iap_store_init_fail_title", "msgbox_iap_store_init_fail_content");
                }
                Debug.LogError("Store init fail "+ result.Message);
            }
		}

		if(DebugMode) {
			AndroidMessage.Create("Connection Responce", result.Response.ToString() +" " +result.Message);
        }
		IsPurchasePending = false;
		Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}

	private void OnRetrieveProductsFinished(BillingResult result)
	{
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

        if(result.IsSuccess) {
            UpdateStoreData();
        } else {
            // something went wrong 
            if(DebugMode) {
                AndroidMessage.Create("OnRetrieve Connection Responce", result.Response.ToString() +" " +result.Message);
            }
        }
	}

	private void UpdateStoreData()
	{
        if (DebugMode) {
            Debug.Log("UpdateStoreData");
        }
        // Each retrieved product's localized price is copied into its pack, and any product the
        // inventory shows as purchased is consumed. That consume leads to OnProductConsumed, which
        // grants the coins.
        foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products)
        {
            PackDescription pack = findByProductID(p.SKU);
            if (pack != null) {
                pack.localizedPrice = p.LocalizedPrice;
            } else {
                Debug.Log("pack not found");
            }
            Debug.Log("Loaded product: "+ p.Title); 
            
            if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(p.SKU)) {
                AndroidInAppPurchaseManager.Client.Consume(p.SKU);
            }
        }

        RestoreAndroid();
	}

	private void RetrieveProducts()
	{
        // A second request is skipped while one is running, which also keeps the finish handler
        // from being added twice.
        if (AndroidInAppPurchaseManager.Client.IsProductRetrievingInProcess)
        {
            return;
        }

        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
	}

	/// <summary>
	/// A successful purchase grants nothing by itself; coins arrive only after the consume
	/// succeeds. An already-owned item in the purchased state is instead unlocked directly here.
	/// </summary>
	private void OnProductPurchased(BillingResult result)
	{
        if (result.IsSuccess) {
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        } else {
            if (result.Response > 1) { // not cancelled
                if (result.Response == 7) { // item already owned
                    if (result.Purchase.State == GooglePurchaseState.PURCHASED) {
                        UnlockProducts(result.Purchase.SKU);
                        Debug.LogWarning("result.Purchase.State == GooglePurchaseState.PURCHASED");
                        GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(result.Purchase.SKU);
				        if (product != null) {
				            AnalyticsController.LogPurchase(product.SKU, product.Price, product.PriceCurrencyCode);
				        } else {
				            Debug.LogWarning("PurchasedProductNotFound");
				        }
                    }
                } else {
				    AndroidMessage.Create("Product Purchase Failed", result.Response.ToString() +" " +result.Message);
                }
            }

        }

		Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
	}

	/// <summary>
	/// Grants coins for the consumed SKU. When inventory details exist, the sale is also logged
	/// with its price and currency.
	/// </summary>
	private void OnProductConsumed(BillingResult result)
	{
		if(result.IsSuccess) {
            UnlockProducts(result.Purchase.SKU);
            GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(result.Purchase.SKU);
			if (product != null) {
			    AnalyticsController.LogPurchase(product.SKU, product.Price, product.PriceCurrencyCode);
			} else {
			    Debug.LogWarning("PurchasedProductNotFound");
			}
		} else {
			AndroidMessage.Create("Product Consume Failed", result.Response.ToString() +" " +result.Message);
		}

		Debug.Log("Consumed Responce: " + result.Response.ToString() + " " + result.Message);
	}

	private void RestoreAndroid()
	{
        
	}

    private void BuyAndroid(PurchaseIDs purchaseIDs)
	{
        Debug.Log("BuyItem " + purchaseIDs);
		// With an empty Android id nothing happens.
		if (!purchaseIDs.AndroidPurchaseID.Equals(string.Empty))
		{
            if (AndroidInAppPurchaseManager.Client.IsConnected) {
                AndroidInAppPurchaseManager.Client.Purchase(purchaseIDs.AndroidPurchaseID);
            } else {
                IsPurchasePending = true;
                PendingPurchaseID = purchaseIDs.AndroidPurchaseID;

                if (DebugMode) {
                    AndroidMessage.Create("Store init failed", "Please try later");
                }

                AndroidInAppPurchaseManager.Client.Connect();
            }
		}
	}

	public static void ShowMessage(string  titleKey, string contentKey)
	{
		// Any saved IsEveryPlayRecordingEnabled key, whatever its value, suppresses every message
		// shown through this method.
		if (PlayerPrefs.HasKey ("IsEveryPlayRecordingEnabled")) {
			return;
		}
		SmartLocalization.LanguageManager ldManager = SmartLocalization.LanguageManager.Instance; //Quick reference to LanguageManager.

        var title = ldManager.GetTextValue(titleKey);
        var text = ldManager.GetTextValue(contentKey);
        var okBtn = ldManager.GetTextValue("msgbox_btn_ok");

		AndroidMessage.Create(title, text, okBtn);
	}
}

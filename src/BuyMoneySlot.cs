/*
 * Shows one purchase pack's coin amount and localized price, and forwards a buy click to the
 * parent ShopScreen. Awake caches the price label and shop, subscribes to
 * RemoteConfig.OnConfigLoaded and picks the entry in PurchaseController.Instance.packs whose pack
 * equals Id. OnEnable and Start then write that pack's price.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMoneySlot : MonoBehaviour 
{
    public ShopScreen.PurchasePacks Id;

	private PackDescription packDescr;

	private Text priceTag;
	private ShopScreen shop;

    private bool isAwake;

	void Awake() 
	{
        // The guard lets SetLocalizedPriceTag call Awake safely: later calls return at once, so
        // the config handler is never subscribed twice.
        if (isAwake)
            return;

        isAwake = true;
		priceTag = transform.Find("BuyBtn/Text").GetComponent<Text>();
		shop = GetComponentInParent<ShopScreen>();

        RemoteConfig.OnConfigLoaded += OnConfigLoaded;
        OnConfigLoaded();
	}

    void OnConfigLoaded()
    {
        // While the slot is inactive, packDescr is not set, and BuyBtnHandler would pass whatever
        // value it already holds.
        if (!gameObject.activeInHierarchy)
            return;

        var coinsLabel = transform.Find("NutPanel/NutScore").GetComponent<Text>();

        foreach (PackDescription pack in PurchaseController.Instance.packs)
        {
            if (pack.pack == Id)
            {
                packDescr = pack;
                coinsLabel.text = pack.Coins.ToString();
                break;
            }
        }
    }

	void OnEnable()
	{
		SetLocalizedPriceTag();
	}

	void Start()
	{
        SetLocalizedPriceTag();
	}

    private void SetLocalizedPriceTag()
    {
        Awake(); // в Editor.Butt на обраюотчик событий кнопки вызывает мою функцию до моего же Awake
        if (packDescr == null)
        {
            Debug.Log("btnbuy no pack found " + Id);
        }

        // An empty localizedPrice leaves the label's existing text in place.
        if (packDescr != null && packDescr.localizedPrice.Length > 0)
            priceTag.text = packDescr.localizedPrice;
    }

    public void BuyBtnHandler()
	{
		shop.BuyPack(packDescr);
	}
}

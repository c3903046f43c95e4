using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// One shop slot for a single ExpType. It shows the cost and owned amount and passes purchases on
/// to ShopScreen.
/// </summary>
public class ExpendableSlot : MonoBehaviour
{
    //prices of the expendables
    public static int price_x2Coins = 50000;
    /// <summary>
    /// Static, so every slot shares these prices. Refresh reruns on RemoteConfig.OnConfigLoaded, so
    /// the labels reflect the current values.
    /// </summary>
    public static int price_x2Score = 3000;
    public static int price_headstart = 1500;

    //enumerator of all the type of expendables
    public enum ExpType
    {
        MoneyDouble,
        ScoreDouble,
        Headstart
    }

    //the type of variable we are handling at this time
    public ExpType Type;

    //label showing how many items the player has of this particular type
    public Text lbl_Quantity;

    //label showing how much each item costs
    public Text lbl_cost;

    //button pressed to buy a selected item
    public Button btn_buy;

    //the images showing the quantity if it's more than 0 and if it's equal 0
    public GameObject img_qtyNonZero;
    public GameObject img_qtyZero;

    private int getCost()
    {//returns the cost based on the type of upgrade
        switch (Type)
        {
            case ExpType.MoneyDouble:
                return price_x2Coins;
            case ExpType.ScoreDouble:
                return price_x2Score;
            case ExpType.Headstart:
                return price_headstart;
            default:
                // A type not listed here costs 0.
                return 0;
        }
    }

    public void Refresh()
    {//refreshes the data based on the type of upgrade that this script is managing
        //get the cost
        int cost = getCost();
        lbl_cost.text = cost.ToString();

        //get the quantity based on the type of expendible
        int quantity = -1;
        // MoneyDouble is an owned level, not a count, so quantity stays -1 and the zero/non-zero
        // image switching below is skipped for it.
        switch (Type)
        {
            case ExpType.MoneyDouble:
                //see the current user level
                if (UpgradeData.LoadedInstance.moneyDouble.level > 0)
                {//set it to infinity sign
                    // Any level above 0 counts as owned for good, so buying is disabled and the
                    // price panel hidden.
                    lbl_Quantity.text = "∞";
                    btn_buy.interactable = false;
                    btn_buy.transform.Find("NutPanel").gameObject.SetActive(false);
                }
                else
                    lbl_Quantity.text = "0";
                break;
            case ExpType.ScoreDouble:
                quantity = UpgradeData.LoadedInstance.doubleScore.quantity;
                break;
            case ExpType.Headstart:
                quantity = UpgradeData.LoadedInstance.headStart.quantity;
                break;
        }

        //determine if we should change the images for nonzero and zero quantity
        if (quantity == 0)
        {
            // img_qtyZero is optional. img_qtyNonZero is used without its own check, so it must be
            // assigned whenever img_qtyZero is.
            if (img_qtyZero)
            {
                img_qtyZero.gameObject.SetActive(true);
                img_qtyNonZero.gameObject.SetActive(false);
            }
            // When none are owned the label shows "+" instead of "0".
            lbl_Quantity.text = "+";
        }
        else if (quantity > 0)
        {
            if (img_qtyZero)
            {
                img_qtyZero.gameObject.SetActive(false);
                img_qtyNonZero.gameObject.SetActive(true);
            }
            lbl_Quantity.text = quantity.ToString();
        }
    }

    void OnEnable()
    {
        // Refreshes once now, then again after each config load. OnDisable removes the handler so
        // inactive slots are not updated.
        RemoteConfig.OnConfigLoaded += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        RemoteConfig.OnConfigLoaded -= Refresh;
    }

    public void BuyExpendable()
    {
        //get the cost
        int cost = getCost();

        // With a ScreenManager the purchase goes through the shop screen, otherwise through
        // GameController's mission screen. The analytics events differ only in their Screen value.
        if (ScreenManager.Instance)
        {//called from shop screen
            ScreenManager.Instance.shopScreen.GetComponent<ShopScreen>().BuyExpendable(Type, cost);

            string action = "ButtonBuy_" + Type.ToString();
            var parameters = new Dictionary<string, object>();
            parameters.Add("Screen", "Shop");
            AnalyticsController.LogEvent(action, parameters);
        }
        else
        {//called from mission screen
            GameController.Instance.missionScreen.GetComponentInChildren<ShopScreen>().BuyExpendable(Type, cost);

            string action = "ButtonBuy_" + Type.ToString();
            var parameters = new Dictionary<string, object>();
            parameters.Add("Screen", "Mission");
            AnalyticsController.LogEvent(action, parameters);
        }
    }
}

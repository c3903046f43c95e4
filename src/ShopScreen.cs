using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shop panel. It shows star points, sells expendables for points, and starts coin pack purchases
/// through PurchaseController.
/// </summary>
public class ShopScreen : MonoBehaviour
{
    
    void OnEnable()
    {
        // The balance is drawn first, then later changes come through the event.
        RefreshCoins(UserData.LoadedInstance.starPoints);
        UserData.OnStarPointChanged += RefreshCoins;

		string action = "Screen";
		var parameters = new Dictionary<string, object>();
		parameters.Add("screen", "Shop");
		AnalyticsController.LogEvent(action, parameters);
    }
    
    //invoked when the game object gets destroyed
    void OnDestroy()
    {
        // Unsubscribes again on destroy. Removing a handler that is no longer attached has no
        // effect.
        OnDisable();
    }

    //unsubscribe from the events changing the number of coins
    void OnDisable()
    {
        UserData.OnStarPointChanged -= RefreshCoins;
    }
    
    //method refreshing the coin count to the label with passed value
    private void RefreshCoins(int value)
    {
        //updates the number of coins the user has in the bottom left corner
        Transform t = this.transform.Find("BottomBar/NutPanel/NutScore");
        t.GetComponent<Text>().text = value.ToString();

    }

    //types of boosters and packs

    //that can be purchased
    public enum PurchasePacks
    {
        CoinPackSmall,
        CoinPackMedium,
        CoinPackLarge,
        CoinPackXL,
        CoinPackSuper
    }

    //called from the expendable slot, when its buy button is pressed

    public void BuyExpendable(ExpendableSlot.ExpType type, int cost)
    {

        // An equal balance passes. If the balance is short, the money modal opens and nothing is
        // charged.
        if (cost > UserData.LoadedInstance.starPoints)
        {//insufficient money, show the modal
            ModalController.Instance.ShowModalMoney(null);
            return;
        }

        //confirm purchase
        ConfirmBuy(type, cost);
    }

    private void ShowModalConfirmBuy(ExpendableSlot.ExpType type, int cost)
    {//displays the modal window with the option to purchase the booster or not

        ModalWindow modal = ModalController.Instance.modalWindow.GetComponent<ModalWindow>();
        ModalWindow.ModalWindowOptions options =
            new ModalWindow.ModalWindowOptions()
            {
                Text = "Buy this booser?",
                leftButton =
                {
                    OnClickCallback = () =>
                    {
                        ConfirmBuy(type, cost);
                        modal.Close();
                    },
                    Sprite = Resources.Load<Sprite>("Sprites/ModalWindowButtons/btn_OK")
                },
                rightButton =
                {
                    OnClickCallback = () =>
                    {
                        modal.Close();
                    },
                    Sprite = Resources.Load<Sprite>("Sprites/ModalWindowButtons/btn_NO")
                }
            };

        modal.Create(options);
        modal.Show();
    }

    public void ConfirmBuy(ExpendableSlot.ExpType type, int cost)
    {//actualy buys the booster desired

        // Deducted here without a check, so callers must verify the balance first, as
        // BuyExpendable does.
        UserData.LoadedInstance.starPoints -= cost;

        AnalyticsController.LogSpentCredits("BuyBonus_"+type.ToString(),cost);

        //update the quantity or level depended on which expendable was selected
        switch (type)
        {
            case ExpendableSlot.ExpType.Headstart:
                UpgradeData.LoadedInstance.headStart.quantity++;
                break;
            case ExpendableSlot.ExpType.MoneyDouble:
                // Set to 1 rather than incremented. ExpendableSlot treats any level above 0 as
                // owned for good.
                UpgradeData.LoadedInstance.moneyDouble.level = 1;//immediately increase the level to 1
                break;
            case ExpendableSlot.ExpType.ScoreDouble:
                UpgradeData.LoadedInstance.doubleScore.quantity++;
                break;
        }

        //refresh all the expendable slots
        if (ScreenManager.Instance)
        {//when selected from the shop screen
            // Refreshes the slots under whichever panel ScreenManager has open, otherwise under
            // the mission screen, matching the paths in ExpendableSlot.BuyExpendable.
            foreach (ExpendableSlot slot in ScreenManager.Instance.m_Open.GetComponentsInChildren<ExpendableSlot>())
            {
                slot.Refresh();
            }
        }
        else
        {//when selected from the mission screen
            foreach (ExpendableSlot slot in GameController.Instance.missionScreen.GetComponentsInChildren<ExpendableSlot>())
            {
                slot.Refresh();
            }
        }

        MenuSoundManager.PlaySound(SoundType.MenuClaimReward);
    }

    //BUY packs

    public void BuyPack(PackDescription packDescr)
    {

        // The event is logged as soon as BuyItem returns, without checking any result.
        PurchaseController.Instance.BuyItem(packDescr.ids);

		string action = "BtnBuyPack";
		var parameters = new Dictionary<string, object>();
		parameters.Add("pack", packDescr.pack.ToString());
		AnalyticsController.LogEvent(action, parameters);
    }

}

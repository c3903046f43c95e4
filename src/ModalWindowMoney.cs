/*
 * Offers the fixed Reward amount either through the shop or through a rewarded video. Show and
 * Close block and restore raycasts on the sender, as the other popups do. WatchVideo passes
 * HandleUnityShowResultMenuMoney to the ad call as its callback, and only that callback grants the
 * coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModalWindowMoney : MonoBehaviour {

    public Text lbl_reward;
    Animator anim;
    int cachedOpenProp = Animator.StringToHash("Open");

	public int Reward = 1000;

	CanvasGroup sender;

    void Awake()
    {
        anim = GetComponent<Animator>();
		// The label is set once here, so with Reward at 1000 it reads "+1000". A change to Reward
		// after Awake is paid out by the callback but never shown.
		lbl_reward.text = "+" + Reward.ToString ();
    }


    public void Show(CanvasGroup _sender = null)
    {
        gameObject.SetActive(true);
		sender = _sender;
		if (sender)
			sender.blocksRaycasts = false;
    }

    public void Close()
    {
        anim.SetBool(cachedOpenProp, false);
		if (sender)
			sender.blocksRaycasts = true;
    }

    public void onClosedAnimComplete()
    {
        gameObject.SetActive(false);
    }

	public void GoToShop(){
        AnalyticsController.LogEvent("ButtonGetMoneyPopupToShop");
        // Uses the menu's shop panel when a ScreenManager instance exists; otherwise it asks
        // GameController to return to the main menu with "Shop".
        if (ScreenManager.Instance)
        {
            ScreenManager.Instance.OpenPanel(ScreenManager.Instance.shopScreen.GetComponent<Animator>());
        }
        else
        {
            GameController.Instance.ToMainMenu("Shop");
        }
        
		Close ();
	}

	public void WatchVideo(){
        AnalyticsController.LogEvent("ButtonGetMoneyPopupWatch");
        Adverts.Instance.ShowUnityRewardedAd(HandleUnityShowResultMenuMoney);
		// This event is logged when the ad is requested, whatever the outcome turns out to be.
		AnalyticsController.LogEvent("AdsRewarded", new Dictionary<string, object>(){ {"type", "GetMoney"} });
		// The popup closes right after the ad is requested; the reward arrives later through the
		// callback.
		Close ();
	}

    public void HandleUnityShowResultMenuMoney(bool isSuccess) { 
        // Coins are added only on a successful result, and a failed or skipped ad gives nothing.
        if (isSuccess)
        {
            UserData.LoadedInstance.starPoints += Reward;
            AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object>{ { "amount", Reward }, { "from", "RewardedGetMoney" } });
        }

    }
}

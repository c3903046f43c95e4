/*
 * Asks the player to rate the game and opens the store page. AskForRate checks a chain of
 * conditions, counts the prompt in PlayerPrefs and shows a two-step localized yes/no dialog. A yes
 * on both steps reaches RateAppDirect, which opens the store link and records the click so later
 * prompts stop. A single static callback slot carries each dialog's answer back.
 */
using UnityEngine;
using SmartLocalization;

public class RateTool : MonoBehaviour {

	private string IOSRateURL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
	private string IOSRateURL7 = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";

    private string AndroidRateUrl = "market://details?id=com.mitara.angryphil";

    private static RateTool _instance;

    private RateTool () {
        _instance = this;
	}

	public static RateTool Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Stored in PlayerPrefs so it persists across runs; the setter saves immediately.
    /// </summary>
    public bool WasRateClicked
	{
		get  {
			return PlayerPrefsX.GetBool("WasRateButtonClicked", false);
		}
		set {
			PlayerPrefsX.SetBool("WasRateButtonClicked", value);
			PlayerPrefs.Save();
		}
	}

    private int askCounter;

	public static void RateAppDirect() {
		var rateUrl = Instance.AndroidRateUrl;

		Debug.Log("****** REDIRECTING TO RATE URL: " + rateUrl);
		Application.OpenURL( rateUrl );
        if (Instance) {
		    Instance.WasRateClicked = true;
        }
        AnalyticsController.LogEvent("Rate");
	}

	/// <summary>
	/// Shared by all dialogs. ShowDialog overwrites it, so a second dialog opened before the first
	/// one closes takes over the callback.
	/// </summary>
	private static System.Action<bool> dialogCallback;

	public static void ShowDialog(string titleKey, string contentKey, string okBtnKey, string noBtnKey, System.Action<bool> OnClose)
	{
        // In the editor no dialog appears and OnClose is never called.
        if (Application.isEditor) return;
        
		LanguageManager ldManager = LanguageManager.Instance; //Quick reference to LanguageManager.
		
		var title = ldManager.GetTextValue(titleKey);
		var text = ldManager.GetTextValue(contentKey);
		var okBtn = ldManager.GetTextValue(okBtnKey);
		var noBtn = ldManager.GetTextValue(noBtnKey);
		
        dialogCallback = OnClose;
		AndroidDialog dialog = AndroidDialog.Create(title, text , okBtn, noBtn);
		dialog.ActionComplete += OnDialogAndroidClose;
	}
	
	private static void OnDialogAndroidClose(AndroidDialogResult result)
	{
		// Only YES and NO reach the callback; any other result leaves it uncalled.
		switch(result) {
			case AndroidDialogResult.YES:
				dialogCallback(true);
				break;
			case AndroidDialogResult.NO:
				dialogCallback(false);
				break;
		}
	}

	private bool askedInThisSession = false;

	public void AskForRate()
	{
        PlayerPrefs.SetInt("RateToolAskCount", 0);
        if (askCounter <= 0)
        {
			askCounter = PlayerPrefs.GetInt("RateToolAskCount", 0);
		}

		if (!HasInternetConnection) {
            return;
        }

		if (askCounter >= 2) {
			return;
		}
	
		if (!UserData.LoadedInstance.isTutorialCompleted) {
			return;
		}

		if (WasRateClicked) {
			return;
		}

		// Before the first prompt of a session, timesRun must be at least 3; after one prompt it
		// must be at least 8. Example: on run 5 the first prompt may appear, but a second prompt
		// in that session is blocked.
		if (!askedInThisSession && Session.Instance.timesRun < 3 || askedInThisSession && Session.Instance.timesRun < 8) {
			return;
		}
        if (GameController.Instance.surviveMultiplier <= 1) {
            return;
        }

        // Returns when showInterstitialAfterSeconds minus TimeToInterstitial is 20 or less; for
        // example, 60 and 45 give 15, which skips the prompt.
        if (Adverts.Instance.showInterstitialAfterSeconds - Adverts.Instance.TimeToInterstitial <= 20f) {
            return;
        }
        Debug.Log("Asking for rate");
		askedInThisSession = true;
        askCounter++;
        PlayerPrefs.SetInt("RateToolAskCount", askCounter);
        PlayerPrefs.Save();
        
		ShowDialog(string.Empty, "msgbox_rate_fun", "msgbox_yes", "msgbox_no", HavingFun);
	}

    public static bool HasInternetConnection
    {
        get
        {
            return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

	private void HavingFun(bool yes)
	{
		if (yes) {
			ShowDialog(string.Empty, "msgbox_rate_ask", "msgbox_ok", "msgbox_cancel", RateUs);
		} else {
			Debug.Log("HavingFun no");
		}
	}

	private void RateUs(bool yes)
	{
		if (yes) {
			RateAppDirect();
		} else {
			Debug.Log("RateUs no");
		}
	}

    public void RateAppClick() {
        RateAppDirect();
    }
}

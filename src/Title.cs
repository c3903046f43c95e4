/*
 * Title screen controller. Each enable subscribes to star point changes, shows the current count,
 * initializes the level panel and logs a screen event; OnDisable, also called from OnDestroy,
 * unsubscribes. Start counts app launches in PlayerPrefs and hides the stages hint from the third
 * launch on. Two helpers turn on shine markers for the missions and level buttons.
 */
using Facebook.Unity.Example;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
    public Text lbl_Score;
    public UILevelPanel ui_levelPanel;
    public Text lbl_stagesHint;
    
    private bool isSettingsShown;

	private void Start()
	{
	 
		isSettingsShown = false;

		int runCount = PlayerPrefs.GetInt("GameRunCount", 0);
		runCount++;
		// The count is incremented before the check, so the hint shows on launches 1 and 2 and
		// hides from launch 3.
		if (runCount > 2) {
			lbl_stagesHint.gameObject.SetActive(false);
		}
		PlayerPrefs.SetInt("GameRunCount", runCount);
		PlayerPrefs.Save ();
	}

    private void OnEnable()
    {
		UserData.OnStarPointChanged += RefreshCoins;
        RefreshCoins(UserData.LoadedInstance.starPoints);
        ui_levelPanel.InitLevelPanel(this.gameObject, lbl_Score);
        isSettingsShown = false;
        AnalyticsController.LogEvent("Screen", new Dictionary<string, object> { { "screen", "Title" } });
    }

    void OnDestroy()
    {
        // Removing a delegate that is not subscribed does nothing, so the repeated unsubscribe is
        // harmless.
        OnDisable();
    }

    void OnDisable()
    {
        UserData.OnStarPointChanged -= RefreshCoins;
    }

    private void RefreshCoins(int value)
    {
        lbl_Score.text = value.ToString();
    }

    private void SetMissionsBtnShine()
    {
        MissionData mData = MissionData.LoadedInstance;
        var missionBtnImg = transform.Find("MissionsBtn/Shine").gameObject;
        missionBtnImg.SetActive(false);

        // Shine is cleared first and turned back on only if some slot holds a completed mission.
        var anyMissionComplete = mData.slots.Any(x => x.isComplete);
            if (anyMissionComplete)
            {
                missionBtnImg.SetActive(true);
            }
    }

    private void SetLevelBtnShine()
    {
        var levelBtnImg = transform.Find("LevelsBtn/Shine").gameObject;
        levelBtnImg.SetActive(false);

        UnlockButton[] levels = GameObject.Find("Canvas").transform.Find("Levels/List/ListData").
            GetComponentsInChildren<UnlockButton>(true);

        // Rebuilds the shared price cache from every unlock button, including inactive ones, keyed
        // by level.
        Session.Instance.levelsPriceCache = new Dictionary<int, int>();
        foreach (var level in levels)
        {
            Session.Instance.levelsPriceCache[level.level] = level.coinPrice;
        }

        var nextLevel = levels.FirstOrDefault(ub => ub.level == UserData.LoadedInstance.level + 1);
        if (nextLevel == null) { return; }

        // Lights only when the next level exists and is affordable; e.g. price 300 with 300 star
        // points lights it.
        if (nextLevel.coinPrice <= UserData.LoadedInstance.starPoints)
        {
            levelBtnImg.SetActive(true);
        }
    }

    public void OnShowSettings()
    {
        isSettingsShown = !isSettingsShown;

        GetComponent<Animator>().Play(isSettingsShown ? "UITitleShowSettings" : "UITitleHideSettings");
    }

    public void ShowShop()
    {
        ScreenManager.Instance.OpenPanel(ScreenManager.Instance.shopScreen.GetComponent<Animator>());
        MonoSingleton<AnalyticsController>.Instance.LogButton("BtnShop");
    }

    public void ShowSkins()
    {
        ScreenManager.Instance.OpenPanel(ScreenManager.Instance.skinsScreen.GetComponent<Animator>());
        MonoSingleton<AnalyticsController>.Instance.LogButton("BtnSkins");
    }
}

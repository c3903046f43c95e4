/*
 * Settings panel. On Start it mirrors the saved mute flags into the toggle buttons and applies
 * them, and shows the Android connect option while hiding the iOS one. Each toggle flips its flag
 * in UserData, updates its button, starts or stops the music where relevant, saves through
 * UserDataStorage and logs an analytics event. The remaining handlers forward to leaderboards,
 * achievements, sharing, rating and an ads test.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OptionsPanel : MonoBehaviour
{
    public GameObject soundBtn;
    public GameObject musicBtn;

    void Start()
    {
        InitPanel();
    }

    private void InitPanel()
    {
        // Each setter saves on its own, so InitPanel triggers two saves.
        SetSound(UserData.LoadedInstance.isSoundMuted);
        SetMusic(UserData.LoadedInstance.isMusicMuted);

        transform.Find("ConnectIOS").gameObject.SetActive(false);
		transform.Find("ConnectAndroid").gameObject.SetActive(true);
    }

    private void SetMusic(bool isMusicMuted)
    {//sets the new parameter for isMusicMuted and saves it to user data

        // The button shows "on" when the channel is not muted, so the flag is inverted.
        musicBtn.GetComponent<ButtonToggler>().isOn = !isMusicMuted;
        
        UserData.LoadedInstance.isMusicMuted = isMusicMuted;


		// A GameObject named Music with a RandomSound component must exist, as it is looked up
		// again on every call.
		RandomSound bgMusic = GameObject.Find("Music").GetComponent<RandomSound>();

		if(!isMusicMuted)
			bgMusic.Play();
		else
			bgMusic.Stop();				

        //trigger save
		MonoSingleton<UserDataStorage>.Instance.SaveData();
    }

    private void SetSound(bool isSoundMuted)
    {//sets the new parameter for isSoundMuted and saves it to user data

        soundBtn.GetComponent<ButtonToggler>().isOn = !isSoundMuted;
        
        UserData.LoadedInstance.isSoundMuted = isSoundMuted;

        //trigger save
		MonoSingleton<UserDataStorage>.Instance.SaveData();
    }

    #region methods that are triggered by clicking on the UI buttons

    public void ToggleSound()
    {
        SetSound(!UserData.LoadedInstance.isSoundMuted);

		string action = "BtnSound";
		var parameters = new Dictionary<string, object>();
		// The flag is read after the toggle, so the new state is logged; becoming muted logs
		// "false".
		parameters.Add("isOn", (UserData.LoadedInstance.isSoundMuted)?"false":"true");
		AnalyticsController.LogEvent(action, parameters);
    }

    public void ToggleMusic()
    {
        SetMusic(!UserData.LoadedInstance.isMusicMuted);

		string action = "BtnMusic";
		var parameters = new Dictionary<string, object>();
		parameters.Add("isOn", (UserData.LoadedInstance.isMusicMuted)?"false":"true");
		AnalyticsController.LogEvent(action, parameters);

    }

    public void TestAds()
    {
        Adverts.Test();
    }

    public void OnShowLBClick()
    {
        GamecenterController.Instance.ShowLeaderboards();
    }

    public void OnShowAchievementsClick()
    {
        GamecenterController.Instance.ShowAchievments();
    }

    public void OnShareClick()
    {
        ScreenshotShare.Instance.Share();
		AnalyticsController.Instance.LogButton("BtnSettingsShare");
    }

    public void OnRateClick()
    {
        RateTool.RateAppDirect();
		AnalyticsController.Instance.LogButton("BtnSettingsRate");
    }

    #endregion
}

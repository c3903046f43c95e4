/*
 * Shows Unity Ads. Awake initializes the service with gameId and testMode. StartInterstitialTimer
 * starts the interstitial countdown once, and ShowInterstitial restarts it. Rewarded video reports
 * through a callback whether it was watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

// ads through Unity Ads
public class Adverts : MonoSingleton<Adverts>
{
	public string gameId = "1234567";
	public bool testMode = true;
	public string interstitialPlacement = "video";
	public string rewardedPlacement = "rewardedVideo";
	public float showInterstitialAfterSeconds = 120f;

	/// <summary>
	/// -1 means the countdown has not started.
	/// </summary>
	private float interstitialTimerStart = -1f;

	void Awake()
	{
		Advertisement.Initialize(gameId, testMode);
	}

	public void StartInterstitialTimer()
	{
		if (interstitialTimerStart < 0) {
			interstitialTimerStart = Time.realtimeSinceStartup;
		}
	}

	// seconds left; an interstitial is due at 0 or below
	public float TimeToInterstitial
	{
		get { return showInterstitialAfterSeconds - (Time.realtimeSinceStartup - interstitialTimerStart); }
	}

	public bool IsInterstitialReady()
	{
		return Advertisement.IsReady(interstitialPlacement);
	}

	public void ShowInterstitial()
	{
		Advertisement.Show(interstitialPlacement);
		// Each shown interstitial restarts the countdown.
		interstitialTimerStart = Time.realtimeSinceStartup;
	}

	public bool IsRewardedVideoReady()
	{
		return Advertisement.IsReady(rewardedPlacement);
	}

	public void ShowUnityRewardedAd(Action<bool> watched)
	{
		// The callback gets true only for Finished. Any other result passes false.
		Advertisement.Show(rewardedPlacement, new ShowOptions() {
			resultCallback = result => watched(result == ShowResult.Finished)
		});
	}

	public static void Test()
	{
		Instance.ShowUnityRewardedAd(watched => Debug.Log("Test ad watched: " + watched));
	}
}

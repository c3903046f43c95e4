/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind one static instance. Awake
 * calls Init once; Init subscribes to connection, achievement and score events and starts a
 * connection if none is open. ReportScore and ReportAchievment forward the Android id of a
 * GamecenterIDs entry and act only while connected. The show-UI calls instead show a localized
 * sign-in message and restart the connection. On a successful connection, achievements and
 * leaderboards are loaded until each has loaded once, and OnConnected subscribers are invoked.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SA.Common.Pattern;

public class GamecenterController : MonoBehaviour
{
	/// <summary>
	/// These id sets are assigned in the inspector; only their AndroidId is read here.
	/// </summary>
	public GamecenterIDs LeaderboardMetersds;
	public GamecenterIDs LeaderboardScoreIds;

	[Space(10)]
	public GamecenterIDs Achievement_skin_first;
	public GamecenterIDs Achievement_skin_friday;
	public GamecenterIDs Achievement_skin_brba;
	public GamecenterIDs Achievement_skin_mariachi;
	public GamecenterIDs Achievement_skin_vegas;
	public GamecenterIDs Achievement_skin_alaska;
	public GamecenterIDs Achievement_skin_bagpiper;
	public GamecenterIDs Achievement_skin_all;

	[Space(3)]
	public GamecenterIDs Achievement_mood_duck;
	public GamecenterIDs Achievement_mood_jordan;
	public GamecenterIDs Achievement_mood_beer;
	public GamecenterIDs Achievement_mood_canadian;
	public GamecenterIDs Achievement_mood_swag;
	public GamecenterIDs Achievement_mood_midas;
	public GamecenterIDs Achievement_mood_crazy;
	public GamecenterIDs Achievement_mood_fairy;
	public GamecenterIDs Achievement_mood_mib;
	public GamecenterIDs Achievement_mood_all;

	[Space(3)]
	public GamecenterIDs Achievement_missions_slots;
	public GamecenterIDs Achievement_missions_10;
	public GamecenterIDs Achievement_missions_50;
	public GamecenterIDs Achievement_missions_100;

	[Space(3)]
	public GamecenterIDs Achievement_location2;
	public GamecenterIDs Achievement_location3;
	public GamecenterIDs Achievement_location4;
	public GamecenterIDs Achievement_location5;

	[Space(3)]
	public GamecenterIDs Achievement_run_500;
	public GamecenterIDs Achievement_run_800;
	public GamecenterIDs Achievement_run_1500;

	public GamecenterIDs Achievement_create_throw;

	[Space(20)]
	public bool DebugMode;

    /// <summary>
    /// Set by the constructor, so Instance points to the most recently built component and stays
    /// null until one exists.
    /// </summary>
    private static GamecenterController _instance;

    public GamecenterController()
	{
        _instance = this;
	}

    public static GamecenterController Instance
    {
        get
        {
            return _instance;
        }
    }

    public delegate void OnConnectedDelegate();
    /// <summary>
    /// Invoked on every successful connection result, including reconnects started by the show-UI
    /// calls.
    /// </summary>
    public OnConnectedDelegate OnConnected;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Guards Init so that Awake and any outside Init call subscribe and connect only once.
    /// </summary>
    private bool isInited = false;

    public void Init()
    {
        if (isInited)
        {
            return;
        }

        isInited = true;

		Debug.Log("Gamecenter init");

        InitAndroid();
    }

	public void ShowLeaderboards()
	{
		ShowLeaderboardsAndroid();
        AnalyticsController.LogEvent("ShowLeaderboards");
	}

	public void ShowAchievments()
	{
		ShowAchievementsAndroid();
        AnalyticsController.LogEvent("ShowAchievments");
	}

    public void ReportScore(GamecenterIDs id, long score)
	{
		SubmitScoreAndroid(id.AndroidId, score);
	}

	public void ReportAchievment(GamecenterIDs id, float progress=100)
	{
		ReportAchievmentAndroid(id.AndroidId, progress);
	}
	
    bool isAchievementsLoaded = false;
    bool isLeaderboardsLoaded = false;

    private void InitAndroid()
    {
        // Each handler is removed before it is added, so each keeps a single subscription even
        // though the show-UI calls run InitAndroid again.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        
        if (!Singleton<GooglePlayConnection>.Instance.IsConnected)
		{
            Debug.Log("gps android init");
			Singleton<GooglePlayConnection>.Instance.Connect();
		}
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Google play services Connected!");

            // The loaded flags stop repeat loads after a reconnect. Each handler is added just
            // before its request and removed in its callback, so a failed load is tried again on
            // the next successful connection.
            if (!isAchievementsLoaded)
            {
                GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
                Singleton<GooglePlayManager>.Instance.LoadAchievements();
            }

            if (!isLeaderboardsLoaded)
            {
                GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
                Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
            }

            if (OnConnected != null)
            {
                OnConnected();
            }
        }
        else
        {
            Debug.Log("Google play services connection failed with code: " + result.code);
        }
    }

	private void ShowLeaderboardsAndroid()
	{
        Debug.Log("ShowLeaderboardsAndroid");

        if (Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
			Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
        }
        else
        {
            Debug.Log("not connectedf");
            PurchaseController.ShowMessage(titleKey: "msgbox_gamecenter_noauth_title_android", contentKey: "msgbox_gamecenter_noauth_content_android");
            // A failed or missing connection is retried each time the player opens leaderboards or
            // achievements.
            InitAndroid();
        }
	}

	private void SubmitScoreAndroid(string id, long score)
	{
		if (Singleton<GooglePlayConnection>.Instance.IsConnected)
		{
            Debug.Log("Submiting score " + id + " " + score);
			// Ids containing "leaderboard" go through SubmitScore and any other id through
			// SubmitScoreById. While not connected, the score is neither submitted nor queued.
			if (id.Contains("leaderboard"))
            {
				Singleton<GooglePlayManager>.Instance.SubmitScore(id, score);
            }
            else
            {
				Singleton<GooglePlayManager>.Instance.SubmitScoreById(id, score);
            }
		}
	}

    private void ShowAchievementsAndroid()
    {
        if (Singleton<GooglePlayConnection>.Instance.IsConnected)
		{
			Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
        } else {
            PurchaseController.ShowMessage(titleKey: "msgbox_gamecenter_noauth_title_android", contentKey: "msgbox_gamecenter_noauth_content_android");
            InitAndroid();
        }
    }

	private void ReportAchievmentAndroid(string id, float progress)
	{
        Debug.Log("ReportAchievmentAndroid " + id);
		if (Singleton<GooglePlayConnection>.Instance.IsConnected)
		{
            Debug.Log("UnlockAchievement " + id);
            // Achievements use the same split: ids containing "achievement_" go to
            // UnlockAchievement and all others to UnlockAchievementById.
            if (id.Contains("achievement_"))
            {
			    Singleton<GooglePlayManager>.Instance.UnlockAchievement(id);
            }
            else
            {
                Singleton<GooglePlayManager>.Instance.UnlockAchievementById(id);
            }
		}
        else
        {
            Debug.Log("ReportAchievmentAndroid: not connected");
        }
	}

    /// <summary>
    /// The update and submit callbacks only log the outcome and change no state.
    /// </summary>
    private void OnAchievementUpdated(GP_AchievementResult result)
    {
        string res =  result.Response.ToString();

        string Id =  result.achievementId;
        Debug.Log("Achievement Updated Id: " + Id + "\n status: " + res);
    }


    private void OnScoreSubmited(GP_LeaderboardResult result)
    {
        string Id =  result.Leaderboard.Id;
        string res =  result.Message;
        Debug.Log("Score Submit Result for leaderboard " + Id + " :" + res);
    }

	private void OnAchievementsLoaded(GooglePlayResult result) {
        // The handler unsubscribes first, so it runs once per subscription whether the load
        // succeeds or fails.
        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
        if (result.IsSucceeded)
        {
            isAchievementsLoaded = true;
            if (DebugMode) {
                Debug.Log("Total Achievements:" + Singleton<GooglePlayManager>.Instance.Achievements.Count);
            }
		}	else {
            Debug.LogError("Achievements Loaded error: "+result.Message);
		}
	}

	private void OnLeaderBoardsLoaded(GooglePlayResult result) {
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
        if (result.IsSucceeded)
        {
            isLeaderboardsLoaded = true;
            Debug.Log("lb loaded");
		}	else {
			Debug.LogError("Leader-Boards Loaded error: "+result.Message);
		}
	}
}

/*
 * Runs one play session of the runner. It loads saved user data and holds time at scale 0 behind
 * the mission screen until InitGame starts a run. During the run it polls the score five times a
 * second to update labels, records and the survival multiplier. Score, coins and the start, pause
 * and over flags live in static fields, so they outlive scene reloads and InitGame resets them.
 * DoGameOverStuff handles each death: it restarts at once, offers a rewarded-video resurrection or
 * shows the game over screen with an ad or a rating prompt, and then saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Analytics;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameController : MonoBehaviour
{
    public Player player;

    /// <summary>
    /// Coin balance for the current run; InitGame seeds it from the saved total and UpdateScore
    /// copies it back on every tick.
    /// </summary>
    public static int starPoints = 0;

    /// <summary>
    /// Backing fields for the score properties; InitGame clears them directly because the property
    /// setters drop writes before a run starts or during the tutorial.
    /// </summary>
    private static float gamePoints = 0.0f;
    private static float bonuslessGamePoints = 0.0f;

    public GameObject settingsTab;
    public GameObject gameplayUi;
    public GameObject gameOverUI;
    public GameObject gamePausedUI;
    public GameObject loadingScreen;
    public GameObject missionScreen;

    public ModalWindowResurection modalResurection;

    public GameObject groundObject;

    /// <summary>
    /// Resurrections still available in this run; DoResurrectionStuff decrements it, and
    /// CanShowResurection offers one only while it is above 0.
    /// </summary>
    public int resurrectionsLeft = 1;
    public PopUpsContainer PopUpsContainer;
    /// <summary>
    /// When true, Update maps the Dash and Jump buttons to the handlers, and the on-screen jump and
    /// super buttons are hidden.
    /// </summary>
    public bool mouseEnabled = false;

    /// <summary>
    /// Base score for the multiplier levels: with 150, levels 1 to 5 are reached at 0, 150, 450,
    /// 1350 and 4050 points.
    /// </summary>
    public int surviveMultiplierAdvanceFactor = 150;

    public Text scoreLabel;
    public Text starScoreLabel;

    private static bool isGameOver = false;

    private static bool _isGameStarted = false;
    private GameObject btnJump;
    private GameObject btnSuper;

    /// <summary>
    /// Saved coin total at run start, used at game over to log how many coins the run earned.
    /// </summary>
    private int InitialStarPts;

	/// <summary>
	/// Set by the first controller to wake; a destroyed instance from an earlier scene tests as
	/// false, so the controller in a reloaded scene takes its place.
	/// </summary>
	public static GameController Instance { get; private set; }

    
    public static bool IsGamePaused { get; set; }
    /// <summary>
    /// Setting this to true also fires the main camera's ShakeMe trigger; setting it to false has
    /// no side effect.
    /// </summary>
    public static bool IsGameOver
    {
        get { return isGameOver; }
        set
        {
            isGameOver = value;
            if (isGameOver)
            {
                Camera.main.GetComponent<Animator>().SetTrigger("ShakeMe");
            }
        }
    }

    public static bool IsGameStarted
    {
        get { return _isGameStarted; }
        set { _isGameStarted = value; }
    }

    /// <summary>
    /// Writes are dropped unless a run has started and the tutorial is complete, so the points stay
    /// at 0 for the whole tutorial.
    /// </summary>
    public static float GamePoints
    {
        get { return gamePoints; }
        set
        {
            if (IsGameStarted && UserData.LoadedInstance.isTutorialCompleted)
            {
                gamePoints = value;
            }
        }
    }

    /// <summary>
    /// Uses the same guard as GamePoints; this total is kept apart from GamePoints and feeds the
    /// saved bonuslessScore record.
    /// </summary>
    public static float BonuslessGamePoints
    {
        get { return bonuslessGamePoints; }
        set
        {
            if (IsGameStarted && UserData.LoadedInstance.isTutorialCompleted)
            {
                bonuslessGamePoints = value;
            }
        }
    }

    public int surviveMultiplier = 0; // initial score multiplier
    private int nextAdvanceAt; // current distance at which next multiplier level will occur
    private int prevAdvanceAt; // previous level distance(to smoothly animate progress indicator of the next level)
    public UIMultiplierBar multProgressBar;
    
    /// <summary>
    /// Creates a UserData object with a storage component and loads data only when nothing is
    /// loaded yet, so later scene loads reuse the data already in memory.
    /// </summary>
    public void LoadUserData()
    {
        if (UserData.LoadedInstance == null)
        {
            var storage = new GameObject("UserData").AddComponent<UserDataStorage>();
            storage.LoadData(false);
        }
    }

    /// <summary>
    /// Resets the audio pause and the game over flag for the new scene, starts the interstitial
    /// timer, and makes sure user data and the feature list are ready before Start runs.
    /// </summary>
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }

        AudioListener.pause = false;

        // The backing field is set directly so the camera shake in the property setter is not
        // triggered.
        isGameOver = false;

        Adverts.Instance.StartInterstitialTimer();

        LoadUserData();

        GameFeatures.initFeatureList();

        // In test loop mode the device screen is kept awake.
        if(EnableTestLoopMode)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    /// <summary>
    /// Normally freezes time behind the mission screen and waits for InitGame. In test loop mode it
    /// starts a run straight away and, when MaxTestSessionTime is positive, ends the run as a death
    /// with cause test after that many seconds.
    /// </summary>
    void Start()
    {
        MissionManager.Instance.LoadMissionData(MissionData.LoadedInstance);
        
        NotificationManager.Init();

        // Both paths must exist under gameplayUi, because gameObject is read from the Find result
        // without a check.
        btnJump = gameplayUi.transform.Find("GameplayUI/ButtonJump").gameObject;
        btnSuper = gameplayUi.transform.Find("GameplayUI/ButtonSuper").gameObject;

        if (!EnableTestLoopMode)
        {
            Time.timeScale = 0f;
            missionScreen.SetActive(true);
        }
        else
        {
            InitGame();

			if (MaxTestSessionTime > 0) {
                
                StartCoroutine(Timer.Start(MaxTestSessionTime, false, () =>
                {
                    DoGameOverStuff("test");
                }));
			}
        }
    }

    public bool EnableTestLoopMode = false;
    public float MaxTestSessionTime = 0.0f; // set time limit for test session in seconds(0 is for no limit)

    /// <summary>
    /// Must run before StartGame, which it launches last. It restores time scale 1, counts the run
    /// for the interstitial rule in tryShowAds and seeds the per-run coin and score values.
    /// </summary>
    public void InitGame()
    {
        missionScreen.SetActive(false);

        MissionManager.Instance.LoadMissionData(MissionData.LoadedInstance);

        IsGamePaused = false;
        IsGameOver = false;

        Time.timeScale = 1;
        Session.Instance.timesRun++;

        // The live balance and the baseline for the earned-coins log both start from the saved
        // total.
        InitialStarPts = starPoints = UserData.LoadedInstance.starPoints;

        bonuslessGamePoints = 0;
        gamePoints = 0;

        if (mouseEnabled)
        {
            btnJump.SetActive(false);
            btnSuper.SetActive(false);
        }

        player.Init();

        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Invoke and InvokeRepeating run on scaled time, so the score poll and the start notification
    /// stop while Time.timeScale is 0 during pause or in the settings tab.
    /// </summary>
    public IEnumerator StartGame()
    {
        yield return new WaitForEndOfFrame();

        MissionManager.OnGameStart();

        gameplayUi.SetActive(true);

        BonusManager.Instance.InitExpendables();

        IsGameStarted = true;

        Invoke("NotifyGameStart", 3f);

        InvokeRepeating("UpdateScore", 0f, 0.2f);

        // Boxes spawn only outside the tutorial; during it the score, coin and multiplier widgets
        // stay hidden and the tutorial controller takes over.
        if (UserData.LoadedInstance.isTutorialCompleted)
        {
            GameObject.Find("SpawnerBoxes").GetComponent<SpawnerBoxes>().doSpawn = true;
            GameSoundManager.PlayMusic();
        }
        else
        {
            gameplayUi.transform.Find("GameplayUI/Score").gameObject.SetActive(false);
            gameplayUi.transform.Find("GameplayUI/CoinsContainer").gameObject.SetActive(false);
            gameplayUi.transform.Find("GameplayUI/MultSlider").gameObject.SetActive(false);
            TutorialController.Instance.StartTutorial();
        }

        AnalyticsController.LogEvent("GameStarted", null);
    }

    private void NotifyGameStart()
    {
        NotificationManager.Notify(GameEventType.GameStarted, 0f);
    }

    /// <summary>
    /// Keyboard input is read only in mouse mode: Dash maps to the super action and Jump maps to
    /// the jump.
    /// </summary>
    void Update()
    {
        if (mouseEnabled)
        {
            if (Input.GetButtonDown("Dash"))
            {
                LeftButtonHandler();
            }
            if (Input.GetButtonDown("Jump"))
            {
                RightButtonHandler();
            }
        }
    }

    /// <summary>
    /// Invoked every 0.2 s. It does nothing while paused or over, so the labels, the saved coins
    /// and the saved record keep their last values.
    /// </summary>
    private void UpdateScore()
    {
        if (IsGamePaused || IsGameOver) { return; }

        scoreLabel.text = GamePoints.ToString("###0");
        starScoreLabel.text = starPoints.ToString();
        // Copies the run balance into the saved data on each tick, so the stored total tracks
        // coins as they are picked up.
        UserData.LoadedInstance.starPoints = starPoints;

        // record the max score
        if (UserData.LoadedInstance.bonuslessScore < BonuslessGamePoints)
        {
            UserData.LoadedInstance.bonuslessScore = BonuslessGamePoints;
        }

        // handle score multiplier
        HandleMultiplier();
    }

    /// <summary>
    /// Raises the survival multiplier when the score reaches nextAdvanceAt and reports progress
    /// toward the next level. With factor 150, the first tick sees nextAdvanceAt at 0 and moves to
    /// level 1 with the next threshold at 150. At 150 points it moves to level 2 and the threshold
    /// becomes 450. At 300 points the bar gets (300 - 150) / 450, about 0.33.
    /// </summary>
    private void HandleMultiplier()
    {
        if (!UserData.LoadedInstance.isTutorialCompleted)
        {
            return;
        }
        
        if (nextAdvanceAt <= GamePoints)
        {
            surviveMultiplier++;
            if (surviveMultiplier > 5) //can increase to 5 at most
            {
                // At the cap the bar is not told again, but the thresholds are still recomputed
                // from level 5, which gives 150 * 81 = 12150.
                surviveMultiplier = 5;
            }
            else
            {
                multProgressBar.SetMultiplier(surviveMultiplier);
            }

            prevAdvanceAt = nextAdvanceAt;
            // Mathf.Pow returns a float that is cut to an int before scaling; from level n the
            // next threshold is factor * 3^(n-1).
            nextAdvanceAt = surviveMultiplierAdvanceFactor*(int) Mathf.Pow(3, surviveMultiplier - 1);
        }

        multProgressBar.SetProgress((GamePoints - prevAdvanceAt)/nextAdvanceAt);
    }

    /// <summary>
    /// Reloads the active scene by name. The static score, coin and flag fields survive the load,
    /// and the next InitGame resets what the new run needs.
    /// </summary>
    public void Restart()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        // LoadScene completes on the next frame, so this log still runs in the current scene.
        AnalyticsController.LogEvent("RestartGame", null);
    }

    /// <summary>
    /// Loads the Loading scene asynchronously and tells it through Session to go on to Main. Any
    /// open pause is undone first so time scale is back to 1, and the background loading priority
    /// stays raised until the load is done.
    /// </summary>
    IEnumerator ReloadCurrentScene()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        var loader = SceneManager.LoadSceneAsync("Loading");

        Session.Instance.LoaderScreenName = "Main";

        if (IsGamePaused) { TogglePause(); }

        while (!loader.isDone)
        {
            yield return 0;
        }
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    /// <summary>
    /// Marks the tutorial as done before restarting, so StartGame takes the normal branch in the
    /// reloaded scene.
    /// </summary>
    public void SkipTutorial()
    {
        UserData.LoadedInstance.isTutorialCompleted = true;

        AnalyticsController.LogEvent(FirebaseAnalytics.EventTutorialComplete + "Skipped", null);

        Restart();
    }

    public void RightButtonHandler()
    {
        player.Jump();
    }

    /// <summary>
    /// The super button triggers the black hole action while that bonus is current, and the sprint
    /// otherwise.
    /// </summary>
    public void LeftButtonHandler()
    {
        if (BonusManager.currentBonus.Id == Bonus.BlackHole)
        {
            player.SuperBlackHole();
        }
        else
        {
            player.SuperSprint();
        }
    }

    /// <summary>
    /// Detaches the language change callback and copies the mission manager's state into
    /// MissionData.LoadedInstance when the scene goes away.
    /// </summary>
    void OnDestroy()
    {
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage = null;
        }
        MissionManager.OnGameOver();
        MissionData.LoadedInstance = MissionManager.Instance.GetMissionData();
    }

    /// <summary>
    /// Freezes time while the editable user data fields are shown; CloseSettingsTab restores the
    /// scale to 1.
    /// </summary>
    public void ShowSettingsTab()
    {
        settingsTab.SetActive(true);

        FillSettingsTab();
        Time.timeScale = 0f;
    }

    public void CloseSettingsTab()
    {
        settingsTab.SetActive(false);

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Writes the edited values, closes the tab and reloads the scene, so the next run starts with
    /// them.
    /// </summary>
    public void SaveSettings()
    {
        UpdateUserDataFromSettingsTab();
        CloseSettingsTab();

        Restart();
    }

    private void FillSettingsTab()
    {
        GameObject.Find("ed_maxScore").GetComponent<InputField>().text = UserData.LoadedInstance.maxScore.ToString();
        // The R round-trip format keeps the float exact when it is parsed back.
        GameObject.Find("ed_bonuslessScore").GetComponent<InputField>().text = UserData.LoadedInstance.bonuslessScore.ToString("R");
        GameObject.Find("ed_level").GetComponent<InputField>().text = UserData.LoadedInstance.level.ToString();
        GameObject.Find("ed_coins").GetComponent<InputField>().text = UserData.LoadedInstance.starPoints.ToString();
    }

    /// <summary>
    /// Finds the inputs by object name, and GameObject.Find sees only active objects, so the
    /// settings tab must still be active when this runs.
    /// </summary>
    private void UpdateUserDataFromSettingsTab()
    {
        // TryParse writes its out value even when it fails, so an unparsable max score, record or
        // level becomes 0; coins instead keep the old value when parsing fails.
        int.TryParse(GameObject.Find("ed_maxScore").GetComponent<InputField>().text, out UserData.LoadedInstance.maxScore);
        float.TryParse(GameObject.Find("ed_bonuslessScore").GetComponent<InputField>().text, out UserData.LoadedInstance.bonuslessScore);
        int.TryParse(GameObject.Find("ed_level").GetComponent<InputField>().text, out UserData.LoadedInstance.level);
        int coins = UserData.LoadedInstance.starPoints;
        int parsedCoins;
        if (int.TryParse(GameObject.Find("ed_coins").GetComponent<InputField>().text, out parsedCoins))
            coins = parsedCoins;
        UserData.LoadedInstance.starPoints = coins;

        bool resetSaveFile = GameObject.Find("ed_reset_all").GetComponent<Toggle>().isOn;

        // With the reset toggle on, the session is flagged to delete its config file before data
        // is loaded again with the reset argument.
        if (resetSaveFile)
        {
            Session.Instance.deleteConfigFile = true;
            UserDataStorage.Instance.LoadData(true);
        }
    }

    /// <summary>
    /// Switches between paused and running. The pause button is shown only while running: passing
    /// the old IsGamePaused hides it when pausing and shows it when resuming. The on-screen buttons
    /// are changed only when mouse mode is off.
    /// </summary>
    public void TogglePause()
	{
        gameplayUi.transform.Find("GameplayUI/ButtonPause").gameObject.SetActive(IsGamePaused);

        if (!IsGamePaused)
	    {
	        if(!mouseEnabled)
	        {
                btnJump.SetActive(false);
                btnSuper.SetActive(false);
	        }

		    // Time scale 0 also stops the score poll, because it runs through InvokeRepeating.
		    Time.timeScale = 0.0f;
		    IsGamePaused = true;
		    gamePausedUI.SetActive(true);
            gamePausedUI.GetComponent<Animator>().Play("UIPauseFlyIn");
            gameplayUi.GetComponent<Animator>().Play("GameplayUIFlyOut");

            gameplayUi.transform.Find("GameplayUI/ControlsLegend").gameObject.SetActive(false);
            AnalyticsController.LogEvent("PauseGame", null);
	    }
	    else
	    {
		    Time.timeScale = 1;
		    IsGamePaused = false;
            gamePausedUI.GetComponent<Animator>().Play("UIPauseFlyOut");
            gameplayUi.GetComponent<Animator>().Play("GameplayUiFlyIn");
            gameplayUi.transform.Find("GameplayUI/ControlsLegend").gameObject.SetActive(true);

            if (!mouseEnabled)
            {
                btnJump.SetActive(true);
                btnSuper.SetActive(true);
            }
            AnalyticsController.LogEvent("ResumeGame", null);
	    }
	}

    /// <summary>
    /// Deactivates the pause panel; resuming only plays the fly out animation, so the panel stays
    /// active until this is called.
    /// </summary>
    public void OnPauseHidden()
    {
        gamePausedUI.SetActive(false);
    }

    /// <summary>
    /// A resurrection is offered only when a rewarded video is ready, one is left and the
    /// multiplier is above 1, which with factor 150 means at least 150 points.
    /// </summary>
    private bool CanShowResurection()
    {
        return Adverts.Instance.IsRewardedVideoReady()
                && GameController.Instance.resurrectionsLeft > 0
                && surviveMultiplier > 1;
    }

    /// <summary>
    /// Records, leaderboards and achievements are updated only once the tutorial is complete. In
    /// the tutorial a restart is requested, but LoadScene finishes on the next frame, so the rest
    /// of this method still runs; only test loop mode returns right away. Every path except test
    /// loop saves user data at the end.
    /// </summary>
    public void DoGameOverStuff(string deathCause)
    {
        // The score is cut to whole points for the achievements and the log.
        int score = (int)GamePoints;

        if (UserData.LoadedInstance.isTutorialCompleted)
        {
            if (UserData.LoadedInstance.maxScore < GamePoints)
            {
                UserData.LoadedInstance.maxScore = (int)GamePoints;
                GamecenterController.Instance.ReportScore(GamecenterController.Instance.LeaderboardScoreIds, (long)GamePoints);
            }

            UserData.LoadedInstance.TotalMeters += (int)GamePoints;
            GamecenterController.Instance.ReportScore(GamecenterController.Instance.LeaderboardMetersds, UserData.LoadedInstance.TotalMeters);

            // Each threshold is checked on its own, so a score of 900 reports both the 500 and the
            // 800 achievement.
            if(score >= 500){
                GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_run_500, 100f);
            }

            if(score >= 800){
                GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_run_800, 100f);
            }

            if(score >= 1500){
                GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_run_1500, 100f);
            }
        }

        BonusManager.Instance.HideExpendables();

        // Game is immediately restarted if tutorial was not completed
        if (!UserData.LoadedInstance.isTutorialCompleted || EnableTestLoopMode)
        {
            // UX: immediately restart without game over screen
            Restart();

    		if(EnableTestLoopMode){
    			return;
    		}
        }

        gameplayUi.SetActive(false);

        bool showsResurrectionScreen = false;
        if (CanShowResurection())
        {
            modalResurection.Show();
            showsResurrectionScreen = true;
        }
        else
        {
            // An interstitial is tried first; the rating prompt appears only when no ad was shown.
            gameOverUI.GetComponent<GameOverScreenUI>().Activate();
            if (!tryShowAds())
            {
                RateTool.Instance.AskForRate();
            }

            // Coins earned are the run balance minus the saved total taken at InitGame.
            AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object>
            {
                {"amount", starPoints - InitialStarPts},
                {"from", "gameplay"}
            });
        }

        // Death point relative to the last tile hit, or zero when no tile was hit; it is logged as
        // x;y with one decimal each.
        Vector3 deathPos = Vector3.zero;
        if(player.LastHittedTile){
            deathPos = player.deathPos - player.LastHittedTile.transform.position;
        }

        // Unity appends (Clone) to the names of instantiated objects, so it is stripped to log the
        // block's plain name.
        AnalyticsController.LogEvent("GameOver", new Dictionary<string, object>
        {
            {"score", score},
            {"bonuslessScore", (int)BonuslessGamePoints},
            {"canUseRessurection", showsResurrectionScreen ? "true" : "false"},
            {"cause", deathCause},
            {"block", player.LastHittedTile ? player.LastHittedTile.gameObject.name.Replace("(Clone)", String.Empty) : String.Empty},
            {"distance", deathPos.x.ToString("F1") + ";" + deathPos.y.ToString("F1")}
        });

        UserDataStorage.Instance.SaveData();
    }

    /// <summary>
    /// Follows the same game over screen, ad and rating path as the branch of DoGameOverStuff
    /// without a resurrection.
    /// </summary>
    public void ResurectionCanceled()
    {
        gameOverUI.GetComponent<GameOverScreenUI>().Activate();
        if (!tryShowAds())
        {
            RateTool.Instance.AskForRate();
        }
    }

    /// <summary>
    /// Shows an interstitial only outside test loop mode and after the tutorial, once the run count
    /// from InitGame is above 2, the ad timer has run out and an ad is loaded. Returns whether an
    /// ad was shown.
    /// </summary>
    bool tryShowAds()
    {
        print("trying Show Ads " + Adverts.Instance.TimeToInterstitial + " " + Adverts.Instance.IsInterstitialReady());
        if (!EnableTestLoopMode && UserData.LoadedInstance.isTutorialCompleted
                && Session.Instance.timesRun > 2 && Adverts.Instance.TimeToInterstitial <= 0
                && Adverts.Instance.IsInterstitialReady()) {
            print("Show intersitital");
            Adverts.Instance.ShowInterstitial();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The analytics event is logged when the ad is requested, before its result is known.
    /// </summary>
    public void ShowUnityRewardedVideo()
    {
        Adverts.Instance.ShowUnityRewardedAd(rewardedVideoCallback);

        AnalyticsController.LogEvent("AdsRewarded", new Dictionary<string, object>
        {
            {"type", "resurection"}
        });
    }

    /// <summary>
    /// A completed video resurrects the player; otherwise the resurrection modal is closed with
    /// true.
    /// </summary>
    private void rewardedVideoCallback(bool isSuccess)
    {
        if (isSuccess)
        {
            DoResurrectionStuff();
        }
        else
        {
            modalResurection.Close(true);
        }
    }

    /// <summary>
    /// Resumes the same run: the score is not reset, obstacles near the player are cleared, time
    /// and flags are restored, and the player and expendable flags are reset. Using it lowers
    /// resurrectionsLeft, so with the default of 1 the next death goes straight to the game over
    /// screen.
    /// </summary>
    public void DoResurrectionStuff()
    {
        resurrectionsLeft--;

        ClearScreen();

        Time.timeScale = 1;
        IsGamePaused = false;
        IsGameOver = false;

        gameplayUi.SetActive(true);

        player.Reset();

        BonusManager.Instance.ResetExpendableFlags();

        MissionManager.OnGameStart();

        NotificationManager.Notify(GameEventType.ExpendableResurrectionUsed, 0f);
        GameSoundManager.PlaySound(SoundType.Resurrention);
    }

    /// <summary>
    /// Destroys the object after the given number of seconds, counted in scaled time by
    /// WaitForSeconds, so a pause delays it.
    /// </summary>
    public void DestroyDelayed(Object what, float when)
    {
        StartCoroutine(DestroyObjectDelayed(what, when));
    }

    private IEnumerator DestroyObjectDelayed(Object what, float when)
    {
        yield return new WaitForSeconds(when);
        Destroy(what);
    }

    /// <summary>
    /// Destroys everything on the obstacle and pit layers within 100 units of the player, except
    /// crates, which play their explode effect instead; it then crashes every frozen pickup.
    /// </summary>
    public void ClearScreen()
    {
        var cols = Physics2D.OverlapCircleAll(new Vector2(player.transform.position.x, player.transform.position.y), 100f, LayerMask.GetMask("Dynamic Obstacles", "PitZone", "Static Obstacles"));

        for (int i = cols.Length - 1; i >= 0; --i)
        {
            var crate = cols[i].gameObject.GetComponent<CrateBehavior>();
            if (!crate)
            {
                Destroy(cols[i].gameObject);
            }
            else
            {
                crate.EffectExplode();
            }
        }

        // The clear sound plays only if at least one collider was found.
        if (cols.Length > 0)
        {
            GameSoundManager.PlaySound(SoundType.CratesClearScreen);
        }

        FrozenPickup[] frozenPickups = FindObjectsOfType<FrozenPickup>();
        foreach (var frozenPickup in frozenPickups)
        {
            frozenPickup.Crash();
        }
    }

    // Returns the physical diagonal size of the screen in inches
    private static float ScreenInch()
    {
        // Example: 1080 x 1920 at 480 dpi gives sqrt(1166400 + 3686400), about 2202.9 pixels or
        // 4.59 inches. If Screen.dpi is 0, the float division yields infinity.
        int wsqr = Screen.width * Screen.width;
        int hsqr = Screen.height * Screen.height;
        float diagonalPixels = wsqr + hsqr;

        diagonalPixels = Mathf.Sqrt(diagonalPixels);

        return diagonalPixels / Screen.dpi;
    }


    /// <summary>
    /// Stores which menu screen should open first, then loads the menus through the Loading scene.
    /// </summary>
    public void ToMainMenu(string initiallyOpenName = "")
    {
        Session.Instance.menuInitiallyOpenScreen = initiallyOpenName;
        StartCoroutine(LoadMainMenu());        
    }

    private IEnumerator LoadMainMenu()
    {
        gamePausedUI.SetActive(false); // need to reset position for pause UI before scene loading

        gameplayUi.SetActive(false);
        gameOverUI.SetActive(false);
        settingsTab.SetActive(false);

        // The loading priority is raised for the async load and set back to normal once the load
        // is done.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        var loader = SceneManager.LoadSceneAsync("Loading");
        
        Session.Instance.LoaderScreenName = "Menus";

        // Unpausing restores time scale 1 before the next scene takes over.
        if (IsGamePaused) { TogglePause(); }

        while (!loader.isDone)
        {
            yield return 0;
        }

        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    #region called from iOS plugin on memory warning

    /// <summary>
    /// The message text is ignored; any warning forces a garbage collection.
    /// </summary>
    public void iOSMemoryWarningReceiver(string msg)
    {
        GC.Collect();
    }

    #endregion
}

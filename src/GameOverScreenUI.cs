/*
 * Plays the game over summary. Activate starts counting the run's points up from 0 and queues
 * every completed mission slot. Update then drives three timed phases that share one timer. Each
 * queued mission is shown and its reward claimed while the running total counts up, and a Timer
 * callback then shows the next one. When the queue is empty, the total counts down into the coin
 * display and the reward is credited and saved; if a rewarded video is ready, a double reward
 * offer follows, and claiming it adds the total once more.
 */
using SmartLocalization;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameOverScreenUI : MonoBehaviour
{
    public float MissionShowTime = 3f;
    public float ScoreCalcTime = 1;
    public float RewardCalcTime = 1;
    public float MissionChangeDelay = 1f;
    /// <summary>
    /// Indices of the completed mission slots still to show; ShowNextCompletedMission takes them
    /// from the front.
    /// </summary>
    private List<int> completedMissionsSlots = new List<int>();

    public Animator anim;

    public Text TextSoreDigitsBest;
    public Text TextSoreDigitsCurrent;
        
    public Text TextSoreNutDigits;

    public GameObject MissionsSlot;
    public GameObject TotalLabel;

    public Text lbl_Mission_description;
    public Text lbl_Mission_description2;
    public Text lbl_Mission_num;
    public Text lbl_Mission_num2;
    public Text lbl_Mission_reward;
    public Text lbl_Mission_reward2;
    public Text lbl_Mission_reward_total;
    public Text lbl_Mission_double_total;
    public Image img_Mission_icon;
    public Image img_Mission_icon2;
    public Text lbl_gameover;

    public GameObject DoubleRewardPanel;
    public GameObject DoubleRewardPanelShine;
    public ModalWindowMissonDoubleReward modalReward;

    public UILevelPanel LevelPanel;

    private bool IsScoreCalculating = false;
    /// <summary>
    /// Shared by all three count animations; each phase resets it when it starts.
    /// </summary>
    private float timer = 0;

    private bool IsTotalRewardCalculating = false;
    private int targetTotalReward;

    private bool IsUserCoinsCalculating = false;
    private int targetUserCoins;

    /// <summary>
    /// Coins from the missions claimed so far on this screen; the reward animation counts toward
    /// targetTotalReward and then stores that value here.
    /// </summary>
    private int totalReward;
    

    /// <summary>
    /// The first mission fills the main labels directly; later ones use the second label set and
    /// the change animation.
    /// </summary>
    private bool isFirstMission = true;

    private Mission CurrentMission;
    private CanvasGroup canvasGroup;


    /// <summary>
    /// Shows the saved coin balance at once; OnEnable keeps it current through the star point
    /// change event.
    /// </summary>
    void Awake()
    {
        anim = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
        RefreshCoins(UserData.LoadedInstance.starPoints);
    }

    private void OnEnable()
    {
        UserData.OnStarPointChanged += RefreshCoins;
    }

    /// <summary>
    /// Unsubscribes again on destroy; removing a handler that is not attached has no effect.
    /// </summary>
    private void OnDestroy()
    {
        OnDisable();
    }

    private void OnDisable()
    {
        UserData.OnStarPointChanged -= RefreshCoins;
    }

    private void RefreshCoins(int value)
    {
        TextSoreNutDigits.text = value.ToString();
    }

    void Start()
    {
        LevelPanel.InitLevelPanel(gameObject, TextSoreNutDigits);
    }

    /// <summary>
    /// Each phase lerps on unscaled time, so the counts run whatever Time.timeScale is. The score
    /// phase and the first reward phase can run together, and each adds the frame time to the
    /// shared timer.
    /// </summary>
    void Update()
    {
        if (IsScoreCalculating)
        {
            var t = Mathf.Clamp01(timer / ScoreCalcTime);

            float score = Mathf.Lerp(0, GameController.GamePoints, t);
            TextSoreDigitsCurrent.text = score.ToString("###0");

            timer += Time.unscaledDeltaTime;

            if (t >= 1f)
            {
                TextSoreDigitsCurrent.text = GameController.GamePoints.ToString("###0");
                IsScoreCalculating = false;
            }
        }


        if (IsTotalRewardCalculating)
        {
            var t = Mathf.Clamp01(timer / RewardCalcTime);

            float score = Mathf.Lerp(totalReward, targetTotalReward, t);
            // The #### format prints nothing for 0, so the finished count writes the target value,
            // and the zero state is written below as a literal 0.
            lbl_Mission_reward_total.text = score.ToString("####");

            timer += Time.unscaledDeltaTime;

            if (t >= 1f)
            {
                lbl_Mission_reward_total.text = targetTotalReward.ToString("####");
                IsTotalRewardCalculating = false;
                totalReward = targetTotalReward;

                // Chains the next mission: after 0.5 s when none are left, so that the coin
                // transfer starts, and otherwise after MissionChangeDelay.
                StartCoroutine(Timer.Start(completedMissionsSlots.Count == 0 ? 0.5f : MissionChangeDelay, false, ShowNextCompletedMission));
            }
        }

        if (IsUserCoinsCalculating)
        {
            var t = Mathf.Clamp01(timer / RewardCalcTime);

            // Coins count up from the saved balance while the reward label counts down, and the
            // balance itself is credited only in ShowDoubleRewardPanel. Example: a balance of 100
            // and a reward of 30 show 115 and 15 halfway through.
            float userCoins = Mathf.Lerp(UserData.LoadedInstance.starPoints, targetUserCoins, t);
            TextSoreNutDigits.text = userCoins.ToString("####");

            float reward = Mathf.Lerp(0, totalReward, 1f - t);
            lbl_Mission_reward_total.text = reward.ToString("####");

            timer += Time.unscaledDeltaTime;

            if (t >= 1f)
            {
                lbl_Mission_reward_total.text = "0";
                IsUserCoinsCalculating = false;

                ShowDoubleRewardPanel();
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameController.Instance.Restart();
        }
    }

    /// <summary>
    /// Shows the screen, starts the score count from 0 and collects the completed slots from the
    /// mission manager. With none, only the game over label shows, and the coin transfer and double
    /// reward offer never start.
    /// </summary>
    public void Activate() {
        gameObject.SetActive(true);

        AnalyticsController.LogEvent("Screen", new Dictionary<string, object>() {
                { "screen", "GameOver" }
            });

        if (UserData.LoadedInstance == null)
        {
            UserDataStorage.Instance.LoadData(false);
        }

        TextSoreDigitsBest.text = (UserData.LoadedInstance.maxScore).ToString();
        TextSoreDigitsCurrent.text = "0";
        IsScoreCalculating = true;
        timer = 0;

        // Without a mission manager only the score count runs.
        if (!MissionManager.Instance)
        {
            Debug.LogError("No mission manager found");
            return;
        }

        MissionData data = MissionManager.Instance.GetMissionData();

        completedMissionsSlots.Clear();

        for (int i = 0; i < data.slots.Length; i++)
        {
            if (data.slots[i].isComplete)
            {
                completedMissionsSlots.Add(i);
            }
        }

        totalReward = 0;

        if (completedMissionsSlots.Count == 0)
        {
            MissionsSlot.gameObject.SetActive(false);
            TotalLabel.gameObject.SetActive(false);
            lbl_gameover.gameObject.SetActive(true);
        }
        else
        {
            lbl_gameover.gameObject.SetActive(false);
            ShowNextCompletedMission();
        }
    }

    /// <summary>
    /// With the queue empty, starts the coin transfer toward balance plus total; otherwise removes
    /// the lowest remaining slot index and shows that mission.
    /// </summary>
    void ShowNextCompletedMission()
    {
        if (completedMissionsSlots.Count == 0)
        {
            IsUserCoinsCalculating = true;
            timer = 0;
            targetUserCoins = UserData.LoadedInstance.starPoints + totalReward;
        }
        else
        {
            int slotPos = completedMissionsSlots[0];
            completedMissionsSlots.RemoveAt(0);
            FillMission(slotPos);
        }
    }

    /// <summary>
    /// Credits the mission total and saves only when it is above 0; the double offer is then shown
    /// only if a rewarded video is ready.
    /// </summary>
    private void ShowDoubleRewardPanel() {
        if (totalReward > 0) {
            UserData.LoadedInstance.starPoints += totalReward;

            AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object>
            {
                {"amount", totalReward},
                {"from", "missionsReward"}
            });

            UserDataStorage.Instance.SaveData();
        }

        if (!Adverts.Instance.IsRewardedVideoReady()) {
            return;
        }
        
        lbl_Mission_double_total.text = (totalReward).ToString();
        DoubleRewardPanel.gameObject.SetActive(true);
        anim.Play("UIGameOverShowDoubleRewardPanel");
    }

    /// <summary>
    /// Reads the mission before ClaimMissionReward clears its slot, so this order must be kept.
    /// </summary>
    private void FillMission(int slotPos)
    {
        CurrentMission = MissionData.LoadedInstance.slots[slotPos];

        if (isFirstMission)
        {
            OnMissionChangeAnimEnded();
            isFirstMission = false;
        }
        else
        {
            lbl_Mission_num2.text = (CurrentMission.num).ToString();
            lbl_Mission_description2.text = SmartLocalization.LanguageManager.Instance.GetTextValue(CurrentMission.description);
            lbl_Mission_reward2.text = (CurrentMission.reward).ToString();

            if (CurrentMission.iconName != null)
            {
                var icon = Resources.Load<Sprite>("Sprites/MissionIcons/" + CurrentMission.iconName.Replace(".png", string.Empty));
                if (icon)
                {
                    img_Mission_icon2.sprite = icon;
                }
            }

            anim.Play("UIGameOverChangeMission");
        }
        ClaimMissionReward(slotPos);
    }

    /// <summary>
    /// Copies CurrentMission into the main labels. The icon changes only when an icon name is set
    /// and the sprite loads; otherwise the previous icon stays.
    /// </summary>
    public void OnMissionChangeAnimEnded()
    {
        lbl_Mission_num.text = (CurrentMission.num).ToString();
        lbl_Mission_description.text = SmartLocalization.LanguageManager.Instance.GetTextValue(CurrentMission.description);
        lbl_Mission_reward.text = (CurrentMission.reward).ToString();

        if (CurrentMission.iconName != null)
        {
            var icon = Resources.Load<Sprite>("Sprites/MissionIcons/" + CurrentMission.iconName.Replace(".png", string.Empty));
            if (icon)
            {
                img_Mission_icon.sprite = icon;
            }
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
    public void OnShowRewardedVideoClick()
    {
        Adverts.Instance.ShowUnityRewardedAd(HandleUnityShowResultDoubleReward);
        DoubleRewardPanelShine.gameObject.SetActive(false);

        AnalyticsController.LogEvent("AdsRewarded", new Dictionary<string, object>
        {
            {"type", "DoubleReward"}
        });
    }
    void OnRewardedVideoWatched()
    {
    }

    /// <summary>
    /// Adds the slot's reward to the running target and restarts the shared timer for the total
    /// count. It then nulls the slot in MissionData and puts an EmptyMission in the manager's slot.
    /// </summary>
    public void ClaimMissionReward(int slotPos)
    {
        targetTotalReward = totalReward + MissionData.LoadedInstance.slots[slotPos].reward;
        IsTotalRewardCalculating = true;
        timer = 0;

        MissionData.LoadedInstance.slots[slotPos] = null;
        MissionManager.Instance.slots[slotPos] = new EmptyMission();
    }

    /// <summary>
    /// Adds totalReward a second time, on top of the credit already given in ShowDoubleRewardPanel,
    /// then saves and returns to the plain game over view.
    /// </summary>
    public void OnClaimClick()
    {
        UserData.LoadedInstance.starPoints += totalReward;

        AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object>
        {
            {"amount", totalReward},
            {"from", "DoubleReward"}
        });

        modalReward.Close();

        UserDataStorage.Instance.SaveData();

        MissionsSlot.gameObject.SetActive(false);
        lbl_gameover.gameObject.SetActive(true);

        anim.Play("UIGameoverHideDoubleRewardPanel");
    }

    /// <summary>
    /// Only a completed video opens the claim window with the total; otherwise nothing happens, and
    /// the shine stays hidden.
    /// </summary>
    private void HandleUnityShowResultDoubleReward(bool isSuccess)
    {
        if (isSuccess)
        {
            modalReward.Show(totalReward, canvasGroup);
        }
    }
}

/*
 * Shows the player's next stage and lets them buy it with star points. InitLevelPanel picks the
 * stage from the saved level and fills the labels. BuyLevel spends the points, raises the level,
 * re-runs InitLevelPanel and then grants whatever features start at the new level: skins, bonus
 * achievements and a mission-slot achievement. A remote-config handler refreshes the price label,
 * and the info button toggles the full description through the animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UILevelPanel : MonoBehaviour
{
    public UnityEngine.UI.Text lbl_Level;
    public UnityEngine.UI.Text lbl_LevelName;
    public UnityEngine.UI.Text lbl_LevelDescriptionShort;
    public UnityEngine.UI.Text lbl_LevelDescriptionFull;
    public UnityEngine.UI.Text lbl_levelUnlockPrice;

    public UnityEngine.UI.Button btn_levelUnlock;
    public UnityEngine.UI.Button btn_levelInfo;

    public GameObject panel_LevelDescrFull;

    public Sprite  spr_btn_LevelInfoShow;
    public Sprite  spr_btn_LevelInfoHide;
    bool isFullLevelInfoShown = false;

    public Image img_allLevelsUnlocked;

    private Text lbl_coins;
    private Animator anim;

    public Transform SkinsCarousel;

    GameObject parentScreen;

    StageDescriptor currentStage;
    int currentStageIndex;

    /// <summary>
    /// Called again by BuyLevel after a purchase, so every step here must be repeatable.
    /// </summary>
    public void InitLevelPanel(GameObject _parentScreen, Text _lbl_coins = null)
    {
        StagesList.Init();
        // Unsubscribing before subscribing keeps repeated calls from stacking duplicate handlers.
        RemoteConfig.OnConfigLoaded -= OnConfigLoaded;
        RemoteConfig.OnConfigLoaded += OnConfigLoaded;
        anim = GetComponent<Animator>();
        parentScreen = _parentScreen;
        lbl_coins = _lbl_coins;
        bool isMaxLevelReached = false;


        // When the level has passed the last stage, the last stage is shown instead and the unlock
        // button is replaced by the all-unlocked image. For example, with 5 stages and level 5,
        // the index is 4.
        if (UserData.LoadedInstance.level >= StagesList.Count)
        {
            isMaxLevelReached = true;
            currentStageIndex = StagesList.Count - 1;
        }
        else
        {
            currentStageIndex = UserData.LoadedInstance.level;
        }
        currentStage = StagesList.GetStage(currentStageIndex);

        // The label shows the raw level, not the clamped index.
        lbl_Level.text = UserData.LoadedInstance.level.ToString();
        lbl_LevelDescriptionShort.text = LanguageManager.Instance.GetTextValue(currentStage.descriptionShort);
        lbl_LevelName.text = LanguageManager.Instance.GetTextValue(currentStage.name);
        lbl_LevelDescriptionFull.text = LanguageManager.Instance.GetTextValue(currentStage.description);

        if (!isMaxLevelReached)
        {
            btn_levelUnlock.gameObject.SetActive(true);
            lbl_levelUnlockPrice.text = currentStage.price.ToString();
            img_allLevelsUnlocked.gameObject.SetActive(false);
        }
        else
        {
            btn_levelUnlock.gameObject.SetActive(false);
            img_allLevelsUnlocked.gameObject.SetActive(true);
        }

        if (!SkinsCarousel) {
            Debug.LogError ("SkinsCarousel IS NULL");
        }


    }

    void OnDestroy()
    {
        RemoteConfig.OnConfigLoaded -= OnConfigLoaded;
    }

    void OnConfigLoaded(){
        // An inactive panel keeps its old price text until InitLevelPanel runs again.
        if (!gameObject.activeInHierarchy) return;
        lbl_levelUnlockPrice.text = currentStage.price.ToString();
    }

    public void OnLevelInfoCLick()
    {
        isFullLevelInfoShown = !isFullLevelInfoShown;
        btn_levelInfo.image.sprite = isFullLevelInfoShown ? spr_btn_LevelInfoHide : spr_btn_LevelInfoShow;
        anim.Play(!isFullLevelInfoShown ? "FullInfoHidden" : "FullInfoShown");
    }

    public void BuyLevel()
    {
        // A zero price makes buying do nothing, with no modal and no save.
        if (currentStage.price == 0)
        {
            return;
        }

        if (UserData.LoadedInstance.starPoints >= currentStage.price)
        {
            UserData.LoadedInstance.starPoints -= currentStage.price;
            // The new level is one past the bought stage's index, so the next InitLevelPanel shows
            // the following stage.
            UserData.LoadedInstance.level = currentStageIndex + 1;
            AnalyticsController.LogSpentCredits("LevelUp", currentStage.price);
            string eventName = Firebase.Analytics.FirebaseAnalytics.EventLevelUp;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, UserData.LoadedInstance.level.ToString());
            AnalyticsController.LogEvent(eventName, param);
            InitLevelPanel(parentScreen, lbl_coins);
            RefreshCoins();
            MenuSoundManager.PlaySound(SoundType.MenuClaimReward);

            // Only features that begin exactly at the new level are granted here.
            FeatureLevelStruct features = GameFeatures.GetFeaturesOnlyAt(UserData.LoadedInstance.level);

            if (features.CharSkins != null && features.CharSkins.Count > 0)
            {

                CharSkinSlots skinSlot = features.CharSkins[0];

                // Inactive slots are searched too. Only the first skin slot of the feature set is
                // matched, and only the first carousel slot whose skin unlocks at it is handled.
                BuySkinSlot[] skinSlots = SkinsCarousel.GetComponentsInChildren<BuySkinSlot>(true);

                foreach (BuySkinSlot ss in skinSlots)
                {
                    Nullable<DefaultSkinData> ssSkin = DefaultSkins.getSkin(ss.skinName);


                    if (ssSkin.HasValue && ssSkin.Value.levelUnlockName == skinSlot)
                    {
                        // Adds the skin only when it is missing, so re-buying never duplicates it.
                        if (!UserData.LoadedInstance.unlockedSkins.Contains(ss.skinName))
                        {
                            UserData.LoadedInstance.unlockedSkins.Add(ss.skinName);
                        }

                        DefaultSkins.ReportSkinUnlockAchievement(ss.skinName);
                        // Falls back to a child named Preview when the slot has no preview
                        // assigned.
                        GameObject prev = ss.Preview != null ? ss.Preview : ss.transform.Find("Preview").gameObject;

                        Debug.Log(prev);
                        ModalController.Instance.modalWindowNewSkin.Show(prev.GetComponent<Image>().sprite, parentScreen.GetComponent<CanvasGroup>());
                        break;
                    }
                }





            }

            if (features.Bonuses != null)
            {
                foreach (Bonus item in features.Bonuses)
                {

                    GameFeatures.ReportBonusAchievement(item);

                }
            }

            // The mission-slot achievement is reported only when the first slot gained is Slot3.
            if (features.Slots != null && features.Slots.Count > 0 && features.Slots[0] == BountySlots.Slot3)
            {
                GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_missions_slots, 100);
            }

            // Saving happens only after a successful purchase.
            UserDataStorage.Instance.SaveData();
        }
        else
        {
            // Not enough star points opens the money modal, and nothing changes.
            ModalController.Instance.ShowModalMoney(GetComponentInParent<CanvasGroup>());
        }
    }

    void RefreshCoins()
    {
        if (lbl_coins) lbl_coins.text = UserData.LoadedInstance.starPoints.ToString();
    }



}

/*
 * Drives one level button in the levels screen through three states. A button is Unlocked once the
 * user's level reaches its level. It is Locked, and buyable, when it is the very next level. It is
 * NotAvailable when it is further ahead. Refresh recomputes the state and shows the matching
 * sprite and child containers. When the state changes after the first refresh, Refresh plays a
 * Spine animation on a spawned prefab. Click buys only in the Locked state, through the Levels
 * screen, and then raises onBuySuccess.
 */
using UnityEngine;

public class UnlockButton : MonoBehaviour
{
    public Sprite unlocked;
    public Sprite locked;
    public Sprite notAvailable;
    public Color textColor;
    public Color disabledTextColor;

    public UnityEngine.Events.UnityEvent onBuySuccess;

    public int coinPrice = 100;
    public int level;
    private GameObject readyContainer;
    private GameObject notReadyContainer;
    private GameObject priceContainer;
    private GameObject notAvailableLevelText;
    private GameObject shine;

    /// <summary>
    /// Starts as Unknown, so the first Refresh shows the state without any transition animation.
    /// </summary>
    private Type type;


    enum Type
    {
        Unknown,
        Unlocked,
        Locked,
        NotAvailable,

    }

    /// <summary>
    /// Child objects are looked up by name, so the hierarchy must contain those names, and Refresh
    /// relies on them being set here.
    /// </summary>
    void Start()
    {
        readyContainer = this.gameObject.transform.Find("UnlockReady").gameObject;
        notReadyContainer = this.gameObject.transform.Find("UnlockNotReady").gameObject;
        priceContainer = readyContainer.transform.Find("PriceContainer").gameObject;
        notAvailableLevelText = notReadyContainer.transform.Find("TextLevel").gameObject;
        shine = this.gameObject.transform.Find("Shine").gameObject;
        this.transform.parent.Find("Calendar/Text").GetComponent<UnityEngine.UI.Text>().text = ""+level;
        Refresh();
    }

    public void Refresh()
    {
        // Hides every container first, so only the current state's container ends up visible.
        readyContainer.SetActive(false);
        notReadyContainer.SetActive(false);
        shine.SetActive(false);

        Type oldType = type;
        UnityEngine.UI.Image img = this.GetComponent<UnityEngine.UI.Image>();

        if (UserData.LoadedInstance.level >= level)
        {
            type = Type.Unlocked;

            // On a change to Unlocked, the unlocked sprite is set later, when the Open animation
            // finishes.
            if (oldType == Type.Unknown || oldType == type)
            {
                img.sprite = unlocked;    
            }

            
        }
        else if (UserData.LoadedInstance.level == level - 1)
        {
            bool enoughCoins = UserData.LoadedInstance.starPoints >= coinPrice;
            img.sprite = locked;
            UnityEngine.UI.Text priceText = priceContainer.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
            priceText.text = coinPrice.ToString();
            priceText.color = enoughCoins ? textColor : disabledTextColor;
            readyContainer.SetActive(true);
            type = Type.Locked;
            shine.SetActive(enoughCoins);
        }
        else
        {
            img.sprite = notAvailable;
            UnityEngine.UI.Text   lockedLevelText =   notAvailableLevelText.GetComponent<UnityEngine.UI.Text>();
            // Shows the level the user must reach first, which is one below this button's level.
            lockedLevelText.text = (level - 1).ToString();
            notReadyContainer.SetActive(true);
            type = Type.NotAvailable;
        }

        // A transition runs only between two known, different states.
        if (oldType != Type.Unknown && oldType != type)
        {
            GameObject buttonAnim = GameObject.Instantiate(ScreenManager.Instance.levelsScreen.GetComponent<Levels>().buttonAnimPrefab);
            buttonAnim.GetComponent<RectTransform>().SetParent(gameObject.GetComponent<RectTransform>(), false);

            SkeletonAnimation skeleton = buttonAnim.gameObject.GetComponentInChildren<SkeletonAnimation>();
            skeleton.Skeleton.SetToSetupPose();
            skeleton.state.ClearTracks();
            // Declaring end before assigning it lets each handler unsubscribe itself once its
            // animation completes.
            Spine.AnimationState.CompleteDelegate end = null;

            if (type == Type.Unlocked)
            {
                skeleton.state.SetAnimation(0, "Open", false);
                // Destroys the object holding the skeleton once the animation completes.
                end = (state, index, count) =>
                {
                    skeleton.state.Complete -= end;
                    img.sprite = unlocked;
                    Destroy(skeleton.gameObject);
                };
            }
            else if (type == Type.Locked)
            {
                skeleton.state.SetAnimation(0, "Unlock", false);
                end = (state, index, count) =>
                {
                    skeleton.state.Complete -= end;
                    Destroy(skeleton.gameObject);
                };
            }

            skeleton.state.Complete += end;
        }
    }

    public void Click()
    {
        // Buying is allowed only in the Locked state; clicks in other states are ignored.
        if (type == Type.Locked)
        {
            BuyLevel();

        }
    }

    private void BuyLevel()
    {
        // onBuySuccess fires only when the Levels screen reports that the purchase succeeded.
        if (ScreenManager.Instance.levelsScreen.GetComponent<Levels>().BuyLevel(level, coinPrice))
        {
            if (onBuySuccess != null)
                onBuySuccess.Invoke();
        }
    }


    public void goToMissions()
    {
        ScreenManager.Instance.levelsScreen.GetComponent<Levels>().ConfirmGoToMissionsFromLevels();
    }

}

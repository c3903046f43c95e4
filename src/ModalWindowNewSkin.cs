/*
 * Shows a newly unlocked skin sprite together with a fixed coin bonus that sharing pays out. The
 * sender CanvasGroup's raycasts are blocked while the popup is open and restored by Close. Close
 * clears the "Open" animator bool, and onClosedAnimComplete deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModalWindowNewSkin : MonoBehaviour {

    public Image img_skin;
    public Text lbl_bonusNum;
    Animator anim;
    int cachedOpenProp = Animator.StringToHash("Open");
    /// <summary>
    /// The same value is shown in the label on every Show and added on every share click.
    /// </summary>
    int bonus = 1234;

    CanvasGroup sender;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void OnShareClick()
    {
        ScreenshotShare.Instance.Share();
        // The bonus is credited as soon as Share is called, without waiting for any result from
        // it, so every click pays once more.
        UserData.LoadedInstance.starPoints += bonus;
        AnalyticsController.LogEvent("EarnedCoins", new Dictionary<string, object>{ { "amount", bonus }, { "from", "ShareSkinBonus" } });
        AnalyticsController.LogEvent("ButtonSharePopup");
        Close();
    }

    public void Show(Sprite spr_skin, CanvasGroup _sender = null)
    {
        img_skin.sprite = spr_skin;
        lbl_bonusNum.text = bonus.ToString();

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
}

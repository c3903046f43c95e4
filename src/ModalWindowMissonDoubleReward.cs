/*
 * Displays a reward amount. While the window is open, the calling CanvasGroup stops receiving
 * raycasts, so the screen behind it cannot be clicked; Close restores them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalWindowMissonDoubleReward : MonoBehaviour {
    Animator anim;
    public Text lbl_reward;

    CanvasGroup sender;
    int cachedOpenProp = Animator.StringToHash("Open");

    void Awake()
    {
        anim = GetComponent<Animator>();
    }


    public void Show(int reward, CanvasGroup _sender)
    {
        gameObject.SetActive(true);
        lbl_reward.text = reward.ToString();

        sender = _sender;
        // A null sender is allowed, and Unity's bool conversion also treats a destroyed object as
        // false.
        if (sender)
            sender.blocksRaycasts = false;
    }

    public void Close()
    {
        // Raycasts come back as soon as closing starts, not after the animation ends.
        anim.SetBool(cachedOpenProp, false);
        if (sender)
            sender.blocksRaycasts = true;
    }

    public void onClosedAnimComplete()
    {
        gameObject.SetActive(false);
    }
}

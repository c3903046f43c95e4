/*
 * Shows a claim dialog whose score label displays bounty. MakeUsed hides the message and the
 * buttons panel so the choice cannot be taken again. Close clears the "Open" animator bool, and
 * the object is only deactivated once onClosedAnimComplete is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalWindowDoubleClaim : MonoBehaviour {

    Animator anim;
    public int bounty;

    int cachedOpenProp = Animator.StringToHash("Open");

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);
        gameObject.transform.Find("Window/MessageTextWatch").gameObject.SetActive(true);
        gameObject.transform.Find("Window/ButtonsPanel").gameObject.SetActive(true);
        // bounty is read here, so it must be set before Show. Every path must match the child
        // hierarchy, or Find returns null and the call on it throws a NullReferenceException.
        gameObject.transform.Find("Window/NutPanel/NutScore").GetComponent<Text>().text = bounty.ToString();
    }

    public void MakeUsed()
    {
        gameObject.transform.Find("Window/MessageTextWatch").gameObject.SetActive(false);
        gameObject.transform.Find("Window/ButtonsPanel").gameObject.SetActive(false);
    }

    public void Close()
    {
        anim.SetBool(cachedOpenProp, false);
    }

    public void onClosedAnimComplete()
    {
        gameObject.SetActive(false);
    }

    public void WatchVideo()
    {
    }
}

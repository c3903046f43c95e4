/*
 * Counts down ShowTime seconds on a label. When the count reaches zero, Close runs with its
 * default and reports ResurectionCanceled to GameController. Watching the video calls Close(false)
 * instead, so no cancellation is reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalWindowResurection : MonoBehaviour {

	public float ShowTime = 3f;

	Animator anim;
	public Text lbl_time;
	int cachedOpenProp = Animator.StringToHash("Open");
	float TimeRemain;

	Coroutine closeCoroutine;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

    public void OnWatchClick()
    {
        AnalyticsController.LogEvent("ButtonResurectionWatch");
        GameController.Instance.ShowUnityRewardedVideo();
        Close(false);
    }

	public void Show()
	{
		// Show can be called while the object is still inactive, before Unity has run Awake, so
		// anim would be null; calling Awake directly fills it.
		if (!anim)
			Awake();
		anim.SetBool(cachedOpenProp, true);
		gameObject.SetActive(true);

		// The cast drops the fraction, so a ShowTime of 3.7 counts from 3.
		TimeRemain = (int)ShowTime;
		lbl_time.text = TimeRemain.ToString ();

		// Each call of the delegate lowers the count by one: with a value of 3 the label shows 3,
		// 2, 1, 0, and Close runs on the third call.
		closeCoroutine = StartCoroutine (Timer.Start (1f, true, delegate {
			TimeRemain--;
			lbl_time.text = TimeRemain.ToString();
			if(TimeRemain == 0f)
				Close();
		}));
	}

	public void Close(bool ShowGameoverScreen = true)
	{
		anim.SetBool(cachedOpenProp, false);
		if(ShowGameoverScreen)
			GameController.Instance.ResurectionCanceled();
		// Stopping the timer keeps a countdown that is still running from calling Close a second
		// time after the player has already closed the window.
		if (closeCoroutine != null)
			StopCoroutine (closeCoroutine);
	}

	public void onClosedAnimComplete()
	{
		gameObject.SetActive(false);
	}
}

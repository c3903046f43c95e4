/*
 * Runs the gameplay HUD. Each time it is enabled, it logs a "Screen" analytics event with screen =
 * "Gameplay". At Start it shows either the pause button or the skip-tutorial button, depending on
 * tutorial completion, and each frame it writes the player's speed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CanvasGameplayController : MonoBehaviour {
	public Text PlayerSpeed;

	GameObject pauseBtn;
	GameObject skipTutorialBtn;

	void Awake()
	{
		// These child paths must exist under this object, or the later SetActive calls fail.
		pauseBtn = transform.Find ("GameplayUI/ButtonPause").gameObject;
		skipTutorialBtn = transform.Find ("GameplayUI/ButtonSkipTutorial").gameObject;
	}

	void OnEnable() {
		string eventID   = "Screen";
		var    eventParams = new Dictionary<string, object>();
		eventParams.Add( "screen", "Gameplay" );
		AnalyticsController.LogEvent(eventID, eventParams);
	}

	// Use this for initialization
	void Start () {
		TogglePauseSkipButtons ();
	}

	void TogglePauseSkipButtons(){
		if (UserData.LoadedInstance.isTutorialCompleted) {
			pauseBtn.SetActive (true);
			skipTutorialBtn.SetActive (false);
		} else {
			pauseBtn.SetActive (false);
			skipTutorialBtn.SetActive (true);
		}
	}


	public void DestroySlots(){
		Destroy (transform.Find ("Slots").gameObject);
	}
	// Update is called once per frame
	void Update () {
		// For example, "F1" shows 12.345 as "12.3".
		PlayerSpeed.text = GameController.Instance.player.Speed.ToString("F1");
	}
}

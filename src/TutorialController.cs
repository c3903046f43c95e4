/*
 * Runs an array of TutorialStep components in order. StartTutorial starts the step at the static
 * index, Update moves to the next step once the current one is complete, and Notify forwards game
 * events to the current step, but only while the tutorial is running.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour, INotificable {
	public static TutorialController Instance { get; private set; }

	// the step to resume at after a death reloads the scene
	public static int tutorialStep = 0;

	public TutorialStep[] steps;
	public TutorialBanner banner;

	private bool isRunning = false;

	void Awake() {
		Instance = this;
	}

	public void StartTutorial() {
		isRunning = true;
		StartCurrentStep();
	}

	void StartCurrentStep() {
		Debug.Log("Tutorial step " + tutorialStep + " " + steps[tutorialStep].GetType().Name);
		steps[tutorialStep].StartStep();
	}

	void Update() {
		if (!isRunning || GameController.IsGameOver || !steps[tutorialStep].isComplete) {
			return;
		}
		// The last step is never left, so once it completes, Update simply returns and
		// tutorialStep stays a valid index.
		if (tutorialStep + 1 < steps.Length) {
			tutorialStep++;
			StartCurrentStep();
		}
	}

	public void Notify(GameEventType eventType, float value = 0) {
		if (isRunning) {
			steps[tutorialStep].Notify(eventType, value);
		}
	}
}

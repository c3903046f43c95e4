/*
 * Base class for tutorial steps. A step counts as complete once numActionsCurrent reaches
 * numActionsToComplete, so a step that needs zero actions is complete at once.
 */
using UnityEngine;

public abstract class TutorialStep : MonoBehaviour {
	public int numActionsCurrent;
	public int numActionsToComplete;

	public bool isComplete {
		get { return numActionsCurrent >= numActionsToComplete; }
	}

	public abstract void StartStep();

	public abstract void Notify(GameEventType eventType, float value = 0);
}

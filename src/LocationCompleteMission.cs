/*
 * Adds 1 to progress per evaluation tick after a LocationComplete event. Several events before one
 * tick count once.
 */
using UnityEngine;

[System.Serializable]
public class LocationCompleteMission : Mission
{
	bool locationComplete = false;

	public LocationCompleteMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.LocationComplete) {
			locationComplete = true;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		// Progress grows by whole steps, so a target of 3 needs three separate ticks with the
		// event.
		if (locationComplete) {
			progress += 1;
		}

		locationComplete = false;

		if (isComplete) {
			CompleteMission();
		}
	}
}

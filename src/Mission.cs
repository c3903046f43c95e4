/*
 * Base for missions: subclasses buffer events in Notify and move them into progress in
 * ReEvaluateCondition, while completion is derived from progress versus conditionTriggersNeeded.
 * CompleteMission shows a badge, plays a sound, makes progress survive game over, increments the
 * shared completed count and reports achievements and analytics.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class Mission
{
	public bool saveProgress;

	public int reward;
	public int penalty;

	public float progress;
	public float conditionTriggersNeeded;

	public string description;
	public string iconName;

	public int num;

	protected Mission()
	{

	}

	/// <summary>
	/// Computed on each read, not stored; e.g. progress 9.5 with target 10 is incomplete, and 10 or
	/// more is complete.
	/// </summary>
	public bool isComplete
	{
		get {
			return progress >= conditionTriggersNeeded;
		}
	}

	virtual public void ReEvaluateCondition()
	{

	}

	virtual public void Notify(GameEventType eventType, float value)
	{

	}

	public void ResetProgress()
	{
		progress = 0f;
	}

	public void onGameOver()
	{
		// CompleteMission sets saveProgress, so completed missions keep progress while unfinished
		// ones restart from zero.
		if (!saveProgress) {
			ResetProgress();
		}
	}

	public void CompleteMission()
	{
		GameController.Instance.PopUpsContainer.ShowMissionCompleteBadge();
		saveProgress = true;
		GameSoundManager.PlaySound(SoundType.MissionAccomlished);

		MissionData.LoadedInstance.completedCount++;
		Debug.Log("Mission completed "+MissionData.LoadedInstance.completedCount);
		// Each threshold is checked on its own, so every completion past 10 reports the earlier
		// achievements again.
		if (MissionData.LoadedInstance.completedCount >= 10) {
			GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_missions_10, 100);
		}
		if (MissionData.LoadedInstance.completedCount >= 50) {
			GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_missions_50, 100);
		}
		if (MissionData.LoadedInstance.completedCount >= 100) {
			GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_missions_100, 100);
		}
		AnalyticsController.LogEvent("MissionComplete", new Dictionary<string, object> {
			{ "Mission", GetType().Name },
			{ "MissionDescr", description } });
	}
}

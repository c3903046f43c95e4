/*
 * Routes game events to the mission slots and drives their evaluation. Notify forwards events only
 * after the tutorial is completed. OnGameStart starts a coroutine that evaluates every slot once
 * per frame until OnGameOver clears doEvaluation and lets each mission keep or drop its progress.
 * LoadMissionData and GetMissionData copy slots between the manager and a MissionData.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Collections;

public class MissionManager : MonoBehaviour, INotificable {
	public static MissionManager Instance{ get; private set;}
	public bool ignoreSavedData = false;

	public Mission[] slots = new Mission[]{
		new EmptyMission(),
		new EmptyMission(),
		new EmptyMission()
	};

	private bool doEvaluation = false;
	private MissionData missionData;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	void Start () {
	
	}
	
	public void Notify (GameEventType eventType, float value = 0) {
		if (!UserData.LoadedInstance.isTutorialCompleted) {
			return;
		}
		foreach (Mission mission in Instance.slots) {
			mission.Notify(eventType, value);
		}
	}

	public static void OnGameStart()
	{
		// The flag stops a second evaluation coroutine from starting if OnGameStart runs twice.
		if (Instance.doEvaluation) {
			return;
		}
		Instance.doEvaluation = true;
		Instance.StartCoroutine(Instance.ReEvaluateConditions());
	}

	public static void OnGameOver()
	{
		if (!Instance.doEvaluation) {
			return;
		}
		Instance.doEvaluation = false;
		foreach (Mission mission in Instance.slots) {
			mission.onGameOver();
		}
	}

	public void LoadMissionData(MissionData data)
	{
		if (ignoreSavedData) {
			data = new MissionData();
		}
		missionData = data;
		List<BountySlots> slots = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).Slots;

		// Only slots unlocked at the player's level are copied in; locked slots keep their current
		// missions.
		foreach (BountySlots slot in slots)
		{
			int i = (int)slot;
			this.slots[i] = data.slots[i];
		}
	}

	public MissionData GetMissionData()
	{
		if (missionData != null) {
			for (int i = 0; i < slots.Length; i++) {
				missionData.slots[i] = slots[i];
			}
		}
		return missionData;
	}

	IEnumerator ReEvaluateConditions()
	{
		while (doEvaluation){
			yield return new WaitForEndOfFrame();
			foreach (Mission mission in slots) {
				mission.ReEvaluateCondition();
			}
		}

	}
}

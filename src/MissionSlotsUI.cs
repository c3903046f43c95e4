/*
 * Rebuilds the slot views each time the object is enabled. It reads missions through
 * MissionManager.GetMissionData, so the live slot contents are shown. Locked slots get a plain
 * locked prefab, and unlocked ones get a completed or in-progress view with its button hidden.
 */
using UnityEngine;

using System.Collections.Generic;

public class MissionSlotsUI : MonoBehaviour {

	public GameObject slotsContainer;

	public GameObject completedPrefab;
	public GameObject inProgressPrefab;
	public GameObject lockedPrefab;

	void Start () {
	
	}
	
	void Update () {
		
	}

	void OnEnable()
	{
		FillSlots();
	}

	public void FillSlots()
	{
		foreach(Transform child in this.slotsContainer.transform) {
			Destroy(child.gameObject);
		}

		MissionData missionData = MissionManager.Instance.GetMissionData();

		List<BountySlots> slots = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).Slots;

		foreach (int i in System.Enum.GetValues(typeof(BountySlots)))
		{
			GameObject slotView;
			if (!slots.Contains((BountySlots)i)) {
				slotView = Instantiate(lockedPrefab);
				slotView.transform.SetParent(slotsContainer.transform, false);
				continue;
			}

			// Empty slots are not refilled here, so each unlocked slot is expected to hold a
			// mission already.
			if (missionData.slots[i].isComplete) {
				slotView = Instantiate(completedPrefab);
			} else {
				slotView = Instantiate(inProgressPrefab);
			}

			MissionView mView = slotView.GetComponent<MissionView>();
			mView.ShowButton = false;
			mView.setData(missionData.slots[i], i);

			slotView.transform.SetParent(slotsContainer.transform, false);
		}
	}
}

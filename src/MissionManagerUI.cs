/*
 * Rebuilds the mission panel. It removes the old slot views, then shows each locked slot with its
 * unlock level, or fills an empty unlocked slot from the Missions list and shows a complete or
 * in-progress view. The updated MissionData is written back to LoadedInstance. ResetMissions
 * clears the slots to placeholders and sets the next index, so the next FillSlots draws fresh
 * missions.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MissionManagerUI : MonoBehaviour
{
    public GameObject slotsContainer;
    public MissionsList Missions;
    public GameObject missionViewPrefab;
    public GameObject missionViewCompletePrefab;
    public GameObject missionViewLockedPrefab;
    public bool ShowSkipButton = true;
    /// <summary>
    /// Indexed by slot position: the first slot unlocks at level 1, the second at 7, the third at
    /// 11. It feeds the locked-slot text.
    /// </summary>
    private int[] MissionSlotsUnlockLevels = new int[] { 1, 7, 11 };

    void Start()
    {
        FillSlots();
    }

    public void FillSlots()
    {
			
        Type[] slotTypes = new Type[3];
        foreach (Transform child in slotsContainer.transform)
        {
            MissionView missionView = child.gameObject.GetComponent<MissionView>();
            if (missionView)
            {
                slotTypes[missionView.slotPos] = missionView.GetType();
            }
            Destroy(child.gameObject);
        }

        MissionData missionData = MissionData.LoadedInstance;
        List<BountySlots> slots = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).Slots;

        // k counts enum positions from 0 to index MissionSlotsUnlockLevels, while i is the enum
        // value used for the slot array.
        int k = -1;
        foreach (int i in System.Enum.GetValues(typeof(BountySlots)))
        {
            k++;

            GameObject slotView = null;

            if (!slots.Contains((BountySlots)i))
            {
                slotView = Instantiate(missionViewLockedPrefab);
                slotView.transform.SetParent(slotsContainer.transform, false);

                String levelUnlockText = LanguageManager.Instance.GetTextValue("Menu.Missions.LevelUpSlot")
                    .Replace("%num%", MissionSlotsUnlockLevels[k].ToString());

                Text slotText = slotView.GetComponentInChildren<Text>();
                slotText.text = levelUnlockText;
                continue;
            }

            if (Missions)
            {
                // Null or placeholder slots take the mission at nextMissionNum, and then the index
                // advances. For example, with nextMissionNum 4 and two empty slots, they get
                // missions 4 and 5 and the index ends at 6.
                if (missionData.slots[i] == null || missionData.slots[i].GetType() == typeof(EmptyMission))
                {
                    missionData.slots[i] = Missions[missionData.nextMissionNum];
                    missionData.nextMissionNum++;
                }
            }

            if (missionData.slots[i].isComplete)
            {
                slotView = Instantiate(missionViewCompletePrefab);
            }
            else
            {
                slotView = Instantiate(missionViewPrefab);
            }

            if (slotView)
            {
                MissionView mView = slotView.GetComponent<MissionView>();
                mView.ShowButton = ShowSkipButton;
                mView.setData(missionData.slots[i], i);
                mView.transform.SetParent(slotsContainer.transform, false);
            }

        }

        MissionData.LoadedInstance = missionData;
    }

    public void ResetMissions(int startWith)
    {
        MissionData.LoadedInstance.nextMissionNum = startWith;
        MissionData.LoadedInstance.slots = new Mission[]{
        		new EmptyMission(),
			new EmptyMission(),
			new EmptyMission()
        };
    }


}

/*
 * Keeps the bottom-bar coin label in step with the player's star points by listening to
 * UserData.OnStarPointChanged while enabled, and logs a screen view on each enable. Skip and claim
 * act on a MissionData slot by index, clear that slot to null and ask MissionManagerUi to
 * FillSlots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Missions : MonoBehaviour
{
    public MissionManagerUI MissionManagerUi;
    public Text lbl_coinsNum;

    //subscribe to the events changing the number of coins
    void OnEnable()
    {
        // The path lookup is used only when the label was not assigned in the inspector.
        if (!lbl_coinsNum)
        {
            //get the label with the coins
            lbl_coinsNum = transform.Find("BottomBar/NutPanel/NutScore").GetComponent<Text>();
        }

        // The current value is shown right away; the subscription below only covers changes that
        // come later.
        RefreshCoins(UserData.LoadedInstance.starPoints);

        UserData.OnStarPointChanged += RefreshCoins;

		string action = "Screen";
		var parameters = new Dictionary<string, object>();
		parameters.Add("screen", "Missions");
		AnalyticsController.LogEvent(action, parameters);
    }

    //invoked when the game object gets destroyed
    void OnDestroy()
    {
        // Removing a delegate that is no longer subscribed does nothing in C#, so calling
        // OnDisable again here is harmless.
        OnDisable();
    }

    //unsubscribe from the events changing the number of coins
    void OnDisable()
    {
        UserData.OnStarPointChanged -= RefreshCoins;
    }

    //invoked by Unity on start up
    void Start()
    {
        
        this.GetComponentInChildren<CarouselContainerResizer>().Resize();
    }

    //method refreshing the coin count to the label with passed value
    private void RefreshCoins(int value)
    {
        lbl_coinsNum.text = value.ToString();
    }

    #region public methods that are trigger by various events, most likely UI button events
    public void SkipMission(int slotPos)
    {
        // The balance must reach the slot's penalty; e.g. 90 points against a penalty of 100 shows
        // the money modal and no confirmation.
        if (UserData.LoadedInstance.starPoints < MissionData.LoadedInstance.slots[slotPos].penalty)
        {
			ModalController.Instance.ShowModalMoney(transform.parent.GetComponent<CanvasGroup>());
            return;
        }

        ShowModalConfirmSkip(slotPos);
    }
	
    private void ShowModalConfirmSkip(int slotPos)
    {
        ModalwindowConfirm modal = ModalController.Instance.modalWindowConfirm;

        // Only an OK action is passed, so cancel and close get no listener from this call.
        modal.Show("Skip this mission?", () =>
        {
            ConfirmSkip(slotPos);
        });
    }

    public void ConfirmSkip(int slotPos)
    {
        // No balance check happens here; SkipMission makes it before the confirmation is shown.
        UserData.LoadedInstance.starPoints -= MissionData.LoadedInstance.slots[slotPos].penalty;

        AnalyticsController.LogSpentCredits("MissionSkip",MissionData.LoadedInstance.slots[slotPos].penalty);

		string action = "MissionSkip";
		var parameters = new Dictionary<string, object>();
		parameters.Add("Mission", MissionData.LoadedInstance.slots[slotPos].GetType().Name);
		parameters.Add("MissionDescr", MissionData.LoadedInstance.slots[slotPos].description);
		AnalyticsController.LogEvent(action, parameters);
        
        // The slot is cleared before FillSlots runs, so the UI rebuild sees it empty.
        MissionData.LoadedInstance.slots[slotPos] = null;
        MissionManagerUi.FillSlots();
    }

    public void ClaimMissionReward(int slotPos)
    {
        // A mission that is not complete is ignored with no feedback.
        if (!MissionData.LoadedInstance.slots[slotPos].isComplete)
            return;

        // The reward is read before the slot is set to null.
        int reward = MissionData.LoadedInstance.slots[slotPos].reward;

        UserData.LoadedInstance.starPoints += reward;
        MissionData.LoadedInstance.slots[slotPos] = null;
        MissionManagerUi.FillSlots();

        MenuSoundManager.PlaySound(SoundType.MenuClaimReward);
    }

    public void showlb()
    {
        GamecenterController.Instance.ShowLeaderboards();
    }
    
    #endregion

}

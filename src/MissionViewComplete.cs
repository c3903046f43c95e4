/*
 * Shows a completed mission's localized description, number and reward. On click it asks the
 * missions screen to claim the reward for the slot position stored by setData.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class MissionViewComplete : MissionView
{

    public Text description;
    public Text num;
    public Text reward;

    public MissionViewComplete() : base()
    {
    }

    public override void setData(Mission data, int slotPos)
    {
        this.slotPos = slotPos;
        description.text = LanguageManager.Instance.GetTextValue(data.description);
        num.text = data.num.ToString();
        reward.text = data.reward.ToString();
    }

    public override void ClickButton()
    {
        ScreenManager.Instance.missionsScreen.GetComponent<Missions>().ClaimMissionReward(slotPos);
    }
}

/*
 * Fills one mission slot's UI from a Mission, showing the localized description, the skip fee
 * taken from penalty, the reward, optional progress text and the icon. ClickButton skips the
 * mission in that slot and then logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MissionViewInProgress : MissionView
{
	public Text description;
    public Text description2;
    public Text num;
    public Text skipFee;
	public Text reward;
	public Slider progressSlider;
	public Text progressNum;
	public Text targetNum;
	public Image progressBar;
	public Image img_icon;
	public RectTransform panel_Description;

    bool IsFullDescriptionShown = false;

    public override void setData(Mission data, int slotPos)
	{
		this.slotPos = slotPos;

        description.text = LanguageManager.Instance.GetTextValue(data.description);
        skipFee.text = data.penalty.ToString();
		reward.text = data.reward.ToString();


		if (data.saveProgress) {
			progressNum.gameObject.SetActive(true);
			// Progress is cut to an int, so 12.7 of 420 shows as "12 / 420".
			progressNum.text = ((int)data.progress).ToString() + " / " + data.conditionTriggersNeeded.ToString();      
		}else{
			progressNum.gameObject.SetActive(false);
		}

        if (data.iconName!=null) {
          // Resources.Load paths leave out the file extension, so any ".png" is stripped from the
          // icon name.
          Sprite icon = Resources.Load<Sprite>("Sprites/MissionIcons/" + data.iconName.Replace(".png",string.Empty));
            if (icon)
            {
                this.img_icon.sprite = icon;
            }
            else
            {
                Debug.LogWarning("No icon loaded for mission " + data.num);
            }
        }

	    // hiding money buttons if neccesary
	    if (!ShowButton)
	    {
	        panel_Description.offsetMax = new Vector2(0, panel_Description.offsetMax.y);
	    }
    }  

    public override void ClickButton()
    {
        GameController.Instance.missionScreen.GetComponentInChildren<Missions>().SkipMission(slotPos);

        string eventName = "ButtonMissionSkip";
        var eventProperties = new Dictionary<string, object>();
        // This is read after SkipMission has run, so the event names the type of whatever that
        // call leaves in the slot.
        eventProperties.Add("Mission", MissionData.LoadedInstance.slots[slotPos].GetType().Name);
        AnalyticsController.LogEvent(eventName, eventProperties);
    }
}

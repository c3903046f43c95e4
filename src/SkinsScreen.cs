using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Skins carousel. Each time it opens it shows star points and scrolls to the selected skin.
/// </summary>
public class SkinsScreen : MonoBehaviour
{
    void OnEnable()
    {
        RefreshCoins();
        CenterList();

		string action = "Screen";
		var parameters = new Dictionary<string, object>();
		parameters.Add("screen", "Skins");
		AnalyticsController.LogEvent(action, parameters);
    }

    /// <summary>
    /// Scrolls the carousel to the currently selected skin
    /// </summary>
    protected virtual void CenterList()
    {
        // Virtual so embedded variants can keep their own scroll position.
        BuySkinSlot[] btns = GetComponentsInChildren<BuySkinSlot>();
        var skin = System.Linq.Enumerable.FirstOrDefault(btns, b => b.skinName == UserData.LoadedInstance.selectedSkin);

        // If no slot matches the selected skin, the scroll position is left unchanged.
        if (skin)
        {
            // Obtain the positiong of the current skin in the hierarchy
            var skinX = skin.gameObject.GetComponent<RectTransform>().anchoredPosition.x;
            Vector2 contentPosition = transform.Find("Carousel").GetComponent<ScrollRect>().content.anchoredPosition;

            // Setting content x to minus the slot's x brings the selected skin to the content
            // origin; y is kept.
            transform.Find("Carousel").GetComponent<ScrollRect>().content.anchoredPosition = new Vector2(-skinX, contentPosition.y);
        }
    }

    //method refreshing the coin count to the label
    private void RefreshCoins()
    {
        Text starText = transform.Find("BottomBar/NutPanel/NutScore").GetComponent<Text>();
        starText.text = UserData.LoadedInstance.starPoints.ToString();
    }

    private void ShowModalNoMoney()
    {//displays the modal telling the user he doesn't have enough money to purchase the skin

        ModalWindow modal = ModalController.Instance.modalWindow.GetComponent<ModalWindow>();
        ModalWindow.ModalWindowOptions options =
            new ModalWindow.ModalWindowOptions()
            {
                Text = "Insufficent coins!",
            };

        modal.Create(options);
        modal.Show();
    }

    #region methods that are triggered on various UI button events


    public void FB()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    #endregion

}

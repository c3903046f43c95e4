/*
 * On enable, shows the star-point total and scrolls the level list to the entry for the player's
 * current level, expanding that entry and the next one. BuyLevel spends star points to set the
 * player's level, then refreshes every UnlockButton and the total. ExpandListItem collapses every
 * animator under List/ListData except the given one, then toggles that one's IsExpanded bool.
 * ConfirmGoToMissionsFromLevels opens a modal whose only button switches to the missions panel
 * through ScreenManager.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

public class Levels : MonoBehaviour
{
    public GameObject buttonAnimPrefab;

    /// <summary>
    /// The hash is computed once and used both to read and to set the IsExpanded bool, so the
    /// animators must have a bool parameter with that exact name.
    /// </summary>
    int isExpandedAnimBool = Animator.StringToHash("IsExpanded");

    void OnEnable() {
        RefreshCoins();
        CenterList();
    }

    private void CenterList(){
        UnlockButton[] btns = GetComponentsInChildren<UnlockButton>();
        // FirstOrDefault gives null when no button matches the level, and the Unity object check
        // below then skips centring.
        var item = btns.FirstOrDefault(b => b.level == UserData.LoadedInstance.level);
        if (item) {

            // center it
            float y = item.transform.parent.GetComponent<RectTransform>().anchoredPosition.y;
            transform.Find("List").GetComponent<ScrollRect>().content.anchoredPosition = new Vector2(0, -y);

            // animate it
            ExpandListItem(item.transform.parent.gameObject.GetComponent<Animator>());
        }

        // animate next item too
        item = btns.FirstOrDefault(b => b.level == UserData.LoadedInstance.level + 1);
        // The next level's entry is expanded directly rather than through ExpandListItem, so the
        // current entry is not collapsed and both stay open.
        if (item) {
            item.transform.parent.gameObject.GetComponent<Animator>().SetBool(isExpandedAnimBool, true);
        }
    }

    private void RefreshCoins(){
        Text starText = transform.Find("CanvasBB/BottomBar/NutPanel/NutScore").GetComponent<Text>();
        starText.text = UserData.LoadedInstance.starPoints.ToString();
    }

    public bool BuyLevel(int level, int coinPrice)
    {//purchase a level, returns true or false based on success

        // A balance equal to the price is enough. The level is set to the given value, not
        // incremented; on failure nothing changes and only the money modal appears.
        if (UserData.LoadedInstance.starPoints >= coinPrice)
        {//player has the option to buy the level
            UserData.LoadedInstance.starPoints -= coinPrice;
            UserData.LoadedInstance.level = level;

            // Both refreshes run after the data change so the buttons and the total show the new
            // level and balance.
            RefreshList();
            RefreshCoins();

            MenuSoundManager.PlaySound(SoundType.MenuClaimReward);
            return true;
        }
        ModalController.Instance.ShowModalMoney(null);
        return false;
    }

    private void RefreshList(){
        UnlockButton[] btns = GetComponentsInChildren<UnlockButton>();
        foreach (UnlockButton btn in btns) {
            btn.Refresh();
        }
    }

    #region public methods to be called by other scripts

    public void ConfirmGoToMissionsFromLevels()
    {//allow the user to move from the levels to missions screen

        ShowGoToMissionsModal();
    }

    /// <summary>
    /// itemAnimator must not be null, since its bool is read below. If it is already expanded, it
    /// is collapsed.
    /// </summary>
    public void ExpandListItem(Animator itemAnimator) {
        
        // close all the other items
        Animator[] animators = transform.Find("List/ListData").gameObject.GetComponentsInChildren<Animator>();
        
        foreach (Animator animator in animators) {
            if(animator == itemAnimator)
                continue;

            animator.SetBool(isExpandedAnimBool, false);
        }

        // toggle the selected item
        if(itemAnimator.GetBool(isExpandedAnimBool))
            itemAnimator.SetBool(isExpandedAnimBool, false);
        else
            itemAnimator.SetBool(isExpandedAnimBool, true);
    }

    #endregion

    #region modal specific methods, launching the modal window

    private void ShowGoToMissionsModal()
    {//displays the modal window leading to the missions screen

        ModalWindow modal = ModalController.Instance.modalWindow.GetComponent<ModalWindow>();
        // The close button is switched off, so the centre button is the only way out of this
        // modal.
        ModalWindow.ModalWindowOptions options =
            new ModalWindow.ModalWindowOptions()
            {
                Text = "You have unlocked mission slot! \r\n Here you complete missions \r\n and claim prizes!",
                centerButton =
                {
                    OnClickCallback = () =>
                    {
                        // The callback needs ScreenManager.Instance to be present when the button
                        // is clicked.
                        ScreenManager.Instance.OpenPanel(ScreenManager.Instance.missionsScreen.GetComponent<Animator>());
                        modal.Close();
                    }
                },
                showCloseButton = ModalWindow.ModalWindowOptions.TriggerValue.Off
            };

        modal.Create(options);
        modal.Show();
    }

    #endregion
}

/*
 * Holds references to the modal windows and exposes the first instance to wake through a static
 * property. ShowModalMoney passes an optional sender on to the money window.
 */
using UnityEngine;

public class ModalController : MonoBehaviour
{
    public GameObject modalWindow;
    public ModalWindowMoney modalWindowMoney;
    public ModalWindowNewSkin modalWindowNewSkin;
    public ModalwindowConfirm modalWindowConfirm;

    public static ModalController Instance { get; private set; }

    void Awake()
    {
        if (!Instance)
            Instance = this;
    }

    public void ShowModalMoney(CanvasGroup sender = null)
    {
        modalWindowMoney.Show(sender);
    }
}

/*
 * Configures and shows a reusable dialog. Create writes the message text, hides all three action
 * buttons, then re-enables each one only if its options carry a click callback, replacing whatever
 * listeners a previous dialog left on it. Show activates the object. Close only clears the
 * animator's "Open" bool, and the object stays active until onClosedAnimComplete is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalWindow : MonoBehaviour {

    public struct ModalWindowOptions {
        /// <summary>
        /// Default leaves the close button's current active state untouched, while On and Off force
        /// it shown or hidden; an options value whose field is left unset is Default because it is
        /// zero.
        /// </summary>
        public enum TriggerValue {
            Default = 0,
            On = 1,
            Off = 2
        }
        public TriggerValue showCloseButton;
        public string Text;
        public ButtonOptions leftButton;
        public ButtonOptions centerButton;
        public ButtonOptions rightButton;}

    /// <summary>
    /// A null Sprite keeps the button's existing image, and a null callback leaves the button
    /// hidden.
    /// </summary>
    public struct ButtonOptions {
        public Sprite Sprite;
        public UnityEngine.Events.UnityAction OnClickCallback;
    }

    public GameObject closeButton;
    public GameObject leftButton;
    public GameObject centerButton;
    public GameObject rightButton;
    public GameObject textElement;

    Animator anim;
    /// <summary>
    /// Hashed once per instance so the animator calls avoid looking the parameter up by string.
    /// </summary>
    int cachedOpenProp = Animator.StringToHash("Open");

    void Awake()
    {
        anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Create(ModalWindowOptions ops)
    {
        textElement.GetComponent<Text>().text = ops.Text;

        // Hidden first so that buttons enabled by an earlier Create call stay hidden unless the
        // new options turn them on again.
        leftButton.SetActive(false);
        centerButton.SetActive(false);
        rightButton.SetActive(false);

        if(ops.showCloseButton != ModalWindowOptions.TriggerValue.Default)
        {
            closeButton.SetActive(ops.showCloseButton == ModalWindowOptions.TriggerValue.On);
        }

        // A sprite given without a callback still replaces the image, but the button stays hidden.
        if (ops.leftButton.Sprite != null)
            leftButton.GetComponent<Image>().sprite = ops.leftButton.Sprite;

        if (ops.leftButton.OnClickCallback != null)
        {
            // Clearing before adding keeps repeated Create calls from stacking callbacks, which
            // would otherwise fire an old dialog's action together with the new one.
            leftButton.GetComponent<Button>().onClick.RemoveAllListeners();
            leftButton.GetComponent<Button>().onClick.AddListener(ops.leftButton.OnClickCallback);
            leftButton.SetActive(true);
        }

        if(ops.rightButton.Sprite != null)
            rightButton.GetComponent<Image>().sprite = ops.rightButton.Sprite;

        if (ops.rightButton.OnClickCallback != null)
        {
            rightButton.GetComponent<Button>().onClick.RemoveAllListeners();
            rightButton.GetComponent<Button>().onClick.AddListener(ops.rightButton.OnClickCallback);
            rightButton.SetActive(true);
        }

        if (ops.centerButton.Sprite != null)
            centerButton.GetComponent<Image>().sprite = ops.centerButton.Sprite;

        if (ops.centerButton.OnClickCallback != null)
        {
            centerButton.GetComponent<Button>().onClick.RemoveAllListeners();
            centerButton.GetComponent<Button>().onClick.AddListener(ops.centerButton.OnClickCallback);
            centerButton.SetActive(true);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        anim.SetBool(cachedOpenProp, false);
    }

    public void onClosedAnimComplete()
    {
        gameObject.SetActive(false);
    }
}

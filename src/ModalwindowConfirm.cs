/*
 * Confirmation dialog driven by an animator. Show activates it, sets the upper-cased text,
 * replaces the button listeners and can block raycasts on a sender CanvasGroup. Close clears the
 * Open bool and restores the sender's raycasts, and onClosedAnimComplete deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModalwindowConfirm : MonoBehaviour
{
	private Animator anim;    
	private int cachedOpenProp = Animator.StringToHash("Open");
	
	//UI
	public Text lbl_text;
	public Button brn_ok;
	public Button brn_cancel;
	public Button brn_close;
    private CanvasGroup sender;


    void Awake(){
		anim = GetComponent<Animator>();
	}
	
	public void Show(string text, 
	                 UnityEngine.Events.UnityAction OnOkCallback, 
	                 UnityEngine.Events.UnityAction OnCancelCallback = null,
                     CanvasGroup _sender = null){
	                      
	    gameObject.SetActive(true);
        // The sender is kept so that Close can turn its raycasts back on.
        sender = _sender;
        if (sender)
            sender.blocksRaycasts = false;
		lbl_text.text = text.ToUpper();
		
		//remove all the previous listeners
		brn_ok.onClick.RemoveAllListeners();
		//add a new listener
		brn_ok.onClick.AddListener(OnOkCallback);
		
		//remove all previous listeners
		brn_cancel.onClick.RemoveAllListeners();
		brn_close.onClick.RemoveAllListeners();
		// With no cancel action, the cancel and close buttons are left with no listeners after the
		// removals above.
		if(OnCancelCallback != null){
			//add a new listener
			brn_cancel.onClick.AddListener(OnCancelCallback);
			brn_close.onClick.AddListener(OnCancelCallback);
		} 		
	}
	
	public void Close(){
		anim.SetBool(cachedOpenProp, false);
        if (sender)
            sender.blocksRaycasts = true;
	}
	
	public void onClosedAnimComplete(){
		gameObject.SetActive(false);
	}
}

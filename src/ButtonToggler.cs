/*
 * Swaps a Button's image between its original sprite and toggleSprite, and isOn is true while the
 * original is shown. Awake caches both sprites, so it must run before Toggle or the setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggler : MonoBehaviour {
	private bool _isOn;
	public Sprite toggleSprite;
	private Sprite startSprite;
	private Image img;

	public bool isOn {
		get {
			return _isOn;
		}
		set {
			_isOn = value;
			if (_isOn) {
				img.sprite = startSprite;
			} else {
				img.sprite = toggleSprite;
			}
		}
	}

	// Use this for initialization
	void Awake () {
		img = 	gameObject.GetComponent<Button>().image;
		startSprite = img.sprite;
	}

	public void Toggle() {
		if (img.sprite == startSprite) {
			img.sprite = toggleSprite;
		}	else {
			img.sprite = startSprite;
		}
		// The state is recomputed from the sprite shown, so it stays in step with the image.
		_isOn = img.sprite == startSprite;
	}
}

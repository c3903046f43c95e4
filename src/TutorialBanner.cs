/*
 * Shows or hides the counter object and writes an int into its text. Every call requires the
 * matching field to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

// the tutorial's action counter
public class TutorialBanner : MonoBehaviour {
	public GameObject counter;
	public Text counterText;

	public void ShowCounter() {
		counter.SetActive(true);
	}

	public void HideCounter() {
		counter.SetActive(false);
	}

	public void SetCounterNum(int num) {
		counterText.text = num.ToString();
	}
}

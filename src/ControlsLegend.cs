/*
 * Swaps the right-hand control hint between a jump icon and a slam icon, each with its localized
 * label, by checking the player's jump count every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ControlsLegend : MonoBehaviour
{
    public Sprite jumpSprite;
	public Sprite dashSprite;
	public Sprite slamSprite;

	public string jumpText;
	public string slamText;
    public string dashText;

	private Image rightBtnImage;
	private Text rightBtnText;

	private Player player;

	void Start()
	{
		rightBtnImage = transform.Find("Right/Image").gameObject.GetComponent<Image>();
		rightBtnText = transform.Find("Right/Text").gameObject.GetComponent<Text>();

		player = GameController.Instance.player;
	}
	
	void Update () {
		// After exactly one jump the next press slams, so slam is shown; any other count, zero or
		// two and up, shows jump. The sprite check means the localized text lookup runs only when
		// the hint actually changes.
		if (player.TimesJumped == 1) {
			if (rightBtnImage.sprite != slamSprite) {
				rightBtnImage.sprite = slamSprite;
				rightBtnText.text = LanguageManager.Instance.GetTextValue(slamText);
			}
		} else {
			if (rightBtnImage.sprite != jumpSprite) {
				rightBtnImage.sprite = jumpSprite;
				rightBtnText.text = LanguageManager.Instance.GetTextValue(jumpText);
			}
		}
	}
}

/*
 * Shows the score multiplier with sprites chosen by its value, and shows progress toward the next
 * multiplier as an image fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplierBar : MonoBehaviour
{
    public Image img_progeress;
    public Image img_multiplier;

    public Sprite[] MultiplierSprites;
    public Sprite[] ProgressSprites;

    int currentMultiplier = -1;


    public void SetMultiplier(int value)
    {
        if (currentMultiplier == value) return;
        int requestedMultiplier = value;
        // Values above the sprite count use the last sprite, and then the value becomes a
        // zero-based index. With 4 sprites, a value of 5 gives index 3 and a value of 1 gives
        // index 0.
        if (value > MultiplierSprites.Length) value = MultiplierSprites.Length;

        value--;

        img_multiplier.sprite = MultiplierSprites[value];
        img_progeress.sprite = ProgressSprites[value];
        // An index above 0 means a multiplier above 1, so the splash animation and sound play only
        // then.
        if (value > 0)
        {
            this.transform.GetComponent<Animator>().SetTrigger("Splash");
            GameSoundManager.PlaySound(SoundType.MultiplierProc);
        }
        // Storing the requested value rather than the clamped one lets repeated calls with the
        // same value return early.
        currentMultiplier = requestedMultiplier;
    }

    public void SetProgress(float value)
    {
        img_progeress.fillAmount = value;
    }
}

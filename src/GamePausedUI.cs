/*
 * Hides its own panel when the hide animation ends, and logs a pause screen view each time it is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePausedUI : MonoBehaviour
{
    public void OnHideAnimEnded()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        AnalyticsController.LogEvent("Screen", new Dictionary<string, object>() {
                { "screen", "Pause" }
            });
    }
}

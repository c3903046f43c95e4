// Stand-ins for small outside libraries: PlayerPrefsX (booleans over PlayerPrefs), PolyNav (PolyNavAgent, a
// component the scenery enables) and DOTween (only imported by the scripts).
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false) => PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}

public class PolyNavAgent : MonoBehaviour { }

namespace DG.Tweening
{
    /// <summary>Only imported by the scripts.</summary>
    public interface ITween { }
}

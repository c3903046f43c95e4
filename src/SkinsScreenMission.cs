using UnityEngine;
using UnityEngine.UI;

public class SkinsScreenMission : SkinsScreen
{
    /// <summary>
    /// Leaves the scroll position to the screen that hosts this one.
    /// </summary>
    protected override void CenterList()
    {
        // Empty logic, since this screen is embedded in another screen
    }
}

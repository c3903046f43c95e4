/*
 * Starts the game through the launcher and checks what it leaves behind: the menus scene is
 * active, the quality level is Good, and a first start logs a config warning but no error. It also
 * checks a new save's title text and unlocked skins, and that a singleton component made after the
 * old one is destroyed becomes the instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class LaunchTests
{
    [Fact]
    public void LauncherLoadsTheMenusWithQualityLanguageAndSave()
    {
        Menus();
        Assert.Equal("Menus", SceneManager.GetActiveScene().name);
        Assert.Equal("Good", QualitySettings.names[QualitySettings.GetQualityLevel()]);
        Assert.Contains(BootLog, l => l.StartsWith("Warning: Config loading failed")); // a first start: no save yet
        Assert.Contains(BootLog, l => l == "Google play services Connected!");
        Assert.DoesNotContain(BootLog, l => l.StartsWith("Error"));
        NewSave();
        Load("Menus");
        Assert.Equal("Stage 1", Show("/Canvas/Title/LevelPanel/LevelName"));
        Assert.Equal(new[] { DefaultSkinNames.Dafault }, UserData.LoadedInstance.unlockedSkins);
    }

    [Fact]
    public void ASingletonMadeAgainAfterTheOldOneIsDestroyedIsTheInstance()
    {
        Menus();
        var old = ScreenshotShare.Instance;
        Object.Destroy(old);
        // One frame lets the destroy take effect before the new component is added to the same
        // object.
        Frames(1);
        var again = old.gameObject.AddComponent<ScreenshotShare>();
        again.txdToShare = old.txdToShare;
        Assert.Same(again, ScreenshotShare.Instance);
    }
}

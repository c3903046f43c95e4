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
        Assert.Equal("Stage 1", Show("/Canvas/Title/LevelPanel/LevelName"));
        Assert.True(UserData.LoadedInstance.level >= 1);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

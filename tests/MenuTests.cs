/*
 * Drives the menus scene with messages and clicks through Do, then reads it back with Show, At and
 * the loaded save data. Each test starts from a new save and sets the fields it needs before Load,
 * so the scene reads them when it opens. Frames are waited after a message so panel activations
 * and animations can finish. The tests cover panel switching, buying a level from the title and
 * from the levels list, messages that find no receiver, and the settings buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// title and navigation, level up, options
public class MenuTests
{
    [Fact]
    public void TitleShowsCoinsAndPanelsOpenClosingThePreviousOne()
    {
        NewSave();
        // Set before Load so the title reads 321 when the scene opens.
        UserData.LoadedInstance.starPoints = 321;
        Load("Menus");
        Assert.Equal("321", Show("/Canvas/Title/Coins"));
        Assert.Equal("1", Show("/Canvas/Title/LevelPanel/Level"));

        // Opening a panel should deactivate the one shown before it, so each step checks the new
        // panel is active and the previous one is inactive.
        Do("send /Canvas/Title ShowShop", "frames 5");
        Assert.Equal("active", Show("/Canvas/Shop"));
        Assert.Equal("inactive", Show("/Canvas/Title"));
        Do("send /Canvas OpenPanel /Canvas/Skins", "frames 5");
        Assert.Equal("active", Show("/Canvas/Skins"));
        Assert.Equal("inactive", Show("/Canvas/Shop"));
        Do("send /Canvas OpenPanel /Canvas/Levels", "frames 5");
        // The levels panel shows the same coin count in its bottom bar.
        Assert.Equal("321", Show("/Canvas/Levels/CanvasBB/BottomBar/NutPanel/NutScore"));
        Do("send /Canvas OpenPanel /Canvas/Missions", "frames 5");
        Assert.Equal("inactive", Show("/Canvas/Levels"));
        // A new save's missions panel holds three slots.
        Assert.Equal(3, At("/Canvas/Missions/Slots").transform.childCount);

        // The first OnShowSettings plays the show state and the second plays the hide state, so
        // the message toggles the settings panel.
        Do("send /Canvas OpenPanel /Canvas/Title", "frames 5", "send /Canvas/Title OnShowSettings");
        Assert.True(At<Animator>("/Canvas/Title").GetCurrentAnimatorStateInfo(0).IsName("UITitleShowSettings"));
        Do("send /Canvas/Title OnShowSettings");
        Assert.True(At<Animator>("/Canvas/Title").GetCurrentAnimatorStateInfo(0).IsName("UITitleHideSettings"));
    }

    [Fact]
    public void LevelUpSpendsThePriceAndUnlocksTheLevelsSkin()
    {
        NewSave();
        UserData.LoadedInstance.level = 3;
        UserData.LoadedInstance.starPoints = 1000;
        Load("Menus");
        // The price of the stage being left is read before buying. For example, a price of 300
        // would leave 1000 - 300 = 700 coins.
        int price = StagesList.GetStage(3).price;
        // Log collects the lines written while the messages run, so the analytics and achievement
        // lines of this level up can be checked.
        var log = Log(() => Do("send /Canvas/Title/LevelPanel BuyLevel", "frames 2"));

        Assert.Equal(4, UserData.LoadedInstance.level);
        Assert.Equal(1000 - price, UserData.LoadedInstance.starPoints);
        // Reaching level 4 unlocks the friday skin and opens the new-skin modal.
        Assert.Contains(DefaultSkinNames.friday, UserData.LoadedInstance.unlockedSkins);
        Assert.Equal("active", Show("/Canvas/ModalController/ModalNewSkin"));
        Assert.Contains(log, l => l.StartsWith("Firebase event: level_up level=4"));
        Assert.Contains(log, l => l == "GooglePlay: achievement achievement_skin_friday");
        Assert.Equal("4", Show("/Canvas/Title/LevelPanel/Level"));
    }

    [Fact]
    public void LevelUpWithTooFewCoinsOpensTheMoneyModalAndSpendsNothing()
    {
        NewSave();
        // Five coins fall short of the first level's price, so the purchase must fail.
        UserData.LoadedInstance.starPoints = 5;
        Load("Menus");
        Do("send /Canvas/Title/LevelPanel BuyLevel", "frames 2");
        Assert.Equal(1, UserData.LoadedInstance.level);
        Assert.Equal(5, UserData.LoadedInstance.starPoints);
        // The money modal opens instead, and both level and coins stay as they were.
        Assert.Equal("active", Show("/Canvas/ModalController/ModalMoney"));
    }

    [Fact]
    public void LevelsListBuysTheNextLevelThroughItsButton()
    {
        NewSave();
        UserData.LoadedInstance.starPoints = 100;
        Load("Menus");
        Do("send /Canvas OpenPanel /Canvas/Levels", "frames 5");
        // With 100 coins the row for the next level, Level2, shows its unlock button as ready.
        Assert.Equal("active", Show("/Canvas/Levels/List/ListData/Level2/UnlockButton/UnlockReady"));

        // Level3 is beyond the next level, so clicking it changes nothing.
        Do("send /Canvas/Levels/List/ListData/Level3/UnlockButton Click");
        Assert.Equal(1, UserData.LoadedInstance.level);
        Do("send /Canvas/Levels/List/ListData/Level2/UnlockButton Click", "frames 2");
        Assert.Equal(2, UserData.LoadedInstance.level);
        // Level 2 costs the price of stage 1, the stage being left, as with the title's level up.
        Assert.Equal(100 - StagesList.GetStage(1).price, UserData.LoadedInstance.starPoints);
        // After the purchase the ready marker moves on to Level3.
        Assert.Equal("active", Show("/Canvas/Levels/List/ListData/Level3/UnlockButton/UnlockReady"));
        Assert.Equal("inactive", Show("/Canvas/Levels/List/ListData/Level2/UnlockButton/UnlockReady"));
        Assert.Equal((100 - StagesList.GetStage(1).price).ToString(), Show("/Canvas/Levels/CanvasBB/BottomBar/NutPanel/NutScore"));
        Assert.Equal("active", Show("/Canvas/ModalController/ModalWindow")); // level 2 opens a mission slot
        // The modal's centre button leads on to the missions panel.
        Do("click /Canvas/ModalController/ModalWindow/CenterBtn", "frames 5");
        Assert.Equal("active", Show("/Canvas/Missions"));
    }

    [Fact]
    public void MessagesAndClicksReachOnlyWhatThePlayerCanReach()
    {
        NewSave();
        Load("Menus");
        // Both messages find no receiver. Each logs one error, in send order, and no coins are
        // granted.
        var log = Log(() => Do("send /Canvas/ModalController/ModalMoney WatchVideo", "send /Canvas/Title ShowShopp", "frames 2"));
        Assert.Equal(0, UserData.LoadedInstance.starPoints);
        Assert.Equal(new[] { "Error: SendMessage WatchVideo has no receiver!", "Error: SendMessage ShowShopp has no receiver!" }, log.Where(l => l.StartsWith("Error")));
        Do("send /Canvas OpenPanel /Canvas/Skins", "frames 20");
        // A new save has only the default skin unlocked, and clicking friday's Choose button
        // throws ArgumentException, so the selection stays None.
        Assert.Throws<ArgumentException>(() => Do("click /Canvas/Skins/Carousel/Content/Skin_friday/Button/Choose"));
        Assert.Equal(DefaultSkinNames.None, UserData.LoadedInstance.selectedSkin);
    }

    [Fact]
    public void OptionsToggleSoundAndMusicAndReachEachService()
    {
        NewSave();
        Load("Menus");
        // In a new save the background music is playing.
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Each toggle flips one flag in the save. From a new save both end up muted, the music
        // stops and its button shows the off sprite.
        var log = Log(() => Do("send /Canvas/Title/Settings ToggleMusic", "send /Canvas/Title/Settings ToggleSound"));
        Assert.True(UserData.LoadedInstance.isMusicMuted);
        Assert.True(UserData.LoadedInstance.isSoundMuted);
        Assert.False(music.isPlaying);
        Assert.Equal("MusicBtn_off", At<UnityEngine.UI.Image>("/Canvas/Title/Settings/MusicBtn").sprite.name);
        Assert.Contains(log, l => l == "Firebase event: BtnMusic isOn=false");

        // All the settings service buttons are sent in one batch followed by two frames, and each
        // is checked by its log line or stored preference.
        log = Log(() => Do("send /Canvas/Title/Settings OnShareClick", "send /Canvas/Title/Settings OnRateClick",
            "send /Canvas/Title/Settings OnShowLBClick", "send /Canvas/Title/Settings OnShowAchievementsClick",
            "send /Canvas/Title/Settings TestAds", "frames 2"));
        // The share text and a 512 by 512 screenshot go out together in one log line.
        Assert.Contains(log, l => l.StartsWith("Share: Share: #AngryPhill") && l.EndsWith("image 512x512"));
        Assert.Contains(log, l => l == "OpenURL: market://details?id=com.mitara.angryphil");
        // Rating also stores a flag in the player preferences.
        Assert.True(PlayerPrefsX.GetBool("WasRateButtonClicked"));
        Assert.Contains(log, l => l == "GooglePlay: leaderboards screen");
        Assert.Contains(log, l => l == "GooglePlay: achievements screen");
        Assert.Contains(log, l => l == "Test ad watched: True");
        Assert.Contains(log, l => l == "Firebase event: BtnSettingsRate");
    }
}

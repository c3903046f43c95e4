/*
 * Tests the shop and skin screens by driving the running game. Each test makes a new save, sets
 * coins on UserData.LoadedInstance, opens a screen from /Canvas/Title and sends messages or clicks
 * by scene path. It then asserts on the saved data and on what Show reads back from the UI. Prices
 * come from the remote-config file TestGame writes at first start, which is why the headstart
 * costs 1200 and the small coin pack 1100.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// boosters, coin packs, remote prices, skins
public class ShopTests
{
    /// <summary>
    /// Loads Menus afresh and asks the title to show the shop; the three frames let the shop build
    /// its slots before a test reads them.
    /// </summary>
    static void OpenShop()
    {
        Load("Menus");
        Do("send /Canvas/Title ShowShop", "frames 3");
    }

    [Fact]
    public void BoostersAreBoughtForCoinsAndTheSlotsRefresh()
    {
        NewSave();
        UserData.LoadedInstance.starPoints = 60000;
        OpenShop();
        Do("send /Canvas/Shop/SlotHeadstart BuyExpendable", "send /Canvas/Shop/SlotScoreDouble BuyExpendable",
           "send /Canvas/Shop/SlotMoneyDouble BuyExpendable");
        Assert.Equal(1, UpgradeData.LoadedInstance.headStart.quantity);
        Assert.Equal(1, UpgradeData.LoadedInstance.doubleScore.quantity);
        Assert.True(UpgradeData.LoadedInstance.moneyDouble.IsAvailable());
        // Worked example: 60000 less 1200 for the headstart (its remote price), less the constant
        // prices of the two doubling boosters.
        Assert.Equal(60000 - 1200 - ExpendableSlot.price_x2Score - ExpendableSlot.price_x2Coins, UserData.LoadedInstance.starPoints);
        Assert.Equal("1", Show("/Canvas/Shop/SlotHeadstart/Quantity"));
        // The money doubler is checked with IsAvailable rather than a quantity, and its slot shows
        // ∞ instead of a count.
        Assert.Equal("∞", Show("/Canvas/Shop/SlotMoneyDouble/Quantity"));
        // The host's click command throws ArgumentException on such a button, which is how the
        // test sees it is disabled.
        Assert.Throws<System.ArgumentException>(() => Do("click /Canvas/Shop/SlotMoneyDouble/BuyBtn")); // no longer interactable
        Assert.Equal(UserData.LoadedInstance.starPoints.ToString(), Show("/Canvas/Shop/BottomBar/NutPanel/NutScore"));
    }

    [Fact]
    public void ABoosterWithTooFewCoinsOpensTheMoneyModal()
    {
        NewSave();
        UserData.LoadedInstance.starPoints = 100;
        OpenShop();
        // With 100 coins nothing is bought and nothing is taken; the two frames let the money
        // modal open.
        Do("send /Canvas/Shop/SlotScoreDouble BuyExpendable", "frames 2");
        Assert.Equal(0, UpgradeData.LoadedInstance.doubleScore.quantity);
        Assert.Equal(100, UserData.LoadedInstance.starPoints);
        Assert.Equal("active", Show("/Canvas/ModalController/ModalMoney"));
    }

    [Fact]
    public void RemotePricesReplaceTheDefaults()
    {
        NewSave();
        OpenShop();
        // 1200 and 1100 match the remote file; the file has no key for the medium pack, so its
        // 3000 comes from elsewhere.
        Assert.Equal("1200", Show("/Canvas/Shop/SlotHeadstart/BuyBtn/NutPanel/NutScore"));
        Assert.Equal("1100", Show("/Canvas/Shop/PackCoinPackSmall/NutPanel/NutScore"));
        Assert.Equal("3000", Show("/Canvas/Shop/PackCoinPackMedium/NutPanel/NutScore"));
        Assert.Contains(Debug.Lines, l => l == "RemoteSettings: LoadValues 7");
    }

    [Fact]
    public void ACoinPackIsAddedOnlyWhenPaid()
    {
        NewSave();
        OpenShop();
        // With no paid purchase queued, the store logs failure code 6 and no coins are added.
        var log = Log(() => Do("send /Canvas/Shop/PackCoinPackSmall BuyBtnHandler"));
        Assert.Equal(0, UserData.LoadedInstance.starPoints);
        Assert.Contains(log, l => l.StartsWith("AndroidMessage: Product Purchase Failed: 6"));

        // Only the next purchase is paid, so the second tap adds 1100 and the third adds nothing.
        AndroidInAppPurchaseManager.Client.PayNextPurchaseForTest();
        Do("send /Canvas/Shop/PackCoinPackSmall BuyBtnHandler");
        Assert.Equal(1100, UserData.LoadedInstance.starPoints);
        Do("send /Canvas/Shop/PackCoinPackSmall BuyBtnHandler");
        Assert.Equal(1100, UserData.LoadedInstance.starPoints);
        // Reloading Menus and reading the save back from storage shows the 1100 coins were stored,
        // not just held in memory.
        Load("Menus");
        UserDataStorage.Instance.LoadData(true);
        Assert.Equal(1100, UserData.LoadedInstance.starPoints);
    }

    [Fact]
    public void SkinsShowTheirStateAndAreChosenOrBought()
    {
        NewSave();
        UserData.LoadedInstance.starPoints = 20000;
        Load("Menus");
        Do("send /Canvas/Title ShowSkins", "frames 3");
        const string slots = "/Canvas/Skins/Carousel/Content/";
        // Each skin slot shows one button by state: the default skin is owned and can be chosen,
        // friday shows LevelUp, and alaska can be bought for 15000.
        Assert.Equal("active", Show(slots + "Skin_Dafault/Button/Choose"));
        Assert.Equal("active", Show(slots + "Skin_friday/Button/LevelUp"));
        Assert.Equal("active", Show(slots + "Skin_alaska/Button/Buy"));
        Assert.Equal("15000", Show(slots + "Skin_alaska/Button/Buy/NutPanel/NutScore"));

        // With 20000 coins the bagpiper is not bought and the money modal opens, just as a booster
        // does with too few coins.
        Do("click " + slots + "Skin_bagpiper/Button/Buy");
        Assert.DoesNotContain(DefaultSkinNames.bagpiper, UserData.LoadedInstance.unlockedSkins);
        Assert.Equal("active", Show("/Canvas/ModalController/ModalMoney"));

        Do("click " + slots + "Skin_alaska/Button/Buy");
        Assert.Contains(DefaultSkinNames.alaska, UserData.LoadedInstance.unlockedSkins);
        // 20000 less alaska's 15000 leaves 5000, and the slot switches to Choose.
        Assert.Equal(5000, UserData.LoadedInstance.starPoints);
        Assert.Equal("active", Show(slots + "Skin_alaska/Button/Choose"));

        Do("click " + slots + "Skin_alaska/Button/Choose");
        Assert.Equal(DefaultSkinNames.alaska, UserData.LoadedInstance.selectedSkin);
        Assert.Equal("active", Show(slots + "Skin_alaska/Button/Choosen"));
        Assert.Equal("inactive", Show(slots + "Skin_Dafault/Button/Choosen"));
    }

    [Fact]
    public void TheChosenSkinIsOnTheHeroAndItsPreviewStartsTheRun()
    {
        // The skin is set in before, after the new save and before Main loads, so the hero is
        // built wearing it.
        var gc = MissionScreen(level: 14, before: () => UserData.LoadedInstance.selectedSkin = DefaultSkinNames.vegas);
        Assert.Equal("Sprites/Spine/PhilVegas/skeleton_SkeletonData", gc.player.skeleton.skeletonDataAsset.name);
        Do("click /Canvas/MissionScreen/Skins/Carousel/Content/Skin_friday/Button/Choose");
        Assert.Equal("Sprites/Spine/PhilFriday/skeleton_SkeletonData", gc.player.skeleton.skeletonDataAsset.name);
        Do("click /Canvas/MissionScreen/Skins/Carousel/Content/Skin_friday/Preview", "frames 2");
        Assert.Equal("inactive", Show("/Canvas/MissionScreen"));
        Assert.True(GameController.IsGameStarted);
    }
}

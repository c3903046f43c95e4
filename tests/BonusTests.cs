/*
 * These tests start a run or the mission screen through the TestGame helpers, hand the player a
 * bonus through BonusManager or let the level's power-up give one, then step the game frame by
 * frame and check skins, physics, spawned objects, UI and mission progress. Frames run at 60 per
 * second, so a bonus time in seconds is multiplied by 60 and padded by a few frames.
 * BonusManager's static state, such as currentBonus and the multiplier flags, is read directly
 * after each step. Each test calls Run or MissionScreen first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// bonuses from power-ups, their effects and expiry; boosters
public class BonusTests
{
    /// <summary>
    /// clones the first tile's crate at x; y is measured up from Scenes.GroundTop and defaults to
    /// half a unit.
    /// </summary>
    static GameObject CrateAt(float x, float y = 0.5f)
        => Object.Instantiate(At("/Tile_1/Crate(Clone)"), new Vector3(x, Scenes.GroundTop + y, 0), Quaternion.identity);

    static void Slam(Player p)
    {
        // the second Jump comes 15 frames into the first jump, while the player is in the air; the
        // loop then steps until TimesJumped is back to 0.
        Do("key Jump", "frames 15", "key Jump");
        while (p.TimesJumped > 0) Frames(1);
    }

    [Fact]
    public void APowerUpGivesABonusThatExpiresBackToThePlainSkin()
    {
        var gc = Run(level: 3);
        var p = gc.player;
        var mission = new BonusCollectedMission { conditionTriggersNeeded = 5, saveProgress = true };
        // the mission goes into slot 0 before the player reaches the power-up, so the pickup
        // counts: one collection of the five needed leaves progress at 1.
        MissionManager.Instance.slots[0] = mission;
        // 250 frames carry the level 3 run to its power-up, which the next line checks gave
        // DuckRain.
        Frames(250);
        Assert.Equal(Bonus.DuckRain, BonusManager.currentBonus.Id);
        Assert.Same(p.bonusSkins[Bonus.DuckRain], p.skeleton);
        Assert.Equal(7f, BonusManager.currentBonus.ActiveTime);
        Assert.Equal(1f, mission.progress);
        // 7 * 60 + 5 = 425 frames covers the 7 s bonus at 60 fps with a 5 frame margin, after
        // which the plain skin is back.
        Frames(7 * 60 + 5);
        Assert.Equal(Bonus.None, BonusManager.currentBonus.Id);
        Assert.Same(p.bonusSkins[Bonus.None], p.skeleton);
    }

    [Fact]
    public void TheRollIsOnlyAmongUnlockedBonusesAndUpgradesLast()
    {
        MissionScreen(level: 1);
        // at level 1 no bonus is unlocked, so all 20 rolls give None.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(Bonus.None, BonusManager.BonusRoll().Id));
        MissionScreen(level: 5);
        // 50 rolls are reduced to their distinct ids in enum order; at level 5 only DuckRain and
        // Jumper may appear.
        var rolled = Enumerable.Range(0, 50).Select(i => BonusManager.BonusRoll().Id).Distinct().OrderBy(b => b).ToArray();
        Assert.Equal(new[] { Bonus.DuckRain, Bonus.Jumper }, rolled);
        Assert.Equal(7f, new DuckRain().ActiveTime);
        MissionScreen(level: 9);
        // at level 9 DuckRain's upgrade raises it from 7 s to 10 s, while Jumper stays at 7 s.
        Assert.Equal(10f, new DuckRain().ActiveTime);
        Assert.Equal(7f, new Jumper().ActiveTime);
    }

    [Fact]
    public void AHitOrAPitDuringABonusOnlyEndsTheBonus()
    {
        var gc = Run(level: 5);
        var p = gc.player;
        BonusManager.PickUpBonus(new Jumper());
        // the crate 1.2 units ahead is hit within the 90 frames; the bonus absorbs the hit and is
        // spent instead of ending the run.
        CrateAt(p.transform.position.x + 1.2f);
        Frames(90);
        Assert.False(GameController.IsGameOver);
        Assert.Equal(Bonus.None, BonusManager.currentBonus.Id);

        BonusManager.PickUpBonus(new Jumper());
        // moving the player to x = 145 is the pit case; the run must survive it as well, and the
        // bonus is spent again.
        p.transform.position = new Vector3(145, p.transform.position.y, 0);
        Frames(120);
        Assert.False(GameController.IsGameOver);
        Assert.Equal(Bonus.None, BonusManager.currentBonus.Id);
    }

    // a run with the bonus; a crate where the slam lands; returns it
    static GameObject SlamBeside(IBonus bonus, int level, System.Action<GameObject> before = null)
    {
        // the level chooses which run is started; the bonus is picked up straight after.
        var p = Run(level).player;
        BonusManager.PickUpBonus(bonus);
        Do("key Jump", "frames 10");
        // the crate is placed 2.5 units ahead, where the slam comes down; the before hook then
        // sees it before the slam, so callers can place objects beside it or count pickups.
        var crate = CrateAt(p.transform.position.x + 2.5f);
        before?.Invoke(crate);
        Do("key Jump");
        while (p.TimesJumped > 0) Frames(1);
        // one more frame after landing lets the slam's effect reach the crate before it is
        // returned.
        Frames(1);
        return crate;
    }

    [Fact]
    public void SlamsWithCryolatorMidasAndGravityActOnTheCrates()
    {
        int coins = 0;
        var crate = SlamBeside(new Cryolator(), 11, c =>
        {
            // the FrozenNut is moved one unit right of the crate so the slam's effect reaches it,
            // and the pickups are counted before the slam.
            At("/Tile_1/FrozenNut").transform.position = c.transform.position + new Vector3(1, 0, 0);
            coins = Object.FindObjectsOfType<Pickup>().Length;
        });
        Frames(1);
        // Unity's bool conversion is false for a destroyed object, so this asserts the crate is
        // gone; the next line asserts it left exactly one new Pickup.
        Assert.False(crate);
        Assert.Equal(coins + 1, Object.FindObjectsOfType<Pickup>().Length);

        crate = SlamBeside(new Midas(), 18, c => coins = Object.FindObjectsOfType<Pickup>().Length);
        Frames(1);
        Assert.False(crate);
        Assert.Equal(coins + 1, Object.FindObjectsOfType<Pickup>().Length);

        crate = SlamBeside(new Gravity(), 24);
        // with Gravity the crate stays and is thrown upward faster than 5 units per second.
        Assert.True(crate.GetComponent<Rigidbody2D>().velocity.y > 5);
    }

    [Fact]
    public void DuckRainDropsADuckThatFreesDucklingsAndBlowsUpCrates()
    {
        var gc = Run(level: 3);
        var p = gc.player;
        BonusManager.PickUpBonus(new DuckRain());
        Slam(p);
        // Single fails unless the slam spawned exactly one Duck.
        var duck = Object.FindObjectsOfType<Duck>().Single();
        // the crate goes right under the duck so it lands on it.
        var crate = CrateAt(duck.transform.position.x);
        Frames(120);
        Assert.False(duck);
        Assert.False(crate);
        Frames(60);
        // 60 more frames give the freed ducklings time to leave; none named Duckling with a
        // Rigidbody2D may remain.
        Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody2D>(), b => b.name.StartsWith("Duckling"));
    }

    [Fact]
    public void MoonwalkFlipsGravityAndTheCameraAndExpiryRestoresThem()
    {
        var gc = Run(level: 21);
        var rb = gc.player.GetComponent<Rigidbody2D>();
        BonusManager.PickUpBonus(new Moonwalk());
        Frames(60);
        // Moonwalk sets gravityScale to -3, a flipped localScale.y, an enabled ceiling collider
        // and a negative camera look-ahead; expiry puts back 3, the disabled ceiling and a
        // positive look-ahead.
        Assert.Equal(-3f, rb.gravityScale);
        Assert.True(gc.player.transform.localScale.y < 0);
        Assert.True(At<BoxCollider2D>("/Ground/Ceiling").enabled);
        Assert.True(Camera.main.GetComponent<Camera2DFollow>().lookAheadUpFactor < 0);
        // ExpireCurrentBonus ends the bonus at once instead of waiting out its time.
        BonusManager.ExpireCurrentBonus();
        Frames(60);
        Assert.Equal(3f, rb.gravityScale);
        Assert.False(At<BoxCollider2D>("/Ground/Ceiling").enabled);
        Assert.True(Camera.main.GetComponent<Camera2DFollow>().lookAheadUpFactor > 0);
    }

    [Fact]
    public void BlackHoleOpensOnDashAndClosesAfterItsTime()
    {
        var gc = Run(level: 28);
        Frames(130); // the start dash's cooldown
        BonusManager.PickUpBonus(new BlackHole());
        Do("key Dash", "frames 2");
        Assert.Equal("active", Show("/Player/BlackHole/Effect"));
        Assert.True(gc.player.particleRay.isPlaying);
        // chargedActiveTime is in seconds, so it becomes frames at 60 per second plus 5.
        Frames((int)(BlackHole.chargedActiveTime * 60) + 5);
        Assert.Equal("inactive", Show("/Player/BlackHole/Effect"));
    }

    [Fact]
    public void ChargeTurnsACrateHitWhileDashingIntoTheSuperCharge()
    {
        var gc = Run(level: 7);
        // removing the level's power-up keeps it from replacing Charge during the run.
        Object.Destroy(At("/Tile_1/PowerUp"));
        BonusManager.PickUpBonus(new Charge());
        Do("key Dash", "frames 2");
        // the first dash starts the cooldown, and the 130 frames let the second dash fire.
        Frames(130);
        Do("key Dash", "frames 2");
        // the crate is placed 1.5 units ahead of the dashing player, so the hit happens mid-dash.
        CrateAt(gc.player.transform.position.x + 1.5f);
        Frames(20);
        Assert.Equal("active", Show("/Player/SuperEffector"));
        Assert.False(GameController.IsGameOver);
    }

    [Fact]
    public void BoostersAreOfferedSpentAndDoubleThePoints()
    {
        // quantities are set before the screen loads: two DoubleScore and no HeadStart, so only
        // DoubleScore is offered.
        var gc = MissionScreen(before: () => { UpgradeData.LoadedInstance.doubleScore.quantity = 2; UpgradeData.LoadedInstance.headStart.quantity = 0; });
        var mission = new ExpendableDoubleScoreUsedMission { conditionTriggersNeeded = 5, saveProgress = true };
        Do("send /GameController InitGame", "frames 2");
        // the mission is put in slot 0 after InitGame, and the click below counts as one use.
        MissionManager.Instance.slots[0] = mission;
        Assert.Equal("active", Show("/Canvas/GameplayUi/GameplayUI/Expendables/DoubleScore"));
        Assert.Equal("inactive", Show("/Canvas/GameplayUi/GameplayUI/Expendables/HeadStart"));
        Do("click /Canvas/GameplayUi/GameplayUI/Expendables/DoubleScore", "frames 2");
        // the click spends one of the two boosters.
        Assert.Equal(1, UpgradeData.LoadedInstance.doubleScore.quantity);
        Assert.True(BonusManager.IsScoreMultiplierActive);
        Assert.Equal(1f, mission.progress);
        Frames(120);
        // points must be twice the bonusless points within 0.5 either way, e.g. 100 bonusless
        // gives 199.5 to 200.5.
        Assert.InRange(GameController.GamePoints, 2 * GameController.BonuslessGamePoints - 0.5f, 2 * GameController.BonuslessGamePoints + 0.5f);

        GameController.IsGameOver = true;
        gc.DoGameOverStuff("test");
        Assert.Equal("inactive", Show("/Canvas/GameplayUi/GameplayUI/Expendables/DoubleScore"));
        // resurrection clears the score multiplier.
        gc.DoResurrectionStuff();
        Assert.False(BonusManager.IsScoreMultiplierActive);
    }

    [Fact]
    public void TheBoosterOfferHidesAfterItsAnimation()
    {
        MissionScreen(before: () => UpgradeData.LoadedInstance.headStart.quantity = 1);
        Do("send /GameController InitGame", "frames 2");
        Assert.Equal("active", Show("/Canvas/GameplayUi/GameplayUI/Expendables/HeadStart"));
        // after 6 s the offer hides by itself, and since it was never clicked the booster is not
        // spent.
        Frames(6 * 60);
        Assert.Equal("inactive", Show("/Canvas/GameplayUi/GameplayUI/Expendables/HeadStart"));
        Assert.Equal(1, UpgradeData.LoadedInstance.headStart.quantity);
    }
}

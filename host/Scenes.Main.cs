// The Main scene: camera, hero with his parts and bonus skins, ground and ceiling, tiles with coins, crates,
// power-ups and a pit, the langolier, locations and transition screen, spawner, animals, HUD, mission screen,
// game-over, pause, resurrection and settings UI, tutorial with its steps, managers.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// The world y of the ground surface. Ground, hero, level and scenery heights are all set
    /// relative to it.
    /// </summary>
    public const float GroundTop = -3.43f;
    /// <summary>The host's --test-loop option: test-loop mode with this session time (0: no limit).</summary>
    public static float? TestLoopTime;

    /// <summary>
    /// Order matters here. The hero is assigned to gc.player before Hud runs, because Hud finds
    /// HeadstartEffect under gc.player. The coin and crate prefabs exist before Level, the spawner
    /// and Tutorial use them.
    /// </summary>
    public static void MainScene()
    {
        var controllerGo = Go("GameController");
        var gc = controllerGo.AddComponent<GameController>();
        gc.mouseEnabled = true;
        // With no --test-loop option, test-loop mode is off and the session limit is 0.
        gc.EnableTestLoopMode = TestLoopTime.HasValue;
        gc.MaxTestSessionTime = TestLoopTime ?? 0;
        Add<MissionManager>(Go("MissionManager"));
        Sounds<GameSoundManager>();
        Add<SkinManager>(Go("SkinManager"));

        var ground = Go("Ground", null, 0, GroundTop - 1, "Ground", "Ground");
        // The box is 100000 wide and centred 49000 to the right, so it spans x from -1000 to
        // 99000. Centred at GroundTop-1 with height 2, its top sits exactly at GroundTop.
        Box<BoxCollider2D>(ground, 100000, 2).offset = new Vector2(49000, 0);
        // As a child of the ground at local y 12, the ceiling is centred at GroundTop+11, with its
        // underside at GroundTop+10.5. It covers the same horizontal span as the ground.
        var ceiling = Go("Ceiling", ground.transform, 0, 12, "Ground");
        Box<BoxCollider2D>(ceiling, 100000, 1).offset = new Vector2(49000, 0);
        // The ceiling collider starts disabled.
        ceiling.GetComponent<BoxCollider2D>().enabled = false;
        gc.groundObject = ground;

        var player = Hero();
        gc.player = player;

        var cam = Go("Main Camera", null, 0, 0, tag: "MainCamera");
        // The camera is pulled back to z -10 after creation.
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam, c => c.orthographicSize = 6);
        // Both shakes are triggered and return to Idle on their own, after 0.5 and 0.3 seconds.
        Anim(cam, new RuntimeAnimatorController("Idle").OnTrigger("ShakeMe", "Shake").OnTrigger("BumpShakeMe", "BumpShake")
            .State("Shake", 0.5f, null, "Idle").State("BumpShake", 0.3f, null, "Idle"));
        Add<Camera2DFollow>(cam, f => { f.target = player.transform; f.damping = 0.2f; });

        var crate = CratePrefab("Crate", CrateType.Wood);
        var bonus = Go("BonusResources");
        var coin = CoinPrefab();
        Add<BonusResources>(bonus, r =>
        {
            r.coinNutMidas = coin;
            r.duck = DuckPrefab();
            r.genericBonusEffect = EffectPrefab("GenericBonusEffect", "DuckDestroy", "DucklingDestroy");
            // One destroy effect prefab per CrateType value, named "Destroy" plus the type, e.g.
            // DestroyWood.
            r.crateDestroyEffectElements = Enum.GetValues(typeof(CrateType)).Cast<CrateType>()
                .Select(t => new BonusResources.crateDestroyEffect { key = t, value = EffectPrefab("Destroy" + t, "Destroy") }).ToArray();
        });
        // Spawns either the wood crate or a BarrelRound barrel, dropped from GroundTop+6.
        Add<SpawnerBoxes>(Go("SpawnerBoxes"), s => { s.boxPrefabs = new[] { crate, CratePrefab("Barrel", CrateType.BarrelRound) }; s.spawnY = GroundTop + 6; });

        Level(coin, crate);
        Scenery(player);
        Locations();

        // The 10.3-tall trigger is centred at GroundTop+5.25, so it spans GroundTop+0.1 to
        // GroundTop+10.4, just under the ceiling's underside at GroundTop+10.5. It starts 15 units
        // behind the hero.
        var langolier = Go("Langolier", null, -15, GroundTop + 5.25f); // from the ground to below the ceiling
        Body(langolier, true);
        Box<BoxCollider2D>(langolier, 2, 10.3f, true);
        langolier.AddComponent<Langolier>();
        langolier.AddComponent<UserFollow>();

        var canvas = UI("Canvas", null);
        Add<CanvasGroup>(canvas);
        Hud(canvas.transform, gc);
        // The mission screen is built inactive. The game controller receives it below.
        var missionScreen = UI("MissionScreen", canvas.transform, false);
        Add<CanvasGroup>(missionScreen);
        MissionsScreen(missionScreen, true);
        Btn("PlayBtn", missionScreen.transform);
        var shop = UI("Shop", missionScreen.transform);
        Shop(shop);
        var skins = UI("Skins", missionScreen.transform);
        Add<SkinsScreenMission>(skins);
        // The carousel content is passed on to the game-over level panel.
        var skinsContent = SkinsCarousel(skins.transform);
        Nuts(UI("BottomBar", skins.transform).transform);
        gc.missionScreen = missionScreen;
        GameOver(canvas.transform, gc, skinsContent);
        Pause(canvas.transform, gc);
        Settings(canvas.transform, gc);
        gc.loadingScreen = UI("Loading", canvas.transform, false);

        var resurrection = UI("ModalResurrection", canvas.transform, false);
        Anim(resurrection, Modal());
        gc.modalResurection = Add<ModalWindowResurection>(resurrection, m => m.lbl_time = Label("Time", resurrection.transform));
        Btn("WatchBtn", resurrection.transform);

        var popups = UI("PopUps", canvas.transform);
        // Prefab makes a plain object, so the badge gets its RectTransform by hand. Its animator
        // plays Show for 2 seconds and then fires onComplete.
        var badge = Prefab("MissionCompleteBadge");
        badge.AddComponent<RectTransform>();
        Anim(badge, new RuntimeAnimatorController("Show").State("Show", 2f, "onComplete"));
        badge.AddComponent<MissionBadgeBehavior>();
        gc.PopUpsContainer = Add<PopUpsContainer>(popups, p => p.missionCompletePrefab = badge);
        Modals(canvas.transform);
        // The wood crate doubles as the block the practice steps use.
        Tutorial(canvas.transform, crate);
    }

    static Player Hero()
    {
        // With a circle of radius 0.5, a start at GroundTop+0.5 puts the hero's bottom on the
        // ground surface.
        var go = Go("Player", null, 0, GroundTop + 0.5f, "Player", "Player");
        Body(go, false, 3);
        // The "as" cast leaves the material null if the loaded asset is not a PhysicsMaterial2D.
        Box<CircleCollider2D>(go, 1, 1).sharedMaterial = Resources.Load("Physics2D/Slippery") as PhysicsMaterial2D; // as Player.Reset puts back
        var skins = Go("skins", go.transform);
        // Bonus.Empty aliases None, so Enum.GetValues lists that value twice. Distinct keeps one
        // skeleton per value. Only the None skeleton starts active.
        var elements = Enum.GetValues(typeof(Bonus)).Cast<Bonus>().Distinct().Select(b =>
        {
            // Names follow the bonus, e.g. skeletonBlackHole using data hero_BlackHole.
            var s = Go("skeleton" + b, skins.transform, active: b == Bonus.None);
            var anim = Skeleton(s, "hero_" + b, "Run", "Jump", "SlamDang", "Death", "LuchOn", "LuchIdle", "LuchOff");
            Skeleton(Go("BumpEffect", s.transform), "bump_effect", "Bump");
            return new Player.bonusSkinElement { key = b, value = anim };
        }).ToArray();
        // This lookup works only because ToArray above has already created every skeleton,
        // including skeletonBlackHole.
        Go("ray", go.transform.Find("skins/skeletonBlackHole")).AddComponent<ParticleSystem>();
        Go("SuperEffector", go.transform);
        var blackHole = Go("BlackHole", go.transform);
        Add<BlackHoleBehavior>(blackHole, b => b.effect = Go("Effect", blackHole.transform, active: false));
        Anim(Go("DashTrail", go.transform), new RuntimeAnimatorController());
        var slamTrail = Anim(Go("SlamTrail", go.transform), new RuntimeAnimatorController());
        Go("Particle System Bump", go.transform).AddComponent<ParticleSystem>();
        // Player is added after all child objects exist. Its fields are filled in right after.
        var p = go.AddComponent<Player>();
        p.bonusSkinElements = elements;
        p.slamTrail = slamTrail;
        p.StartSpeed = 5; p.MaxSpeed = 10;
        p.jumpForce = 700; p.doubleJumpForce = 1000;
        p.acceleration = 50;
        p.deathAfterStand = 3;
        p.superTimeActive = 0.5f; p.superCooldownActive = 2;
        p.SpeedUpScoreDelay = 10; p.SpeedUpValue = 0.1f;
        p.LimitHeight = new Vector2(-30, 40);
        p.LimitVelocity = new Vector2(60, 60);

        // A 6×2 trigger centred half a unit below the hero's centre. Foot uses the same offset but
        // is only 0.6×0.2.
        var bumper = Go("Bumper", go.transform, 0, -0.5f);
        Box<BoxCollider2D>(bumper, 6, 2, true);
        Add<Bumper>(bumper, b => { b.player = p; b.bumperForce = 400; b.maxDistanceMultiplier = 0.5f; });
        Add<BumperEffecor>(bumper, b => b.player = p);
        var foot = Go("Foot", go.transform, 0, -0.5f);
        Box<BoxCollider2D>(foot, 0.6f, 0.2f, true);
        Add<Foot>(foot, f => f.player = p);
        var hit = Go("HitZone", go.transform, 0, 0.2f);
        Box<BoxCollider2D>(hit, 0.8f, 0.8f, true);
        hit.AddComponent<HitZone>();
        // HeadstartEffect starts inactive. Hud finds it later by this name.
        var headStart = Go("HeadstartEffect", go.transform, 1, 0.5f, active: false);
        Box<BoxCollider2D>(headStart, 3, 3, true);
        headStart.AddComponent<HeadstartEffect>();
        return p;
    }

    static GameObject CratePrefab(string name, CrateType type)
    {
        var c = Prefab(name);
        c.layer = LayerMask.NameToLayer("Dynamic Obstacles");
        // Art is the lowercase prefab name: "crate" and "barrel".
        Sprite(c, name.ToLower());
        Body(c, false, 2);
        Box<BoxCollider2D>(c, 1, 1);
        Add<CrateBehavior>(c, b => b.Type = type);
        return c;
    }

    static GameObject CoinPrefab()
    {
        var c = Prefab("Nut");
        c.layer = LayerMask.NameToLayer("Powerups");
        Body(c, true);
        // A kinematic trigger circle of radius 0.3.
        Box<CircleCollider2D>(c, 0.6f, 0.6f, true);
        Skeleton(c, "nut", "Idle", "Death");
        Add<Pickup>(c, p => p.activeProbability = 100);
        return c;
    }

    static GameObject EffectPrefab(string name, params string[] animations)
    {
        var e = Prefab(name);
        Skeleton(e, name, animations);
        return e;
    }

    static GameObject DuckPrefab()
    {
        var d = Prefab("Duck");
        Body(d);
        Box<BoxCollider2D>(d, 1, 1);
        Add<Duck>(d, x => x.xRangeFall = 6);
        // Three inactive ducklings, each with a 0.4 trigger box.
        for (int i = 0; i < 3; i++)
        {
            var duckling = Go("Duckling" + i, d.transform, active: false);
            Body(duckling);
            Box<BoxCollider2D>(duckling, 0.4f, 0.4f, true);
        }
        return d;
    }

    // the first tile: coins, a power-up, a frozen coin, crates, a wall and a pit
    static void Level(GameObject coin, GameObject crate)
    {
        var tile = Go("Tile_1");
        tile.AddComponent<TileData>();
        // Six coins in a row at x 8 through 13, resting half a unit above the ground.
        for (int i = 0; i < 6; i++) Instantiate(coin, tile, 8 + i, GroundTop + 0.5f);
        var powerUp = Go("PowerUp", tile.transform, 20, GroundTop + 0.7f, "Powerups");
        Box<BoxCollider2D>(powerUp, 1, 1, true);
        powerUp.AddComponent<PowerUp>();
        var frozen = Go("FrozenNut", tile.transform, 26, GroundTop + 0.5f, "Powerups");
        Box<BoxCollider2D>(frozen, 0.6f, 0.6f, true);
        Skeleton(frozen, "frozen_nut", "Idle", "Crash");
        Add<FrozenPickup>(frozen, f => { f.normalCoinPrefab = coin; f.activeProbability = 100; });
        // Instantiate places the clones at world positions. The tile sits at the origin, so these
        // are also their local positions.
        Instantiate(crate, tile, 60, GroundTop + 0.5f);
        Instantiate(crate, tile, 90, GroundTop + 0.5f);
        // A wall 2 tall centred at GroundTop+1 stands on the ground at x 120.
        var wall = Go("Wall", tile.transform, 120, GroundTop + 1, "Static Obstacles", "TilePart");
        Box<BoxCollider2D>(wall, 1, 2);
        // The floor piece's top is level with GroundTop and spans x 135 to 145. The pit trigger
        // spans x 148 to 152 and y from GroundTop-4.05 to GroundTop+0.05.
        var floor = Go("Floor", tile.transform, 140, GroundTop - 0.05f, "Ground", "TilePart");
        Box<BoxCollider2D>(floor, 10, 0.1f);
        var pit = Go("Pit", tile.transform, 150, GroundTop - 2, "PitZone");
        Box<BoxCollider2D>(pit, 4, 4.1f, true);
    }

    static void Instantiate(GameObject prefab, GameObject parent, float x, float y)
    {
        var o = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        // Passing true keeps the world position set by Instantiate while reparenting.
        o.transform.SetParent(parent.transform, true);
    }

    static void Scenery(Player player)
    {
        var scenery = Go("Scenery");
        var cow = Go("Cow", scenery.transform, 35, GroundTop + 3);
        Body(cow); Box<BoxCollider2D>(cow, 2, 1.5f);
        Skeleton(cow, "cow", "Idle", "Vshoke");
        cow.AddComponent<Cow>();

        var crow = Go("Crow", scenery.transform, 45, GroundTop + 0.5f);
        // Zero gravity keeps the crow where it was placed.
        Body(crow, false, 0); Box<BoxCollider2D>(crow, 3, 3, true);
        Skeleton(Go("Body", crow.transform), "crow", "Idle1", "Idle2", "Idle3", "Idle4", "Main", "Walk1", "Walk2", "Ispug", "Fly");
        Skeleton(Go("Speech", crow.transform), "crow_speech", "Kar", "Kar2", "Hey");
        crow.AddComponent<CrowBehaviour>();

        var rhino = Go("Rhino", scenery.transform, 70, GroundTop + 0.75f);
        Body(rhino); Box<BoxCollider2D>(rhino, 2, 1.5f);
        Add<Rhino>(rhino, r => r.runForce = 5);

        var chick = Go("Chick", scenery.transform, 50, GroundTop + 2);
        // The chick has no body or collider; its height is held by globalFixedPositionY.
        Add<ChickBehavior>(chick, c => c.globalFixedPositionY = GroundTop + 2);

        var nav = Go("PolyNavTrigger", scenery.transform, 55, GroundTop + 2);
        Box<BoxCollider2D>(nav, 2, 6, true);
        nav.AddComponent<PolyNavTrigger>();
        // The bird's nav agent starts disabled under its trigger.
        Go("Bird", nav.transform).AddComponent<PolyNavAgent>().enabled = false;

        var hyper = Go("HyperSpeed", scenery.transform, 100, GroundTop + 2);
        Box<BoxCollider2D>(hyper, 6, 4, true);
        Add<HyperSpeed>(hyper, h => h.AdditionalForce = new Vector2(30, 0));

        var flag = Go("Flag", scenery.transform, 30, GroundTop + 2);
        // Scaled 2 on x and turned 45 degrees. UnSkew is given 1 as the original scale on both
        // axes.
        flag.transform.localScale = new Vector3(2, 1, 1);
        flag.transform.rotation = Quaternion.Euler(0, 0, 45);
        Add<UnSkew>(flag, u => { u.XScaleOrig = 1; u.YScaleOrig = 1; });
    }

    static void Locations()
    {
        var manager = Go("Locations");
        // The same order fills both the skin-to-location pairs and locationSkinsOrder. Each skin
        // gets a child named "Location" plus the skin.
        var order = new[] { Skins.Default, Skins.Outdoor, Skins.LoadingBay, Skins.OilIndustry, Skins.Port, Skins.Tutorial };
        var lm = manager.AddComponent<LocationManager>();
        lm.locationSkins = order.Select(s => new LocationManager.LocationSkin { Skin = s, Location = Go("Location" + s, manager.transform) }).ToArray();
        lm.locationSkinsOrder = order.ToList();
        // The transition screen starts hidden, with a 30×20 sprite.
        var screen = Go("TransitionScreen", null, 0, 0, active: false);
        Sprite(screen, "transition", 30, 20);
        lm.transitionScreen = screen;
    }

    static void Hud(Transform canvas, GameController gc)
    {
        var hud = UI("GameplayUi", canvas, false);
        Anim(hud, new RuntimeAnimatorController("GameplayUiFlyIn").State("GameplayUIFlyOut", 0.3f).State("GameplayUiFlyIn", 0.3f));
        var ui = UI("GameplayUI", hud.transform);
        Btn("ButtonJump", ui.transform);
        Btn("ButtonSuper", ui.transform);
        Btn("ButtonPause", ui.transform);
        Btn("ButtonSkipTutorial", ui.transform);
        gc.scoreLabel = Label("Score", ui.transform);
        gc.starScoreLabel = Label("Coins", UI("CoinsContainer", ui.transform).transform);
        var mult = UI("MultSlider", ui.transform);
        Anim(mult, new RuntimeAnimatorController("Idle").OnTrigger("Splash", "Splash").State("Splash", 0.5f, null, "Idle"));
        gc.multProgressBar = Add<UIMultiplierBar>(mult, m =>
        {
            m.img_progeress = Img("Progress", mult.transform);
            m.img_multiplier = Img("Multiplier", mult.transform);
            // Loads mult_x1..mult_x5 and mult_progress_1..mult_progress_5.
            m.MultiplierSprites = Arts("mult_x", 5);
            m.ProgressSprites = Arts("mult_progress_", 5);
        });
        var legend = UI("ControlsLegend", ui.transform);
        Img("Image", UI("Right", legend.transform).transform);
        // Finds the "Right" element created on the previous line.
        Label("Text", legend.transform.Find("Right"));
        Add<ControlsLegend>(legend, l =>
        {
            l.jumpSprite = Art("btn_jump"); l.slamSprite = Art("btn_slam"); l.dashSprite = Art("btn_dash");
            l.jumpText = "Gameplay.Controls.Jump"; l.slamText = "Gameplay.Controls.Slam"; l.dashText = "Gameplay.Controls.Dash";
        });
        var expendables = UI("Expendables", ui.transform);
        var bonusManager = Add<BonusManager>(Go("BonusManager"));
        // Each offer starts hidden. Once shown, it plays Show for 5 seconds and then fires Hide. A
        // click calls the named BonusManager method through a persistent listener.
        GameObject Offer(string name, string use)
        {
            var o = UI(name, expendables.transform, false);
            Anim(o, new RuntimeAnimatorController("Show").State("Show", 5f, "Hide"));
            o.AddComponent<Button>().onClick.AddPersistentListener(bonusManager, use);
            o.AddComponent<ExpendableUIElement>();
            return o;
        }
        bonusManager.headStartOffer = Offer("HeadStart", "UseHeadStart");
        bonusManager.doubleScoreOffer = Offer("DoubleScore", "UseDoubleScore");
        // Depends on Hero having created HeadstartEffect and on gc.player being assigned before
        // Hud.
        bonusManager.headStartEffect = gc.player.transform.Find("HeadstartEffect").gameObject;
        Add<CanvasGameplayController>(hud, c => c.PlayerSpeed = Label("Speed", ui.transform));
        UI("Slots", hud.transform);
        gc.gameplayUi = hud;
    }

    static void GameOver(Transform canvas, GameController gc, Transform skinsContent)
    {
        var go = UI("GameOver", canvas, false);
        Add<CanvasGroup>(go);
        // The game-over animator starts in Show. The mission-change state fires
        // OnMissionChangeAnimEnded after 0.5 seconds.
        var anim = Anim(go, new RuntimeAnimatorController("Show").State("UIGameOverChangeMission", 0.5f, "OnMissionChangeAnimEnded")
            .State("UIGameOverShowDoubleRewardPanel", 0.5f).State("UIGameoverHideDoubleRewardPanel", 0.5f));
        var s = go.AddComponent<GameOverScreenUI>();
        s.anim = anim;
        s.TextSoreDigitsBest = Label("Best", go.transform);
        s.TextSoreDigitsCurrent = Label("Score", go.transform);
        s.TextSoreNutDigits = Label("Coins", go.transform);
        s.MissionsSlot = UI("Mission", go.transform);
        s.lbl_Mission_description = Label("Description", s.MissionsSlot.transform);
        s.lbl_Mission_description2 = Label("Description2", s.MissionsSlot.transform);
        s.lbl_Mission_num = Label("Num", s.MissionsSlot.transform);
        s.lbl_Mission_num2 = Label("Num2", s.MissionsSlot.transform);
        s.lbl_Mission_reward = Label("Reward", s.MissionsSlot.transform);
        s.lbl_Mission_reward2 = Label("Reward2", s.MissionsSlot.transform);
        s.img_Mission_icon = Img("Icon", s.MissionsSlot.transform);
        s.img_Mission_icon2 = Img("Icon2", s.MissionsSlot.transform);
        s.TotalLabel = UI("Total", go.transform);
        s.lbl_Mission_reward_total = Label("Reward", s.TotalLabel.transform);
        s.lbl_gameover = Label("GameOverText", go.transform, "Game over");
        s.DoubleRewardPanel = UI("DoubleReward", go.transform, false);
        s.lbl_Mission_double_total = Label("Total", s.DoubleRewardPanel.transform);
        s.DoubleRewardPanelShine = Img("Shine", s.DoubleRewardPanel.transform).gameObject;
        Btn("WatchBtn", s.DoubleRewardPanel.transform);
        var reward = UI("ModalDoubleReward", go.transform, false);
        Anim(reward, Modal());
        s.modalReward = Add<ModalWindowMissonDoubleReward>(reward, m => m.lbl_reward = Label("Reward", reward.transform));
        Btn("ClaimBtn", reward.transform);
        s.LevelPanel = LevelPanel(go.transform, skinsContent);
        Btn("RestartBtn", go.transform);
        Btn("MenuBtn", go.transform);
        gc.gameOverUI = go;
    }

    static void Pause(Transform canvas, GameController gc)
    {
        var go = UI("Pause", canvas, false);
        // Flying out takes 0.3 seconds and then fires OnHideAnimEnded.
        Anim(go, new RuntimeAnimatorController("UIPauseFlyIn").State("UIPauseFlyIn", 0.3f).State("UIPauseFlyOut", 0.3f, "OnHideAnimEnded"));
        go.AddComponent<GamePausedUI>();
        var slots = UI("MissionSlots", go.transform);
        Add<MissionSlotsUI>(slots, m =>
        {
            m.slotsContainer = UI("Container", slots.transform);
            m.completedPrefab = MissionComplete();
            m.inProgressPrefab = MissionInProgress();
            m.lockedPrefab = MissionLocked();
        });
        foreach (var n in new[] { "ResumeBtn", "RestartBtn", "MenuBtn" }) Btn(n, go.transform);
        gc.gamePausedUI = go;
    }

    static void Settings(Transform canvas, GameController gc)
    {
        var go = UI("SettingsTab", canvas, false);
        // The host's "set" command fills these input fields and the reset toggle by path.
        foreach (var n in new[] { "ed_maxScore", "ed_bonuslessScore", "ed_level", "ed_coins" }) UI(n, go.transform).AddComponent<InputField>();
        UI("ed_reset_all", go.transform).AddComponent<Toggle>();
        Btn("SaveBtn", go.transform);
        gc.settingsTab = go;
    }

    static void Tutorial(Transform canvas, GameObject block)
    {
        var go = Go("Tutorial");
        var t = go.AddComponent<TutorialController>();
        var banner = UI("TutorialBanner", canvas);
        t.banner = Add<TutorialBanner>(banner, b => { b.counter = UI("Counter", banner.transform, false); b.counterText = Label("Text", b.counter.transform); });
        // Each step object is named after its type and needs the given number of actions to
        // complete.
        T Step<T>(int actions) where T : TutorialStep
        {
            var s = Go(typeof(T).Name, go.transform).AddComponent<T>();
            s.numActionsToComplete = actions;
            return s;
        }
        // Each teaching step is followed by its practice step, and the finish step comes last.
        t.steps = new TutorialStep[]
        {
            Step<TutorialStepJump>(3),
            Practice(Step<TutorialStepJumpPractice>(2), block),
            Step<TutorialStepSlam>(3),
            Practice(Step<TutorialStepSlamPractice>(2), block),
            Step<TutorialStepDash>(3),
            Practice(Step<TutorialStepDashPractice>(2), block),
            Step<TutorialStepCombo>(2),
            Practice(Step<TutorialStepComboPractice>(2), block),
            Step<TutorialStepFinish>(1),
        };
    }

    static TutorialStep Practice(TutorialStep step, GameObject block)
    {
        // The field is looked up on the runtime type. Every practice step type needs a public
        // instance field named blockPrefab, or GetField returns null and the call throws.
        step.GetType().GetField("blockPrefab").SetValue(step, block);
        return step;
    }
}

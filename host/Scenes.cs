// The scenes, built in code with the objects, names, tags, layers and inspector values the scripts look up,
// and placeholder art. Launcher, Loading, IntroMovie and Menus here; Main in Scenes.Main.cs.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// Must run before any scene loads: Engine.LoadScene throws ArgumentException for a name with
    /// no builder here. Each builder runs only when its scene loads, and registering a name again
    /// replaces its builder.
    /// </summary>
    public static void Register()
    {
        // Objects on the PlayerInPit layer stop colliding with Ground; both layers are looked up
        // by name.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerInPit"), LayerMask.NameToLayer("Ground"));
        Engine.RegisterScene("Launcher", Launcher);
        // Loading and IntroMovie each hold a single object carrying one script.
        Engine.RegisterScene("Loading", () => Add<LoadingManager>(Go("LoadingManager")));
        Engine.RegisterScene("IntroMovie", () => Add<IntroMovie>(Go("IntroMovie")));
        Engine.RegisterScene("Menus", Menus);
        Engine.RegisterScene("Main", MainScene);
    }

    // the intro movie is the host's part: it plays, then the game goes on to Main
    class IntroMovie : MonoBehaviour
    {
        /// <summary>
        /// Start returns IEnumerator, so Engine runs it as a coroutine. WaitForSeconds counts
        /// scaled game time: at timeScale 1 and 1/60 s per frame, Main is asked for about 60 frames
        /// later, and at timeScale 0 it never is.
        /// </summary>
        IEnumerator Start()
        {
            Debug.Log("IntroMovie: playing");
            yield return new WaitForSeconds(1f);
            // The returned operation is not kept; nothing here waits for it or checks it.
            SceneManager.LoadSceneAsync("Main");
        }
    }

    /// <summary>
    /// Builds the Launcher scene: the launcher with its memory-based quality table, and one
    /// Managers object carrying the run-long controllers.
    /// </summary>
    static void Launcher()
    {
        // Three tiers in rising memorySize order (1024, 2048, 4096), each naming a quality level.
        Add<Launcher>(Go("Launcher"), l => l.QualityLevels = new[]
        {
            new Launcher.MemoryQuality { memorySize = 1024, levelName = "Fastest" },
            new Launcher.MemoryQuality { memorySize = 2048, levelName = "Simple" },
            new Launcher.MemoryQuality { memorySize = 4096, levelName = "Good" },
        });

        // the managers that live for the whole run (AnalyticsController keeps their object)
        var managers = Go("Managers");
        Add<AnalyticsController>(managers, a => a.DebugLog = true);
        Add<GamecenterController>(managers, g =>
        {
            // Every public field of type GamecenterIDs is filled by reflection from its own name,
            // so a new ID field needs no line here. A name starting with Leaderboard keeps what
            // follows those 11 letters, lower-cased, after leaderboard_: LeaderboardBest gives
            // leaderboard_best, and a field named just Leaderboard gives leaderboard_. Any other
            // name is only lower-cased, e.g. AchievementFirst gives achievementfirst. The result
            // is passed through Id.
            foreach (var f in typeof(GamecenterController).GetFields().Where(f => f.FieldType == typeof(GamecenterIDs)))
                f.SetValue(g, Id(f.Name.StartsWith("Leaderboard") ? "leaderboard_" + f.Name.Substring(11).ToLower() : f.Name.ToLower()));
            g.DebugMode = true;
        });
        // Five coin packs, each pairing a PurchasePacks value with a sku and a coin amount, from
        // 1000 up to 50000 coins.
        Add<PurchaseController>(managers, p => p.packs = new[]
        {
            Pack(ShopScreen.PurchasePacks.CoinPackSmall, "coins_s", 1000),
            Pack(ShopScreen.PurchasePacks.CoinPackMedium, "coins_m", 3000),
            Pack(ShopScreen.PurchasePacks.CoinPackLarge, "coins_l", 7500),
            Pack(ShopScreen.PurchasePacks.CoinPackXL, "coins_xl", 20000),
            Pack(ShopScreen.PurchasePacks.CoinPackSuper, "coins_super", 50000),
        });
        Add<UserDataStorage>(managers);
        Add<RemoteConfig>(managers);
        Add<Adverts>(managers);
        Add<RateTool>(managers);
        Add<ScreenshotShare>(managers, s => s.txdToShare = new Texture2D(512, 512));
    }

    /// <summary>
    /// Only the Android ID is filled: the fixed package prefix with the sku appended, so sku
    /// coins_s ends the ID in .coins_s. Other PurchaseIDs fields keep their defaults.
    /// </summary>
    static PackDescription Pack(ShopScreen.PurchasePacks pack, string sku, int coins)
        => new PackDescription { pack = pack, Coins = coins, ids = new PurchaseIDs { AndroidPurchaseID = "com.mitara.angryphil." + sku } };

    /// <summary>
    /// Builds the menu scene: camera, looping menu music, a sound manager and a skin manager, then
    /// one Canvas whose five screens go to its ScreenManager with the title open first, and finally
    /// the modal windows.
    /// </summary>
    static void Menus()
    {
        // Tagged MainCamera and set 10 units back along z.
        var cam = Go("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);

        var music = Go("Music");
        var musicSource = Add<AudioSource>(music, s => s.loop = true);
        // RandomSound is given both menu themes and, as its source, the looping AudioSource just
        // made on the same object.
        Add<RandomSound>(music, r => { r.clips = new[] { new AudioClip("menu_theme_1"), new AudioClip("menu_theme_2") }; r.source = musicSource; });
        // The menu's sound manager is built by Sounds, so it also gets the game_theme music clip
        // and one clip per SoundType.
        Sounds<MenuSoundManager>();
        Add<SkinManager>(Go("SkinManager"));

        var canvas = UI("Canvas", null);
        Add<CanvasGroup>(canvas);
        var screens = Add<ScreenManager>(canvas);
        // BG is a canvas child with an empty animator controller; ScreenManager keeps its
        // Animator.
        screens.BG = Anim(UI("BG", canvas.transform), new RuntimeAnimatorController());

        var skins = UI("Skins", canvas.transform, false);
        Anim(skins, Panel());
        Add<CanvasGroup>(skins);
        Add<SkinsScreen>(skins);
        // The skins screen is built before the title because its carousel content is handed to the
        // title's level panel below.
        var skinsContent = SkinsCarousel(skins.transform);
        Nuts(UI("BottomBar", skins.transform).transform);

        var title = UI("Title", canvas.transform, false);
        // On top of Panel's states, the title's controller gets settings show and hide states of
        // 0.3 seconds each.
        Anim(title, Panel().State("UITitleShowSettings", 0.3f).State("UITitleHideSettings", 0.3f));
        Add<CanvasGroup>(title);
        var titleScript = title.AddComponent<Title>();
        titleScript.lbl_Score = Label("Coins", title.transform);
        titleScript.lbl_stagesHint = Label("StagesHint", title.transform, "Level up for new stages");
        titleScript.ui_levelPanel = LevelPanel(title.transform, skinsContent);
        Btn("PlayBtn", title.transform);
        var options = UI("Settings", title.transform);
        Options(options);

        var levels = UI("Levels", canvas.transform, false);
        Anim(levels, Panel());
        Add<CanvasGroup>(levels);
        Levels(levels);

        var missions = UI("Missions", canvas.transform, false);
        Anim(missions, Panel());
        // The menu's missions screen is built without a skip button.
        MissionsScreen(missions, false);

        var shop = UI("Shop", canvas.transform, false);
        Anim(shop, Panel());
        Shop(shop);

        // Each screen's root object is handed to ScreenManager, with the title as the main screen.
        screens.mainScreen = title;
        screens.levelsScreen = levels;
        screens.missionsScreen = missions;
        screens.skinsScreen = skins;
        screens.shopScreen = shop;
        // This relies on the Animator that Anim added to the title above.
        screens.initiallyOpen = title.GetComponent<Animator>();

        Modals(canvas.transform);
    }

    /// <summary>
    /// Adds OptionsPanel to the settings object and fills it with buttons. Only the sound and music
    /// buttons are stored on the panel and given toggle art.
    /// </summary>
    static void Options(GameObject options)
    {
        var panel = options.AddComponent<OptionsPanel>();
        GameObject Toggler(string name)
        {
            var b = Btn(name, options.transform);
            // Each toggler's off sprite is art named after its button plus _off, e.g.
            // SoundBtn_off.
            Add<ButtonToggler>(b.gameObject, t => t.toggleSprite = Art(name + "_off"));
            return b.gameObject;
        }
        panel.soundBtn = Toggler("SoundBtn");
        panel.musicBtn = Toggler("MusicBtn");
        // The connect, share, rate, leaderboard, achievement and test-ads buttons get no listeners
        // or panel fields here.
        Btn("ConnectIOS", options.transform);
        Btn("ConnectAndroid", options.transform);
        foreach (var n in new[] { "ShareBtn", "RateBtn", "LeaderboardsBtn", "AchievementsBtn", "TestAdsBtn" }) Btn(n, options.transform);
    }

    /// <summary>
    /// Builds the title's level panel and returns its script. The animator starts in FullInfoHidden
    /// and moves between the two full-info states in 0.3 seconds. The full description text sits
    /// inside the LevelDescrFull panel, the unlock price inside the unlock button, and both info
    /// sprites are stored on the panel.
    /// </summary>
    static UILevelPanel LevelPanel(Transform parent, Transform skinsContent)
    {
        var go = UI("LevelPanel", parent);
        Anim(go, new RuntimeAnimatorController("FullInfoHidden").State("FullInfoShown", 0.3f).State("FullInfoHidden", 0.3f));
        var p = go.AddComponent<UILevelPanel>();
        p.lbl_Level = Label("Level", go.transform);
        p.lbl_LevelName = Label("LevelName", go.transform);
        p.lbl_LevelDescriptionShort = Label("LevelDescriptionShort", go.transform);
        p.panel_LevelDescrFull = UI("LevelDescrFull", go.transform);
        p.lbl_LevelDescriptionFull = Label("Text", p.panel_LevelDescrFull.transform);
        p.btn_levelUnlock = Btn("UnlockBtn", go.transform);
        p.lbl_levelUnlockPrice = Label("Price", p.btn_levelUnlock.transform);
        p.btn_levelInfo = Btn("InfoBtn", go.transform);
        p.spr_btn_LevelInfoShow = Art("btn_info_show");
        p.spr_btn_LevelInfoHide = Art("btn_info_hide");
        p.img_allLevelsUnlocked = Img("AllLevelsUnlocked", go.transform);
        // The panel keeps the content transform of the skins carousel built earlier in Menus.
        p.SkinsCarousel = skinsContent;
        return p;
    }

    /// <summary>
    /// Builds the levels screen: an unlock-animation prefab, a coin bar, and a scrolling list with
    /// one item per stage, each with an UnlockButton set from that stage's data.
    /// </summary>
    static void Levels(GameObject levels)
    {
        var script = levels.AddComponent<Levels>();
        // The prefab gets a RectTransform and a Lock child set up by Skeleton with lock, Open and
        // Unlock.
        var buttonAnim = Prefab("UnlockAnim");
        buttonAnim.AddComponent<RectTransform>();
        Skeleton(Go("Lock", buttonAnim.transform), "lock", "Open", "Unlock");
        script.buttonAnimPrefab = buttonAnim;
        Nuts(UI("BottomBar", UI("CanvasBB", levels.transform).transform).transform);
        var list = UI("List", levels.transform);
        var data = UI("ListData", list.transform);
        // The ScrollRect moves ListData, which is the parent of every level item.
        Add<ScrollRect>(list, s => s.content = (RectTransform)data.transform);
        for (int level = 1; level <= StagesList.Count; level++)
        {
            // Levels are 1-based and stacked 120 units apart going down: level 1 at y 0, level 3
            // at y -240, so the list grows with StagesList.Count.
            var item = UI("Level" + level, data.transform, true, 0, -120 * (level - 1));
            Anim(item, new RuntimeAnimatorController());
            Label("Text", UI("Calendar", item.transform).transform);
            var b = Btn("UnlockButton", item.transform);
            var ub = b.gameObject.AddComponent<UnlockButton>();
            ub.level = level;
            // Stages are 0-based, so level n takes the price of stage n - 1.
            ub.coinPrice = StagesList.GetStage(level - 1).price;
            ub.unlocked = Art("level_unlocked"); ub.locked = Art("level_locked"); ub.notAvailable = Art("level_not_available");
            ub.textColor = Color.white; ub.disabledTextColor = Color.gray;
            // The event is created here so that a persistent listener can be attached below; it
            // starts with none.
            ub.onBuySuccess = new UnityEngine.Events.UnityEvent();
            int slotsBefore = GameFeatures.GetFeaturesAt(level - 1).Slots.Count;
            // goToMissions is added only when this level has more mission slots than the one
            // before. If level 1 has 1 slot and level 2 has 2, buying level 2 calls it; with equal
            // counts nothing is added. Level 1 is compared with GetFeaturesAt(0).
            if (GameFeatures.GetFeaturesAt(level).Slots.Count > slotsBefore) ub.onBuySuccess.AddPersistentListener(ub, "goToMissions");
            Label("Text", UI("PriceContainer", UI("UnlockReady", b.transform).transform).transform);
            Label("TextLevel", UI("UnlockNotReady", b.transform).transform);
            Img("Shine", b.transform);
        }
    }

    /// <summary>
    /// Builds a skins carousel under a screen and returns its Content transform, the parent of one
    /// slot per skin. ScrollRect moves Content and Carousel centres on the Center marker with
    /// smoothing 8. CarouselResizer gets magnification 0.3 within 300 of Center, and the container
    /// resizer spaces slots 300 apart with 150 padding on each side.
    /// </summary>
    public static Transform SkinsCarousel(Transform screen)
    {
        var carousel = UI("Carousel", screen);
        var content = UI("Content", carousel.transform);
        var center = UI("Center", carousel.transform);
        Add<ScrollRect>(carousel, s => s.content = (RectTransform)content.transform);
        Add<Carousel>(carousel, c => { c.center = (RectTransform)center.transform; c.smoothing = 8; });
        Add<CarouselResizer>(carousel, r => { r.scrollCenter = (RectTransform)center.transform; r.magnificationFactor = 0.3f; r.distanceThreshold = 300; });
        Add<CarouselContainerResizer>(content, r => { r.spacing = 300; r.paddingLeft = 150; r.paddingRight = 150; });
        // One material is shared by every slot for locked skins.
        var locked = new Material("LockedSkin");
        // Every skin name except None, in enum order: with the seven names shown that makes 7
        // slots and a SwipeControl maxValue of 6.
        var names = Enum.GetValues(typeof(DefaultSkinNames)).Cast<DefaultSkinNames>().Where(n => n != DefaultSkinNames.None).ToArray();
        // The mouse area is the screen size, read once at build time.
        Add<SwipeControl>(carousel, s => { s.maxValue = names.Length - 1; s.partWidth = 3; s.mouseRect = new Rect(0, 0, Screen.width, Screen.height); });
        for (int i = 0; i < names.Length; i++)
        {
            // Slot i sits at x = 300 * i, matching the container spacing: slot 0 at 0, slot 6 at
            // 1800.
            var slot = UI("Skin_" + names[i], content.transform, true, 300 * i);
            var bg = UI("Background", slot.transform);
            // Each slot gets three background states and, under Button, buy, choose, chosen and
            // level-up controls; the buy button carries a coin display from Nuts.
            foreach (var n in new[] { "Available", "Selected", "NotAvailable" }) Img(n, bg.transform, false);
            var buttons = UI("Button", slot.transform);
            var buy = Btn("Buy", buttons.transform, false);
            Nuts(buy.transform);
            Btn("Choose", buttons.transform, false);
            Btn("Choosen", buttons.transform, false);
            UI("LevelUp", buttons.transform, false);
            var preview = Btn("Preview", slot.transform);
            ((RectTransform)preview.transform).sizeDelta = new Vector2(200, 300);
            // BuySkinSlot ties the slot to its skin name and to the shared locked material.
            Add<BuySkinSlot>(slot, s => { s.skinName = names[i]; s.LockedSkinMat = locked; });
        }
        return content.transform;
    }

    /// <summary>
    /// Builds the shop: one ExpendableSlot per ExpType value and one BuyMoneySlot per PurchasePacks
    /// value, so a new enum value gets a slot here. Slots are named Slot or Pack followed by the
    /// value's name.
    /// </summary>
    static void Shop(GameObject shop)
    {
        shop.AddComponent<ShopScreen>();
        Nuts(UI("BottomBar", shop.transform).transform);
        foreach (ExpendableSlot.ExpType type in Enum.GetValues(typeof(ExpendableSlot.ExpType)))
        {
            var slot = UI("Slot" + type, shop.transform);
            var s = slot.AddComponent<ExpendableSlot>();
            s.Type = type;
            s.lbl_Quantity = Label("Quantity", slot.transform);
            s.btn_buy = Btn("BuyBtn", slot.transform);
            // The cost label sits inside NutPanel, under the buy button.
            s.lbl_cost = Label("NutScore", UI("NutPanel", s.btn_buy.transform).transform);
            // Both quantity images are stored as GameObjects.
            s.img_qtyNonZero = Img("QtyNonZero", slot.transform).gameObject;
            s.img_qtyZero = Img("QtyZero", slot.transform).gameObject;
        }
        foreach (ShopScreen.PurchasePacks pack in Enum.GetValues(typeof(ShopScreen.PurchasePacks)))
        {
            var slot = UI("Pack" + pack, shop.transform);
            Label("Text", Btn("BuyBtn", slot.transform).transform, "Buy");
            Nuts(slot.transform);
            // The Buy button gets no listener here; BuyMoneySlot is only told which pack it sells.
            Add<BuyMoneySlot>(slot, s => s.Id = pack);
        }
    }

    /// <summary>
    /// Builds a missions screen on an existing object. MissionManagerUI gets the slots container,
    /// the MissionsList, the showSkip flag and one prefab per mission state. Missions gets that UI
    /// and the coin label from the screen's bottom bar.
    /// </summary>
    public static void MissionsScreen(GameObject screen, bool showSkip)
    {
        var list = screen.AddComponent<MissionsList>();
        var slots = UI("Slots", screen.transform);
        // Mission slots are laid out 400 apart with 50 padding on each side.
        Add<CarouselContainerResizer>(slots, r => { r.spacing = 400; r.paddingLeft = 50; r.paddingRight = 50; });
        var ui = screen.AddComponent<MissionManagerUI>(); // fills the slots before Missions sizes their container
        ui.slotsContainer = slots;
        ui.Missions = list;
        ui.ShowSkipButton = showSkip;
        // Fresh in-progress, complete and locked prefabs are built for each screen this method
        // makes.
        ui.missionViewPrefab = MissionInProgress();
        ui.missionViewCompletePrefab = MissionComplete();
        ui.missionViewLockedPrefab = MissionLocked();
        Add<Missions>(screen, m => { m.lbl_coinsNum = Nuts(UI("BottomBar", screen.transform).transform); m.MissionManagerUi = ui; });
    }

    /// <summary>
    /// Builds the in-progress mission prefab: a RectTransform root with an empty animator
    /// controller, description and progress labels, a Slider, images and a skip button. The skip
    /// button's click calls ClickButton on the view through a persistent listener, and view.button
    /// holds that button's object.
    /// </summary>
    public static GameObject MissionInProgress()
    {
        var p = Prefab("MissionInProgress");
        p.AddComponent<RectTransform>();
        Anim(p, new RuntimeAnimatorController());
        var v = p.AddComponent<MissionViewInProgress>();
        var panel = UI("Description", p.transform);
        v.panel_Description = (RectTransform)panel.transform;
        v.description = Label("Text", panel.transform);
        v.description2 = Label("Text2", panel.transform);
        v.num = Label("Num", p.transform);
        v.reward = Label("Reward", p.transform);
        v.progressSlider = UI("Progress", p.transform).AddComponent<Slider>();
        v.progressNum = Label("ProgressNum", p.transform);
        v.targetNum = Label("TargetNum", p.transform);
        v.progressBar = Img("ProgressBar", p.transform);
        v.img_icon = Img("Icon", p.transform);
        var skip = Btn("SkipBtn", p.transform);
        v.skipFee = Label("Fee", skip.transform);
        skip.onClick.AddPersistentListener(v, "ClickButton");
        v.button = skip.gameObject;
        return p;
    }

    /// <summary>
    /// Builds the completed mission prefab: three labels and two clickable parts.
    /// </summary>
    public static GameObject MissionComplete()
    {
        var p = Prefab("MissionComplete");
        p.AddComponent<RectTransform>();
        Anim(p, new RuntimeAnimatorController());
        var v = p.AddComponent<MissionViewComplete>();
        v.description = Label("Text", p.transform);
        v.num = Label("Num", p.transform);
        v.reward = Label("Reward", p.transform);
        p.AddComponent<Button>().onClick.AddPersistentListener(v, "ClickButton"); // the whole view claims
        // ClaimBtn is stored as the view's button but gets no listener here; clicks reach
        // ClickButton through the root's Button.
        v.button = Btn("ClaimBtn", p.transform).gameObject;
        return p;
    }

    /// <summary>
    /// A locked mission shows only a text label and has no view script.
    /// </summary>
    public static GameObject MissionLocked()
    {
        var p = Prefab("MissionLocked");
        p.AddComponent<RectTransform>();
        Label("Text", p.transform);
        return p;
    }

    /// <summary>
    /// Builds the modal controller under the canvas and its four windows. Each window is made by
    /// Window as a child of the controller with the Modal animator controller, and each window or
    /// its script is stored on the controller.
    /// </summary>
    public static void Modals(Transform canvas)
    {
        var c = UI("ModalController", canvas).AddComponent<ModalController>();
        GameObject Window(string name)
        {
            var w = UI(name, c.transform, false);
            Anim(w, Modal());
            return w;
        }

        var generic = Window("ModalWindow");
        // The generic window's four buttons and its text element are stored as GameObjects on
        // ModalWindow.
        var mw = generic.AddComponent<ModalWindow>();
        mw.closeButton = Btn("CloseBtn", generic.transform).gameObject;
        mw.leftButton = Btn("LeftBtn", generic.transform).gameObject;
        mw.centerButton = Btn("CenterBtn", generic.transform).gameObject;
        mw.rightButton = Btn("RightBtn", generic.transform).gameObject;
        mw.textElement = Label("Text", generic.transform).gameObject;
        c.modalWindow = generic;

        var money = Window("ModalMoney");
        c.modalWindowMoney = Add<ModalWindowMoney>(money, m => m.lbl_reward = Label("Reward", money.transform));
        // ShopBtn and WatchBtn are created without listeners here.
        Btn("ShopBtn", money.transform); Btn("WatchBtn", money.transform);

        var skin = Window("ModalNewSkin");
        c.modalWindowNewSkin = Add<ModalWindowNewSkin>(skin, m => { m.img_skin = Img("Skin", skin.transform); m.lbl_bonusNum = Label("Bonus", skin.transform); });

        var confirm = Window("ModalConfirm");
        c.modalWindowConfirm = Add<ModalwindowConfirm>(confirm, m =>
        {
            m.lbl_text = Label("Text", confirm.transform);
            m.brn_ok = Btn("OkBtn", confirm.transform);
            m.brn_cancel = Btn("CancelBtn", confirm.transform);
            m.brn_close = Btn("CloseBtn", confirm.transform);
            // OK, Cancel and Close all call Close through a persistent listener; nothing else is
            // wired to OK here.
            foreach (var b in new[] { m.brn_ok, m.brn_cancel, m.brn_close }) b.onClick.AddPersistentListener(m, "Close");
        });
    }

    /// <summary>
    /// Creates a SoundManager object with a T and two AudioSources, effects added first, then
    /// music, and returns the manager. Music loops the game_theme clip, and sounds gets one entry
    /// per SoundType with a clip named after that value, e.g. MenuClaimReward.
    /// </summary>
    public static T Sounds<T>() where T : GameSoundManager
    {
        var go = Go("SoundManager");
        var m = go.AddComponent<T>();
        m.effects = go.AddComponent<AudioSource>();
        m.music = go.AddComponent<AudioSource>();
        m.music.clip = new AudioClip("game_theme");
        m.music.loop = true;
        m.sounds = Enum.GetValues(typeof(SoundType)).Cast<SoundType>()
            .Select(t => new GameSoundManager.SoundClip { type = t, clip = new AudioClip(t.ToString()) }).ToArray();
        return m;
    }
}

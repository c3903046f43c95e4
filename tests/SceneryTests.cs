/*
 * Checks scenery behaviours during a run and UI helper components in the menus. In runs the hero
 * is moved by setting his position, so each behaviour near him reacts within a few frames. Playing
 * reads the name of the skeleton animation on a track. The menu tests drive the carousel and swipe
 * control with messages and mouse commands, then read positions, sizes and sprites.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// the scenery's behaviours and the UI helpers
public class SceneryTests
{
    /// <summary>
    /// Returns null when the track plays nothing, which lets the test use NotNull.
    /// </summary>
    static string Playing(string path, int track = 0) => At<SkeletonAnimation>(path).state.GetCurrent(track)?.Animation.Name;

    [Fact]
    public void TheAnimalsAndTheSceneryDoTheirPart()
    {
        var gc = Run();
        var p = gc.player;
        Frames(60);
        Assert.Equal("Idle", Playing("/Scenery/Cow"));
        // An upward push switches the cow from Idle to Vshoke.
        At("/Scenery/Cow").GetComponent<Rigidbody2D>().velocity = new Vector2(0, 8);
        Frames(10);
        Assert.Equal("Vshoke", Playing("/Scenery/Cow"));
        Assert.True(At<Rigidbody2D>("/Scenery/Rhino").velocity.x < 0);
        At("/Scenery/Chick").transform.position = new Vector3(50, 5, 0);
        Frames(1);
        // The chick, moved high above, is put back at 2 above the ground top within one frame.
        Assert.Equal(Scenes.GroundTop + 2, At("/Scenery/Chick").transform.position.y, 3);
        var flag = At("/Scenery/Flag").transform.localScale; // rotated 45 degrees, twice as wide as high
        // 0.707 and 1.414 are half the square root of 2 and the square root of 2.
        Assert.Equal((0.707f, 1.414f), ((float)System.Math.Round(flag.x, 3), (float)System.Math.Round(flag.y, 3)));
        // The langolier follows 15 units behind the hero, and the camera is 0 to 3.5 ahead of him.
        Assert.Equal(-15f, At("/Langolier").transform.position.x - p.transform.position.x, 3);
        Assert.InRange(Camera.main.transform.position.x - p.transform.position.x, 0, 3.5f);

        // At x 43.5 the crow is startled and speaks; moving the hero back to 38 lets it fly up.
        p.transform.position = new Vector3(43.5f, p.transform.position.y, 0);
        Frames(2);
        Assert.Equal("Ispug", Playing("/Scenery/Crow/Body"));
        Assert.NotNull(Playing("/Scenery/Crow/Speech"));
        p.transform.position = new Vector3(38, p.transform.position.y, 0); // out of its way
        Frames(90);
        Assert.Equal("Fly", Playing("/Scenery/Crow/Body"));
        Assert.True(At<Rigidbody2D>("/Scenery/Crow").velocity.y > 0);

        p.transform.position = new Vector3(54, p.transform.position.y, 0);
        Frames(2);
        // At x 54 the bird's navigation agent is enabled.
        Assert.True(At<PolyNavAgent>("/Scenery/PolyNavTrigger/Bird").enabled);

        // At x 99 a log line is written and the hero is pushed faster than Speed.
        p.transform.position = new Vector3(99, p.transform.position.y, 0);
        var log = Log(() => Frames(5));
        Assert.Contains(log, l => l == "dadsad");
        Assert.True(p.GetComponent<Rigidbody2D>().velocity.x > p.Speed);
    }

    [Fact]
    public void TheLangolierRemovesTilePartsAndTheTileWithItsLast()
    {
        var gc = Run();
        var langolier = At("/Langolier").transform.position;
        var tile = new GameObject("Tile_2");
        tile.AddComponent<TileData>();
        // Makes a collider tagged TilePart under the new tile, dx from the langolier.
        GameObject Part(string name, float dx)
        {
            var part = new GameObject(name) { tag = "TilePart" };
            part.AddComponent<BoxCollider2D>();
            part.transform.SetParent(tile.transform, false);
            part.transform.position = langolier + new Vector3(dx, 0, 0);
            return part;
        }
        var near = Part("Near", -0.5f);
        var far = Part("Far", 20);
        var coin = Object.Instantiate(At("/Tile_1/Nut(Clone)"), langolier, Quaternion.identity);
        Frames(2);
        // The part at the langolier is removed, and so is the coin there, but the tile stays while
        // Far remains.
        Assert.False(near);
        Assert.True(tile);
        Assert.False(coin);
        // Moving the last part onto the langolier removes it and its now empty tile, without
        // ending the game.
        far.transform.position = At("/Langolier").transform.position;
        Frames(2);
        Assert.False(tile);
        Assert.False(GameController.IsGameOver);
    }

    [Fact]
    public void TheHeadStartEffectClearsObstacles()
    {
        // One head start is given before the run begins, so its button can be used.
        var gc = Run(before: () => UpgradeData.LoadedInstance.headStart.quantity = 1);
        Do("click /Canvas/GameplayUi/GameplayUI/Expendables/HeadStart", "frames 1");
        var crate = Object.Instantiate(At("/Tile_1/Crate(Clone)"), gc.player.transform.position + new Vector3(2.5f, 0, 0), Quaternion.identity);
        Frames(30);
        // A crate 2.5 ahead is cleared while the head start runs, and 5 seconds later the effect
        // has ended.
        Assert.False(crate);
        Assert.False(GameController.IsGameOver);
        Frames(5 * 60);
        Assert.False(BonusManager.IsScoreHeadStartActive);
        Assert.Equal("inactive", Show("/Player/HeadstartEffect"));
    }

    [Fact]
    public void TheCarouselSnapsTheNearestChildToTheCentreAndMagnifiesIt()
    {
        NewSave();
        Load("Menus");
        Do("send /Canvas/Title ShowSkins", "frames 3");
        var content = (RectTransform)At("/Canvas/Skins/Carousel/Content").transform;
        var carousel = At<Carousel>("/Canvas/Skins/Carousel");
        content.anchoredPosition = new Vector2(-550, 0);
        // While dragging, the content stays at -550; after release, the nearest item, number 2, is
        // centred.
        Do("send /Canvas/Skins/Carousel BeginDrag", "frames 10");
        Assert.Equal(-550, content.anchoredPosition.x);
        Do("send /Canvas/Skins/Carousel EndDrag", "send /Canvas/Skins/Carousel ReevaluateDistance");
        Assert.Equal(2, carousel.currentCenteredItemNum);
        Frames(120);
        // Centring item 2 puts the content at -600, so items are 300 apart. -550 is 50 from item
        // 2, while -449 is 149 from item 1 at -300 and 151 from item 2, so it picks item 1.
        Assert.Equal(-600, content.anchoredPosition.x, 0);
        var preview = (RectTransform)content.GetChild(2).Find("Preview");
        // The centred preview is magnified to 260 by 390.
        Assert.Equal((260, 390), ((int)System.Math.Round(preview.sizeDelta.x), (int)System.Math.Round(preview.sizeDelta.y)));

        content.anchoredPosition = new Vector2(-449, 0);
        Do("send /Canvas/Skins/Carousel ReevaluateDistance");
        Assert.Equal(1, carousel.currentCenteredItemNum);
    }

    [Fact]
    public void TheUiHelpersDoTheirPart()
    {
        NewSave();
        Load("Menus");
        Do("send /Canvas OpenPanel /Canvas/Missions", "frames 3");
        // The slots row must be 50 + 50 + 3 × 400 = 1300 wide.
        Assert.Equal(50 + 50 + 3 * 400, ((RectTransform)At("/Canvas/Missions/Slots").transform).sizeDelta.x);

        Do("send /Canvas OpenPanel /Canvas/Skins", "frames 20");
        var swipe = At<SwipeControl>("/Canvas/Skins/Carousel");
        Do("mouse 900 360 down", "frames 2");
        // A 600 pixel swipe to the left, in 100 pixel steps, one step a frame.
        for (int x = 900; x >= 300; x -= 100) Do($"mouse {x} 360 down", "frames 1");
        float underFinger = swipe.smoothValue;
        Do("mouse 300 360 up", "frames 30");
        // After release the value moves on past the rounded value that was under the finger.
        Assert.True(swipe.currentValue > Mathf.Round(underFinger)); // a quick swipe flicks on past it
        Assert.True(swipe.smoothValue > 0.5f);

        var toggler = At<ButtonToggler>("/Canvas/Title/Settings/SoundBtn");
        var image = At<Image>("/Canvas/Title/Settings/SoundBtn");
        var on = image.sprite;
        // Toggle switches to the off sprite, and a second toggle brings back the same sprite
        // object.
        toggler.Toggle();
        Assert.Equal("SoundBtn_off", image.sprite.name);
        toggler.Toggle();
        Assert.Same(on, image.sprite);

        var cam = Camera.main;
        // A 1 by 1 box 10 in front of the camera is visible at 8 to the side but not at 10.
        var renderer = new GameObject("Box").AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite("box", 1, 1);
        renderer.transform.position = cam.transform.position + new Vector3(8, 0, 10);
        Assert.True(renderer.IsVisibleFrom(cam));
        renderer.transform.position = cam.transform.position + new Vector3(10, 0, 10);
        Assert.False(renderer.IsVisibleFrom(cam));
    }
}

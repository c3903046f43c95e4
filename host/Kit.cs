// The host's scene-building helpers: objects, UI elements, placeholder art, animator controllers and prefabs.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Kit
{
    /// <summary>
    /// Parents the object with SetParent(parent, false) before setting localPosition, so x and y
    /// are relative to the parent. Layer and tag are set only when given. The active state is
    /// applied after everything else is set.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string layer = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Engine.MakePrefab receives a fresh empty object, and callers add components to the object it
    /// returns.
    /// </summary>
    public static GameObject Prefab(string name) => Engine.MakePrefab(new GameObject(name));

    public static GameObject UI(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // The RectTransform is added before parenting so that the cast to RectTransform on the
        // position line holds. Position here is anchoredPosition, not localPosition.
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The placeholder sprite is named after the element, so Img("Shine", …) gets Art("Shine").
    /// </summary>
    public static Image Img(string name, Transform parent, bool active = true)
    {
        var image = UI(name, parent, active).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    /// <summary>
    /// Builds on Img, so every button also carries an Image whose art is named after the button.
    /// The Button goes on the same object.
    /// </summary>
    public static Button Btn(string name, Transform parent, bool active = true)
    {
        var go = Img(name, parent, active).gameObject;
        return go.AddComponent<Button>();
    }

    /// <summary>A "NutPanel/NutScore" coin counter under the parent.</summary>
    public static Text Nuts(Transform parent) => Label("NutScore", UI("NutPanel", parent).transform);

    public static Sprite Art(string name) => new Sprite(name);
    /// <summary>
    /// Names are numbered from 1: Arts("mult_x", 5) yields mult_x1 through mult_x5. An n of zero
    /// gives an empty array.
    /// </summary>
    public static Sprite[] Arts(string name, int n)
    {
        var sprites = new Sprite[n];
        for (int i = 0; i < n; i++) sprites[i] = Art(name + (i + 1));
        return sprites;
    }

    /// <summary>
    /// The optional setter runs right after AddComponent, so fields are wired before the caller
    /// continues. A null setter is skipped.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Animator Anim(GameObject go, RuntimeAnimatorController controller)
    {
        var a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = controller;
        return a;
    }

    // a screen panel: "Open" true leads to the Open state, false to Closed (ScreenManager waits for it)
    public static RuntimeAnimatorController Panel() =>
        new RuntimeAnimatorController("Closed").OnBool("Open", true, "Open").OnBool("Open", false, "Closed");

    // a modal window: opens at once; closing plays Closed, whose end calls onClosedAnimComplete
    public static RuntimeAnimatorController Modal() =>
        new RuntimeAnimatorController("Open").Default("Open", true).OnBool("Open", true, "Open").OnBool("Open", false, "Closed")
            .State("Closed", 0.25f, "onClosedAnimComplete");

    public static SkeletonAnimation Skeleton(GameObject go, string data, params string[] animations)
    {
        var s = go.AddComponent<SkeletonAnimation>();
        s.skeletonDataAsset = new SkeletonDataAsset(data, animations);
        return s;
    }

    /// <summary>
    /// For a box, w and h set the size. For a circle the radius is w/2 and h is ignored:
    /// Box&lt;CircleCollider2D&gt;(go, 1, 1) gives radius 0.5. Any other Collider2D gets only
    /// isTrigger.
    /// </summary>
    public static T Box<T>(GameObject go, float w, float h, bool trigger = false) where T : Collider2D
    {
        var c = go.AddComponent<T>();
        if (c is BoxCollider2D b) b.size = new Vector2(w, h);
        if (c is CircleCollider2D circle) circle.radius = w / 2;
        c.isTrigger = trigger;
        return c;
    }

    public static Rigidbody2D Body(GameObject go, bool kinematic = false, float gravityScale = 1)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = kinematic;
        rb.gravityScale = gravityScale;
        return rb;
    }

    /// <summary>
    /// Width and height go into the sprite itself, not into the transform's scale.
    /// </summary>
    public static SpriteRenderer Sprite(GameObject go, string art, float w = 1, float h = 1)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(art, w, h);
        return r;
    }

    /// <summary>
    /// Fills only AndroidId.
    /// </summary>
    public static GamecenterIDs Id(string id) => new GamecenterIDs { AndroidId = id };
}

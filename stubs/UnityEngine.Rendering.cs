// Stand-in for Unity's rendering side: the orthographic Camera, renderers with bounds and visibility,
// sprites, materials, textures in memory, particle systems (play state), GeometryUtility and Screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name = "Material") { this.name = name; }
    }

    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
    }

    public enum TextureFormat { RGB24, ARGB32 }

    public class Texture2D : Object
    {
        [NonSerialized] Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = true)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
        /// <summary>
        /// Copies nothing, so the pixels stay as they were, unlike Unity, which reads them from the
        /// active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool isVisible
        {
            get
            {
                var cam = Camera.main;
                // Visible means inside the main camera's view rectangle; Unity instead counts any
                // camera that rendered the object.
                return cam != null && gameObject.activeInHierarchy && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), bounds);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = sprite != null ? sprite.size : Vector2.zero;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public void Render() { }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class GeometryUtility
    {
        // the four side planes of the orthographic view, normals pointing inside
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var min = camera.ViewportToWorldPoint(Vector3.zero);
            var max = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
            return new[]
            {
                new Plane(Vector3.right, -min.x), new Plane(-Vector3.right, max.x),
                new Plane(Vector3.up, -min.y), new Plane(-Vector3.up, max.y),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                // the box corner farthest along the normal
                var c = new Vector3(p.normal.x >= 0 ? bounds.max.x : bounds.min.x, p.normal.y >= 0 ? bounds.max.y : bounds.min.y, 0);
                if (p.normal.x * c.x + p.normal.y * c.y + p.distance < 0) return false;
            }
            return true;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 320;
        public static int sleepTimeout;
    }
}

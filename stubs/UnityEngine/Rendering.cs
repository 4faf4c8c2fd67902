// Stand-in for the Unity engine: renderers, sprites, textures (real PNG), camera, screen, GUI; nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 720 by 1280, whereas Unity reports the real size of the window or
        /// device screen.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    /// <summary>An orthographic camera: screen pixels map onto 2 × orthographicSize world units of height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => PlayerLoop.Find<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public static Camera[] allCameras => PlayerLoop.Find<Camera>().Where(c => c.enabled).ToArray();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera's rotation is ignored, so only its position shifts the result; Unity
            // applies the camera's full transform.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        Material sharedMaterial;
        [NonSerialized] bool ownsMaterial;

        /// <summary>Each renderer gets its own copy of the material on first get, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && sharedMaterial != null)
                    sharedMaterial = new Material(sharedMaterial);
                ownsMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = false; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds => sprite == null ? base.bounds :
            new Bounds(transform.position, new Vector3(sprite.bounds.size.x * Math.Abs(transform.localScale.x), sprite.bounds.size.y * Math.Abs(transform.localScale.y)));
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
    }

    /// <summary>No clips play; a trigger is remembered.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        /// <summary>A sprite of the texture's rect, centred; its size in world units is the rect's over pixelsPerUnit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit)) };
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        public void Apply() { }

        /// <summary>Reads the screen, where nothing is rendered: the area stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    SetPixel(x, y, Color.clear);
        }

        /// <summary>An RGBA PNG of the pixels, top row first (Unity's rows start at the bottom).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float channel in new[] { c.r, c.g, c.b, c.a })
                        raw.WriteByte((byte)(Mathf.Clamp01(channel) * 255 + 0.5f));
                }
            }
            var deflated = new MemoryStream();
            using (var z = new ZLibStream(deflated, CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(width));
            header.Write(BigEndian(height));
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", deflated.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian(data.Length));
            png.Write(body);
            png.Write(BigEndian((int)~crc));
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public static GUIContent none = new GUIContent();
    }

    /// <summary>Immediate-mode GUI: there is no screen, so nothing is drawn.</summary>
    public static class GUI
    {
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
    }
}

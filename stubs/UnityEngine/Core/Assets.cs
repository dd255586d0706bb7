// Stand-in for Unity's asset classes (Sprite, Texture, Texture2D, Material, Font, TextAsset, AudioClip, AnimationClip, RuntimeAnimatorController, ScriptableObject): blank placeholders that carry their name (engine stand-in, see README).
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
        }

        Color32[] Pixels => pixels ??= new Color32[width * height];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        // Nothing is drawn in the stand-in, so the screen reads back black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var black = new Color32(0, 0, 0, 255);
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < width && destY + y < height) Pixels[(destY + y) * width + destX + x] = black;
        }

        public void Apply() { }

        // Reads the size from a PNG or JPEG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return Resize(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3) return Resize(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            return false;
        }

        bool Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = null;
            return true;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom-left corner, as in Unity.
        public Vector2 pivot { get; private set; }

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y) };
    }

    public sealed class Material : Object { }

    // A placeholder font is dynamic, as Unity's built-in font; a bitmap font can be set up through the prefab table's values.
    public sealed class Font : Object
    {
        public bool dynamic { get; set; } = true;
        public int lineHeight { get; set; }
    }

    public sealed class AudioClip : Object { }

    // Animations end at once in the stand-in, so a clip lasts no time.
    public sealed class AnimationClip : Object
    {
        public float length => 0f;
    }

    public class RuntimeAnimatorController : Object { }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => (byte[])data.Clone();
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Lifecycle.FillFields(so, null, 0, new System.Collections.Generic.HashSet<Type> { type });
            Lifecycle.CallOn(so, "Awake");
            Lifecycle.CallOn(so, "OnEnable");
            return so;
        }

    }
}

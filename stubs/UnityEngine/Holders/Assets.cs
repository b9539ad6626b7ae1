// Stand-in for Unity's asset types (Unity engine, not on this machine): Sprite, Texture2D, Material, Shader, AudioClip as plain holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ASTC_RGBA_4x4 = 54 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D() : this(0, 0) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        // Coordinates outside the texture are clamped, as with Unity's default wrap mode.
        public Color GetPixel(int x, int y)
            => m_Pixels.Length == 0 ? new Color(0, 0, 0, 0) : m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        public void Apply() { }
    }

    /// <summary>Missing art: a placeholder is 100x100 with a blank texture of that size.</summary>
    public class Sprite : Object
    {
        Texture2D m_Texture;
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Rect textureRect => rect;
        public Texture2D texture { get => m_Texture ??= new Texture2D((int)rect.width, (int)rect.height); set => m_Texture = value; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Keeps the property values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }

        T Get<T>(string name) => m_Values.TryGetValue(name, out object v) && v is T t ? t : default;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
    }

    public class AudioClip : Object { }
}

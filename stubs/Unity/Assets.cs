// Stands in for UnityEngine's assets: Resources, TextAsset, Texture2D (real pixels, PNG through StbImageSharp and
// StbImageWriteSharp), Sprite, Material, AudioClip.
using System;
using System.IO;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    // Assets under the Resources folder beside the game assembly, by path without extension.
    public static class Resources
    {
        /// <summary>
        /// Only .png, .json and .txt files beside the assembly are found, tried in that order;
        /// Unity's Resources.Load finds any asset imported under a Resources folder.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".png"))
            {
                var texture = new Texture2D(2, 2) { name = name };
                return texture.LoadImage(File.ReadAllBytes(file + ".png")) ? texture : null;
            }
            foreach (string ext in new[] { ".json", ".txt" })
                if (File.Exists(file + ext))
                    return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (typeof(T) == typeof(Sprite) && asset is Texture2D t)
                asset = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            return asset as T;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; }
        public virtual int height { get; }
    }

    // Pixels row by row from the bottom-left corner, as in Unity.
    public class Texture2D : Texture
    {
        int w, h;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            format = textureFormat;
        }

        public override int width => w;
        public override int height => h;
        public TextureFormat format { get; private set; }

        void Resize(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here, while Unity clamps
        /// or repeats them according to the texture's wrap mode.
        /// </summary>
        int Index(int x, int y) => Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1);

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * w + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * w + x, blockWidth);
        }

        // u, v in 0..1 over the whole texture, sampled between pixel centres.
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            Vector4 bottom = Vector4.LerpUnclamped(GetPixel(x, y), GetPixel(x + 1, y), tx);
            Vector4 top = Vector4.LerpUnclamped(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Vector4.LerpUnclamped(bottom, top, ty);
        }

        // Nothing to upload: the pixels are read from memory.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        internal byte[] ToPng()
        {
            var rgba = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[(h - 1 - y) * w + x];
                    int i = (y * w + x) * 4;
                    rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
                }
            var png = new MemoryStream();
            new ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }

        internal bool FromImage(byte[] data)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(image.Width, image.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 4;
                    pixels[(h - 1 - y) * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.ToPng();

        // Replaces size and pixels with the decoded image; false when the bytes are no image.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false) => data != null && tex.FromImage(data);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored in this stub, unlike Unity, which keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    // No shaders here: a material is a named asset.
    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept, so the clip has no samples, channels or frequency, unlike Unity's
        /// AudioClip.Create.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }
}

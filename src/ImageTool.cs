using System.IO;
using UnityEngine;

/// <summary>
/// Share pictures: scaling, merging the QR code and writing them under persistentDataPath.
/// </summary>
public class ImageTool
{
    /// <summary>
    /// Writes the Resources texture name, scaled to size, as persistentDataPath/name.png.
    /// </summary>
    public static void Copy2SDpath(string name, Vector2 size)
    {
        Texture2D texture = Resources.Load(name) as Texture2D;
        if (texture == null)
        {
            Debug.LogError("找不到图片:" + name);
            return;
        }
        CopyImageByteToSDPath(name, SizeTextureBilinear(texture, size).EncodeToPNG());
    }

    /// <summary>
    /// The file's bytes, or null where there is none.
    /// </summary>
    public static byte[] Image2Byte(string path)
    {
        if (!File.Exists(path))
            return null;
        return File.ReadAllBytes(path);
    }

    public static Texture2D SizeTextureBilinear(Texture2D original, Vector2 size)
    {
        int width = (int)size.x;
        int height = (int)size.y;
        Texture2D result = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Sample at the centre of each target pixel
                result.SetPixel(x, y, original.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height));
            }
        }
        result.Apply();
        return result;
    }

    /// <summary>
    /// The background with the QR code drawn on it: in the middle when isCenter, else in the
    /// bottom left corner. Null when either is missing or the code does not fit.
    /// </summary>
    public static Texture2D MakeImage(Texture2D background, Texture2D qrCode, bool isCenter)
    {
        if (background == null || qrCode == null || qrCode.width > background.width || qrCode.height > background.height)
            return null;
        Texture2D result = new Texture2D(background.width, background.height);
        result.SetPixels(background.GetPixels());
        int left = isCenter ? (background.width - qrCode.width) / 2 : 0;
        int bottom = isCenter ? (background.height - qrCode.height) / 2 : 0;
        for (int y = 0; y < qrCode.height; y++)
        {
            for (int x = 0; x < qrCode.width; x++)
                result.SetPixel(left + x, bottom + y, qrCode.GetPixel(x, y));
        }
        result.Apply();
        return result;
    }

    public static void CopyImageByteToSDPath(string name, byte[] bytes)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name + ".png"), bytes);
    }
}

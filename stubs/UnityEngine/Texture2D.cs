// Stand-in for the Unity engine: Texture2D with real pixels and ScreenCapture, PNG through BigGustave (not the real engine).
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1 }

    public class Texture2D : Object
    {
        Color[] pixels;   // row 0 is the bottom row, like Unity

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public Color[] GetPixels(int miplevel = 0) => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
        public void Apply() { }

        /// <summary>Decodes a PNG and takes its size; false for data that is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); }
            catch (Exception) { return false; }
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank Screen.width x Screen.height PNG (relative paths: under persistentDataPath, as on mobile).</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            using (var stream = File.Create(path)) PngBuilder.Create(Screen.width, Screen.height, false).Save(stream);
        }
    }
}

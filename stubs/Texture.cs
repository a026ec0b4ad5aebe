// Stands in for the Unity engine's textures, sprites and webcam; it is not the engine. Decoding and
// encoding are handed on to StbImageSharp and StbImageWriteSharp; the webcam gives a blank frame.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureWrapMode { Clamp }
    public enum FilterMode { Point }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode;
    }

    /// <summary>
    /// Pixels are kept row by row from the bottom row up, as in Unity.
    /// </summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, pixels, pixels.Length);

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = colors[i];
        }

        public void Apply(bool updateMipmaps = true)
        {
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color32[width * height];
            byte[] flipped = Flip(image.Data);
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color32(flipped[i * 4], flipped[i * 4 + 1], flipped[i * 4 + 2], flipped[i * 4 + 3]);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                data[i * 4] = pixels[i].r;
                data[i * 4 + 1] = pixels[i].g;
                data[i * 4 + 2] = pixels[i].b;
                data[i * 4 + 3] = pixels[i].a;
            }
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(Flip(data), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Image files run from the top row down, textures from the bottom row up.
        /// </summary>
        byte[] Flip(byte[] rgba)
        {
            byte[] flipped = new byte[rgba.Length];
            int row = width * 4;
            for (int y = 0; y < height; y++)
                Array.Copy(rgba, y * row, flipped, (height - 1 - y) * row, row);
            return flipped;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public struct WebCamDevice
    {
    }

    /// <summary>
    /// One camera that gives a blank 640 by 480 frame.
    /// </summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new WebCamDevice[1];
        public bool videoVerticallyMirrored => false;
        public int videoRotationAngle => 0;

        public WebCamTexture()
        {
            width = 640;
            height = 480;
        }

        bool playing;

        /// <summary>
        /// The blank frame is there as soon as the camera plays.
        /// </summary>
        public bool didUpdateThisFrame => playing;

        public void Play() => playing = true;
        public void Stop() => playing = false;

        public Color[] GetPixels() => new Color[width * height];
    }
}

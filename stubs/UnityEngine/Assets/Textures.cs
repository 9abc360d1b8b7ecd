// Stand-in for UnityEngine.Sprite, Texture, Texture2D, RenderTexture, ImageConversion and AudioClip (headless): sizes only, no pixels.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class Texture : Object
    {
        protected Texture() { }
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>No GPU headless: nothing to upload.</summary>
        public void Apply() { }

        /// <summary>No screen headless: nothing to read.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class ImageConversion
    {
        /// <summary>Takes a PNG's size from its header (no pixels are decoded); false for empty data.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        /// <summary>No pixels headless, so no image bytes.</summary>
        public static byte[] EncodeToJPG(this Texture2D tex) => Array.Empty<byte>();
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }
}

// Stand-in for Unity's Texture, Texture2D, Sprite, ScreenCapture and ImageConversion: blank pixel buffers and a real PNG encoder.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public abstract class Texture : Object
    {
        public abstract int width { get; }
        public abstract int height { get; }
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        Color[] pixels;
        public TextureFormat format { get; }
        public override int width => w;
        public override int height => h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture dimensions must be positive.");
            w = width; h = height; format = textureFormat;
            pixels = new Color[w * h];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
                throw new ArgumentException($"SetPixels: {colors?.Length ?? 0} colors for a {w}x{h} texture.");
            colors.CopyTo(pixels, 0);
        }
        /// <summary>
        /// Empty here, where Unity uploads the pixels to the GPU. In this stub, SetPixels alone
        /// already changes what GetPixels and EncodeToPNG read.
        /// </summary>
        public void Apply() { }
        internal Color Pixel(int x, int y) => pixels[y * w + x];
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public static class ScreenCapture
    {
        // Nothing is rendered here, so the capture is a black screen of Screen.width x Screen.height.
        public static Texture2D CaptureScreenshotAsTexture()
        {
            var t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
            var px = new Color[Screen.width * Screen.height];
            Array.Fill(px, Color.black);
            t.SetPixels(px);
            return t;
        }
    }

    public static class ImageConversion
    {
        static readonly uint[] crcTable = BuildCrcTable();

        // PNG rows run top to bottom; Unity's pixel rows run bottom to top, so rows are written in reverse.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            bool alpha = tex.format != TextureFormat.RGB24;
            int ch = alpha ? 4 : 3, w = tex.width, h = tex.height;
            var raw = new byte[(w * ch + 1) * h];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 0; // filter: none
                for (int x = 0; x < w; x++)
                {
                    var c = tex.Pixel(x, y);
                    raw[o++] = Byte(c.r); raw[o++] = Byte(c.g); raw[o++] = Byte(c.b);
                    if (alpha) raw[o++] = Byte(c.a);
                }
            }
            var zs = new MemoryStream();
            using (var z = new ZLibStream(zs, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2); // bit depth 8, RGBA or RGB; compression, filter, interlace 0
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", zs.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
            foreach (var b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            var tail = new byte[4];
            BigEndian(tail, 0, crc ^ 0xFFFFFFFF);
            s.Write(tail, 0, 4);
        }

        static uint[] BuildCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }
    }
}

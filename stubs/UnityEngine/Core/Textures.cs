// Engine stand-in (not Unity): TextAsset, Texture, Texture2D (with a small PNG reader) and Sprite.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
        public override string ToString() { return text; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;   // row 0 is the bottom row, as GetPixel counts

        public Texture2D(int width, int height)
        {
            m_width = Math.Max(0, width); m_height = Math.Max(0, height);
            m_pixels = new Color[m_width * m_height];
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Math.Min(Math.Max(x, 0), m_width - 1); y = Math.Min(Math.Max(y, 0), m_height - 1);
            }
            else
            {
                x = ((x % m_width) + m_width) % m_width; y = ((y % m_height) + m_height) % m_height;
            }
            return y * m_width + x;
        }
        public Color GetPixel(int x, int y) { return m_pixels.Length == 0 ? new Color(0f, 0f, 0f, 0f) : m_pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { if (m_pixels.Length > 0) m_pixels[Index(x, y)] = color; }
        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
        /// <summary>
        /// This stub keeps pixels only in memory, so SetPixel and SetPixels are seen by GetPixel
        /// without Apply; the empty body has nothing to upload.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads a PNG (8/16-bit gray, RGB, palette, gray+alpha, RGBA; not interlaced).</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            if (data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') throw new InvalidDataException("not a PNG file");
            int pos = 8, w = 0, h = 0, depth = 8, ctype = 0, interlace = 0;
            byte[] plte = null, trns = null;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int d = pos + 8;
                if (type == "IHDR")
                {
                    w = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                    h = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                    depth = data[d + 8]; ctype = data[d + 9]; interlace = data[d + 12];
                }
                else if (type == "PLTE") { plte = new byte[len]; Array.Copy(data, d, plte, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Array.Copy(data, d, trns, 0, len); }
                else if (type == "IDAT") idat.Write(data, d, len);
                else if (type == "IEND") break;
                pos = d + len + 4;
            }
            if (interlace != 0) throw new NotSupportedException("interlaced PNG");
            int channels = ctype == 2 ? 3 : ctype == 4 ? 2 : ctype == 6 ? 4 : 1;
            int bpp = Math.Max(1, channels * depth / 8);
            int stride = (w * channels * depth + 7) / 8;
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] src = raw.ToArray();
            byte[] prev = new byte[stride], cur = new byte[stride];
            float max = (1 << Math.Min(depth, 8)) - 1;
            var tex = new Texture2D(w, h);
            for (int y = 0; y < h; y++)
            {
                int off = y * (stride + 1);
                int filter = src[off];
                Array.Copy(src, off + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int v = cur[i];
                    switch (filter)
                    {
                        case 1: v += a; break;
                        case 2: v += b; break;
                        case 3: v += (a + b) >> 1; break;
                        case 4:
                            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                            v += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break;
                    }
                    cur[i] = (byte)v;
                }
                for (int x = 0; x < w; x++)
                {
                    Func<int, float> s = ch =>
                    {
                        int i = x * channels + ch;
                        if (depth == 16) return cur[i * 2] / 255f;
                        if (depth == 8) return cur[i] / max;
                        int bit = i * depth;
                        return ((cur[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1)) / max;
                    };
                    Color col;
                    if (ctype == 2) col = new Color(s(0), s(1), s(2), 1f);
                    else if (ctype == 4) col = new Color(s(0), s(0), s(0), s(1));
                    else if (ctype == 6) col = new Color(s(0), s(1), s(2), s(3));
                    else if (ctype == 3)
                    {
                        int idx = (int)Math.Round(s(0) * max);
                        float al = trns != null && idx < trns.Length ? trns[idx] / 255f : 1f;
                        col = plte != null && idx * 3 + 2 < plte.Length ? new Color(plte[idx * 3] / 255f, plte[idx * 3 + 1] / 255f, plte[idx * 3 + 2] / 255f, al) : new Color(0f, 0f, 0f, al);
                    }
                    else col = new Color(s(0), s(0), s(0), 1f);
                    tex.m_pixels[(h - 1 - y) * w + x] = col;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return tex;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
}

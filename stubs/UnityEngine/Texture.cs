// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Textures, render textures and sprites: they keep their size, pixels and settings; nothing is
// uploaded or drawn. PNG encoding is real; decoding reads a PNG's size and keeps blank pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9,
        DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17,
        RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47,
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, RGB565 = 4, ARGB4444 = 5, R8 = 16 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width { get { return this.m_Width; } set { this.m_Width = value; } }
        public virtual int height { get { return this.m_Height; } set { this.m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        /// <summary>No graphics device: there is no native texture.</summary>
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;
        private byte[] m_Encoded;

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public int mipmapCount { get; private set; } = 1;

        // A blank placeholder (for missing art loaded through Resources).
        internal Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.m_Width = Math.Max(0, width);
            this.m_Height = Math.Max(0, height);
            this.format = format;
            this.mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            this.m_Pixels = new Color[this.m_Width * this.m_Height];
        }

        private static Texture2D s_White, s_Black, s_Clear;
        public static Texture2D whiteTexture { get { return s_White ?? (s_White = Filled(Color.white, "UnityWhite")); } }
        public static Texture2D blackTexture { get { return s_Black ?? (s_Black = Filled(Color.black, "UnityBlack")); } }

        private static Texture2D Filled(Color c, string name)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            t.name = name;
            return t;
        }

        public bool Resize(int width, int height)
        {
            this.m_Width = width;
            this.m_Height = height;
            this.m_Pixels = new Color[width * height];
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return this.Resize(width, height);
        }

        private int Index(int x, int y)
        {
            // Repeat wrap as Unity does for out-of-range reads and writes on a repeat texture.
            if (this.m_Width == 0 || this.m_Height == 0) return -1;
            if (this.wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, this.m_Width - 1);
                y = Mathf.Clamp(y, 0, this.m_Height - 1);
            }
            else
            {
                x = ((x % this.m_Width) + this.m_Width) % this.m_Width;
                y = ((y % this.m_Height) + this.m_Height) % this.m_Height;
            }
            return y * this.m_Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            var i = this.Index(x, y);
            return i < 0 ? new Color(0f, 0f, 0f, 0f) : this.m_Pixels[i];
        }

        public void SetPixel(int x, int y, Color color)
        {
            var i = this.Index(x, y);
            if (i >= 0) this.m_Pixels[i] = color;
        }

        public Color[] GetPixels() { return (Color[])this.m_Pixels.Clone(); }
        /// <summary>
        /// The mip level is ignored, so every level returns the full-size pixels. Unity returns the
        /// smaller level's pixels.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return this.GetPixels(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = this.GetPixel(x + i, y + j);
            return result;
        }

        public void SetPixels(Color[] colors) { this.SetPixels(0, 0, this.m_Width, this.m_Height, colors); }
        public void SetPixels(Color[] colors, int miplevel) { this.SetPixels(colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    this.SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[this.m_Pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = this.m_Pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < this.m_Pixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < this.m_Pixels.Length; i++) this.m_Pixels[i] = colors[i];
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// Nothing is uploaded, and makeNoLongerReadable leaves the pixels readable. In Unity it
        /// frees the CPU copy, so later reads throw.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Fills the pixels from RGBA32/ARGB32/BGRA32/RGB24/Alpha8 bytes (bottom row first).</summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");
            int bpp;
            switch (this.format)
            {
                case TextureFormat.Alpha8: bpp = 1; break;
                case TextureFormat.RGB24: bpp = 3; break;
                case TextureFormat.RGBA32: case TextureFormat.ARGB32: case TextureFormat.BGRA32: bpp = 4; break;
                default: return; // compressed or float formats: the bytes are not decoded
            }
            if (data.Length < this.m_Pixels.Length * bpp)
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < this.m_Pixels.Length; i++)
            {
                int o = i * bpp;
                byte r, g, b, a;
                switch (this.format)
                {
                    case TextureFormat.Alpha8: r = g = b = 255; a = data[o]; break;
                    case TextureFormat.RGB24: r = data[o]; g = data[o + 1]; b = data[o + 2]; a = 255; break;
                    case TextureFormat.ARGB32: a = data[o]; r = data[o + 1]; g = data[o + 2]; b = data[o + 3]; break;
                    case TextureFormat.BGRA32: b = data[o]; g = data[o + 1]; r = data[o + 2]; a = data[o + 3]; break;
                    default: r = data[o]; g = data[o + 1]; b = data[o + 2]; a = data[o + 3]; break;
                }
                this.m_Pixels[i] = new Color32(r, g, b, a);
            }
        }

        /// <summary>
        /// Keeps the bytes; a PNG gives its width and height (pixels stay blank), any other image
        /// keeps the current size. Returns false only for empty data.
        /// </summary>
        public bool LoadImage(byte[] data) { return this.LoadImage(data, false); }

        /// <summary>
        /// markNonReadable is ignored. Unity returns false for bytes it cannot decode as PNG or
        /// JPG, but here any non-empty array returns true.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            this.m_Encoded = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                if (w > 0 && h > 0 && (long)w * h <= 16 * 1024 * 1024) this.Resize(w, h);
            }
            this.format = TextureFormat.RGBA32;
            return true;
        }

        /// <summary>A real PNG (8-bit RGBA) of the current pixels.</summary>
        public byte[] EncodeToPNG() { return PngWriter.Encode(this.m_Width, this.m_Height, this.m_Pixels); }

        /// <summary>The stand-in has no JPEG encoder: it gives the PNG bytes.</summary>
        public byte[] EncodeToJPG() { return this.EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return this.EncodeToPNG(); }

        /// <summary>Reads from the active render target, which holds nothing: the pixels turn clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { this.ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var clear = new Color(0f, 0f, 0f, 0f);
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < this.m_Width && destY + y < this.m_Height) this.SetPixel(destX + x, destY + y, clear);
        }

        /// <summary>Packs the textures on shelves into this texture; returns their normalized rects.</summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding) { return this.PackTextures(textures, padding, 2048, false); }
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { return this.PackTextures(textures, padding, maximumAtlasSize, false); }

        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
        {
            var places = new Vector2[textures.Length];
            int x = 0, y = 0, shelf = 0, width = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                int w = t != null ? t.width : 0, h = t != null ? t.height : 0;
                // maximumAtlasSize only starts new shelves. The atlas height is not capped and
                // nothing is scaled down, whereas Unity shrinks the textures to fit.
                if (x > 0 && x + w > maximumAtlasSize) { x = 0; y += shelf + padding; shelf = 0; }
                places[i] = new Vector2(x, y);
                x += w + padding;
                shelf = Math.Max(shelf, h);
                width = Math.Max(width, x - padding);
            }
            int height = y + shelf;
            this.Resize(Math.Max(1, width), Math.Max(1, height));
            var rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                if (t == null) continue;
                int px = (int)places[i].x, py = (int)places[i].y;
                for (int j = 0; j < t.height; j++)
                    for (int k = 0; k < t.width; k++)
                        this.SetPixel(px + k, py + j, t.GetPixel(k, j));
                rects[i] = new Rect((float)px / this.m_Width, (float)py / this.m_Height, (float)t.width / this.m_Width, (float)t.height / this.m_Height);
            }
            return rects;
        }
    }

    internal static class PngWriter
    {
        private static uint[] s_Crc;

        public static byte[] Encode(int width, int height, Color[] pixels)
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--) // PNG rows go top to bottom; texture rows bottom up
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] b, int o, uint v)
        {
            b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] b, int o, int n)
        {
            if (s_Crc == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[i] = c;
                }
                s_Crc = t;
            }
            for (int i = o; i < o + n; i++) crc = s_Crc[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        private bool m_Created;

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.m_Width = width;
            this.m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool Create() { this.m_Created = true; return true; }
        public void Release() { this.m_Created = false; }

        /// <summary>
        /// Each call returns a new texture, where Unity hands back pooled ones that
        /// ReleaseTemporary returns.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot; // in pixels, as Unity reports it
        private float m_PixelsPerUnit = 100f;
        private Vector4 m_Border;

        // A blank placeholder (for missing art loaded through Resources).
        internal Sprite() : this(new Texture2D(), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f, Vector4.zero) { }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, Vector4 border)
        {
            this.m_Texture = texture;
            this.m_Rect = rect;
            this.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.m_PixelsPerUnit = pixelsPerUnit;
            this.m_Border = border;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            return new Sprite(texture, rect, pivot, pixelsPerUnit, border);
        }

        public Texture2D texture { get { return this.m_Texture; } }
        public Rect rect { get { return this.m_Rect; } }
        public Rect textureRect { get { return this.m_Rect; } }
        public Vector2 pivot { get { return this.m_Pivot; } }
        public float pixelsPerUnit { get { return this.m_PixelsPerUnit; } }
        public Vector4 border { get { return this.m_Border; } }
        public bool packed { get { return false; } }

        /// <summary>Local bounds in world units around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(this.m_Rect.width / this.m_PixelsPerUnit, this.m_Rect.height / this.m_PixelsPerUnit, 0.2f);
                var center = new Vector3((this.m_Rect.width * 0.5f - this.m_Pivot.x) / this.m_PixelsPerUnit,
                                         (this.m_Rect.height * 0.5f - this.m_Pivot.y) / this.m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        public Vector2[] uv
        {
            get
            {
                float tw = this.m_Texture != null && this.m_Texture.width > 0 ? this.m_Texture.width : 1f;
                float th = this.m_Texture != null && this.m_Texture.height > 0 ? this.m_Texture.height : 1f;
                float x0 = this.m_Rect.xMin / tw, x1 = this.m_Rect.xMax / tw, y0 = this.m_Rect.yMin / th, y1 = this.m_Rect.yMax / th;
                return new[] { new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x0, y0), new Vector2(x1, y0) };
            }
        }

        public Vector2[] vertices
        {
            get
            {
                var b = this.bounds;
                return new[] { new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y) };
            }
        }

        /// <summary>
        /// This is always the two triangles of the rect quad, even for SpriteMeshType.Tight, where
        /// Unity builds a mesh that hugs the opaque pixels.
        /// </summary>
        public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 1, 3 }; } }
    }
}

// Stand-in for the Unity engine (UnityEngine): data-only Texture/Texture2D (with a real PNG encoder), TextAsset,
// Sprite, Font, Material and Shader. Nothing is rendered. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public int height => m_height;
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        byte[] m_encoded; // bytes given to LoadImage, valid until pixels are changed
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored here, while Unity gives the texture a mip chain when it
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            this.format = format;
        }

        internal override Object CloneRaw()
        {
            var t = (Texture2D)base.CloneRaw();
            t.m_pixels = (Color[])m_pixels?.Clone();
            t.m_encoded = (byte[])m_encoded?.Clone();
            return t;
        }

        Color[] Pixels => m_pixels ??= new Color[m_width * m_height];

        // Keeps the bytes; the size is read from a PNG header when there is one. Pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data is null || data.Length == 0) return false;
            m_encoded = (byte[])data.Clone();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G'
                && Encoding.ASCII.GetString(data, 12, 4) == "IHDR")
            {
                m_width = ReadBE(data, 16);
                m_height = ReadBE(data, 20);
            }
            m_pixels = null;
            // Any non-empty array returns true here, even bytes that are no image at all, whereas
            // Unity's LoadImage returns false when it cannot decode the data.
            return true;
        }
        static int ReadBE(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        public byte[] EncodeToPNG()
        {
            // After LoadImage the stored bytes come back unchanged, so a loaded JPEG is returned
            // as JPEG; Unity instead encodes the texture's decoded pixels into a new PNG.
            if (m_encoded is not null) return (byte[])m_encoded.Clone();
            var raw = new MemoryStream();
            for (int y = m_height - 1; y >= 0; y--) // PNG rows run top-down; texture rows bottom-up
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_width; x++)
                {
                    Color32 c = Pixels[y * m_width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, m_width); WriteBE(ihdr, 4, m_height);
            ihdr[8] = 8; ihdr[9] = 6; // 8 bits per channel, RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(Crc32(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteBE(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint[] s_crcTable;
        static uint Crc32(uint crc, byte[] data, int offset, int count)
        {
            if (s_crcTable is null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_crcTable = t;
            }
            for (int i = offset; i < offset + count; i++) crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text => Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public class Sprite : Object { }
    public class Font : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name is null) return null;
            // Every non-null name yields a shader, made on first request and cached, whereas
            // Unity's Shader.Find returns null for a name that matches no shader.
            if (!s_shaders.TryGetValue(name, out var s)) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; } = Vector2.zero;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }
        public void CopyPropertiesFromMaterial(Material source)
        {
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }

        internal override Object CloneRaw()
        {
            var m = (Material)base.CloneRaw();
            m.m_colors = new Dictionary<string, Color>(m_colors);
            return m;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => m_colors[name] = value;
        public Color GetColor(string name) => m_colors.TryGetValue(name, out var c) ? c : Color.white;
    }
}

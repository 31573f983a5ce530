// Part of the stand-in for the Unity engine: textures and sprites as plain pixel arrays (no GPU), with a
// small PNG codec for LoadImage / EncodeToPNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
    public enum TextureWrapMode { Clamp = 1 }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } set { throw new NotSupportedException("Texture width can't be set"); } }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        int w, h;
        Color32[] pixels; // row 0 is the bottom row, as in Unity

        public TextureFormat format { get; private set; }
        public override int width { get { return w; } set { throw new NotSupportedException("Texture width can't be set"); } }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            SetSize(width, height, new Color32[Math.Max(0, width) * Math.Max(0, height)]);
        }

        void SetSize(int width, int height, Color32[] data)
        {
            w = Math.Max(0, width); h = Math.Max(0, height); pixels = data;
            if (format == TextureFormat.RGB24) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
        }

        /// <summary>
        /// Does nothing here: pixels live only in the array, so there is no GPU copy to update and
        /// no mipmaps to rebuild. In Unity, Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps) { }

        // Copies the screen region into the texture at (destX, destY). Nothing is rendered, so the screen
        // is blank (transparent black; opaque black in a format without alpha). Parts outside the screen or
        // the texture are skipped.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            int screenW = Screen.width, screenH = Screen.height;
            // One blank pixel written straight into the array: a full-screen copy is about a million pixels.
            Color32 blank = new Color32(0, 0, 0, (byte)(format == TextureFormat.RGB24 ? 255 : 0));
            for (int y = 0; y < sh; y++)
            {
                int scrY = sy + y, ty = destY + y;
                if (scrY < 0 || scrY >= screenH || ty < 0 || ty >= h) continue;
                for (int x = 0; x < sw; x++)
                {
                    int scrX = sx + x, tx = destX + x;
                    if (scrX < 0 || scrX >= screenW || tx < 0 || tx >= w) continue;
                    pixels[ty * w + tx] = blank;
                }
            }
        }

        // A PNG (8-bit grey, grey+alpha, RGB, RGBA or palette, not interlaced) sets the size and pixels.
        // Anything else gives Unity's 8x8 placeholder and false.
        public bool LoadImage(byte[] data)
        {
            // JPG data, which Unity's LoadImage decodes, fails here and gets the placeholder. So
            // do PNGs that are not 8-bit or that are interlaced.
            var img = Png.Decode(data, out int pw, out int ph);
            if (img == null) { format = TextureFormat.RGB24; SetSize(8, 8, Placeholder()); return false; }
            format = TextureFormat.ARGB32; // a PNG loads as ARGB32, as in Unity
            SetSize(pw, ph, img);
            return true;
        }

        static Color32[] Placeholder()
        {
            var p = new Color32[64];
            for (int i = 0; i < 64; i++) p[i] = ((i / 8 + i % 8) & 1) == 0 ? new Color32(255, 0, 0, 255) : new Color32(255, 255, 255, 255);
            return p;
        }

        public byte[] EncodeToPNG() { return Png.Encode(pixels, w, h); }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Returns an empty sprite that keeps none of the texture, rect or pivot passed in. A
            // Unity sprite made this way reports them back through its texture and rect.
            return new Sprite();
        }
    }

    // The PNG codec behind LoadImage and EncodeToPNG. Pixels are stored bottom row first, PNG rows top first.
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = height = 0;
            try { return DecodeCore(data, out width, out height); }
            catch (Exception) { return null; } // truncated or corrupt data
        }

        static Color32[] DecodeCore(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 8) return null;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return null;
            int bitDepth = 0, colorType = -1, interlace = 0, pos = 8;
            byte[] palette = null, paletteAlpha = null;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (len < 0 || body + len > data.Length) return null;
                switch (type)
                {
                    case "IHDR":
                        width = BigEndian(data, body); height = BigEndian(data, body + 4);
                        bitDepth = data[body + 8]; colorType = data[body + 9]; interlace = data[body + 12];
                        break;
                    case "PLTE": palette = data.AsSpan(body, len).ToArray(); break;
                    case "tRNS": paletteAlpha = data.AsSpan(body, len).ToArray(); break;
                    case "IDAT": idat.Write(data, body, len); break;
                }
                pos = body + len + 4;
                if (type == "IEND") break;
            }
            int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (bitDepth != 8 || channels == 0 || interlace != 0 || width <= 0 || height <= 0) return null;
            if (colorType == 3 && palette == null) return null;

            int stride = width * channels;
            var raw = new byte[(stride + 1) * height];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.ReadExactly(raw);

            var result = new Color32[width * height];
            var prev = new byte[stride];
            var line = new byte[stride];
            for (int row = 0; row < height; row++)
            {
                int off = row * (stride + 1);
                byte filter = raw[off];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int x = raw[off + 1 + i];
                    x += filter switch { 0 => 0, 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => throw new InvalidDataException() };
                    line[i] = (byte)x;
                }
                int dest = (height - 1 - row) * width;
                for (int px = 0; px < width; px++)
                {
                    int s = px * channels;
                    result[dest + px] = colorType switch
                    {
                        0 => new Color32(line[s], line[s], line[s], 255),
                        2 => new Color32(line[s], line[s + 1], line[s + 2], 255),
                        4 => new Color32(line[s], line[s], line[s], line[s + 1]),
                        6 => new Color32(line[s], line[s + 1], line[s + 2], line[s + 3]),
                        _ => new Color32(palette[line[s] * 3], palette[line[s] * 3 + 1], palette[line[s] * 3 + 2],
                                 paletteAlpha != null && line[s] < paletteAlpha.Length ? paletteAlpha[line[s]] : (byte)255),
                    };
                }
                (prev, line) = (line, prev);
            }
            return result;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        public static byte[] Encode(Color32[] pixels, int width, int height)
        {
            var raw = new byte[(width * 4 + 1) * height];
            for (int row = 0; row < height; row++)
            {
                int off = row * (width * 4 + 1), src = (height - 1 - row) * width;
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[src + x];
                    raw[off + 1 + x * 4] = c.r; raw[off + 2 + x * 4] = c.g; raw[off + 3 + x * 4] = c.b; raw[off + 4 + x * 4] = c.a;
                }
            }
            var zipped = new MemoryStream();
            using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) z.Write(raw);

            var png = new MemoryStream();
            png.Write(Signature);
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, width); PutBigEndian(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(body);
            var crc = new byte[4];
            PutBigEndian(crc, 0, (int)Crc(body, Crc(head.AsSpan(4, 4), 0xFFFFFFFF, false), true)); // over type then body
            s.Write(crc);
        }

        static void PutBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static uint[] crcTable;
        static uint Crc(ReadOnlySpan<byte> bytes, uint crc, bool final)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            foreach (var b in bytes) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return final ? crc ^ 0xFFFFFFFF : crc;
        }
    }
}

// Stand-in for UnityEngine.Material, Shader, Texture, Texture2D, RenderTexture, Sprite and
// ScreenCapture (the Unity engine is not available here): state only, nothing is drawn. A
// Texture2D keeps its pixels; EncodeToPNG writes them as a real PNG (8-bit RGBA) and LoadImage
// reads one back (8-bit RGB or RGBA), taking its size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The shader of that name (one object a name).</summary>
        public static Shader Find(string name)
        {
            // A name is never rejected here: an unknown name gets a new Shader. Unity returns null
            // for a shader that cannot be found.
            if (!found.TryGetValue(name, out var shader) || shader == null)
                found[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object { }

    public sealed class RenderTexture : Texture { }

    public sealed class Texture2D : Texture
    {
        [SerializeField] Color[] m_Pixels = new Color[0];
        [SerializeField] int m_Width, m_Height;

        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipChain are ignored: pixels are always kept as Colors, and EncodeToPNG
        /// always writes RGBA. Unity keeps the given format and builds mip levels when mipChain is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        /// <summary>The block's pixels, row by row from the bottom.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(m_Pixels, (y + j) * m_Width + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }

        /// <summary>
        /// miplevel is ignored, and the block always goes into the single level this stub keeps.
        /// Unity writes into the given mip level.
        /// </summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, m_Pixels, (y + j) * m_Width + x, blockWidth);
        }

        /// <summary>Nothing to upload.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = m_Height - 1; row >= 0; row--)
            {
                raw.WriteByte(0);
                for (int col = 0; col < m_Width; col++)
                {
                    Color c = m_Pixels[row * m_Width + col];
                    raw.WriteByte(Byte(c.r));
                    raw.WriteByte(Byte(c.g));
                    raw.WriteByte(Byte(c.b));
                    raw.WriteByte(Byte(c.a));
                }
            }
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
                raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, m_Width);
            BigEndian(header, 4, m_Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads a PNG: the texture takes its size and pixels (8-bit RGB or RGBA, not interlaced); false if it is not one.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is read, so JPEG data gives false here. Unity's LoadImage also reads JPEG.
            if (data == null || data.Length < 33 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            int width = 0, height = 0, channels = 0;
            var idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length;)
            {
                int length = ReadBigEndian(data, pos);
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR")
                {
                    width = ReadBigEndian(data, pos + 8);
                    height = ReadBigEndian(data, pos + 12);
                    channels = data[pos + 16] != 8 || data[pos + 20] != 0 ? 0 : data[pos + 17] == 6 ? 4 : data[pos + 17] == 2 ? 3 : 0;
                }
                else if (type == "IDAT") idat.Write(data, pos + 8, length);
                pos += 12 + length;
            }
            if (width <= 0 || height <= 0) return false;
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            // Other PNG pixel formats, such as palette, grey, 16-bit or interlaced images, end
            // here. They give a blank texture of the right size and true, whereas Unity decodes
            // their pixels.
            if (channels == 0) return true;
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] bytes = raw.ToArray();
            int stride = width * channels;
            var previous = new byte[stride];
            for (int row = 0; row < height && (row + 1) * (stride + 1) <= bytes.Length; row++)
            {
                int start = row * (stride + 1);
                var line = new byte[stride];
                Array.Copy(bytes, start + 1, line, 0, stride);
                Unfilter(bytes[start], line, previous, channels);
                for (int col = 0; col < width; col++)
                {
                    int i = col * channels;
                    m_Pixels[(height - 1 - row) * width + col] = new Color(line[i] / 255f, line[i + 1] / 255f, line[i + 2] / 255f, channels == 4 ? line[i + 3] / 255f : 1f);
                }
                previous = line;
            }
            return true;
        }

        static void Unfilter(int filter, byte[] line, byte[] previous, int bpp)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int left = i >= bpp ? line[i - bpp] : 0, up = previous[i], upLeft = i >= bpp ? previous[i - bpp] : 0;
                int predictor;
                switch (filter)
                {
                    case 1: predictor = left; break;
                    case 2: predictor = up; break;
                    case 3: predictor = (left + up) / 2; break;
                    case 4:
                        int p = left + up - upLeft, pa = Math.Abs(p - left), pb = Math.Abs(p - up), pc = Math.Abs(p - upLeft);
                        predictor = pa <= pb && pa <= pc ? left : pb <= pc ? up : upLeft;
                        break;
                    default: predictor = 0; break;
                }
                line[i] = (byte)(line[i] + predictor);
            }
        }

        static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var head = new byte[4];
            BigEndian(head, 0, body.Length);
            s.Write(head);
            byte[] typed = new byte[4 + body.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
            body.CopyTo(typed, 4);
            s.Write(typed);
            var crc = new byte[4];
            BigEndian(crc, 0, (int)Crc32(typed));
            s.Write(crc);
        }

        static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void BigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static int ReadBigEndian(byte[] buffer, int offset)
        {
            return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
        }
    }

    public sealed class Sprite : Object { }

    public static class ScreenCapture
    {
        /// <summary>Nothing is drawn: a blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() { return new Texture2D(Screen.width, Screen.height); }
    }
}

// Plain stand-in for the Unity engine: Texture, Texture2D (pixels kept in memory, EncodeToPNG writes a real PNG),
// RenderTexture (a pixel buffer a camera clears to its background colour), TextAsset.
namespace UnityEngine
{
	/// <summary>
	/// Textures keep Color32 pixels row by row, starting from the bottom row. Texture2D writes
	/// those pixels and can read them from the active render texture, and EncodeToPNG turns them
	/// into real PNG bytes.
	/// </summary>
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }

		internal Color32[] m_Pixels = new Color32[0];
		internal void Allocate(int w, int h) { width = w; height = h; m_Pixels = new Color32[w * h]; }
		internal void Fill(Color c)
		{
			if (m_Pixels.Length != width * height) m_Pixels = new Color32[width * height];
			Color32 p = c;
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = p;
		}
	}

	public class Texture2D : Texture
	{
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		/// <summary>
		/// Writes outside the texture are dropped here, whereas Unity clamps or repeats the
		/// coordinates according to the wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing here, since the pixels already live in memory; Unity uploads them to the
		/// graphics card.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		// Copies from the active render texture (or the blank screen) into this texture at destX, destY.
		public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color32 c = new Color32(0, 0, 0, 255);
					if (rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height && rt.m_Pixels.Length == rt.width * rt.height)
						c = rt.m_Pixels[sy * rt.width + sx];
					SetPixel(destX + x, destY + y, c);
				}
		}

		// Takes the image size from a PNG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			// Only PNG data loads here, and the pixels stay blank; Unity also decodes JPEG and
			// fills in the pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Allocate(BigEndian(data, 16), BigEndian(data, 20));
			return true;
		}
		static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

		// A real PNG: 8-bit RGB (RGB24) or RGBA, rows top first, filter 0, zlib-compressed.
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
			int bpp = alpha ? 4 : 3;
			byte[] raw = new byte[height * (width * bpp + 1)];
			int k = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
					if (alpha) raw[k++] = c.a;
				}
			}
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
				zs.Write(raw, 0, raw.Length);
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width); PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFFu;
			crc = Crc(crc, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length);
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
		}

		static uint[] s_CrcTable;
		static uint Crc(uint crc, byte[] d, int start, int count)
		{
			if (s_CrcTable == null)
			{
				s_CrcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int b = 0; b < 8; b++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					s_CrcTable[n] = c;
				}
			}
			for (int i = start; i < start + count; i++) crc = s_CrcTable[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		// For the host and the data files: the asset's bytes.
		public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
		public byte[] bytes => (byte[])m_Bytes.Clone();
	}
}

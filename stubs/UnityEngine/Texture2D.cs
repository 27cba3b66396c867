// Stand-in for the Unity engine (UnityEngine.Texture2D): a pixel array in memory; LoadImage reads a PNG or JPEG
// header for the size and decodes no pixels.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private int m_width;
		private Color[] m_pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
			: this(width, height, textureFormat, mipChain, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			Resize(width, height);
		}

		public int width => m_width;

		public void SetPixel(int x, int y, Color color)
		{
			m_pixels[y * m_width + x] = color;
		}

		/// <summary>Uploads the pixels to the GPU in the engine; nothing to do here.</summary>
		public void Apply()
		{
		}

		/// <summary>Takes the size of a PNG or JPEG image; false (texture unchanged) for any other data.</summary>
		public bool LoadImage(byte[] data)
		{
			if (!TryReadPngSize(data, out int imageWidth, out int imageHeight) && !TryReadJpegSize(data, out imageWidth, out imageHeight))
			{
				return false;
			}
			Resize(imageWidth, imageHeight);
			return true;
		}

		private void Resize(int newWidth, int newHeight)
		{
			m_width = newWidth;
			m_pixels = new Color[newWidth * newHeight];
		}

		private static bool TryReadPngSize(byte[] data, out int imageWidth, out int imageHeight)
		{
			imageWidth = 0;
			imageHeight = 0;
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			// The IHDR chunk comes first: width and height are big-endian at bytes 16 and 20.
			imageWidth = ReadBigEndian(data, 16, 4);
			imageHeight = ReadBigEndian(data, 20, 4);
			return true;
		}

		private static bool TryReadJpegSize(byte[] data, out int imageWidth, out int imageHeight)
		{
			imageWidth = 0;
			imageHeight = 0;
			if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
			{
				return false;
			}
			int position = 2;
			while (position + 9 < data.Length && data[position] == 0xFF)
			{
				byte marker = data[position + 1];
				int segmentLength = ReadBigEndian(data, position + 2, 2);
				// Start-of-frame markers (C0–CF except C4, C8, CC) hold the height and then the width.
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					imageHeight = ReadBigEndian(data, position + 5, 2);
					imageWidth = ReadBigEndian(data, position + 7, 2);
					return true;
				}
				position += 2 + segmentLength;
			}
			return false;
		}

		private static int ReadBigEndian(byte[] data, int offset, int count)
		{
			int result = 0;
			for (int i = 0; i < count; i++)
			{
				result = (result << 8) | data[offset + i];
			}
			return result;
		}
	}
}

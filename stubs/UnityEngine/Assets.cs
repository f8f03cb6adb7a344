// Stand-in for the engine (UnityEngine): Material, Texture, Texture2D and AudioClip, blank placeholders.
namespace UnityEngine
{
	public class Material : Object
	{
		[SerializeField]
		Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Keeps only its size and format; pixels are not stored.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		// Takes the size from a PNG's header; false for anything else.
		public bool LoadImage(byte[] data)
		{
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
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
			{
				return false;
			}
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			format = TextureFormat.RGBA32;
			return true;
		}

		public void SetPixel(int x, int y, Color color)
		{
		}

		public void SetPixels(Color[] colors)
		{
		}

		public void Apply()
		{
		}
	}

	public class AudioClip : Object
	{
		[SerializeField]
		float m_Length = 1f;

		// Seconds.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}
	}
}

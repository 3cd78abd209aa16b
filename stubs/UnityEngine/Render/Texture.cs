// Stand-in for the Unity engine's Texture, Texture2D, TextureFormat and Sprite (not the engine's code):
// images hold their size and pixels; nothing is uploaded or drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		/// <summary>A blank 1x1 texture (also what Resources.Load gives for a missing image).</summary>
		public Texture2D() : this(1, 1, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}

		public TextureFormat format { get; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		/// <summary>Sends the pixels to the graphics card: there is none, so they just stay held.</summary>
		public void Apply() { }
	}

	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	/// <summary>Stand-in for the engine's Sprite: an image by name (Resources.Load gives blank ones).</summary>
	public class Sprite : Object { }
}

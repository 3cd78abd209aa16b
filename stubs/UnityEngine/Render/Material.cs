// Stand-in for the Unity engine's Material (not the engine's code): holds a shader and its main settings.
namespace UnityEngine
{
	public class Material : Object
	{
		/// <summary>A blank material (also what Resources.Load gives for a missing one).</summary>
		public Material() { }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}
		/// <summary>A material from shader source text; the shader is held by its source.</summary>
		public Material(string contents) { shader = new Shader { name = contents }; }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }

		/// <summary>Makes this material's pass the one that GL draws with; nothing draws, so it only reports success.</summary>
		public bool SetPass(int pass) => true;
	}

	/// <summary>Stand-in for the engine's Shader: a name only.</summary>
	public class Shader : Object
	{
		/// <summary>No shader programs exist here, so every name finds a blank shader of that name.</summary>
		public static Shader Find(string name) => new Shader { name = name };
	}
}

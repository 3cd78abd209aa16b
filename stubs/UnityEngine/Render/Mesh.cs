// Stand-in for the Unity engine's Mesh and Light (not the engine's code): values held only.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];

		/// <summary>Reading gives a copy, and setting stores a copy, as in the engine.</summary>
		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}
}

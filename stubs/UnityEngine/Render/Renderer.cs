// Stand-in for the Unity engine's Renderer (not the engine's code): holds its drawing settings; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// Not copied by Instantiate: a copy makes its own material on first use, as in the engine.
		[System.NonSerialized] bool ownMaterial;

		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own material: the first read makes a copy of the shared one.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial || sharedMaterial == null)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	/// <summary>Stand-in for the engine's MeshRenderer.</summary>
	public class MeshRenderer : Renderer { }
}

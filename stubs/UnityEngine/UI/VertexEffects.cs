// Stand-in for the Unity engine's UIVertex and BaseVertexEffect (not the engine's code): an effect
// that rewrites the vertices of its object's graphic (Graphic.RebuildAll hands them over each frame).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.UI
{
	public abstract class BaseVertexEffect : UIBehaviour
	{
		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}

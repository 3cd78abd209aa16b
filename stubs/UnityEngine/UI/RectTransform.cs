// Stand-in for the Unity engine's RectTransform (not the engine's code): the transform of a UI
// object, with a size and a pivot; its rect is the box of that size placed around the pivot.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

		public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

		public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
	}
}

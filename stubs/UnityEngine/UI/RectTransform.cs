// Stand-in for the Unity engine's RectTransform (not the engine's code): the transform of a UI
// object, with a size; its rect is the box of that size around its pivot, which is the centre.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

		public Rect rect => new Rect(-0.5f * m_SizeDelta.x, -0.5f * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
	}
}

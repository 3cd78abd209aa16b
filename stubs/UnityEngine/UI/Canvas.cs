// Stand-in for the Unity engine's Canvas (not the engine's code): holds its sorting settings;
// nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private bool m_OverrideSorting;

		public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

		public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
	}
}

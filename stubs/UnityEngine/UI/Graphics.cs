// Stand-in for the Unity engine's UI Graphic, Text, Image and GraphicRaycaster (not the engine's
// code): they hold what they would show; nothing is drawn or hit-tested.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public Color color { get => m_Color; set => m_Color = value; }

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		[SerializeField] private string m_Text = "";

		public string text { get => m_Text; set => m_Text = value; }
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}

// Stand-in for the Unity engine's UI Graphic, Text, Image and GraphicRaycaster (not the engine's
// code): they hold what they would show; nothing is drawn or hit-tested.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public Color color { get => m_Color; set => m_Color = value; }

		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>The canvases' update before the cameras render: each active graphic with vertex effects on
		/// its object builds its mesh, the quad of its rect in its colour, and hands it to them in turn (nothing
		/// draws it, so no other graphic builds one).</summary>
		internal static void RebuildAll()
		{
			foreach (Graphic g in Object.FindObjectsOfType<BaseVertexEffect>().Select(e => e.GetComponent<Graphic>()).Where(g => g != null && g.IsActive()).Distinct())
			{
				Rect r = g.rectTransform != null ? g.rectTransform.rect : new Rect();
				List<UIVertex> vertices = new List<UIVertex>();
				foreach (Vector2 p in new[] { new Vector2(r.x, r.y), new Vector2(r.x, r.y + r.height), new Vector2(r.x + r.width, r.y + r.height), new Vector2(r.x + r.width, r.y) })
					vertices.Add(new UIVertex { position = p, color = g.color });
				foreach (BaseVertexEffect e in g.gameObject.components.OfType<BaseVertexEffect>().ToList()) e.ModifyVertices(vertices);
			}
		}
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

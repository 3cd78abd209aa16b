// Stand-in for the Unity engine's immediate-mode drawing (GUI, GUIStyle, Graphics, GL, Gizmos, Event)
// (not the engine's code): nothing is drawn, so the drawing calls do nothing and settings are held.
namespace UnityEngine
{
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public RectOffset border { get; set; } = new RectOffset();
	}

	/// <summary>Edge sizes in pixels (a GUIStyle's border).</summary>
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { }
	}

	public static class GL
	{
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>The GUI event being handled. Whoever calls OnGUI sets current; it starts as a Repaint.</summary>
	public class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Repaint };

		public EventType type { get; set; }
	}

	public enum EventType { Repaint = 7 }
}

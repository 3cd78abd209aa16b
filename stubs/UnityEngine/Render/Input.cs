// Stand-in for the Unity engine's Input (not the engine's code): the mouse, touches and keys of the
// current frame, all set by the host.
//
// Host API:
//   Input.SetMouse(Vector3 position, bool down)  moves the mouse; pressing button 0 makes
//                                                GetMouseButtonDown(0) true this frame.
//   Input.SetKey(KeyCode key, bool down)         presses or releases a key (GetKeyDown this frame).
//   Input.SetTouches(params Touch[] touches)     the touches of this frame, as given.
//   Input.Tap(Vector2 position)                  a one-finger tap and left click: pressed (TouchPhase.Began,
//                                                button down) this frame, released (TouchPhase.Ended,
//                                                button up) the next frame, gone the frame after.
//   Input.EndFrame()                             called once after each frame: clears this frame's downs,
//                                                turns Began touches into Stationary, drops Ended and
//                                                Canceled ones, and lets a pending tap release.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static bool tapPending;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];

		public static void SetMouse(Vector3 position, bool down)
		{
			mousePosition = position;
			if (down && buttons.Add(0)) buttonsDown.Add(0);
			if (!down) buttons.Remove(0);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key)) keysDown.Add(key);
			if (!down) keys.Remove(key);
		}

		public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();

		public static void Tap(Vector2 position)
		{
			SetMouse(position, true);
			SetTouches(new Touch { position = position, phase = TouchPhase.Began, tapCount = 1 });
			tapPending = true;
		}

		public static void EndFrame()
		{
			buttonsDown.Clear(); keysDown.Clear();
			List<Touch> next = new List<Touch>();
			foreach (Touch t in current)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.deltaPosition = Vector2.zero;
				if (tapPending) n.phase = TouchPhase.Ended;
				else if (n.phase == TouchPhase.Began || n.phase == TouchPhase.Moved) n.phase = TouchPhase.Stationary;
				next.Add(n);
			}
			current = next.ToArray();
			if (tapPending) { tapPending = false; SetMouse(mousePosition, false); }
		}
	}

	/// <summary>Stand-in for the engine's Touch: one finger on the screen.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>Stand-in for the engine's KeyCode (the keys used here, with the engine's numbers).</summary>
	public enum KeyCode { Escape = 27 }
}

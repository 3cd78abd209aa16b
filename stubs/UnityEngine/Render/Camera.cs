// Stand-in for the Unity engine's Camera (not the engine's code). Nothing is rendered; the camera
// gives one fixed perspective projection from its transform, its vertical field of view and the
// Screen size, so the points it gives for world positions and the rays it casts from screen points agree.
// Screen points are pixels from the bottom left; their z is the distance along the view direction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first enabled camera on an active GameObject tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		/// <summary>The camera rendering right now: set only while RenderAll runs.</summary>
		public static Camera current { get; set; }

		/// <summary>The frame's rendering, which draws nothing: each enabled camera on an active object is in
		/// turn the current camera while the enabled scripts that have OnWillRenderObject, on an object whose
		/// renderer stands in its view, get that message.</summary>
		internal static void RenderAll()
		{
			MonoBehaviour[] scripts = FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && WillRender(b.GetType())).ToArray();
			if (scripts.Length == 0) return;
			foreach (Camera cam in FindObjectsOfType<Camera>())
			{
				if (!cam.enabled) continue;
				current = cam;
				foreach (MonoBehaviour b in scripts)
				{
					Renderer r = b.GetComponent<Renderer>();
					if (r == null) continue;
					Vector3 v = cam.WorldToViewportPoint(r.transform.position);
					if (v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) EngineHost.CallMethod(b, "OnWillRenderObject", null, 0, false);
				}
				current = null;
			}
		}

		static readonly Dictionary<Type, bool> willRender = new Dictionary<Type, bool>();

		static bool WillRender(Type type)
		{
			if (!willRender.TryGetValue(type, out bool has))
				willRender[type] = has = type.GetMethod("OnWillRenderObject", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
			return has;
		}

		// Half the view's height and width at distance 1.
		float HalfH => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float HalfW => HalfH * aspect;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = p.z;
			return new Vector3(0.5f + p.x / (z * HalfW) * 0.5f, 0.5f + p.y / (z * HalfH) * 0.5f, z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>The ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 d = transform.rotation * ViewDirection(position);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Ray ScreenPointToRay(Vector3 position) =>
			ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));

		// The camera-space direction through a viewport point, scaled to depth 1.
		Vector3 ViewDirection(Vector3 viewport) =>
			new Vector3((viewport.x * 2f - 1f) * HalfW, (viewport.y * 2f - 1f) * HalfH, 1f);
	}
}

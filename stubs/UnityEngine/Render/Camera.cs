// Stand-in for the Unity engine's Camera (not the engine's code). Nothing is rendered; the camera
// gives one fixed perspective projection from its transform, its vertical field of view and the
// Screen size, so the points it gives for world positions and the rays it casts from screen points agree.
// Screen points are pixels from the bottom left; their z is the distance along the view direction.
using System;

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

		/// <summary>The camera rendering right now: none, since nothing renders (a host may set one).</summary>
		public static Camera current { get; set; }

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

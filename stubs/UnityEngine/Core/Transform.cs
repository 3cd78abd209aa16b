// Stand-in for the Unity engine's Transform (not the engine's code): parent and children, sibling
// order, Find by name or path, and position, rotation and scale, local and in the world (through
// the parents' position, rotation and scale), with LookAt, Translate, Rotate and the direction
// helpers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		protected Transform() { }

		// A RectTransform put in place of the Transform takes its place in the hierarchy.
		internal void TakeOver(Transform old)
		{
			localPos = old.localPos;
			localRot = old.localRot;
			localScl = old.localScl;
			parentT = old.parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentT = this;
			old.children.Clear();
			old.parentT = null;
		}

		public Transform parent
		{
			get => parentT;
			set => SetParent(value, true);
		}

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			EngineHost.ChangeHierarchy(go, () =>
			{
				parentT?.children.Remove(this);
				parentT = parent;
				parent?.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// A child's name, or a path of names such as "panel/button".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : EngineHost.RootObjects.IndexOf(go);

		public void SetSiblingIndex(int index)
		{
			// Unity moves a root object among the scene's roots; this stub leaves a root where it
			// is.
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(System.Math.Clamp(index, 0, parentT.children.Count), this);
		}

		public Vector3 localPosition { get => localPos; set => localPos = value; }

		public Quaternion localRotation { get => localRot; set => localRot = value; }

		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 position
		{
			get => parentT != null ? parentT.TransformPoint(localPos) : localPos;
			set => localPos = parentT != null ? parentT.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => parentT != null ? parentT.rotation * localRot : localRot;
			set => localRot = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value;
		}

		public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, localScl) : localScl;

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentT != null ? parentT.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentT != null ? parentT.InverseTransformPoint(point) : point;
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);

		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
	}
}

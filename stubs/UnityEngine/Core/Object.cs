// Stand-in for the Unity engine's Object (not the engine's code): the base of every engine object.
// It has a name and an id, compares equal to null once destroyed (and converts to false), and holds
// Destroy, Instantiate (copies a GameObject tree with its components, remapping references inside
// the copy) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Engine objects here count as null once flagged destroyed, and Instantiate rebuilds a
	/// GameObject tree by reflection, copying saved fields and pointing references inside the tree
	/// at their copies.
	/// </summary>
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string ownName;
		internal bool destroyed;

		public virtual string name { get => ownName; set => ownName = value; }

		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

		public override int GetHashCode() => id;

		// Destroyed at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// For a child object, or a component on one, this marks its root as kept, while Unity
			// accepts only root objects and just logs a warning for the others.
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		// The loaded components of that type on active objects.
		public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			return copy;
		}
	}

	// Copies the way the engine copies an object: a GameObject tree gets new objects and new
	// components whose saved (public or [SerializeField]) fields take the original's values; engine
	// components copy all their fields. References to objects inside the copied tree, also inside
	// arrays, lists and [Serializable] classes, point to their copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				// An object that is neither a GameObject nor a component is copied with all its
				// fields as they stand, where Unity copies only its serialized fields.
				Object plain = original.ShallowCopy();
				plain.destroyed = false;
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, map);
			copy.name = root.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			EngineHost.ActivateTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, src.transform.GetType());
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = dst.Attach(c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)n).on = b.on;
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParent(dt, false);
			}
			return dst;
		}

		static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);

		static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

		internal static bool Saved(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		// A [Serializable] class of the game or the engine (not a library collection or the like).
		internal static bool IsSerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !IsLibrary(t);

		static bool IsLibrary(Type t) => t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System");

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = src.GetType(); !IsCore(t); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && !Saved(f))) continue;
					if (CopyValue(f.GetValue(src), engine, map, depth, out object v)) f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, bool engine, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// A null field of a [Serializable] class type stays null in the copy, while Unity's
			// serializer gives the copy a new instance; a saved delegate field keeps the same
			// delegate, though Unity does not serialize delegates.
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate || v is Type) return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out Object m)) result = m;
				return true;
			}
			if (depth > 10) return false;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (CopyValue(a.GetValue(i), engine, map, depth + 1, out object e)) na.SetValue(e, i);
				result = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					if (CopyValue(item, engine, map, depth + 1, out object e)) nl.Add(e);
				result = nl;
				return true;
			}
			if (engine && v is IDictionary d)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry en in d)
					if (CopyValue(en.Value, engine, map, depth + 1, out object e)) nd[en.Key] = e;
				result = nd;
				return true;
			}
			if (IsSerializableClass(t) || (engine && IsEngine(t)))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				try { n = Activator.CreateInstance(t, true); } catch (MissingMethodException) { }
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (!IsEngine(bt) && !Saved(f))) continue;
						if (CopyValue(f.GetValue(v), IsEngine(bt), map, depth + 1, out object e)) f.SetValue(n, e);
					}
				result = n;
				return true;
			}
			return engine;
		}
	}
}

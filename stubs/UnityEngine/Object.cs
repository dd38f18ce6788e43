// Stand-in for the Unity engine: UnityEngine.Object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return GetInstanceID(); }

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }
		/// <summary>
		/// The delay t is ignored and the object is queued at once, unlike Unity, which destroys it
		/// after t seconds.
		/// </summary>
		public static void Destroy(Object obj, float t) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub, while Unity keeps the object alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Engine.Clone(go);
			if (original is Component c)
			{
				GameObject clone = Engine.Clone(c.gameObject);
				return clone.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
			}
			// Any other kind of object is returned itself, not copied as Unity copies it.
			return original;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			T clone = Instantiate(original);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null) go.transform.SetParent(parent, false);
			return clone;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T t) found.Add(t);
				foreach (Component c in go.GetComponents<Component>())
					if (c is T tc) found.Add(tc);
			}
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name { get; internal set; } }

	// Scenes have no content here: loading one only makes it the active one.
	public static class SceneManager
	{
		private static string _active = string.Empty;
		public static Scene GetActiveScene() { return new Scene { name = _active }; }
		public static void LoadScene(string sceneName) { _active = sceneName; }
		internal static void Reset() { _active = string.Empty; }
	}
}

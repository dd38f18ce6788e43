// The stand-in's own host interface, not Unity's: RunFrame runs one frame of the scene, Reset
// clears everything, for the player and the tests, and Quit ends the application. The rest of this file is the engine's inner work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<Object> _toDestroy = new List<Object>();
		private static readonly HashSet<Component> _awoken = new HashSet<Component>();
		private static readonly HashSet<Component> _started = new HashSet<Component>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static int _fillDepth;

		// Runs one frame: Start, Update, coroutines, LateUpdate, then the destroys asked for.
		public static void RunFrame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (Component c in Live()) if (_started.Add(c)) Call(c, "Start", null, false);
			foreach (Component c in Live()) Call(c, "Update", null, false);
			foreach (Component c in Live())
				if (c is MonoBehaviour mb)
				{
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (Runs(mb))
						{
							try { co.Step(); }
							catch (Exception e) { co.done = true; Debug.LogException(e); }
						}
					mb.coroutines.RemoveAll(co => co.done);
				}
			foreach (Component c in Live()) Call(c, "LateUpdate", null, false);
			FlushDestroys();
			Input.EndFrame();
		}

		// Destroys every object and clears the clock, the keys, the resource cache and the prefs.
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
			_objects.Clear();
			_toDestroy.Clear();
			_awoken.Clear();
			_started.Clear();
			Time.Reset();
			Application.Reset();
			UnityEngine.SceneManagement.SceneManager.Reset();
			Input.EndFrame();
			Resources.Clear();
			PlayerPrefs.Clear();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		// The application ends: as Unity does then, the prefs are saved.
		public static void Quit() { PlayerPrefs.Save(); }

		// Requests sent through WWW that have not finished.
		public static int PendingRequests { get { return WWW.pending; } }

		internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(go => !go.destroyed).ToArray(); }

		private static bool Runs(Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		private static Component[] Live()
		{
			return _objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(c => _awoken.Contains(c) && Runs(c)).ToArray();
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void Added(Component c)
		{
			FillFields(c);
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		private static void Wake(Component c)
		{
			if (!_awoken.Add(c)) return;
			Call(c, "Awake", null, false);
			if (Runs(c)) Call(c, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>(true).ToArray())
			{
				if (nowActive && c.gameObject.activeInHierarchy)
				{
					if (_awoken.Contains(c)) { if (Runs(c)) Call(c, "OnEnable", null, false); }
					else Wake(c);
				}
				else if (!nowActive && _awoken.Contains(c))
				{
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
					Call(c, "OnDisable", null, false);
				}
			}
		}

		internal static void QueueDestroy(Object obj) { if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj); }

		private static void FlushDestroys()
		{
			while (_toDestroy.Count > 0)
			{
				Object obj = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = go.transform.destroyed = true;
				go.transform.parent = null;
				_objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (_awoken.Contains(c))
				{
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
					if (Runs(c)) Call(c, "OnDisable", null, false);
					Call(c, "OnDestroy", null, false);
				}
				c.destroyed = true;
				_awoken.Remove(c);
				_started.Remove(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// Calls a method by name, public or not, with no argument or one; a string argument is
		// converted to the parameter's type. A method returning IEnumerator runs as a coroutine.
		// What the method throws is logged, as Unity does, and the frame goes on.
		internal static bool Call(Component c, string method, object arg, bool withArg)
		{
			MethodInfo m = Find(c.GetType(), method, withArg && arg != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args[0] = arg is string s && pt != typeof(string) && pt != typeof(object)
					? (pt.IsEnum ? Enum.Parse(pt, s) : Convert.ChangeType(s, pt, System.Globalization.CultureInfo.InvariantCulture))
					: arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		private static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			if (_methods.TryGetValue(key, out MethodInfo best)) return best;
			for (Type t = type; t != null && best == null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethod && n <= 1 && (best == null || (n == 1) == withArg)) best = m;
				}
			_methods[key] = best;
			return best;
		}

		// The scene's part: each serialized field that is a GameObject or a component and still null
		// gets the object of the field's name below it (a prefab's nested part), else a blank child
		// named after the field; such an array gets five (the intro's textures need five); a curve
		// gets a straight one from 0 to 1.
		private static void FillFields(Component c)
		{
			if (_fillDepth > 3) return;
			_fillDepth++;
			try
			{
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					if (f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && IsSceneType(ft.GetElementType()))
					{
						Array array = Array.CreateInstance(ft.GetElementType(), 5);
						for (int i = 0; i < 5; i++) array.SetValue(Blank(c.gameObject, f.Name + i, ft.GetElementType()), i);
						f.SetValue(c, array);
					}
					else if (IsSceneType(ft)) f.SetValue(c, Blank(c.gameObject, f.Name, ft));
					else if (ft == typeof(AnimationCurve)) f.SetValue(c, AnimationCurve.Linear(0f, 0f, 1f, 1f));
				}
			}
			finally { _fillDepth--; }
		}

		private static bool IsSceneType(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
		}

		private static object Blank(GameObject owner, string name, Type type)
		{
			Transform t = Descendant(owner.transform, name);
			GameObject child = t != null ? t.gameObject : new GameObject(name);
			if (t == null) child.transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return child;
			return child.GetComponent(type) ?? (type == typeof(Transform) ? child.transform : child.AddComponent(type));
		}

		// The nearest object of that name below t, breadth first.
		private static Transform Descendant(Transform t, string name)
		{
			Queue<Transform> queue = new Queue<Transform>(t.children);
			while (queue.Count > 0)
			{
				Transform c = queue.Dequeue();
				if (c.name == name) return c;
				foreach (Transform g in c.children) queue.Enqueue(g);
			}
			return null;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		// Object.Instantiate: copies the hierarchy and the serialized fields, pointing references
		// within the copied hierarchy at their copies, then wakes the copy in the scene.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component src) || src is Transform) continue;
				foreach (FieldInfo f in SerializedFields(src.GetType()))
				{
					object value = f.GetValue(src);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					else if (value is Array a && IsSceneType(a.GetType().GetElementType()))
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) b.SetValue(m, i);
						value = b;
					}
					f.SetValue(pair.Value, value);
				}
			}
			foreach (Component c in copy.GetComponentsInChildren<Component>(true)) if (!(c is Transform)) FillFields(c);
			foreach (Component c in copy.GetComponentsInChildren<Component>(true)) if (c.gameObject.activeInHierarchy) Wake(c);
			return copy;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.layer = src.layer;
			if (!src.activeSelf) dst.SetActive(false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(dst.transform, false);
			return dst;
		}
	}
}

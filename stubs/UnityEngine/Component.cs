// Stand-in for the Unity engine: Component, Transform, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		/// <summary>
		/// This component keeps a tag of its own; in Unity, Component.tag reads and writes its
		/// GameObject's tag.
		/// </summary>
		public string tag { get; set; }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		// The world position, scales left aside.
		public Vector3 position { get { return _parent == null ? localPosition : _parent.position + localPosition; } }

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// This throws for an object with no parent, whereas Unity also reorders root objects
		/// within the scene.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			_parent.children.Remove(this);
			_parent.children.Insert(System.Math.Min(index, _parent.children.Count), this);
		}
		/// <summary>
		/// Iterates a copy of the children, so adding or removing children mid-loop does not change
		/// the loop, unlike Unity's live enumeration.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>
		/// localPosition is left as it is even when worldPositionStays is true, whereas Unity then
		/// changes it to keep the world position.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (gameObject.activeInHierarchy != was) Engine.ActiveChanged(gameObject, !was);
		}

		// Finds a descendant by a path of child names separated by '/'.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		// Runs the method of that name, public or not, as a coroutine.
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo m = null;
			for (Type t = GetType(); m == null && t != null; t = t.BaseType)
				m = t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
			co.methodName = methodName;
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.Runs(routine)) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }
	}
}

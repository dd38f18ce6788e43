// Stand-in for the NGUI interface kit: EventDelegate and NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback _callback;

	public EventDelegate(Callback call) { _callback = call; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del._callback?.Invoke();
	}
}

public static class NGUITools
{
	// Instantiates the prefab under the parent, keeping the prefab's name and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go;
	}

	// A new child object of the parent carrying a new T.
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go.AddComponent<T>();
	}

	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

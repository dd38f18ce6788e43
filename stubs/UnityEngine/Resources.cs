// Stand-in for the Unity engine: Resources and the assets it gives. A prefab is read from a
// description, src/Resources/<path>.prefab, one line each: a bare type name is a component on the
// root; "path/to/child: TypeA, TypeB" makes that child (and the path to it) with those components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	// Art and audio are blank placeholders.
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Clear() { _cache.Clear(); }

		/// <summary>
		/// Does nothing and returns nothing here, unlike Unity, which frees assets no longer
		/// referenced and returns an operation to wait on.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			if (_cache.TryGetValue(path, out Object cached) && type.IsInstanceOfType(cached)) return cached;
			Object asset = Read(path, type);
			if (asset != null) { asset.name = Path.GetFileName(path); _cache[path] = asset; }
			return asset;
		}

		private static Object Read(string path, Type type)
		{
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".prefab")) return ReadPrefab(file + ".prefab");
			foreach (string ext in new[] { ".txt", ".bytes" })
				if (File.Exists(file + ext)) return new TextAsset { bytes = File.ReadAllBytes(file + ext) };
			// These types get a blank object for any path, even with no file, while Unity's Load
			// gives null for a path it cannot find.
			if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || type == typeof(AudioClip))
				return (Object)Activator.CreateInstance(type);
			return null;
		}

		private static GameObject ReadPrefab(string file)
		{
			GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file), true);
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0) continue;
				int colon = line.IndexOf(':');
				GameObject target = prefab;
				if (colon >= 0)
				{
					foreach (string part in line.Substring(0, colon).Trim().Split('/'))
					{
						Transform child = target.transform.Find(part);
						if (child == null)
						{
							child = new GameObject(part, true).transform;
							child.SetParent(target.transform, false);
						}
						target = child.gameObject;
					}
				}
				foreach (string typeName in line.Substring(colon + 1).Split(',').Select(t => t.Trim()).Where(t => t.Length > 0))
				{
					Type t = ComponentType(typeName);
					if (t != null) target.AddComponent(t);
					else Debug.LogError("Unknown component " + typeName + " in " + file);
				}
			}
			return prefab;
		}

		private static Type ComponentType(string name)
		{
			if (_types.TryGetValue(name, out Type found)) return found;
			found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
			return _types[name] = found;
		}
	}
}

// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	// No art ships: a load answers the prefab built from its view file where one ships (Views.cs), else
	// a blank placeholder asset; the same one for the same path and type.
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static Object Placeholder(string path, Type type)
		{
			return Placeholder(path, type, path);
		}

		internal static Object Placeholder(string path, Type type, string viewName)
		{
			if (type == null)
				type = typeof(Object);
			string key = type.FullName + "|" + path;
			Object o;
			if (loaded.TryGetValue(key, out o) && o)
				return o;
			string view = Views.FileOf(viewName);
			if (view != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
				o = FromView(path, type, view);
			else
				o = Make(path, type);
			if (o != null)
				loaded[key] = o;
			return o;
		}

		// The view's prefab, built once for its path; a typed load answers the root's component of that type.
		static Object FromView(string path, Type type, string view)
		{
			Object o;
			GameObject root;
			if (loaded.TryGetValue("view|" + path, out o) && o)
				root = (GameObject)o;
			else
				loaded["view|" + path] = root = Views.Build(view);
			if (type == typeof(Object) || type == typeof(GameObject))
				return root;
			Component c = root.GetComponent(type);
			if (c == null && !type.IsAbstract)
			{
				bool was = Scene.CreatingAsset;
				Scene.CreatingAsset = true;
				c = root.AddComponent(type);
				Scene.CreatingAsset = was;
			}
			return c;
		}

		static Object Make(string path, Type type)
		{
			string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				bool was = Scene.CreatingAsset;
				Scene.CreatingAsset = true;
				try
				{
					GameObject go = new GameObject(name);
					if (type == typeof(Object) || type == typeof(GameObject))
						return go;
					return type.IsAbstract ? null : go.AddComponent(type);
				}
				finally
				{
					Scene.CreatingAsset = was;
				}
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public static Object Load(string path)
		{
			return Placeholder(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Placeholder(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Placeholder(path, typeof(T));
		}

		public static Object[] LoadAll(string path)
		{
			// Always empty in this stub; Unity answers every asset found under the path.
			return new Object[0];
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Finishes before returning here; in Unity the unload runs over later frames.
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(loaded))
			{
				if ((object)kv.Value == assetToUnload)
					loaded.Remove(kv.Key);
			}
		}

		internal static void Reset()
		{
			loaded.Clear();
		}
	}

	public class AssetBundle : Object
	{
		string source;
		bool unloaded;

		internal static AssetBundle Open(string source)
		{
			AssetBundle b = new AssetBundle();
			b.source = source;
			b.name = source;
			return b;
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return System.IO.File.Exists(path) ? Open(path) : null;
		}

		public bool Contains(string name)
		{
			// True for any name until unloaded; Unity checks the bundle's actual contents.
			return !unloaded;
		}

		public Object Load(string name, Type type)
		{
			return unloaded ? null : Resources.Placeholder(source + "/" + name, type, name);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.loaded = Load(name, type);
			r.Complete();
			return r;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}

	public sealed class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool CleanCache()
		{
			// Clears nothing in this stub, while Unity deletes the cached bundles.
			return true;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.RunPlain(o, "Awake");
			Messages.RunPlain(o, "OnEnable");
			return o;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}

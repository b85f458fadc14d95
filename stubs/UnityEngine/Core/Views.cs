// Stand-in for the Unity engine (not the engine): see README.md.
//
// Views: no art ships, but a prefab that the code loads by path (Resources.Load) or by asset name
// (AssetBundle.Load) may ship as a view, a plain text file `<dataPath>/Resources/<path>.view`
// (src/Resources/ in the source tree) holding only the structure the code reads. Format:
//
//   # a comment; blank lines are skipped
//   Root | Component field=value field=value | Component
//   	Child | Component
//   		"Grand child" | GameObject active=false
//
// - One object a line, indented by one tab a level under the line above it; the first line is the
//   prefab's root. A name with spaces or '|' is quoted.
// - Each '|' part adds a component by its type's name (the game's, a plug-in's or the engine's)
//   and sets its fields or properties; the part `GameObject` sets the object itself (active,
//   layer, tag) and adds nothing.
// - A value is read by the member's type: a number, true/false, an enum member's name, a text
//   (a bare word or "quoted"), a vector or colour `(x,y,z[,w])`, a list `[v v ...]` for an
//   array or List, `{field=value ...}` for an object of a serializable class (`{}`: its defaults),
//   or, for an asset such as an AnimationClip, the asset's name (a blank placeholder of that name;
//   `Name:length` makes a clip of that length in seconds, with no curves). As the engine's serializer
//   gives them, a component's or object's serialized arrays, lists and serializable objects are
//   never null.
// - `@path` is an object of the same prefab by its path from the root (`@` alone: the root),
//   given as the GameObject, its Transform or its component of the member's type.
// - `@path:Method` in a list of NGUI EventDelegates (a button's onClick, a toggle's onChange...)
//   calls Method on the object's first MonoBehaviour that has it.
// References are resolved once every object and component of the view exists. As in the engine,
// only serialized fields are copied when the prefab is instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine.StandIn
{
	internal static class Views
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static Dictionary<string, Type> types;

		// The view's file for a load path or asset name, or null when none ships.
		internal static string FileOf(string path)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(Application.dataPath))
				return null;
			string file = Path.Combine(Application.dataPath, "Resources", path + ".view");
			return File.Exists(file) ? file : null;
		}

		// Builds the prefab's tree (an asset: not in the scene, no script runs) from the view file.
		internal static GameObject Build(string file)
		{
			List<KeyValuePair<GameObject, List<string>[]>> pending = new List<KeyValuePair<GameObject, List<string>[]>>();
			List<GameObject> levels = new List<GameObject>();
			GameObject root = null;
			bool was = Scene.CreatingAsset;
			Scene.CreatingAsset = true;
			try
			{
				foreach (string raw in File.ReadAllLines(file))
				{
					string trimmed = raw.Trim();
					if (trimmed.Length == 0 || trimmed[0] == '#')
						continue;
					int depth = 0;
					while (raw[depth] == '\t')
						depth++;
					List<List<string>> parts = Split(Tokens(trimmed));
					GameObject go = new GameObject(parts[0][0]);
					if (depth == 0)
					{
						if (root != null)
							throw new FormatException(file + ": a second root " + go.name);
						root = go;
					}
					else
					{
						if (depth > levels.Count)
							throw new FormatException(file + ": " + go.name + " is indented under no object");
						go.transform.parent = levels[depth - 1].transform;
					}
					levels.RemoveRange(depth, levels.Count - depth);
					levels.Add(go);
					parts.RemoveAt(0);
					foreach (List<string> part in parts)
					{
						if (part[0] != "GameObject")
							Serialized(go.AddComponent(TypeOf(part[0], file)), 0);
					}
					pending.Add(new KeyValuePair<GameObject, List<string>[]>(go, parts.ToArray()));
				}
				if (root == null)
					throw new FormatException(file + ": no object");
				foreach (KeyValuePair<GameObject, List<string>[]> p in pending)
				{
					foreach (List<string> part in p.Value)
					{
						object target = part[0] == "GameObject" ? (object)p.Key : p.Key.GetComponent(TypeOf(part[0], file));
						for (int i = 1; i < part.Count; )
						{
							if (i + 2 > part.Count || part[i + 1] != "=")
								throw new FormatException(file + ": " + p.Key.name + ": expected field=value at " + part[i]);
							string member = part[i];
							i += 2;
							Set(target, member, Node(part, ref i, file), root, file);
						}
					}
				}
			}
			finally
			{
				Scene.CreatingAsset = was;
			}
			return root;
		}

		// A line's tokens: words, "quoted texts" (kept with their opening quote), (vectors), and the marks | = [ ] { }.
		static List<string> Tokens(string line)
		{
			List<string> tokens = new List<string>();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '"')
				{
					sb.Append('"');
					for (i++; i < line.Length && line[i] != '"'; i++)
						sb.Append(line[i]);
				}
				else if (c == '(')
				{
					for (; i < line.Length && line[i] != ')'; i++)
						sb.Append(line[i]);
					sb.Append(')');
				}
				else if (char.IsWhiteSpace(c) || c == '|' || c == '=' || c == '[' || c == ']' || c == '{' || c == '}')
				{
					if (sb.Length > 0)
						tokens.Add(sb.ToString());
					sb.Length = 0;
					if (!char.IsWhiteSpace(c))
						tokens.Add(c.ToString());
				}
				else
					sb.Append(c);
			}
			if (sb.Length > 0)
				tokens.Add(sb.ToString());
			return tokens;
		}

		// The tokens split at '|'; a quoted name loses its quote.
		static List<List<string>> Split(List<string> tokens)
		{
			List<List<string>> parts = new List<List<string>> { new List<string>() };
			foreach (string t in tokens)
			{
				if (t == "|")
					parts.Add(new List<string>());
				else
					parts[parts.Count - 1].Add(t);
			}
			parts[0][0] = parts[0][0].TrimStart('"');
			return parts;
		}

		static Type TypeOf(string name, string file)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try { all = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
					foreach (Type t in all)
					{
						if (!typeof(Component).IsAssignableFrom(t))
							continue;
						types[t.FullName] = t;
						if (!types.ContainsKey(t.Name) || t.Namespace == null)
							types[t.Name] = t;
					}
				}
			}
			Type type;
			if (!types.TryGetValue(name, out type))
				throw new FormatException(file + ": no component type " + name);
			return type;
		}

		// A value at tokens[i] (i moves past it): a token, a List<object> for [...], or a
		// List<KeyValuePair<string, object>> for {...}.
		static object Node(List<string> tokens, ref int i, string file)
		{
			if (i >= tokens.Count)
				throw new FormatException(file + ": a value is missing");
			string t = tokens[i++];
			if (t == "[")
			{
				List<object> items = new List<object>();
				while (i < tokens.Count && tokens[i] != "]")
					items.Add(Node(tokens, ref i, file));
				i++;
				return items;
			}
			if (t == "{")
			{
				List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
				while (i < tokens.Count && tokens[i] != "}")
				{
					if (i + 2 > tokens.Count || tokens[i + 1] != "=")
						throw new FormatException(file + ": expected field=value at " + tokens[i]);
					string member = tokens[i];
					i += 2;
					fields.Add(new KeyValuePair<string, object>(member, Node(tokens, ref i, file)));
				}
				i++;
				return fields;
			}
			return t;
		}

		// As the engine's serializer gives them: a serialized field of an array, List or serializable
		// class is never null (an empty array or list, a new object with the same rule).
		static object Serialized(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsInitOnly || f.GetValue(o) != null)
						continue;
					if (ft.IsArray && ft.GetArrayRank() == 1)
						f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(o, Activator.CreateInstance(ft));
					else if (depth < 4 && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(o, Serialized(Activator.CreateInstance(ft), depth + 1));
				}
			}
			return o;
		}

		static void Set(object target, string member, object value, GameObject root, string file)
		{
			if (target is GameObject && member == "active")
			{
				((GameObject)target).SetActive((string)value == "true");
				return;
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Value(f.FieldType, value, root, file));
					return;
				}
				PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Value(p.PropertyType, value, root, file));
					return;
				}
			}
			throw new FormatException(file + ": " + target.GetType().Name + " has no member " + member);
		}

		static object Value(Type type, object value, GameObject root, string file)
		{
			List<object> list = value as List<object>;
			if (list != null)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (object v in list)
					items.Add(Value(element, v, root, file));
				if (!type.IsArray)
					return items;
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			List<KeyValuePair<string, object>> fields = value as List<KeyValuePair<string, object>>;
			if (fields != null)
			{
				object o = Serialized(Activator.CreateInstance(type, true), 0);
				foreach (KeyValuePair<string, object> f in fields)
					Set(o, f.Key, f.Value, root, file);
				return o;
			}
			if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
				return Value(type, new List<object> { value }, root, file);
			return One(type, (string)value, root, file);
		}

		static object One(Type type, string text, GameObject root, string file)
		{
			if (text.StartsWith("@"))
			{
				string path = text.Substring(1).Replace("\"", "");
				string method = null;
				int colon = path.IndexOf(':');
				if (colon >= 0)
				{
					method = path.Substring(colon + 1);
					path = path.Substring(0, colon);
				}
				Transform at = path.Length == 0 ? root.transform : root.transform.Find(path);
				if (at == null)
					throw new FormatException(file + ": no object " + path);
				if (method != null)
				{
					foreach (MonoBehaviour mb in at.GetComponents<MonoBehaviour>())
					{
						if (mb.GetType().GetMethod(method, Members, null, Type.EmptyTypes, null) != null)
							return Activator.CreateInstance(type, mb, method);
					}
					throw new FormatException(file + ": no script of " + path + " has " + method + "()");
				}
				if (type == typeof(GameObject))
					return at.gameObject;
				Component c = at.GetComponent(type);
				if (c == null)
					throw new FormatException(file + ": " + path + " has no " + type.Name);
				return c;
			}
			if (text.StartsWith("\""))
				text = text.Substring(1);
			if (type == typeof(AnimationClip) && text.Contains(":"))
			{
				string[] clip = text.Split(':');
				return new AnimationClip { name = clip[0], length = float.Parse(clip[1], CultureInfo.InvariantCulture) };
			}
			if (typeof(Object).IsAssignableFrom(type))
				return Resources.Load(text, type);
			if (type == typeof(string))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (text.StartsWith("("))
			{
				string[] n = text.Trim('(', ')').Split(',');
				float[] f = Array.ConvertAll(n, s => float.Parse(s, CultureInfo.InvariantCulture));
				if (type == typeof(Vector2))
					return new Vector2(f[0], f[1]);
				if (type == typeof(Color))
					return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
				return new Vector3(f[0], f[1], f[2]);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}

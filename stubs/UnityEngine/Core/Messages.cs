// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	// Finds and calls script messages (Awake, Update, SendMessage targets...) by name.
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Finds a parameterless method with this name.
		internal static MethodInfo Find(Type type, string name)
		{
			return Find(type, name, false, null);
		}

		// Finds a method with this name taking one parameter that accepts the value, else a parameterless one.
		internal static MethodInfo Find(Type type, string name, object value)
		{
			return Find(type, name, true, value == null ? null : value.GetType());
		}

		static MethodInfo Find(Type type, string name, bool oneArg, Type valueType)
		{
			string key = type.FullName + "|" + name + "|" + (oneArg ? (valueType == null ? "?" : valueType.FullName) : "");
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (int want = oneArg ? 1 : 0; want >= 0 && found == null; want--)
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition)
							continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length != want || want == 1 && valueType != null && !ps[0].ParameterType.IsAssignableFrom(valueType))
							continue;
						found = m;
						break;
					}
				}
			}
			cache[key] = found;
			return found;
		}

		// Calls the method, logging anything it throws; answers its result.
		internal static object Call(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// Calls a life-cycle message if the script has it; an IEnumerator result runs as a coroutine.
		internal static void Run(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return;
			IEnumerator routine = Call(target, m, null) as IEnumerator;
			if (routine != null)
				target.StartCoroutine(routine);
		}

		internal static void RunPlain(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m != null)
				Call(target, m, null);
		}

		// SendMessage to every script of one object; answers whether any had the method.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				MethodInfo m = Find(mb.GetType(), name, value);
				if (m == null)
					continue;
				any = true;
				IEnumerator routine = Call(mb, m, value) as IEnumerator;
				if (routine != null)
					mb.StartCoroutine(routine);
			}
			return any;
		}
	}
}

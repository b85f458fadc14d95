// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	// The objects of the running scene and the life cycle of their scripts.
	internal static class Scene
	{
		internal static List<GameObject> Objects = new List<GameObject>();
		internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> Coroutines = new List<Coroutine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static bool CreatingAsset;
		internal static bool Building;
		internal static int FixedSteps;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		internal static void Clear()
		{
			foreach (GameObject go in Objects.ToArray())
				go.destroyed = true;
			foreach (MonoBehaviour mb in Behaviours)
				mb.destroyed = true;
			Objects.Clear();
			Behaviours.Clear();
			Coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			CreatingAsset = false;
			Building = false;
		}

		// ---- activation ----

		static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children)
				Subtree(c, list);
		}

		// Runs a change of active state or parent and calls Awake/OnEnable/OnDisable where the change asks.
		internal static void ChangeHierarchy(GameObject top, Action change)
		{
			List<GameObject> nodes = new List<GameObject>();
			Subtree(top.transform, nodes);
			bool[] before = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
				before[i] = nodes[i].IsLive;
			change();
			if (Building)
				return;
			for (int i = 0; i < nodes.Count; i++)
			{
				GameObject go = nodes[i];
				bool now = go.IsLive;
				if (now == before[i])
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed)
						continue;
					if (now && go.IsLive)
						Activate(mb);
					else if (!now)
						Deactivate(mb, true);
				}
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Run(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.IsLive)
			{
				mb.enableCalled = true;
				Messages.Run(mb, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Messages.Run(mb, "OnDisable");
			}
			if (stopCoroutines)
				StopCoroutines(mb, c => true);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject == null || !mb.gameObject.IsLive || !mb.awoken || Building)
				return;
			if (mb.enabled)
				Activate(mb);
			else
				Deactivate(mb, false);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner.destroyed || owner.gameObject == null || !owner.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (ReferenceEquals(co.owner, owner) && match(co))
					Finish(co);
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			Coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			co.lastStep = Time.frameCount;
			co.lastFixedStep = FixedSteps;
			IEnumerator pushed = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					if (top != pushed)
						continue;
					// A nested routine that ended without yielding: the caller goes on next frame.
					co.wait = Wait.Frame;
					return;
				}
				object y = top.Current;
				co.waitFor = null;
				if (y is IEnumerator)
				{
					pushed = (IEnumerator)y;
					co.stack.Push(pushed);
					continue;
				}
				if (y is WaitForSeconds)
				{
					co.wait = Wait.Seconds;
					co.until = Time.time + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
					co.wait = Wait.EndOfFrame;
				else if (y is WaitForFixedUpdate)
					co.wait = Wait.Fixed;
				else if (y is Coroutine || y is WWW || y is AsyncOperation)
				{
					co.wait = Wait.Object;
					co.waitFor = y;
				}
				else
					co.wait = Wait.Frame;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.wait)
			{
				case Wait.Seconds:
					return Time.time >= co.until;
				case Wait.Object:
					if (co.waitFor is Coroutine)
						return ((Coroutine)co.waitFor).done;
					if (co.waitFor is WWW)
						return ((WWW)co.waitFor).isDone;
					return ((AsyncOperation)co.waitFor).isDone;
				default:
					return true;
			}
		}

		// Resumes the coroutines waiting in one phase of the frame.
		internal static void ResumeCoroutines(Wait phase)
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.done || phase == Wait.Frame && co.lastStep == Time.frameCount || phase == Wait.Fixed && co.lastFixedStep == FixedSteps)
					continue;
				bool waitsHere = phase == Wait.Frame ? (co.wait == Wait.Frame || co.wait == Wait.Seconds || co.wait == Wait.Object) : co.wait == phase;
				if (!waitsHere || !Ready(co))
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.IsLive)
				{
					Finish(co);
					continue;
				}
				Step(co);
			}
		}

		// ---- invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Exists(i => i.target == (object)target && (method == null || i.method == method));
		}

		internal static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due)
					continue;
				if (inv.target.destroyed)
				{
					invokes.Remove(inv);
					continue;
				}
				if (!inv.target.gameObject.IsLive)
					continue;
				if (inv.repeat > 0f)
					inv.due += inv.repeat;
				else
					invokes.Remove(inv);
				MethodInfo m = Messages.Find(inv.target.GetType(), inv.method);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else
					Messages.Call(inv.target, m, null);
			}
		}

		// ---- frame phases ----

		internal static void CallAll(string message, bool startPhase)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray())
			{
				if (mb.destroyed || !mb.enabled || !mb.awoken || mb.gameObject == null || !mb.gameObject.IsLive)
					continue;
				if (startPhase)
				{
					if (mb.started)
						continue;
					mb.started = true;
					Messages.Run(mb, "Start");
				}
				else if (mb.started)
					Messages.Run(mb, message);
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null)
				return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void RunPendingDestroys()
		{
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => now >= p.Value);
			pendingDestroys.RemoveAll(p => now >= p.Value);
			foreach (KeyValuePair<Object, float> p in due)
				DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> nodes = new List<GameObject>();
				Subtree(go.transform, nodes);
				foreach (GameObject n in nodes)
				{
					foreach (Component c in n.components.ToArray())
					{
						if (c is MonoBehaviour)
							Deactivate((MonoBehaviour)c, true);
					}
				}
				foreach (GameObject n in nodes)
				{
					foreach (Component c in n.components.ToArray())
						DestroyComponent(c);
					n.destroyed = true;
					Objects.RemoveAll(x => ReferenceEquals(x, n));
				}
				go.transform.SetParentRaw(null);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				if (comp is MonoBehaviour)
					Deactivate((MonoBehaviour)comp, true);
				DestroyComponent(comp);
				if (comp.gameObject != null)
					comp.gameObject.components.RemoveAll(x => ReferenceEquals(x, comp));
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, co => true);
				CancelInvokes(mb, null);
				if (mb.awoken)
					Messages.Run(mb, "OnDestroy");
				Behaviours.RemoveAll(x => ReferenceEquals(x, mb));
			}
			c.destroyed = true;
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
			{
				Object o = original.ShallowClone();
				o.destroyed = false;
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			bool wasBuilding = Building, wasAsset = CreatingAsset;
			Building = true;
			CreatingAsset = false;
			GameObject copy;
			try
			{
				copy = CloneTree(source.transform, null, map, created);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			finally
			{
				Building = wasBuilding;
				CreatingAsset = wasAsset;
			}
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform;
			t.localPosition = place ? position : source.transform.position;
			t.localRotation = place ? rotation : source.transform.rotation;
			t.localScale = source.transform.localScale;
			if (!Building)
			{
				foreach (GameObject go in created)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is MonoBehaviour && !c.destroyed && go.IsLive)
							Activate((MonoBehaviour)c);
					}
				}
			}
			return map[original];
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject s = src.gameObject;
			GameObject d = new GameObject(s.name);
			created.Add(d);
			d.tag = s.tag;
			d.layer = s.layer;
			d.activeFlag = s.activeFlag;
			d.keepOnLoad = false;
			Transform dt = d.transform;
			dt.SetParentRaw(parent);
			dt.localPosition = src.localPosition;
			dt.localRotation = src.localRotation;
			dt.localScale = src.localScale;
			map[s] = d;
			map[src] = dt;
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component added = d.AddComponent(c.GetType());
				if (added != null)
					map[c] = added;
			}
			foreach (Transform child in src.children)
				CloneTree(child, dt, map, created);
			return d;
		}

		static readonly Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();

		// The fields an instantiated copy takes over: every field of engine types, the serialized ones of scripts.
		static List<FieldInfo> FieldsToCopy(Type type)
		{
			List<FieldInfo> list;
			if (copiedFields.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engine)
					{
						bool serialized = (f.IsPublic && !f.IsNotSerialized) || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField");
						if (!serialized || !Serializable(f.FieldType))
							continue;
					}
					list.Add(f);
				}
			}
			copiedFields[type] = list;
			return list;
		}

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return true;
			// A type marked [Serializable] passes this check even when it is a library type such
			// as Dictionary<,>, and Remap hands such library objects back unchanged, so the clone
			// shares the source's dictionary. Unity's serializer skips dictionaries, so there the
			// clone keeps its own field value.
			return t.IsSerializable && !t.IsInterface && !t.IsAbstract;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsToCopy(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map, 0));
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Copies a field value for the clone: references into the copied tree point at the copies.
		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || depth > 6)
				return v;
			Object o = v as Object;
			if (o != null)
			{
				Object n;
				return map.TryGetValue(o, out n) ? n : v;
			}
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType && a.Rank == 1)
				{
					for (int i = 0; i < a.Length; i++)
						a.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				}
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					list.Add(Remap(e, map, depth + 1));
				return list;
			}
			if (t.IsSerializable && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
			{
				object copy = memberwiseClone.Invoke(v, null);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.FieldType.IsValueType && !f.IsInitOnly)
							f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
					}
				}
				return copy;
			}
			return v;
		}

		// ---- levels ----

		internal static void UnloadLevel()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			}
		}
	}

	internal enum Wait
	{
		Frame,
		Seconds,
		EndOfFrame,
		Fixed,
		Object
	}
}

// Stand-in for the NGUI plug-in: see README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// Calls either a delegate or a parameterless method found by name on a MonoBehaviour.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Execute()
	{
		Callback call = mMethodName == null ? mCallback : (mTarget == null ? null : Resolve(mTarget, mMethodName));
		if (call == null) return false;
		call();
		return true;
	}

	static Callback Resolve(MonoBehaviour target, string name)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (mi != null && mi.ReturnType == typeof(void)) return (Callback)Delegate.CreateDelegate(typeof(Callback), target, mi);
		}
		Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + name + "()");
		return null;
	}

	/// Runs every delegate of the list; a callback may change the list while it runs.
	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		foreach (EventDelegate del in copy) if (del != null) del.Execute();
	}

	static public EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	static public EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d.mCallback != null && d.mMethodName == null && d.mCallback.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// Adds the delegate unless one with the same target and method, or the same callback, is there.
	static public void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d.mTarget == ev.mTarget && d.mMethodName == ev.mMethodName && Equals(d.mCallback, ev.mCallback)) return;
		list.Add(ev);
	}

	static public bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].mCallback != null && list[i].mCallback.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

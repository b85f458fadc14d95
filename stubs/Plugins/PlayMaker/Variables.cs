// Stand-in for the PlayMaker plug-in: see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	// A named FSM variable; a variable slot with UseVariable set and no name is "None".
	public abstract class NamedVariable
	{
		public string Name = string.Empty;
		public bool UseVariable;

		public bool IsNone
		{
			get { return UseVariable && string.IsNullOrEmpty(Name); }
		}
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;
		public FsmFloat() { }
		public FsmFloat(string name) { Name = name; }
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	public class FsmInt : NamedVariable
	{
		public int Value;
		public FsmInt() { }
		public FsmInt(string name) { Name = name; }
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
		public FsmBool() { }
		public FsmBool(string name) { Name = name; }
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public class FsmString : NamedVariable
	{
		public string Value = string.Empty;
		public FsmString() { }
		public FsmString(string name) { Name = name; }
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmVector2 : NamedVariable
	{
		public Vector2 Value;
		public FsmVector2() { }
		public FsmVector2(string name) { Name = name; }
		public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value;
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	// Held only as static slots by the game; no member is read.
	public class FsmTexture : NamedVariable
	{
	}

	public class FsmAnimationCurve
	{
	}

	public class FsmOwnerDefault
	{
	}

	public class FsmVar
	{
	}

	public class FunctionCall
	{
	}

	// Named variables of one FSM, or the global ones. A name not yet known gets a new variable
	// with the default value (the authored variable assets are not loaded).
	public class FsmVariables
	{
		public static readonly FsmVariables GlobalVariables = new FsmVariables();

		readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

		public FsmFloat GetFsmFloat(string name)
		{
			return Get<FsmFloat>(name);
		}

		public FsmFloat FindFsmFloat(string name)
		{
			return Get<FsmFloat>(name);
		}

		T Get<T>(string name) where T : NamedVariable, new()
		{
			return (T)Get(typeof(T), name);
		}

		// The variable of that name and type, made with the default value when not yet known.
		public NamedVariable Get(Type type, string name)
		{
			NamedVariable v;
			if (!variables.TryGetValue(name, out v) || !type.IsInstanceOfType(v))
			{
				v = (NamedVariable)Activator.CreateInstance(type);
				v.Name = name;
				variables[name] = v;
			}
			return v;
		}
	}
}

// Stand-in for the PlayMaker plug-in: see README.md.
//
// FSM templates: the authored graphs are not loaded, but a PlayMakerFSM whose fsmTemplate names one
// builds its states from a plain text file `<dataPath>/Resources/<name>.fsm` (src/Resources/ in the
// source tree), holding only the states, actions and events the code names. Format:
//
//   # a comment; blank lines are skipped
//   start Idle                          the state entered at Start (else the first state)
//   global EventName -> State           a transition on the event from any state
//   state Name                          a state; the lines indented under it belong to it:
//   	EventName -> State                  a transition of the state
//   	ActionType field=value ...          an action (by its class name), its fields set after Reset
//
// A value is read by the field's type: a number, true/false, an enum member's name, a text (a bare
// word or "quoted"), a vector `(x,y[,z])`; the Fsm* variables take the same values, or `$name` for the
// FSM's variable of that name; an FsmEvent takes the event's name; a GameObject takes `@path`, an
// object under the FSM's owner by its path (`@` alone: the owner); an array `[v v ...]`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public static class FsmTemplate
	{
		static Dictionary<string, Type> actionTypes;

		// The template's file for a name, or null when none ships.
		public static string FileOf(string name)
		{
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(Application.dataPath))
				return null;
			string file = Path.Combine(Application.dataPath, "Resources", name + ".fsm");
			return File.Exists(file) ? file : null;
		}

		// Fills the FSM's states, start state and global transitions from the template's lines.
		public static void Load(Fsm fsm, GameObject owner, IEnumerable<string> lines)
		{
			List<FsmState> states = new List<FsmState>();
			List<FsmTransition> globals = new List<FsmTransition>();
			FsmState state = null;
			List<FsmStateAction> actions = null;
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == '#')
					continue;
				List<string> t = Tokens(line);
				bool inner = raw[0] == '\t' || raw[0] == ' ';
				if (!inner && t[0] == "start")
					fsm.StartState = t[1];
				else if (!inner && t[0] == "global")
					globals.Add(new FsmTransition(t[1], t[3]));
				else if (!inner && t[0] == "state")
				{
					if (state != null)
						state.Actions = actions.ToArray();
					state = new FsmState(t[1]);
					actions = new List<FsmStateAction>();
					states.Add(state);
				}
				else if (state == null)
					throw new FormatException("FSM template: a line under no state: " + line);
				else if (t.Count == 3 && t[1] == "->")
					state.On(t[0], t[2]);
				else
					actions.Add(MakeAction(fsm, owner, t));
			}
			if (state != null)
				state.Actions = actions.ToArray();
			fsm.States = states.ToArray();
			fsm.GlobalTransitions = globals.ToArray();
		}

		static FsmStateAction MakeAction(Fsm fsm, GameObject owner, List<string> t)
		{
			Type type = ActionType(t[0]);
			FsmStateAction action = (FsmStateAction)Activator.CreateInstance(type);
			action.Reset();
			// As the serializer would, every variable slot holds a variable.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (typeof(NamedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(action) == null)
					f.SetValue(action, Activator.CreateInstance(f.FieldType));
			}
			for (int i = 1; i < t.Count; i++)
			{
				int eq = t[i].IndexOf('=');
				if (eq <= 0)
					throw new FormatException("FSM template: " + t[0] + ": not a field=value: " + t[i]);
				string name = t[i].Substring(0, eq);
				FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null)
					throw new FormatException("FSM template: " + t[0] + " has no field " + name);
				f.SetValue(action, Value(fsm, owner, f.FieldType, t[i].Substring(eq + 1)));
			}
			return action;
		}

		static Type ActionType(string name)
		{
			if (actionTypes == null)
			{
				actionTypes = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type type in types)
					{
						if (type != null && !type.IsAbstract && typeof(FsmStateAction).IsAssignableFrom(type))
							actionTypes[type.Name] = type;
					}
				}
			}
			Type found;
			if (!actionTypes.TryGetValue(name, out found))
				throw new FormatException("FSM template: no action " + name);
			return found;
		}

		static object Value(Fsm fsm, GameObject owner, Type type, string text)
		{
			if (type.IsArray)
			{
				List<string> items = Tokens(text.Substring(1, text.Length - 2));
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					a.SetValue(Value(fsm, owner, type.GetElementType(), items[i]), i);
				return a;
			}
			if (type == typeof(FsmEvent))
				return new FsmEvent(text);
			if (typeof(NamedVariable).IsAssignableFrom(type))
			{
				if (text.StartsWith("$"))
					return fsm.Variables.Get(type, text.Substring(1));
				NamedVariable v = (NamedVariable)Activator.CreateInstance(type);
				FieldInfo value = type.GetField("Value");
				value.SetValue(v, Value(fsm, owner, value.FieldType, text));
				return v;
			}
			if (type == typeof(GameObject))
			{
				if (text == "@")
					return owner;
				Transform child = owner.transform.Find(text.Substring(1));
				if (child == null)
					throw new FormatException("FSM template: no object " + text + " under " + owner.name);
				return child.gameObject;
			}
			if (type == typeof(string))
				return text;
			if (type == typeof(bool))
				return bool.Parse(text);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (type == typeof(Vector2) || type == typeof(Vector3))
			{
				string[] n = text.Trim('(', ')').Split(',');
				float x = float.Parse(n[0], CultureInfo.InvariantCulture);
				float y = float.Parse(n[1], CultureInfo.InvariantCulture);
				if (type == typeof(Vector2))
					return new Vector2(x, y);
				return new Vector3(x, y, n.Length > 2 ? float.Parse(n[2], CultureInfo.InvariantCulture) : 0f);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		// Splits on blanks, keeping "quoted text" (quotes dropped), (vectors) and [lists] whole.
		static List<string> Tokens(string line)
		{
			List<string> tokens = new List<string>();
			StringBuilder b = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			foreach (char c in line)
			{
				if (c == '"' && depth == 0)
					quoted = !quoted;
				else if (!quoted && (c == '[' || c == '('))
				{
					depth++;
					b.Append(c);
				}
				else if (!quoted && (c == ']' || c == ')'))
				{
					depth--;
					b.Append(c);
				}
				else if (!quoted && depth == 0 && char.IsWhiteSpace(c))
				{
					if (b.Length > 0)
						tokens.Add(b.ToString());
					b.Length = 0;
				}
				else
					b.Append(c);
			}
			if (b.Length > 0)
				tokens.Add(b.ToString());
			return tokens;
		}
	}
}

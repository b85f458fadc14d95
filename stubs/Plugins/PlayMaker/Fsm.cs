// Stand-in for the PlayMaker plug-in: see README.md.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		public const string FinishedName = "FINISHED";

		public readonly string Name;

		public FsmEvent(string name) { Name = name; }
	}

	public class FsmTransition
	{
		public FsmEvent FsmEvent;
		public string ToState;

		public FsmTransition(string eventName, string toState)
		{
			FsmEvent = new FsmEvent(eventName);
			ToState = toState;
		}
	}

	public class FsmState
	{
		public readonly string Name;
		public FsmStateAction[] Actions;
		public FsmTransition[] Transitions = new FsmTransition[0];
		public Fsm Fsm { get; internal set; }

		public FsmState(string name, params FsmStateAction[] actions)
		{
			Name = name;
			Actions = actions;
		}

		// Adds a transition to toState on the event eventName; answers this state.
		public FsmState On(string eventName, string toState)
		{
			List<FsmTransition> list = new List<FsmTransition>(Transitions);
			list.Add(new FsmTransition(eventName, toState));
			Transitions = list.ToArray();
			return this;
		}
	}

	// A minimal state machine: states with actions, transitions (the state's own, then the global
	// ones) by event name. Entering a state calls OnEnter of its actions in order; each frame the
	// actions not finished get OnUpdate/OnLateUpdate; once all are finished FINISHED is sent. As in
	// the plug-in, an event sent while a state is being left (from OnExit) changes no state.
	public class Fsm
	{
		public string Name = "FSM";
		public string StartState;
		public FsmState[] States = new FsmState[0];
		public FsmTransition[] GlobalTransitions = new FsmTransition[0];
		public readonly FsmVariables Variables = new FsmVariables();

		public MonoBehaviour Owner { get; private set; }
		public FsmState ActiveState { get; private set; }
		// The last event sent to this FSM, whether or not it led anywhere.
		public string LastEventName { get; private set; }

		bool exiting;
		// FINISHED goes once per entry of a state.
		bool finishedSent;

		public GameObject GameObject
		{
			get { return Owner == null ? null : Owner.gameObject; }
		}

		public string ActiveStateName
		{
			get { return ActiveState == null ? string.Empty : ActiveState.Name; }
		}

		// Binds the states and actions to the owner and calls each action's Awake once.
		public void Init(MonoBehaviour owner)
		{
			Owner = owner;
			foreach (FsmState state in States)
			{
				state.Fsm = this;
				foreach (FsmStateAction action in state.Actions)
				{
					action.Init(this, state);
				}
			}
			foreach (FsmState state in States)
			{
				foreach (FsmStateAction action in state.Actions)
				{
					if (action.awoken)
						continue;
					action.awoken = true;
					action.Awake();
				}
			}
		}

		public void Start()
		{
			if (ActiveState != null)
				return;
			FsmState start = GetState(StartState);
			if (start == null && States.Length > 0)
				start = States[0];
			if (start != null)
				EnterState(start);
		}

		public FsmState GetState(string name)
		{
			foreach (FsmState state in States)
			{
				if (state.Name == name)
					return state;
			}
			return null;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
				Event(fsmEvent.Name);
		}

		public void Event(string eventName)
		{
			if (string.IsNullOrEmpty(eventName))
				return;
			LastEventName = eventName;
			if (exiting)
				return;
			FsmTransition t = null;
			if (ActiveState != null)
				t = FindTransition(ActiveState.Transitions, eventName);
			if (t == null)
				t = FindTransition(GlobalTransitions, eventName);
			if (t != null)
				SetState(t.ToState);
		}

		// Sends the event to every enabled FSM in the scene; with excludeSelf, not to this one.
		public void BroadcastEvent(string eventName, bool excludeSelf)
		{
			foreach (PlayMakerFSM fsm in new List<PlayMakerFSM>(PlayMakerFSM.FsmList))
			{
				if (excludeSelf && fsm.Fsm == this)
					continue;
				if (fsm.enabled)
					fsm.Fsm.Event(eventName);
			}
		}

		public void SetState(string stateName)
		{
			FsmState state = GetState(stateName);
			if (state != null)
				EnterState(state);
		}

		void EnterState(FsmState state)
		{
			ExitState();
			ActiveState = state;
			finishedSent = false;
			foreach (FsmStateAction action in state.Actions)
			{
				action.Finished = false;
				action.Active = true;
			}
			foreach (FsmStateAction action in state.Actions)
			{
				if (ActiveState != state)
					return;
				if (action.Active)
					action.OnEnter();
			}
		}

		public void Update()
		{
			FsmState state = ActiveState;
			if (state == null)
				return;
			foreach (FsmStateAction action in state.Actions)
			{
				if (ActiveState != state)
					return;
				if (action.Active && !action.Finished)
					action.OnUpdate();
			}
			if (ActiveState != state || finishedSent)
				return;
			foreach (FsmStateAction action in state.Actions)
			{
				if (action.Active && !action.Finished)
					return;
			}
			finishedSent = true;
			Event(FsmEvent.FinishedName);
		}

		public void LateUpdate()
		{
			FsmState state = ActiveState;
			if (state == null)
				return;
			foreach (FsmStateAction action in state.Actions)
			{
				if (ActiveState != state)
					return;
				if (action.Active && !action.Finished)
					action.OnLateUpdate();
			}
		}

		public void Stop()
		{
			ExitState();
			ActiveState = null;
		}

		void ExitState()
		{
			if (ActiveState == null || exiting)
				return;
			exiting = true;
			try
			{
				foreach (FsmStateAction action in ActiveState.Actions)
				{
					if (action.Active)
						action.OnExit();
					action.Active = false;
				}
			}
			finally
			{
				exiting = false;
			}
		}

		static FsmTransition FindTransition(FsmTransition[] transitions, string eventName)
		{
			foreach (FsmTransition t in transitions)
			{
				if (t.FsmEvent != null && t.FsmEvent.Name == eventName)
					return t;
			}
			return null;
		}
	}
}

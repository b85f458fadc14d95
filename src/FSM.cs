using System;
using System.Collections.Generic;

/// <summary>
/// A small state machine of plain objects. Each state registers itself with its machine when it
/// is built; SetNextState asks for a change, which Update carries out (OnLeave of the old state,
/// OnEnter of the new) before it runs the current state's UpdateState.
/// </summary>
public class FSM
{
	public abstract class State
	{
		public State( FSM fsm )
		{
			MyFSM = fsm;
			fsm.AddState( this );
		}

		public FSM MyFSM { get; private set; }

		public abstract void Awake();
		public abstract void OnEnter();
		public abstract void OnLeave();
		public abstract void UpdateState();
	}

	private Dictionary<Type, State> states = new Dictionary<Type, State>();
	private State nextState;

	public State CurrentState { get; private set; }

	private void AddState( State state )
	{
		states[state.GetType()] = state;
		state.Awake();
	}

	public State GetState( Type type )
	{
		State state;
		states.TryGetValue( type, out state );
		return state;
	}

	public T GetState<T>() where T : State
	{
		return GetState( typeof( T ) ) as T;
	}

	public void SetNextState( Type type )
	{
		State state = GetState( type );
		if( null != state )
		{
			nextState = state;
		}
	}

	public void SetNextState<T>() where T : State
	{
		SetNextState( typeof( T ) );
	}

	public void Update()
	{
		if( null != nextState )
		{
			State entering = nextState;
			nextState = null;

			if( null != CurrentState )
			{
				CurrentState.OnLeave();
			}
			CurrentState = entering;
			CurrentState.OnEnter();
		}

		if( null != CurrentState )
		{
			CurrentState.UpdateState();
		}
	}
}

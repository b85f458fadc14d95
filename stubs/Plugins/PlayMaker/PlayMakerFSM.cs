// Stand-in for the PlayMaker plug-in: see README.md.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

// The component that runs one Fsm on the engine's frames. Its states come from the template that
// fsmTemplate names (FsmTemplate.cs), or are set by whoever builds the object (the authored FSM
// assets are not loaded); with none, events are only recorded.
public class PlayMakerFSM : MonoBehaviour
{
	public static readonly List<PlayMakerFSM> FsmList = new List<PlayMakerFSM>();

	// The name of the FSM template this component's graph is built from (see FsmTemplate).
	public string fsmTemplate;

	public readonly Fsm Fsm = new Fsm();

	public string FsmName
	{
		get { return Fsm.Name; }
		set { Fsm.Name = value; }
	}

	public FsmState[] FsmStates
	{
		get { return Fsm.States; }
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	public string ActiveStateName
	{
		get { return Fsm.ActiveStateName; }
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}

	public void ChangeState(string stateName)
	{
		Fsm.SetState(stateName);
	}

	void Awake()
	{
		string file = FsmTemplate.FileOf(fsmTemplate);
		if (file != null && Fsm.States.Length == 0)
			FsmTemplate.Load(Fsm, gameObject, System.IO.File.ReadAllLines(file));
		Fsm.Init(this);
	}

	void OnEnable()
	{
		if (!FsmList.Contains(this))
			FsmList.Add(this);
	}

	void OnDisable()
	{
		FsmList.Remove(this);
	}

	void Start()
	{
		Fsm.Init(this);
		Fsm.Start();
	}

	void Update()
	{
		Fsm.Update();
	}

	void LateUpdate()
	{
		Fsm.LateUpdate();
	}

	void OnDestroy()
	{
		FsmList.Remove(this);
		Fsm.Stop();
	}
}

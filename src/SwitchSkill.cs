/*
 * Chooses a boss skill event by weighted random draw. The boss actor is found by tag or by the
 * assigned object, and its current target comes from the boss AI. Only entries whose skill the AI
 * allows at the current distance, and whose part index is not destroyed, take part. With no pick,
 * "UPDATE" is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Raven FSM")]
[Tooltip("Sends an Event based on the value of a Float Variable. The float could represent distance, angle to a target, health left... The array sets up float ranges that correspond to Events.")]
public class SwitchSkill : FsmStateAction
{		
	public GameObject actorObject;
	[UIHint(UIHint.Tag)]
	public FsmString actorTag;		
	[CompoundArray("Switches Count", "X : Part Index, Y : Weight Value", "Send Event")]
	public FsmVector2[] values;		
	public FsmEvent[] sendEvent;
	
	private EnemyActor actor = null;
	private PlayerActor targetActor = null;
	private int nRandomValue = 0;

	public override void Reset()
	{			
		actorObject = null;
		actorTag = null;
		values = new FsmVector2[1];
		sendEvent = new FsmEvent[1] { null };
	}
	
	public override void OnEnter()
	{			
		DoSearchforTag();
		DoFindActor();
		DoFloatSwitch();
	}

	/// <summary>
	/// Retries lookup and selection only while no actor has been found.
	/// </summary>
	public override void OnUpdate()
	{		
		if( null == actor )
		{
			DoSearchforTag();
			DoFindActor();
			DoFloatSwitch();
		}
	}
	
	void DoFloatSwitch()
	{					
		if( null == actor )
			return;
		
		if (null != targetActor)
		{
			float distanceValue = (targetActor.transform.position - actor.transform.position).magnitude;
			
			List<int> cand = new List<int>();
			nRandomValue = 0;
			
			for (int i = 0; i < values.Length; i++) 
			{
				// Event names must parse as integer skill ids, or int.Parse throws.
				if (actor.AIFSM.CheckPossibleSkill( int.Parse(sendEvent[i].Name), distanceValue ) )
				{
					if( false == actor.IsDestroyPart((int)values[i].Value.x) )
					{
						cand.Add(i);
						nRandomValue += (int)values[i].Value.y;
					}
				}
			}

			// Range with ints excludes the maximum. Weights 3 and 5 give 0..7: 0-2 picks the first
			// candidate, 3-7 the second. A total of zero matches nothing and falls through to
			// "UPDATE".
			int nValue = UnityEngine.Random.Range(0, nRandomValue);
			
			int nCal = 0;
			for (int n = 0; n < cand.Count; ++n)
			{
				nCal = nCal + (int)values[cand[n]].Value.y;
				if( nValue < nCal )
				{
					Fsm.Event(sendEvent[cand[n]]);
					return;
				}
			}
			
			Fsm.Event("UPDATE");
		}
		else
			Fsm.Event("UPDATE");
	}
	
	void DoSearchforTag()
	{
		// An empty tag keeps the object assigned in the inspector.
		if ("" != actorTag.Value)
		{
			actorObject = GameObject.FindGameObjectWithTag(actorTag.Value);
		}
	}
	
	void DoFindActor()
	{
		if (null == actorObject)
		{
			actor = null;
			return;
		}
		
		actor = actorObject.transform.GetComponent<EnemyActor>();
		
		if (null == actor)
		{
			// Falls back to the EnemyActor four parents up from the tagged object.
			actor = actorObject.transform.parent.parent.parent.parent.GetComponent<EnemyActor>();
		}
		
		// The cast requires the actor's AIFSM to be an EnemyAIFSMBoss.
		EnemyAIFSMBoss fsm = (EnemyAIFSMBoss)actor.AIFSM;
		targetActor = fsm.CurrentTargetActor;
	}
}

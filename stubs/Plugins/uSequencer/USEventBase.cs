// Stand-in for the uSequencer plug-in: see README.md.
using UnityEngine;

// An event on a sequence's timeline: USSequencer fires it at FireTime, then processes it each
// frame while the running time is inside [FireTime, FireTime + Duration].
public abstract class USEventBase : MonoBehaviour
{
	public float FireTime;
	// Negative means unset: the event is instant.
	public float Duration = -1f;
	public GameObject AffectedObject;

	public USSequencer Sequence { get; internal set; }
	public bool Fired { get; internal set; }

	public abstract void FireEvent();

	public abstract void ProcessEvent(float runningTime);

	public virtual void StopEvent()
	{
	}

	public virtual void UndoEvent()
	{
	}
}

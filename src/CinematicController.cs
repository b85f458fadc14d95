using UnityEngine;

/// <summary>
/// One end-of-stage cinematic on the cinematic object (a victory or a defeat). DoAction plays
/// the sequence on the same object for the given player FSM; IsPlayAction stays true until it
/// has finished.
/// </summary>
public class CinematicController : MonoBehaviour
{
	public enum CinematicType
	{
		Victory,
		Defeat,
	}

	public CinematicType cinematicType = CinematicType.Victory;

	[HideInInspector] public PlayerStateFSMGeneral actionTargetFSM;

	private USSequencer sequencer;
	private bool isStarted = false;

	public bool IsPlayAction
	{
		get
		{
			if (false == isStarted)
				return false;
			return null != sequencer && sequencer.IsPlaying;
		}
	}

	public void DoAction(PlayerStateFSMGeneral targetFSM)
	{
		actionTargetFSM = targetFSM;
		sequencer = GetComponent<USSequencer>();
		isStarted = true;

		if (null != sequencer)
			sequencer.Play();
	}
}

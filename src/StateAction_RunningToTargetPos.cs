using UnityEngine;

/// <summary>
/// A command for the player state machine: run along direction from target's position for
/// RunDistance, then send FinishMessage (the stage-end run of the player).
/// </summary>
public class StateAction_RunningToTargetPos
{
	public const float RunDistance = 10.0f;

	public KeyMessage FinishMessage;
	public Vector3 Direction;
	public Transform Target;
	public Vector3 TargetPosition;

	public StateAction_RunningToTargetPos(KeyMessage finishMessage, Vector3 direction, Transform target)
	{
		FinishMessage = finishMessage;
		Direction = direction.normalized;
		Target = target;
		TargetPosition = (null != target ? target.position : Vector3.zero) + Direction * RunDistance;
	}
}

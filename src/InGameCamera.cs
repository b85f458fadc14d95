using UnityEngine;

using HutongGames.PlayMaker;

/// <summary>
/// Base of the PlayMaker camera actions. Holds the camera and its target (the player, whose
/// PlayerMoveController keeps the follow state), the offsets and the from/to values that the
/// actions blend between. bFirstUpdate is cleared on entry so that the first late update is
/// skipped.
/// </summary>
public class InGameCamera : FsmStateAction
{
	/// <summary>
	/// The event a camera action sends to its PlayMakerFSM when a camera transition begins.
	/// </summary>
	public const string FsmBeginTransitionEvent = "FsmBeginTransitionEvent";

	public GameObject cameraObject;
	public GameObject targetObject;

	protected PlayerMoveController moveCtrl;

	protected Vector3 vOffset;
	protected Vector3 manualOffset;

	protected Vector3 srcPosition;
	protected Vector3 dstPosition;
	protected Vector3 resultPosition;

	protected float fromFov;
	protected float toFov;
	protected bool bChangeFov;

	protected float fPlayTime;
	protected float fPrevPlayTime;

	protected bool bFirstUpdate;

	public override void OnEnter()
	{
		bFirstUpdate = false;
	}
}

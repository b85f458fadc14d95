/*
 * Drives a PlayMaker follow camera that orbits the player, keeps a look point that lags behind the
 * player, and zooms in and out as the player's state changes. OnEnter finds the player and camera,
 * takes the previous camera's final pose from the PlayerMoveController, and creates a helper
 * GameObject that carries the orbit pose. Each late update runs DelayCameraProc_New, which moves
 * the look point, limits the orbit's yaw and sets the camera from the helper. OnUpdate asks the
 * controller which camera should run and, on a distance or delay result, hands off by name and
 * finishes. The shared look point, zoom ratio, curve timers and last camera pose stay on the
 * controller between camera actions. DelayCameraProc and DelayCamera_Orig hold an offset-based
 * form of the same follow and zoom logic.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;


/// <summary>
/// PlayMaker state action for the orbiting follow camera. Most per-frame state lives on the
/// player's PlayerMoveController (moveCtrl), so flags and timers carry over when FSM states change;
/// the fields here only cover one entry of this state.
/// </summary>
[ActionCategory("Raven Camera")]
public class DynamicCamera : InGameCamera
{
    [HideInInspector]
    private bool interpolationCameraChange = true;
    /// <summary>
    /// Field of view handed to the base class as toFov in OnEnter. A change is flagged only when it
    /// differs from the camera's current FOV by at least 0.1 degrees.
    /// </summary>
    [RequiredField]
    public float targetFov = default(float);
    /// <summary>
    /// Blend duration in seconds from the previous camera's pose to this camera's computed pose. A
    /// value of zero or below makes the first processed frame snap straight to the computed pose,
    /// because lerpTime then stays at 1.
    /// </summary>
    public float time = default(float);

	/// <summary>
	/// Look point of the previous camera, taken from moveCtrl.prevCamLook in OnEnter, and the start
	/// of the look-at blend.
	/// </summary>
	[HideInInspector]
	Vector3   srcLookAt;
	[HideInInspector]
	Vector3   dstLookAt;
	[HideInInspector]
    Vector3 resultLookAt;

	/// <summary>
	/// Set once tempTime reaches time in DelayCameraProc_New. After that the blend block is skipped
	/// and the camera just copies the helper object's pose.
	/// </summary>
	[HideInInspector]
	bool interpolationCameraChangeComplete;

	/// <summary>
	/// Seconds spent in the entry blend, clamped to time so that tempTime / time never goes above
	/// 1.
	/// </summary>
	[HideInInspector]
	float tempTime;

	/// <summary>
	/// Camera position and look point that DelayCamera_Orig computed last frame. They are fed back
	/// next frame in place of the real camera position when measuring the camera-to-player angle.
	/// </summary>
	[HideInInspector]
	Vector3		CamPosCapture;
	[HideInInspector]
	Vector3		CamLookCapture;

    /// <summary>
    /// Horizontal distance from the player to the helper object at entry. It fixes the orbit radius
    /// before curRatio scales it, so only the x and z of dynamicCamOffset set the radius.
    /// </summary>
    private float	len;
    /// <summary>
    /// Horizontal distance from the flat look point to the helper, recorded each frame before the
    /// yaw limit is applied.
    /// </summary>
    private float	magnitude;
    /// <summary>
    /// Yaw of the helper relative to the player at entry, the reference from which the rotation
    /// limit is measured.
    /// </summary>
    private Quaternion qo;
    /// <summary>
    /// Yaw of the helper relative to the current look point this frame, compared with qo to find
    /// how far the orbit has turned.
    /// </summary>
    private Quaternion qp;
    /// <summary>
    /// Zero when the orbit is inside the rotation limit, otherwise the limit minus the raw angle,
    /// so it is negative by the amount of overshoot.
    /// </summary>
    private float	angleOver;

    /// <summary>
    /// Helper GameObject created in OnEnter and destroyed in OnExit. Its transform holds the orbit
    /// pose that is copied onto the camera each frame.
    /// </summary>
    private GameObject dm;

    private Vector3 origDir;

    /// <summary>
    /// Latched when the look point falls at least holdLookRadius behind the player, and cleared
    /// once the catch-up brings it within about 0.17 units, so the look point only follows the
    /// player in bursts.
    /// </summary>
    private bool isLerp;
    /// <summary>
    /// Square of holdLookRadius, cached in OnEnter so the dead-zone test can compare squared
    /// lengths without a square root.
    /// </summary>
    private float sqrHoldLookRadius;

    /// <summary>
    /// PlayMaker calls Reset when the action is reset, so these fields start empty and
    /// DoSearchCameraTarget can fill them later by tag lookup.
    /// </summary>
    public override void Reset()
	{
		cameraObject = null;
		targetObject = null;
        interpolationCameraChangeComplete = false;
        vOffset = Vector3.zero;
    }

    /// <summary>
    /// Runs every frame before the late update and polls the controller's camera decision. Each of
    /// the four matched results switches to another zoom camera by name and ends this action; any
    /// other result leaves this camera running.
    /// </summary>
    public override void OnUpdate()
    {
        //임시 추가. 
        moveCtrl.currentCamera = moveCtrl.DecideInGameCamera();   

        if (moveCtrl.currentCamera == PlayerMoveController.CameraMoveWork.NearDistance)
        {
            InGameInitializer.Instance.SetZoomCamera("DelayCamera");
            Finish();
        }
        else if (moveCtrl.currentCamera == PlayerMoveController.CameraMoveWork.MiddleDistance)
        {
            InGameInitializer.Instance.SetZoomCamera("Camera01");
            Finish();
        }
        else if (moveCtrl.currentCamera == PlayerMoveController.CameraMoveWork.FarDistance)
        {
            InGameInitializer.Instance.SetZoomCamera("Camera02");
            Finish();

        }
		else if (moveCtrl.currentCamera == PlayerMoveController.CameraMoveWork.Delay)
		{
			InGameInitializer.Instance.SetZoomCamera("DelayCameraOrigin");
			Finish();
		}
	}

    /// <summary>
    /// Runs the camera step after other updates, so it sees the player's final position for the
    /// frame. Skill and shake cameras take priority, and the camera is left alone while either is
    /// active.
    /// </summary>
    public override void OnLateUpdate()
    {
        if (null == InGameInitializer.Instance) return;
        if (null == InGameInitializer.Instance.PlayerActorInst) return;

        if (InGameInitializer.Instance.PlayerActorInst.IsSkillCamera ||
            InGameInitializer.Instance.PlayerActorInst.IsShakeCamera)
        {
            return;
        }

		// The first frame that gets past the guards only sets the flag and returns, so the camera
		// moves for the first time one frame later.
		if(!bFirstUpdate)
		{
			bFirstUpdate = true;
			return;
		}

		if (cameraObject == null) return;
        if (targetObject == null) return;

        DelayCameraProc_New();
    }

    /// <summary>
    /// Offset-based follow step. It moves the look point according to the player's state, keeps a
    /// move anchor, builds the camera offset from the two, scales it by the zoom ratio and blends
    /// in over time.
    /// </summary>
    private void DelayCameraProc()
    {
        Vector3 P_NM = cameraObject.transform.position;
        P_NM.y = 0.0f;

        Vector3 P_PM = targetObject.transform.position;
        P_PM.y = 0.0f;

        // Player position stored at the end of the previous frame; the difference from the current
        // position is the player's movement this frame.
        Vector3 P_PR = moveCtrl.prevPos;
        P_PR.y = 0.0f;

        Vector3 v23 = moveCtrl.origCameraForward;            
        v23.y = 0.0f;

        Vector3 v41 = P_PM - P_NM;
        Vector3 v24 = P_PM - P_PR;

        // The attacking flag latches on while the FSM is in Attacking and stays on until a target
        // is lost, the player walks away, or the look point settles.
        PlayerStateFSMGeneral.FSMState state = InGameInitializer.Instance.PlayerActorInst.playerFSM.GetCurrentState();
        if (PlayerStateFSMGeneral.FSMState.Attacking == state)
        {
            moveCtrl.isAttacking = true;
        }

        if (moveCtrl.isAttacking)
        {
            if (null == InGameInitializer.Instance.PlayerActorInst.playerFSM.TargetAgent)
            {
                moveCtrl.isAttacking = false;
            }
        }

        // Moving more than 0.02 units in a frame while walking, running or auto-moving cancels
        // attack, roll and dash tracking and restarts the roll and dash curves.
        if (v24.magnitude > 0.02f &&
            (state == PlayerStateFSMGeneral.FSMState.Walk ||
             state == PlayerStateFSMGeneral.FSMState.Run ||
             state == PlayerStateFSMGeneral.FSMState.AutoMove))
        {
            moveCtrl.isAttacking = false;
            moveCtrl.isRolling = false;
            moveCtrl.isDashing = false;
            moveCtrl.curRollCurveTime = 0.0f;
            moveCtrl.curDashCurveTime = 0.0f;
            // Shifting the look point by the player's full movement keeps the existing lag
            // constant; the lerp below then reduces that lag.
            moveCtrl.holdLookPos += (targetObject.transform.position - moveCtrl.prevPos);

            Vector3 v15 = moveCtrl.holdLookPos - targetObject.transform.position;
            // Within 0.03 units the look point snaps onto the player, so the lerp does not creep
            // toward it forever.
            if (v15.magnitude > 0.03f)
                moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, moveCtrl.testHoldSpeed * Time.deltaTime);
            else
                moveCtrl.holdLookPos = targetObject.transform.position;
        }
        else if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID || moveCtrl.isRolling)
        {
            // curve의 시간을 체크
            if (moveCtrl.isRolling)
            {
                // isRollingReset marks a roll that ended while the look point was still catching
                // up. If the rolling skill fires again during that catch-up, the roll curve
                // restarts from zero.
                if (GlobalVar.RollingSkillIndex != InGameInitializer.Instance.PlayerActorInst.CurSkillID)
                {
                    moveCtrl.isRollingReset = true;
                }                            
            }

            if (moveCtrl.isRollingReset)
            {
                if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID)
                {
                    moveCtrl.curRollCurveTime = 0.0f;
                    moveCtrl.isRollingReset = false;
                }
            }

            Keyframe[] ks = moveCtrl.rollCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            // The curve value times deltaTime is the fraction of the remaining gap closed this
            // frame. For example, a curve value of 4 at 0.02 s per frame closes 8% of the gap;
            // Vector3.Lerp clamps the fraction at 1.
            float f18 = moveCtrl.rollCurve.Evaluate(moveCtrl.curRollCurveTime);
            moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f18 * Time.deltaTime);


            // On the frame a roll is first seen, isRolling is only set; from the next frame the
            // roll ends once the look point is within 0.03 units of the player.
            if (moveCtrl.isRolling)
            {
                Vector3 v20 = moveCtrl.holdLookPos - targetObject.transform.position;
                if (v20.magnitude <= 0.03f)
                {
                    moveCtrl.isRolling = false;
                    moveCtrl.curRollCurveTime = 0.0f;
                }
            }
            else
            {
                // Marks the roll as started. The completion check is skipped on this frame even if
                // the look point is already close.
                moveCtrl.isRolling = true;
            }
            moveCtrl.curRollCurveTime += Time.deltaTime;
            moveCtrl.curDashCurveTime = 0.0f;
            moveCtrl.isDashing = false;
        }
        else if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing || moveCtrl.isDashing)
        {
            // curve의 시간을 체크
            if (moveCtrl.isDashing)
            {
                if (!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
                {
                    moveCtrl.isDashingReset = true;
                }                            
            }
			
			if(moveCtrl.isDashingReset)
			{
                // Dash, Step 계산에 잘못된 시간 값 보정.
                if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
                {
                    moveCtrl.curDashCurveTime = 0.0f;
                    moveCtrl.isDashingReset = false;
                }
            }

            Keyframe[] ks = moveCtrl.dashCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            float f17 = moveCtrl.dashCurve.Evaluate(moveCtrl.curDashCurveTime);

            moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f17 * Time.deltaTime);

            if (moveCtrl.isDashing)
            {
                Vector3 v19 = moveCtrl.holdLookPos - targetObject.transform.position;
                if (v19.magnitude <= 0.03f ||
                    (!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing && moveCtrl.isAttacking))
                {
                    moveCtrl.isDashing = false;
                    moveCtrl.curDashCurveTime = 0.0f;
                }
            }
            else
            {
                moveCtrl.isDashing = true;
            }
            moveCtrl.curRollCurveTime = 0.0f;
            moveCtrl.curDashCurveTime += Time.deltaTime;
            moveCtrl.isRolling = false;
        }
        else
        {
            // While attacking, the look point stays put until the player moves more than
            // holdLookRadius from it. Then it moves toward the player position captured at that
            // moment, not toward the moving player.
            if (moveCtrl.isAttacking)
            {                          
                Vector3 v38 = moveCtrl.holdLookPos - targetObject.transform.position;
                // Each frame the player stays outside the radius, holdLookTag is refreshed to the
                // player's current position.
                if (v38.magnitude > moveCtrl.holdLookRadius)
                {
                    moveCtrl.isHoldLookOut = true;
                    moveCtrl.holdLookTag = targetObject.transform.position;
                }
                if (moveCtrl.isHoldLookOut)
                {
                    moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, moveCtrl.holdLookTag, moveCtrl.testLookAtSpeed * Time.deltaTime);
                    Vector3 v13 = moveCtrl.holdLookPos - moveCtrl.holdLookTag;
                    // Reaching the captured target also ends the attack tracking, so the next
                    // frame falls through to plain following.
                    if (v13.magnitude <= 0.03f)
                    {
                        moveCtrl.holdLookPos = moveCtrl.holdLookTag;
                        moveCtrl.isHoldLookOut = false;
                        moveCtrl.isAttacking = false;
                    }
                }
            }
            else
            {
                moveCtrl.curDashCurveTime = 0.0f;
                moveCtrl.curRollCurveTime = 0.0f;
                moveCtrl.holdLookPos += (targetObject.transform.position - moveCtrl.prevPos);
                Vector3 v11 = moveCtrl.holdLookPos - targetObject.transform.position;
                if (v11.magnitude > 0.03f)
                    moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, moveCtrl.testHoldSpeed * Time.deltaTime);
                else
                    moveCtrl.holdLookPos = targetObject.transform.position;
            }
        }

        // The move anchor follows the player only while the angle between the original camera
        // forward and the camera-to-player direction exceeds the limit, so small sideways movement
        // turns the camera instead of moving it.
        if (moveCtrl.cameraRotationLimit < Vector3.Angle(v23, v41))
            moveCtrl.holdMovePos += (targetObject.transform.position - moveCtrl.prevPos);

        // The move anchor is never allowed a larger z than the player.
        if (moveCtrl.holdMovePos.z > targetObject.transform.position.z)
            moveCtrl.holdMovePos.z = targetObject.transform.position.z;

        // Camera offset from the look point, built from the move anchor plus the current offset.
        // Its height is replaced below.
        Vector3 v14 = (moveCtrl.holdMovePos + moveCtrl.curOffset) - moveCtrl.holdLookPos;
        Vector3 v32 = moveCtrl.curOffset;
        v32.y = 0.0f;
        Vector3 v31 = v14;
        v31.y = 0.0f;
        // Keeps the offset's slope. For example, if curOffset is (0, 6, -8) (flat length 8) and
        // the built offset has a flat length of 10, the height becomes 6 × 10 / 8 = 7.5. curOffset
        // needs a nonzero horizontal part, because its flat length is the divisor.
        float f13 = v31.magnitude / v32.magnitude;
        v14.y = moveCtrl.curOffset.y * f13;

        // Zoom changes are only processed once curOffset has eased to within 0.03 of manualOffset.
        // Until then the ratio and the zoom timers keep their values.
        Vector3 v31A = moveCtrl.curOffset - this.manualOffset;
        if (v31A.magnitude <= 0.03f)
        {
            moveCtrl.isPrevTriggerEnter = false;

            Vector3 v37;
            v37 = moveCtrl.Movement.movementDirection - moveCtrl.prevMovementDirection;
            if (v37.magnitude > float.Epsilon)
            {
                moveCtrl.holdInput = false;
            }

            // Three zoom rules, checked in order: moving zooms toward ratioMax, attacking zooms
            // toward ratioMin, and idling zooms toward ratioMin only after curDelayTime reaches
            // delayTime. Each rule has its own curve timer, and the others are reset so each
            // approach restarts from the start of the curve.
            if (v24.magnitude > 0.02f &&
                (state == PlayerStateFSMGeneral.FSMState.Walk ||
                 state == PlayerStateFSMGeneral.FSMState.Run ||
                 state == PlayerStateFSMGeneral.FSMState.AutoMove))
            {
                Keyframe[] ks = moveCtrl.dashCurve.keys;
                float kLast = ks[ks.Length - 1].time;

                float f24 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime00);
                moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMax, f24 * Time.deltaTime);
                moveCtrl.curZoomCurveTime00 += Time.deltaTime;
                moveCtrl.curZoomCurveTime01 = 0.0f;
                moveCtrl.curZoomCurveTime02 = 0.0f;
                moveCtrl.curDelayTime = 0.0f;
            }
            else if (moveCtrl.isAttacking)
            {
                Keyframe[] ks = moveCtrl.dashCurve.keys;
                float kLast = ks[ks.Length - 1].time;

                float f26 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime01);
                moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f26 * Time.deltaTime);
                moveCtrl.curZoomCurveTime00 = 0.0f;
                moveCtrl.curZoomCurveTime01 += Time.deltaTime;
                moveCtrl.curZoomCurveTime02 = 0.0f;
                moveCtrl.curDelayTime = 0.0f;
            }
            else if (moveCtrl.curDelayTime >= moveCtrl.delayTime)
            {
                Keyframe[] ks = moveCtrl.dashCurve.keys;
                float kLast = ks[ks.Length - 1].time;

                float f22 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime02);
                moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f22 * Time.deltaTime);
                moveCtrl.curZoomCurveTime00 = 0.0f;
                moveCtrl.curZoomCurveTime01 = 0.0f;
                moveCtrl.curZoomCurveTime02 += Time.deltaTime;
            }
            else
            {
                // The idle timer only grows in this branch. It is cleared whenever the player
                // moves or attacks, so the idle zoom needs delayTime seconds of uninterrupted
                // stillness.
                moveCtrl.curDelayTime += Time.deltaTime;
            }
        }

        // Entry blend progress. tempTime is clamped at time, so once the blend completes lerpTime
        // stays at 1 and the camera uses the computed pose directly.
        tempTime += Time.deltaTime;
        if (tempTime > time)
        {
            tempTime = time;
        }

        float lerpTime = 1.0f;
        if (0.0f < time)
        {
            lerpTime = tempTime / time;
        }

        // Normalizing and then multiplying by magnitude gives back v14, so the camera sits at the
        // look point plus the full offset scaled by curRatio.
        dstPosition = moveCtrl.holdLookPos + (v14.normalized * v14.magnitude * moveCtrl.curRatio);

        dstLookAt = moveCtrl.holdLookPos + moveCtrl.dynamicLookOffset;
        if (1.0f <= lerpTime)
        {
            resultPosition = dstPosition;
            resultLookAt = dstLookAt;
        }
        else
        {
            resultPosition = Vector3.Lerp(srcPosition, dstPosition, lerpTime);
            resultLookAt = Vector3.Lerp(srcLookAt, dstLookAt, lerpTime);
        }

        cameraObject.transform.position = resultPosition;
        cameraObject.transform.LookAt(resultLookAt);

        // curOffset eases toward manualOffset at changeSpeed each frame, which is what eventually
        // lets the zoom section above run.
        moveCtrl.curOffset = Vector3.Lerp(moveCtrl.curOffset, this.manualOffset, moveCtrl.changeSpeed * Time.deltaTime);

        if (!moveCtrl.holdInput)
        {
            moveCtrl.screenValueReset = true;
        }

        // These values are read by the next camera action's OnEnter as its blend start, so they
        // must be the pose actually applied this frame.
        moveCtrl.curLookAt = resultLookAt;
        moveCtrl.prevPos = targetObject.transform.position;
        moveCtrl.prevCamPos = resultPosition;
        moveCtrl.prevCamLook = resultLookAt;
    }

	/// <summary>
	/// Two-mode follow step. Outside a trigger it runs the offset-based follow. Inside a trigger
	/// volume (isTriggerEnter) it eases the camera to the player plus a trigger offset and resets
	/// the hold and zoom state.
	/// </summary>
	private void DelayCamera_Orig()
	{
		if (moveCtrl.isTriggerEnter == false)
		{
			// Uses last frame's computed camera position rather than the live transform, so the
			// blend toward the target pose does not feed back into the rotation-limit angle.
			Vector3 camPosFlat = CamPosCapture;
			camPosFlat.y = 0.0f;

			Vector3 playerPosFlat = targetObject.transform.position;
			playerPosFlat.y = 0.0f;

			Vector3 prevPlayerPosFlat = moveCtrl.prevPos;
			prevPlayerPosFlat.y = 0.0f;

			Vector3 camForwardFlat = moveCtrl.origCameraForward;
			camForwardFlat.y = 0.0f;

			Vector3 camToPlayer = playerPosFlat - camPosFlat;
			Vector3 playerMove = playerPosFlat - prevPlayerPosFlat;

			PlayerStateFSMGeneral.FSMState state = InGameInitializer.Instance.PlayerActorInst.playerFSM.GetCurrentState();
			if (PlayerStateFSMGeneral.FSMState.Attacking == state)
			{
				moveCtrl.isAttacking = true;
			}

			if (moveCtrl.isAttacking)
			{
				if (null == InGameInitializer.Instance.PlayerActorInst.playerFSM.TargetAgent)
				{
					moveCtrl.isAttacking = false;
				}
			}

			if (playerMove.magnitude > 0.02f &&
				(state == PlayerStateFSMGeneral.FSMState.Walk ||
				 state == PlayerStateFSMGeneral.FSMState.Run ||
				 state == PlayerStateFSMGeneral.FSMState.AutoMove))
			{
				moveCtrl.isAttacking = false;
				moveCtrl.isRolling = false;
				moveCtrl.isDashing = false;
				moveCtrl.curRollCurveTime = 0.0f;
				moveCtrl.curDashCurveTime = 0.0f;
				moveCtrl.holdLookPos += (targetObject.transform.position - moveCtrl.prevPos);

				Vector3 v15 = moveCtrl.holdLookPos - targetObject.transform.position;
				if (v15.magnitude > 0.03f)
					moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, moveCtrl.testHoldSpeed * Time.deltaTime);
				else
					moveCtrl.holdLookPos = targetObject.transform.position;
			}
			else if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID || moveCtrl.isRolling)
			{
				// curve의 시간을 체크
				if (moveCtrl.isRolling)
				{
					if (GlobalVar.RollingSkillIndex != InGameInitializer.Instance.PlayerActorInst.CurSkillID)
					{
						moveCtrl.isRollingReset = true;
					}                            
				}

				if (moveCtrl.isRollingReset)
				{
					if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID)
					{
						moveCtrl.curRollCurveTime = 0.0f;
						moveCtrl.isRollingReset = false;
					}
				}

				Keyframe[] ks = moveCtrl.rollCurve.keys;
				float kLast = ks[ks.Length - 1].time;

				float f18 = moveCtrl.rollCurve.Evaluate(moveCtrl.curRollCurveTime);
				moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f18 * Time.deltaTime);


				if (moveCtrl.isRolling)
				{
					Vector3 v20 = moveCtrl.holdLookPos - targetObject.transform.position;
					if (v20.magnitude <= 0.03f)
					{
						moveCtrl.isRolling = false;
						moveCtrl.curRollCurveTime = 0.0f;
					}
				}
				else
				{
					moveCtrl.isRolling = true;
				}
				moveCtrl.curRollCurveTime += Time.deltaTime;
				moveCtrl.curDashCurveTime = 0.0f;
				moveCtrl.isDashing = false;
			}
			else if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing || moveCtrl.isDashing)
			{
				// curve의 시간을 체크
				if (moveCtrl.isDashing)
				{
					if (!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
					{
						moveCtrl.isDashingReset = true;
					}                            
				}
				
				if(moveCtrl.isDashingReset)
				{
					// Dash, Step 계산에 잘못된 시간 값 보정.
					if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
					{
						moveCtrl.curDashCurveTime = 0.0f;
						moveCtrl.isDashingReset = false;
					}
				}

				Keyframe[] ks = moveCtrl.dashCurve.keys;
				float kLast = ks[ks.Length - 1].time;

				float f17 = moveCtrl.dashCurve.Evaluate(moveCtrl.curDashCurveTime);

				moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f17 * Time.deltaTime);

				if (moveCtrl.isDashing)
				{
					Vector3 v19 = moveCtrl.holdLookPos - targetObject.transform.position;
					if (v19.magnitude <= 0.03f ||
						(!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing && moveCtrl.isAttacking))
					{
						moveCtrl.isDashing = false;
						moveCtrl.curDashCurveTime = 0.0f;
					}
				}
				else
				{
					moveCtrl.isDashing = true;
				}
				moveCtrl.curRollCurveTime = 0.0f;
				moveCtrl.curDashCurveTime += Time.deltaTime;
				moveCtrl.isRolling = false;
			}
			else
			{
				if (moveCtrl.isAttacking)
				{                          
					Vector3 v38 = moveCtrl.holdLookPos - targetObject.transform.position;
					if (v38.magnitude > moveCtrl.holdLookRadius)
					{
						moveCtrl.isHoldLookOut = true;
						moveCtrl.holdLookTag = targetObject.transform.position;
					}
					if (moveCtrl.isHoldLookOut)
					{
						moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, moveCtrl.holdLookTag, moveCtrl.testLookAtSpeed * Time.deltaTime);
						Vector3 v13 = moveCtrl.holdLookPos - moveCtrl.holdLookTag;
						if (v13.magnitude <= 0.03f)
						{
							moveCtrl.holdLookPos = moveCtrl.holdLookTag;
							moveCtrl.isHoldLookOut = false;
							moveCtrl.isAttacking = false;
						}
					}
				}
				else
				{
					moveCtrl.curDashCurveTime = 0.0f;
					moveCtrl.curRollCurveTime = 0.0f;
					moveCtrl.holdLookPos += (targetObject.transform.position - moveCtrl.prevPos);
					Vector3 v11 = moveCtrl.holdLookPos - targetObject.transform.position;
					if (v11.magnitude > 0.03f)
						moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, moveCtrl.testHoldSpeed * Time.deltaTime);
					else
						moveCtrl.holdLookPos = targetObject.transform.position;
				}
			}

			if (moveCtrl.cameraRotationLimit < Vector3.Angle(camForwardFlat, camToPlayer))
				moveCtrl.holdMovePos += (targetObject.transform.position - moveCtrl.prevPos);

			if (moveCtrl.holdMovePos.z > targetObject.transform.position.z)
				moveCtrl.holdMovePos.z = targetObject.transform.position.z;

			Vector3 v14 = (moveCtrl.holdMovePos + moveCtrl.curOffset) - moveCtrl.holdLookPos;
			Vector3 v32 = moveCtrl.curOffset;
			v32.y = 0.0f;
			Vector3 v31 = v14;
			v31.y = 0.0f;
			float f13 = v31.magnitude / v32.magnitude;
			v14.y = moveCtrl.curOffset.y * f13;

			Vector3 v31A = moveCtrl.curOffset - this.manualOffset;
			if (v31A.magnitude <= 0.03f)
			{
				moveCtrl.isPrevTriggerEnter = false;

				Vector3 v37;
				v37 = moveCtrl.Movement.movementDirection - moveCtrl.prevMovementDirection;
				if (v37.magnitude > float.Epsilon)
				{
					moveCtrl.holdInput = false;
				}

				if (playerMove.magnitude > 0.02f &&
					(state == PlayerStateFSMGeneral.FSMState.Walk ||
					 state == PlayerStateFSMGeneral.FSMState.Run ||
					 state == PlayerStateFSMGeneral.FSMState.AutoMove))
				{
					Keyframe[] ks = moveCtrl.dashCurve.keys;
					float kLast = ks[ks.Length - 1].time;

					float f24 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime00);
					moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMax, f24 * Time.deltaTime);

					moveCtrl.curZoomCurveTime00 += Time.deltaTime;
					moveCtrl.curZoomCurveTime01 = 0.0f;
					moveCtrl.curZoomCurveTime02 = 0.0f;
					moveCtrl.curDelayTime = 0.0f;
				}
				else if (moveCtrl.isAttacking)
				{
					Keyframe[] ks = moveCtrl.dashCurve.keys;
					float kLast = ks[ks.Length - 1].time;

					float f26 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime01);
					moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f26 * Time.deltaTime);

					moveCtrl.curZoomCurveTime00 = 0.0f;
					moveCtrl.curZoomCurveTime01 += Time.deltaTime;
					moveCtrl.curZoomCurveTime02 = 0.0f;
					moveCtrl.curDelayTime = 0.0f;
				}
				else if (moveCtrl.curDelayTime >= moveCtrl.delayTime)
				{
					Keyframe[] ks = moveCtrl.dashCurve.keys;
					float kLast = ks[ks.Length - 1].time;

					float f22 = moveCtrl.dashCurve.Evaluate(moveCtrl.curZoomCurveTime02);
					moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f22 * Time.deltaTime);

					moveCtrl.curZoomCurveTime00 = 0.0f;
					moveCtrl.curZoomCurveTime01 = 0.0f;
					moveCtrl.curZoomCurveTime02 += Time.deltaTime;
				}
				else
				{
					moveCtrl.curDelayTime += Time.deltaTime;
				}
			}

			tempTime += Time.deltaTime;
			if (tempTime > time)
			{
				tempTime = time;
			}

			float lerpTime = 1.0f;
			if (0.0f < time)
			{
				lerpTime = tempTime / time;
			}
			// This extra clamp keeps Vector3.Lerp's argument within 0 to 1, although tempTime is
			// already clamped to time.
			if (1.0f < lerpTime)
			{
				lerpTime = 1.0f;
			}

			Vector3	lookAt = moveCtrl.holdLookPos;
			
			// Unlike DelayCameraProc, the distance is the length of curOffset and not of v14. Only
			// the direction comes from the hold positions, so the orbit radius does not grow when
			// the move anchor lags.
			CamPosCapture = moveCtrl.holdLookPos + (v14.normalized * moveCtrl.curOffset.magnitude * moveCtrl.curRatio);
			CamLookCapture = lookAt;
			
			lookAt = moveCtrl.holdLookPos + moveCtrl.dynamicLookOffset;
			resultPosition = Vector3.Lerp(srcPosition, CamPosCapture, lerpTime);
			resultLookAt = Vector3.Lerp(srcLookAt, lookAt, lerpTime);
            
			cameraObject.transform.position = resultPosition;
			cameraObject.transform.LookAt(resultLookAt);
			moveCtrl.curLookAt = resultLookAt;


			moveCtrl.curOffset = Vector3.Lerp(moveCtrl.curOffset, this.manualOffset, moveCtrl.changeSpeed * Time.deltaTime);
		}
		else
		{
			
			// In a trigger, holdInput stays true unless the player gives a nonzero movement
			// direction that differs from last frame's direction.
			moveCtrl.holdInput = true;
			
			if (moveCtrl.Movement.movementDirection.magnitude > float.Epsilon)
			{
				if ((moveCtrl.Movement.movementDirection - moveCtrl.prevMovementDirection).magnitude > float.Epsilon)
				{
					moveCtrl.holdInput = false;
				}
			}
			
			moveCtrl.prevMovementDirection = moveCtrl.Movement.movementDirection;
			
			// Both the camera and curOffset ease at changeSpeed, so the camera approaches a target
			// offset that is itself moving toward triggerCamOffset.
			cameraObject.transform.position = Vector3.Lerp(cameraObject.transform.position, targetObject.transform.position + moveCtrl.curOffset, moveCtrl.changeSpeed * Time.deltaTime);
			moveCtrl.curOffset = Vector3.Lerp(moveCtrl.curOffset, moveCtrl.triggerCamOffset, moveCtrl.changeSpeed * Time.deltaTime);
			
			Vector3 lookAt = targetObject.transform.position;
			// In a trigger the look point is fixed at 0.8 units above the player's origin instead
			// of using dynamicLookOffset.
			lookAt.y += 0.8f;
			
			cameraObject.transform.LookAt(lookAt);
			moveCtrl.curLookAt = lookAt;
			
			// Resetting both hold points to the player, the ratio to 1 and all zoom timers means
			// that, on leaving the trigger, the follow restarts centered on the player at the
			// normal zoom.
			moveCtrl.holdLookPos = moveCtrl.holdMovePos = targetObject.transform.position;
			moveCtrl.curRatio = 1.0f;
			moveCtrl.curZoomCurveTime00 = 0.0f;
			moveCtrl.curZoomCurveTime01 = 0.0f;
			moveCtrl.curZoomCurveTime02 = 0.0f;
			moveCtrl.curDelayTime = 0.0f;
		}
		
		if (!moveCtrl.holdInput)
		{
			moveCtrl.screenValueReset = true;
		}
		
		moveCtrl.prevPos = targetObject.transform.position;
		moveCtrl.prevCamPos = cameraObject.transform.position;
		moveCtrl.prevCamLook = moveCtrl.curLookAt;
	}

	/// <summary>
	/// Destroys the helper object created in OnEnter before the base class tears down the state.
	/// </summary>
	public override void OnExit()
	{
		if(dm != null)
		{
			UnityEngine.Object.DestroyObject(dm);
		}
		base.OnExit();
    }

    /// <summary>
    /// Prepares one entry into this state. The order matters: DoSearchCameraTarget must run first,
    /// because every later step reads cameraObject, targetObject or moveCtrl.
    /// </summary>
    public override void OnEnter()
	{
		base.OnEnter();
		DoSearchCameraTarget();

		// The previous camera's final pose becomes the start of this camera's entry blend.
		srcPosition = moveCtrl.prevCamPos;	
		srcLookAt = moveCtrl.prevCamLook;

		fromFov = cameraObject.camera.fieldOfView;
		
		CamPosCapture = dstPosition = this.cameraObject.transform.position;
		CamLookCapture = dstLookAt   = this.targetObject.transform.position + moveCtrl.dynamicLookOffset;

		interpolationCameraChangeComplete = false;

		toFov = targetFov;
        bChangeFov = false;
		// Differences under 0.1 degrees are treated as no FOV change.
		if(0.1f <= Mathf.Abs(toFov-fromFov))
		{
			bChangeFov = true;
		}
		fPrevPlayTime = fPlayTime = time;

		tempTime = 0.0f;

        Vector3 v3aa = targetObject.transform.position;
        Vector3 v33 = v3aa;
        v33.y = 0f;
        Vector3 v45 = cameraObject.transform.position;
        Vector3 v35 = v45;
        v35.y = 0f;

        // The helper starts at player + dynamicCamOffset, facing player + dynamicLookOffset. Its
        // flat distance to the player becomes the fixed orbit radius len, and its flat direction
        // becomes the yaw reference qo.
        dm = new GameObject();
        dm.name = "DynamicCameraMasterObject";
        dm.transform.position = v3aa + moveCtrl.dynamicCamOffset;
        dm.transform.LookAt(v3aa + moveCtrl.dynamicLookOffset);

        //시작시의 length 계산. 높이는 일치된 채로 진행한다.
        Vector3 v0 = dm.transform.position;
        Vector3 v1 = v0;
        v1.y = 0f;
        Vector3 v2 = v1 - v33;
        len = v2.magnitude;
        origDir = v2;            
        //초기의 방향에 대한 쿼터니언.
        qo = Quaternion.LookRotation(origDir);

        // The look point starts on the player at ratio 1, and all zoom timers are cleared, so each
        // entry begins centered and unzoomed.
        moveCtrl.holdLookPos = targetObject.transform.position;
        moveCtrl.curRatio = 1.0f;

        // Squared once here, so changing holdLookRadius while the state runs has no effect until
        // the next entry.
        sqrHoldLookRadius = moveCtrl.holdLookRadius * moveCtrl.holdLookRadius;

		moveCtrl.curZoomCurveTime00 = 0.0f;
		moveCtrl.curZoomCurveTime01 = 0.0f;
		moveCtrl.curZoomCurveTime02 = 0.0f;
		moveCtrl.curDelayTime = 0.0f;
    }

    /// <summary>
    /// Current follow step. It updates the zoom ratio, moves the look point (dead zone, roll or
    /// dash catch-up), orbits the helper object at a fixed radius around the flat look point within
    /// a yaw limit, and blends in from the previous camera until the entry time has passed.
    /// </summary>
    void DelayCameraProc_New()
    {
        if (null == InGameInitializer.Instance) return;
        if (null == InGameInitializer.Instance.PlayerActorInst) return;

        if (InGameInitializer.Instance.PlayerActorInst.IsSkillCamera ||
            InGameInitializer.Instance.PlayerActorInst.IsShakeCamera)
        {
            return;
        }

		if (cameraObject == null) return;
        if (targetObject == null) return;

        // When called from OnLateUpdate, the flag has already been set there, so this return only
        // matters for other callers.
        if (!bFirstUpdate)
        {
            bFirstUpdate = true;
            return;
        }

        PlayerStateFSMGeneral.FSMState state = InGameInitializer.Instance.PlayerActorInst.playerFSM.GetCurrentState();
        if (PlayerStateFSMGeneral.FSMState.Attacking == state)
        {
            moveCtrl.isAttacking = true;
        }

        // A missing target clears attacking every frame, so Attacking without a target never zooms
        // toward ratioMin.
        if (null == InGameInitializer.Instance.PlayerActorInst.playerFSM.TargetAgent)
        {
            moveCtrl.isAttacking = false;
        }

        // Any walk, run or auto-move state counts as moving here, with no minimum distance, and
        // cancels the attack, roll and dash tracking.
        if (state == PlayerStateFSMGeneral.FSMState.Walk ||
            state == PlayerStateFSMGeneral.FSMState.Run ||
            state == PlayerStateFSMGeneral.FSMState.AutoMove)
        {
            moveCtrl.isAttacking = false;
            moveCtrl.isRolling = false;
            moveCtrl.isDashing = false;

            Keyframe[] ks = moveCtrl.zoomCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            float f24 = moveCtrl.zoomCurve.Evaluate(moveCtrl.curZoomCurveTime00);
            // The ratio approaches its goal by a curve-driven fraction each frame. For example, a
            // zoomCurve value of 3 at 0.02 s per frame gives a fraction of 0.06, so going from 1.0
            // toward ratioMax 1.5 the ratio moves to 1.03.
            moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMax, f24 * Time.deltaTime);

            moveCtrl.curZoomCurveTime00 += Time.deltaTime;
            moveCtrl.curZoomCurveTime01 = 0.0f;
            moveCtrl.curZoomCurveTime02 = 0.0f;
            moveCtrl.curDelayTime = 0.0f;
        }
        else if (moveCtrl.isAttacking)
        {
            Keyframe[] ks = moveCtrl.zoomCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            float f26 = moveCtrl.zoomCurve.Evaluate(moveCtrl.curZoomCurveTime01);
            moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f26 * Time.deltaTime);

            moveCtrl.curZoomCurveTime00 = 0.0f;
            moveCtrl.curZoomCurveTime01 += Time.deltaTime;
            moveCtrl.curZoomCurveTime02 = 0.0f;
            moveCtrl.curDelayTime = 0.0f;
        }
        else if (moveCtrl.curDelayTime >= moveCtrl.delayTime)
        {
            Keyframe[] ks = moveCtrl.zoomCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            float f22 = moveCtrl.zoomCurve.Evaluate(moveCtrl.curZoomCurveTime02);
            moveCtrl.curRatio = Mathf.Lerp(moveCtrl.curRatio, moveCtrl.ratioMin, f22 * Time.deltaTime);

            moveCtrl.curZoomCurveTime00 = 0.0f;
            moveCtrl.curZoomCurveTime01 = 0.0f;
            moveCtrl.curZoomCurveTime02 += Time.deltaTime;
        }
        else
        {
            // Waits delayTime seconds of neither moving nor attacking before the idle zoom-in
            // starts.
            moveCtrl.curDelayTime += Time.deltaTime;
        }


        // Dead zone: the look point stays still while the player is within holdLookRadius of it,
        // and catch-up starts only once the player reaches that distance.
        Vector3 v15 = moveCtrl.holdLookPos - targetObject.transform.position;
        if (v15.sqrMagnitude >= sqrHoldLookRadius)
        {
            isLerp = true;
        }


        // A roll takes over the look point from the dead-zone catch-up and uses rollCurve for its
        // approach rate.
        if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID || moveCtrl.isRolling)
        {
            // curve의 시간을 체크
            if (moveCtrl.isRolling)
            {
                if (GlobalVar.RollingSkillIndex != InGameInitializer.Instance.PlayerActorInst.CurSkillID)
                {
                    moveCtrl.isRollingReset = true;
                }
            }

            if (moveCtrl.isRollingReset)
            {
                if (GlobalVar.RollingSkillIndex == InGameInitializer.Instance.PlayerActorInst.CurSkillID)
                {
                    moveCtrl.curRollCurveTime = 0.0f;
                    moveCtrl.isRollingReset = false;
                }
            }

            Keyframe[] ks = moveCtrl.rollCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            // If the player is outside the main camera's viewport, the curve time jumps to its
            // last key, so the look point uses the curve's end rate.
            Vector3 viewPoint = Camera.main.WorldToViewportPoint(targetObject.transform.position);
            if (viewPoint.x < 0 || viewPoint.x > 1 || viewPoint.y < 0 || viewPoint.y > 1)
            {
                moveCtrl.curRollCurveTime = kLast;
            }

            float f18 = moveCtrl.rollCurve.Evaluate(moveCtrl.curRollCurveTime);
            moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f18 * Time.deltaTime);


            if (moveCtrl.isRolling)
            {
                Vector3 v20 = moveCtrl.holdLookPos - targetObject.transform.position;
                // Squared length compared with 0.03, so the roll ends once the look point is
                // within about 0.17 units of the player.
                if (v20.sqrMagnitude <= 0.03f)
                {
                    moveCtrl.isRolling = false;
                    moveCtrl.curRollCurveTime = 0.0f;
                }
            }
            else
            {
                moveCtrl.isRolling = true;
            }
            moveCtrl.curRollCurveTime += Time.deltaTime;
            moveCtrl.curDashCurveTime = 0.0f;
            moveCtrl.isDashing = false;
        }
        else if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing || moveCtrl.isDashing)
        {
            // curve의 시간을 체크
            if (moveCtrl.isDashing)
            {
                // A dash uses the same pattern as the roll, with the FSM's IsDashing flag in place
                // of the skill index. It also ends early when the dash is over and the player is
                // attacking.
                if (!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
                {
                    moveCtrl.isDashingReset = true;
                }
            }

            if (moveCtrl.isDashingReset)
            {
                // Dash, Step 계산에 잘못된 시간 값 보정.
                if (InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing)
                {
                    moveCtrl.curDashCurveTime = 0.0f;
                    moveCtrl.isDashingReset = false;
                }
            }

            Keyframe[] ks = moveCtrl.dashCurve.keys;
            float kLast = ks[ks.Length - 1].time;

            Vector3 viewPoint = Camera.main.WorldToViewportPoint(targetObject.transform.position);
            if (viewPoint.x < 0 || viewPoint.x > 1 || viewPoint.y < 0 || viewPoint.y > 1)
            {
                moveCtrl.curDashCurveTime = kLast;
            }

            float f17 = moveCtrl.dashCurve.Evaluate(moveCtrl.curDashCurveTime);
            moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, f17 * Time.deltaTime);

            if (moveCtrl.isDashing)
            {
                Vector3 v19 = moveCtrl.holdLookPos - targetObject.transform.position;
                if (v19.sqrMagnitude <= 0.03f ||
                    (!InGameInitializer.Instance.PlayerActorInst.playerFSM.IsDashing && moveCtrl.isAttacking))
                {
                    moveCtrl.isDashing = false;
                    moveCtrl.curDashCurveTime = 0.0f;
                }
            }
            else
            {
                moveCtrl.isDashing = true;
            }
            moveCtrl.curRollCurveTime = 0.0f;
            moveCtrl.curDashCurveTime += Time.deltaTime;
            moveCtrl.isRolling = false;
        }

        // Dead-zone catch-up only runs when no roll or dash is steering the look point, and stops
        // once it is within about 0.17 units of the player.
        if (isLerp && !moveCtrl.isRolling && !moveCtrl.isDashing)
        {
            moveCtrl.holdLookPos = Vector3.Lerp(moveCtrl.holdLookPos, targetObject.transform.position, moveCtrl.testHoldSpeed * Time.deltaTime);
            Vector3 v13 = moveCtrl.holdLookPos - targetObject.transform.position;
            if (v13.sqrMagnitude <= 0.03f)
                isLerp = false;
        }



        // The orbit is computed on the ground plane: the look point and helper positions are
        // flattened to y = 0 before measuring direction and angle.
        Vector3 v41 = moveCtrl.holdLookPos;
        Vector3 v43 = v41;
        v43.y = 0f;
        Vector3 v44 = cameraObject.transform.position;
        Vector3 v46 = v44;
        v46.y = 0f;
        Vector3 v47 = dm.transform.position;
        Vector3 v49 = v47;
        v49.y = 0f;

        Vector3 v42 = v49 - v43;

        magnitude = v42.magnitude;
        Vector3 dirCam = v42;

        angleOver = 0.0f;

        // Both rotations come from flat vectors, so the angle between them is a pure yaw
        // difference.
        qp = Quaternion.LookRotation(dirCam);
        float ang = Quaternion.Angle(qo, qp);

        //회전제한을 초과.
        if (moveCtrl.cameraRotationLimit < ang)
        {
            // lim is how far the orbit is past the limit, with a negative sign. For example, with
            // a 30° limit and a 40° raw angle, lim is -10, and turning dirCam by 10° back toward
            // qo leaves it exactly 30° from the original direction.
            float lim = moveCtrl.cameraRotationLimit - ang;


            Vector3 vq = qo.eulerAngles;
            Vector3 vp = qp.eulerAngles;

            // The turn direction depends on the sign of the shortest yaw difference, across the
            // 0/360 seam too. That decides whether the overshoot is removed clockwise or
            // counter-clockwise about world up.
            if (Mathf.DeltaAngle(vp.y, vq.y) > 0.0f)
                lim = -lim;

            //전체가 아닌 x,z 평면만
            dirCam = Quaternion.Euler(0, lim, 0) * dirCam;

            angleOver = moveCtrl.cameraRotationLimit - ang;
        }

        // The orbit radius is reset to len from OnEnter, so only the yaw of the helper's drift is
        // kept, not its distance.
        dirCam = dirCam.normalized * len;

        dirCam.y = moveCtrl.dynamicCamOffset.y;
        // Because the flat look point has y = 0, the camera's world height is dynamicCamOffset.y ×
        // curRatio. For example, len 8, offset height 5 and ratio 0.5 give a point 4 units out
        // horizontally at height 2.5.
        dirCam = v43 + dirCam * moveCtrl.curRatio;


        dm.transform.position = dirCam;
        dm.transform.LookAt(v43 + moveCtrl.dynamicLookOffset);


        // Outside the entry blend, the camera copies the helper's pose exactly.
        cameraObject.transform.position = dm.transform.position;
        cameraObject.transform.rotation = dm.transform.rotation;



        resultPosition = cameraObject.transform.position;
        resultLookAt = v43 + moveCtrl.dynamicLookOffset;

        // Entry blend: it lerps from the previous camera's pose to the helper's pose, and the
        // target keeps moving while the blend runs.
        if (!interpolationCameraChangeComplete)
        {
            tempTime += Time.deltaTime;
            if (tempTime > time)
            {
                tempTime = time;
                interpolationCameraChangeComplete = true;
            }

            float lerpTime = 1.0f;
            // With time at zero or below, lerpTime stays 1 and the completion flag is set on the
            // first pass, because any positive deltaTime exceeds time.
            if (0.0f < time)
            {
                lerpTime = tempTime / time;
            }
            
            resultPosition = Vector3.Lerp(srcPosition, dm.transform.position, lerpTime);
            resultLookAt = Vector3.Lerp(srcLookAt, v43 + moveCtrl.dynamicLookOffset, lerpTime);
                 
            cameraObject.transform.position = resultPosition;
            cameraObject.transform.LookAt(resultLookAt, Vector3.up);
        }


        // Unlike the offset-based procedures, this step sets screenValueReset every frame without
        // checking holdInput.
        moveCtrl.screenValueReset = true;
        moveCtrl.curLookAt = resultLookAt;
        moveCtrl.prevPos = targetObject.transform.position;
        moveCtrl.prevCamPos = resultPosition;
        moveCtrl.prevCamLook = resultLookAt;
    }

    /// <summary>
    /// Fills in the player target, its PlayerMoveController and the main camera by tag lookup, but
    /// only for the references that are still null.
    /// </summary>
    void DoSearchCameraTarget()
    {
        // 연출카메라의 타겟
        if (targetObject == null)
        {
            targetObject = GameObject.FindGameObjectWithTag("Player");
            // moveCtrl is looked up only when the target is found by tag here, and it is searched
            // in the player's children.
            moveCtrl = targetObject.GetComponentInChildren<PlayerMoveController>();
        }

        // 연출카메라
        if (cameraObject == null)
        {
            cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        }
    }
}

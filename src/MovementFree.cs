/*
 * Moves the rigidbody each physics step toward movementDirection times walkingSpeed by adding
 * acceleration, then turns it to face facingDirection or, when that is zero, the move direction.
 * Movement waits until loading ends, except in quest and story modes, and stops entirely while
 * PreventMoving is set. In dash mode the walking force is skipped and velocity is left to other
 * code.
 */
using UnityEngine;



public partial class MovementFree : MovementBase
{
	[HideInInspector]
	public bool PreventMoving = false;
	
	public float walkingSnappyness = 50f;
	public float turningSmoothing = 0.3f;
	public float walkingSpeed = 0;
	[HideInInspector]
	public bool bApplyDashSpeed;

	private bool _freezPosY = false;
	public bool FreezPosY
	{
		get { return _freezPosY; }
		set
		{
			_freezPosY = value;
			// Clearing happens only here; setting true waits for FixedUpdate to OR in
			// FreezePositionY.
			if (value == false)
			{
				const int clearFreezYPos = 2147483643;
				rigidbody.constraints &= (RigidbodyConstraints)clearFreezYPos;
			}
		}
	}

	void FixedUpdate()
	{
		if (InGameInitializer.Instance.isAllLoadEnd == false && GlobalVar.GameMode != EGameMode.E_GM_QUEST && GlobalVar.GameMode != EGameMode.E_GM_STORY)
			return;
		
		if (FreezPosY)
			rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;

		if (PreventMoving)
			return;

		// Rigidbody는 미세하게 움직이기 때문에 velocity에 리셋 처리
		var velocity = rigidbody.velocity;
		if (velocity.magnitude < Vector3.kEpsilon)
			rigidbody.velocity = Vector3.zero;

		if (bApplyDashSpeed == false)
		{
			// With a 0.02 s fixed step and snappyness 50 the gap closes in one step: target 5 and
			// current 3 give 100 units/s² of acceleration, which adds 2.
			Vector3 targetVelocity = movementDirection * walkingSpeed;
			Vector3 deltaVelocity = targetVelocity - rigidbody.velocity;

			if (rigidbody.useGravity)
			{
				deltaVelocity.y = 0;
			}

			// 오토가 아닐때에만 squirm처리 작업
			if (InGameData.AutoPlay == false)
			{
				// y value 0 over
				// 내려갈 때 문제 상승으로 보정해버림.
				
				if(rigidbody.velocity.y > 0)
				{
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
				}
			}
			rigidbody.AddForce(deltaVelocity * walkingSnappyness, ForceMode.Acceleration);
		}


		Vector3 faceDirection = facingDirection;
		if (faceDirection == Vector3.zero)
			faceDirection = movementDirection;

		if (faceDirection != Vector3.zero)
		{
			transform.forward = faceDirection;
		}



		if (!rigidbody.isKinematic)
		{
			rigidbody.angularVelocity = Vector3.zero;

		}

	}
}

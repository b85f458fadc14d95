using UnityEngine;

/// <summary>
/// A pet prefab's root: its model and how it follows the player and moves while the player
/// stands still.
/// </summary>
public class PetTotalSet : MonoBehaviour
{
	// Idle motion: circling around the player, bobbing up and down, or swaying left and right.
	public enum PetIdleType
	{
		PetIdleType_Circle = 0,
		PetIdleType_UpDown = 1,
		PetIdleType_LeftRight = 2,
	}

	public GameObject Model;
	public PetIdleType IdleType;

	public float FollowMoveSpeed;
	public float MoveSpeed;
	public float MoveDistance;
	public float IdleRotateSpeed;
}

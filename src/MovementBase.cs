/*
 * Base component holding four zeroed Vector3 fields, hidden from the Inspector, that subclasses
 * such as MovementFree read.
 */
using UnityEngine;



public class MovementBase :  MonoBehaviour
{	
	[HideInInspector]
	public Vector3 movementDirection = Vector3.zero;
	[HideInInspector]
	public Vector3 contollerDirection = Vector3.zero;
	[HideInInspector]
	public Vector3 movementTarget = Vector3.zero;

	[HideInInspector]
	public Vector3 facingDirection = Vector3.zero;
}

/*
 * Each frame, unless the linked cutscene is playing, pushes the attached rigidbody along its local
 * X axis with W and S and along its local Z axis with A and D.
 */
using UnityEngine;

public class BasicCharacterControls : MonoBehaviour {

public USSequencer cutscene;
	
	public float strength = 10f;
	
	// Update is called once per frame
	void Update () {
	
		if(cutscene)
		{
			if(cutscene.IsPlaying)
			{
				return;
			}
		}
		
		// Force scales with frame time, e.g. strength 10 at 0.02 s frames adds 0.2 per held key.
		float force = strength * Time.deltaTime;
		
		if(Input.GetKey (KeyCode.W) )
		{
				rigidbody.AddRelativeForce(-force,0,0);
		}
		if(Input.GetKey (KeyCode.S))
		{
				rigidbody.AddRelativeForce(force,0,0);
		}
		
		if(Input.GetKey (KeyCode.A))
		{
			rigidbody.AddRelativeForce(0,0,-force);
		}
		if(Input.GetKey (KeyCode.D))
		{
			rigidbody.AddRelativeForce(0,0,force);
		}
	
	}
}

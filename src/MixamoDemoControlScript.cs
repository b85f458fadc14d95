/*
 * Turns keyboard input into state changes on the AnimationStateMachine of the same GameObject, and
 * rotates the transform for turning. LateUpdate then moves the CharacterController by the
 * machine's root motion, plus a downward step when neither state is Base-Idle. Start caches both
 * components, which Update and LateUpdate rely on, and registers this object as transition
 * handler.
 */
using UnityEngine;

using Mixamo;

public class MixamoDemoControlScript : MonoBehaviour, TransitionHandler {

	public bool ShowGUIKey = true;
    public float turnDegrees = 90f;
    private int turnDirection;
	private bool gravity = true;

	private AnimationStateMachine asm;	
	private AnimationStateMachine.RootMotionResult result;
	private CharacterController controller;
	
	/// <summary>
	/// Label and description pairs; OnGUI reads two entries at a time, so the length must stay
	/// even.
	/// </summary>
	string[]keys = {"Space","Idle","ASWD","Move","Up Arrow","Walk","A","Turn Left","D","Turn Right"};

    
    /// <summary>
    /// Allows every transition, whatever the guard, source or destination.
    /// </summary>
    public bool CanTransitionTo(string guard, string source, string destination)
	{  
		return true;
	}

	public string[]KeyControls(){
		return keys;
	}

	AnimationStateMachine GetASM(){
		
		return (AnimationStateMachine)GetComponent(typeof(AnimationStateMachine));	
		
	}
		
	void Start () {

		((AnimationStateMachine)GetComponent(typeof(AnimationStateMachine))).SetTransitionHandler(this);
		controller = ((CharacterController)GetComponent(typeof(CharacterController)));
		asm = GetASM();
	}
	
	void OnGUI () {
		
		if ( ShowGUIKey)
        {
            GUILayout.BeginVertical(GUILayout.ExpandWidth(true));
            GUILayout.Label("Key Controls");
            for (int i = 0; i < keys.Length; i += 2)
            {
                GUILayout.Label(keys[i] + ":" + keys[i + 1]);

            }
            GUILayout.EndVertical();
        }
	}
	
    void Update(){
		
	    bool state;
		
		if(Input.GetKey(KeyCode.Space)){

			state = asm.ChangeState("Base-Idle");
		}
		else if(Input.GetKey(KeyCode.W)){
			
			if ( Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
				
				// Holding Shift fades the Base-Move weight down, otherwise up, through Mixamo.Util
				// with 0.3f.
				asm.ControlWeights["Base-Move"] = Mixamo.Util.CrossFadeDown(asm.ControlWeights["Base-Move"],0.3f);				
			}
			else{
				
				asm.ControlWeights["Base-Move"] = Mixamo.Util.CrossFadeUp(asm.ControlWeights["Base-Move"],0.3f);
			}
			
	    	state = asm.ChangeState("Base-WalkFwdLoop");
		
		}else {
			
	    	state = asm.ChangeState("Idle");
		}
		
		if(Input.GetKey(KeyCode.A)){
			
			turnDirection = -1;
		}
		else
			if(Input.GetKey(KeyCode.D)){
			
			turnDirection =  1;
		}
		else{
			turnDirection = 0;
			
		}
		
		
		
		if(turnDirection != 0){
			
			Vector3 fwd = transform.forward;
			fwd.y = 0;
			fwd = fwd.normalized;
			// Forward turned 90 degrees clockwise about Y: forward (0,0,1) gives right (1,0,0),
			// and turnDirection -1 flips it to the left.
			Vector3 right = new Vector3(fwd.z, 0, -fwd.x);
			// Caps the turn per frame: at 90 degrees per second and deltaTime 0.02, the turn is
			// 1.8 degrees.
			transform.rotation = Quaternion.LookRotation(
				Vector3.RotateTowards(fwd, right * turnDirection, turnDegrees * Mathf.Deg2Rad * Time.deltaTime, 1000.0f));
		}	
		
	}
	
	   
    void LateUpdate(){
		
        if (controller != null) {
			result = asm.GetRootMotion();
			if (result != null){
				
		        if(asm.GetCurrentDestinationState() != "Base-Idle" & asm.GetCurrentState() !="Base-Idle" ){
					
					gravity = true;
				}
				else{
					gravity = false;
				}
				
				// A fixed step, not an accumulated velocity: deltaTime 0.02 moves 0.196 units down
				// per frame.
				Vector3 grav = Vector3.up * -9.8f * Time.deltaTime;
				
				var contr = controller.Move((gravity ? grav : Vector3.zero) + result.GlobalTranslation);				
			}
			
		}
    }
    
}

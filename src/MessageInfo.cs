/*
 * Destroys its own GameObject as soon as it moves from its Start position.
 */
using UnityEngine;

public class MessageInfo:MonoBehaviour {
	Vector3 defaultPos;
	// Use this for initialization
	void Start () {
	   defaultPos = transform.position;
	}

	void Update(){
	    if(defaultPos != transform.position)
	       Destroy(gameObject);
	}
}

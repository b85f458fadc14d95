/*
 * Turns its object so its forward points opposite the camera's forward, and moves it to objTarget,
 * once per frame in a coroutine. The loop stops when objTarget is null or destroyed, or when the
 * component is disabled.
 */
using UnityEngine;
using System.Collections;

public class Billboard : MonoBehaviour {

	public GameObject objRenderer;
    public GameObject objCamera;
    public GameObject objTarget;

	// Use this for initialization
	public void Awake () {

        // maincamera 의 orientation을 따라가도록 합니다.
        Coroutine co = StartCoroutine("LookAtCamera");
	}

    private void OnDisable()
    {
        StopCoroutine("LookAtCamera");
    }

    // LookAt() 와 LookRotation() 을 이해하시기 바랍니다.
    IEnumerator LookAtCamera()
    {
        while(null != objTarget)
        {
            if (null != objCamera)
            {
                Vector3 cameraForward = objCamera.transform.forward;
                // LookRotation of the reversed camera forward makes this object's forward point
                // back toward the camera side.
                Vector3 facingDirection = cameraForward * -1f;

                gameObject.transform.rotation = Quaternion.LookRotation(facingDirection);
                gameObject.transform.position = objTarget.transform.position;
            }
            yield return null;
        }
    }
}

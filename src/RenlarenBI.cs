/*
 * Shows its object for a fixed time: a coroutine waits, then hides the object and runs an optional
 * completion callback.
 */
using UnityEngine;
using System.Collections;
using System;

/**
	\class RenlarenBI
	\ingroup UI
	\brief 네이버 BI입니다.
	\version 1.0
*/
public class RenlarenBI : MonoBehaviour {

	private Vector3 initPosition;
	public float biPlayTime = 3.0f;

	void Awake()
	{

		initPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);

	}

	IEnumerator Start()
	{
		yield return null;
	}

	public IEnumerator ShowBI(Action InComplate = null)
	{
		// Callers must run this through StartCoroutine; a null callback just ends after hiding.
		yield return new WaitForSeconds(biPlayTime);
		gameObject.SetActive(false);
	    
		if(InComplate != null)
		{
			InComplate();
		}
	}

}

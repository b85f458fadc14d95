/*
 * On enter, the trigger moves itself under InGameSystem, disables the UI camera and starts iTween
 * camera fades. After a two-second wait it loads the scene at SceneIndex through LevelLoader.
 */
using UnityEngine;
using System.Collections;

public class LevelSceneTrigger : UserTrigger {
	public int SceneIndex;
	private Camera UICamera;
	
	
	void Start () {

	}
	
	IEnumerator crutLoadingSync()
	{
		GameObject goCameraFade = iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(0F, 1F);
		iTween.CameraFadeTo(1F, 1F);
		UICamera.enabled = false;
		
		yield return new WaitForSeconds(2.0f);
		LevelLoader.Load(SceneIndex, false);
	}

	public override void OnEnter()
	{
		transform.parent = GameObject.Find("InGameSystem").transform;
		UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
		StartCoroutine(crutLoadingSync());
	}
	
	public override void OnStay()
	{
	}
	
	public override void OnExit()
	{
	}
}

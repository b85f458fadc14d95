/*
 * Plays a timed logo sprite animation on this object, then hides the object and runs an optional
 * callback.
 */
using UnityEngine;
using System.Collections;

public class FenretoBI : MonoBehaviour {
	Vector3 initPosition;
	public GameObject renlarenBI;

	public float biPlayTime = 3f;

	void Awake() {
		initPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
	}

	// Use this for initialization
	IEnumerator Start () {
		yield return null;
	}
	
	
	/// <summary>
	/// This object's own clip plays through the bgm_source AudioSource only when PlayerPrefs
	/// "is_full" is 1. The callback runs before that clip reference is cleared.
	/// </summary>
	public IEnumerator ShowBI (System.Action InComplate = null) {
		var checking_tutorial = PlayerPrefs.GetInt("is_full");
		
		bool isNotTutorial = false;
		
		if (checking_tutorial == 1) {
			isNotTutorial = true;
		}
		
		var audioObj = GameObject.Find("bgm_source").GetComponent<AudioSource>();
		
		if (isNotTutorial) audioObj.clip = this.GetComponent<AudioSource>().clip;
		if (isNotTutorial) audioObj.PlayOneShot(audioObj.clip);
		
		this.transform.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
		yield return new WaitForSeconds(biPlayTime);
		this.gameObject.SetActive (false);
		if (InComplate != null) InComplate();
		audioObj.clip = null; 
	}
}

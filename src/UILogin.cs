/*
 * Start calls InitUI, which has no body.
 */
using UnityEngine;
using LitJson;

public class UILogin : MonoBehaviour {
	GameObject Btn;
	void Start (){
		InitUI();
	}
	
	void InitUI()
	{
	}

	void UpdateUI()
	{
	}
}

/*
 * Sets up a play scene on start. It hides the Indicator object if active, then spawns the PVP or
 * regular in-game UI depending on the mode, and publishes itself as the static Instance. It then
 * spawns a utility object with a UI camera under it and initialises the client's data manager.
 * Other code reaches the spawned UI through Instance and GetInGameUI.
 */
using UnityEngine;
using System.Collections;

public class CompulsionLoad : MonoBehaviour {
	
	public EGameMode GameMode;

	private GameObject Utility;
	private GameObject InGameUI;
	
	[HideInInspector]
	public static CompulsionLoad Instance; 
	
	[HideInInspector]
	public int DevelopTestValue; 

	IEnumerator Start ()
	{
		deactiveIndicator();
		
		if(GlobalVar.IsPVPGameMode())
			InGameUI = Instantiate(UIManager.Instance.PVP_UI_InGame.Load()) as GameObject;
		else
		{
			InGameUI = Instantiate(UIManager.Instance.UI_InGame.Load()) as GameObject;
			// The stage's code finds the in-game UI by this name (the PVP one keeps its own).
			InGameUI.name = "UI3D";
		}
		
		Instance = this;
		
		Utility = Instantiate(AssetBundleManager.Instance.GetUtility("Utility")) as GameObject;
		// Placed at y = -1000, well below the scene.
		Utility.transform.position = new Vector3(0f,-1000f,0f);
		
		GameObject uiCamera = Instantiate(AssetBundleManager.Instance.GetUtility("UICamera")) as GameObject;
		uiCamera.transform.parent = Utility.transform;
		
		GameClient.Instance.DataManager.Init();
		
		yield break;
	}

	void deactiveIndicator()
	{
		var indicator = GameObject.Find ("Indicator") as GameObject;
		
		if (null != indicator) 
		{
			if (indicator.activeInHierarchy)
				indicator.SetActive(false);
		}
	}

	public GameObject GetInGameUI()
	{
		return this.InGameUI;
	}
}

/*
 * Loads mission alert popups from a prefab, writes the given text into the child label, and holds
 * them in a first-in, first-out queue. StartMissionPopup later hands the oldest one to its
 * MissionPopup component. Constructing this class sets the static Instance, replacing any earlier
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionPopupMgr 
{
	static public MissionPopupMgr Instance = null;

	GameObject currentObj;

	TweenAlpha	tweenAlpha;

	Queue<GameObject> queueMission = new Queue<GameObject>();

	public MissionPopupMgr()
	{
		Instance = this;
	}	

	public void CreateMissionPopup(string strText)
	{
		GameObject newMIssionObj = null;
		newMIssionObj = UnityEngine.Object.Instantiate( Resources.Load( "Prefab/UI/Mission_PopAlert" )) as GameObject; 
		
		newMIssionObj.transform.FindChild("Sprite").FindChild("Label").GetComponent<UILabel>().text = strText;
		
		
		// InGameData.bInGameEnter picks the parent. In game, it is the BackUI mission node of the
		// 2D UI root, offset to (-430, -260) at 0.7 scale on layer 8. Otherwise, it is the main
		// model camera's mission node at the origin, full scale, on layer 0.
		if( InGameData.bInGameEnter)
		{
			//uiroot
			GameObject oBJpar = GameObject.Find("UI Root (2D)");
			newMIssionObj.transform.parent = oBJpar.transform.FindChild("BackUI").transform.FindChild("Mission_PopAlert");
			newMIssionObj.transform.localPosition = new Vector3( -430, -260, 0 );
			newMIssionObj.transform.localScale = new Vector3( 0.7f, 0.7f, 1 );
			
			
			newMIssionObj.layer = 8;
		}
		else
		{
			//UI_Mainmodel Camera
			GameObject oBJpar = GameObject.Find("UI_Mainmodel Camera");

			//Mission_popAlert
			newMIssionObj.transform.parent = oBJpar.transform.FindChild("mainmission_consolidation").transform.FindChild("Mission_PopAlert");

			newMIssionObj.transform.localPosition = new Vector3( 0, 0, 0 );
			newMIssionObj.transform.localScale = new Vector3( 1, 1, 1 );
			
			
			newMIssionObj.layer = 0;
		}			  
			  
		queueMission.Enqueue( newMIssionObj );
	}

	public void StartMissionPopup()
	{
		if( queueMission.Count == 0 )
			return;
		
		// Each call shows one popup; further popups wait for later calls.
		currentObj = queueMission.Dequeue();
		
		currentObj.GetComponent<MissionPopup>().StartMissionPopup();
	}
}

/*
 * Builds mission alert popups from a prefab, labels them and queues them. It then shows them one
 * at a time, in arrival order, each time StartMissionPopup is called. The constructor stores the
 * new object in the static Instance, so the most recently constructed one is the one reached
 * through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;


public class MissionPopup2 
{
	static public MissionPopup2 Instance = null;

	GameObject currentObj;

	TweenAlpha	tweenAlpha;

	Queue<GameObject> queueMission = new Queue<GameObject>();
			

	public MissionPopup2()
	{
		Instance = this;
	}	




	public void CreateMissionPopup(string strText)
	{
		GameObject newMIssionObj = null;
		newMIssionObj = UnityEngine.Object.Instantiate( Resources.Load( "Prefab/UI/Mission_PopAlert" )) as GameObject; 
		
		newMIssionObj.transform.FindChild("Sprite").FindChild("Label").GetComponent<UILabel>().text = strText;
		
		
		// In game, the popup hangs under the 2D UI root at a fixed offset, 0.7 scale and layer 8.
		// Otherwise it sits under the main model camera's mission node at zero offset, full scale
		// and layer 0. The layer is set on the popup root only.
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
		// An empty queue makes this a no-op, and currentObj keeps its previous popup.
		if( queueMission.Count == 0 )
			return;
		
		currentObj = queueMission.Dequeue();
		
		currentObj.GetComponent<MissionPopup>().StartMissionPopup();
	}
}

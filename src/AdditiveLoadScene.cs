/*
 * Loads a companion scene additively when a scene whose name contains S001 or S005 starts, and
 * switches the game mode to quest in scenes whose name contains S006. The companion name is the
 * current scene name with its last underscore-separated part replaced by sceneScale for S001 or
 * Actor for S005. The component stores itself in the static Instance during Awake.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AdditiveLoad sceneScale
/// </summary>
public class AdditiveLoadScene : MonoBehaviour
{
	[HideInInspector]
	public static AdditiveLoadScene Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	IEnumerator Start()
	{
		if( Application.loadedLevelName.Contains("S001") )
		{
			// Ending here stops the whole coroutine, so the S005 and S006 checks below are skipped
			// too.
			if( gameObject.name == "S001" )
				yield break;
			
			// continue
			string[] originalArray = Application.loadedLevelName.Split("_"[0]);
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			// Every part except the last is kept with its underscore; for example, S001_Field_01
			// becomes S001_Field_sceneScale, and a name with no underscore becomes just
			// sceneScale.
			for(int i=0; i<originalArray.Length-1; i++)
			{
				strBuild.Append( originalArray[i] );
				strBuild.Append( "_" );
			}
			strBuild.Append( "sceneScale" );
			
			AsyncOperation async = Application.LoadLevelAdditiveAsync(strBuild.ToString());
		}
		if( Application.loadedLevelName.Contains("S005") )
		{
			if( gameObject.name == "S005" )
				yield break;
			
			// continue
			string[] originalArray = Application.loadedLevelName.Split("_"[0]);
			System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
			for(int i=0; i<originalArray.Length-1; i++)
			{
				strBuild.Append( originalArray[i] );
				strBuild.Append( "_" );
			}
			strBuild.Append( "Actor" );
			
			string sceneName = strBuild.ToString();
			AsyncOperation async = Application.LoadLevelAdditiveAsync(strBuild.ToString());
		}
		if( Application.loadedLevelName.Contains("S006") )
		{
			GlobalVar.GameMode = EGameMode.E_GM_QUEST;
		}
		
	}
}

/*
 * Shows a loading tip chosen by game mode and then loads the named map. Awake stores the
 * singleton, hooks the UIAnchor to the camera under the 2D UI root and activates one tip. The
 * coroutine resets per-stage scores and gold, reads the stage's monster level and waits a second.
 * It then keeps this object alive across the scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//! pre load used in map load
public class PreLoadGameObject : MonoBehaviour
{
	public GameObject StartTip;
	public GameObject Login;
	public GameObject[] StoryTip;
	public GameObject[] PVPTip;
	public GameObject[] ArcadeTip;
	public GameObject[] BossRaidTip;
    public GameObject[] QuestTip;
	public GameObject[] ToolTip;

	List<string>	listEnemysName = new List<string>();	// Enemy 이름들을 담아두자.
	
	//! Singleton object access
	public static PreLoadGameObject Instance
	{
		get {return instance ;}
	}

	private int	StartMapIdx;

	private	static PreLoadGameObject	instance	= null;

	//! Constructor (singleton)
	void Awake ()
	{
		instance = this;
		GameObject uiRoot = GameObject.Find ( "UI Root (2D)" );
		Camera uiCam = uiRoot.transform.FindChild("Camera").GetComponent<Camera>();
		UIAnchor ui = this.gameObject.GetComponent<UIAnchor>();
		
		ui.uiCamera = uiCam;

		//! Activate tip object
		switch ( GlobalVar.GameMode )
		{
		case EGameMode.E_GM_STORY:
			// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
			// StoryTip.Length - 1.
			StoryTip[Random.Range(0, StoryTip.Length)].SetActive(true);
			break;
		case EGameMode.E_GM_QUEST:
			StoryTip[Random.Range(0, StoryTip.Length)].SetActive(true);
			break;
		case EGameMode.E_GM_BOSSRAID:
			StoryTip[Random.Range(0, StoryTip.Length)].SetActive(true);
			break;
		case EGameMode.E_GM_ARCADE:
			StartTip.SetActive(true);
			break;
		case EGameMode.E_GM_DAILY_ADVENTURE:
			StoryTip[Random.Range(0, StoryTip.Length)].SetActive(true);
			break;
		case EGameMode.E_GM_PVP_1vs1:
			// PvP always shows the first story tip rather than a random one.
			StoryTip[0].SetActive(true);
			break;
		case EGameMode.E_GM_MAX:
			Login.SetActive(true);
			break;
		default:
			StoryTip[Random.Range(0, StoryTip.Length)].SetActive(true);
			break;
		}
	}

	//! map load (coroutine)
	IEnumerator CoLoadLevelByName ( string MapName )
	{
        // 몬스터를 죽였을때 스코어 계산 초기화
        for (int j = 0; j < 3; ++j)
        {
            InGameData.MonsterTypeScore[j] = 0;
        }

        for (int j = 0; j < InGameData.MonsterTypeScore.Length; ++j)
        {
            InGameData.MonsterTypeScore[j] = 0;
        }

        InGameData.MonsterKillScore = 0;

        // 코인 보상 초기화
        InGameData.StageGetGold = 0;

		InGameData.bInGameEnter = true;
		// 몬스터 레벨 정보를 가져온다
		AdventureRewardData stageRewardData = DataManager.Instance.GetAdventureRewardData((int)GlobalVar.GameMode, InGameData.currentChapter, InGameData.currentStage);
		// When no reward data exists for the mode, chapter and stage, nCurrentMobLevel keeps its
		// previous value.
		if (stageRewardData != null)
			InGameData.nCurrentMobLevel = stageRewardData.nMobLevel;

		yield return new WaitForSeconds(1.0f);
		
		// 파괴 되지 않도록 한다.
		Object.DontDestroyOnLoad (PreLoadGameObject.Instance.gameObject);
		
		// The DontDestroyOnLoad call above lets this object outlive the scene switch that
		// LoadLevel starts.
		Application.LoadLevel(MapName);
	}
}

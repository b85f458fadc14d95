using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


//튜토리얼 관련된 메니저.
public partial class TutorialManager {

    // 무료 아이템 뽑기 강제 튜토리얼을 위한 AchievementCode
    public static int COMPULSION_TUTORIAL_CODE = 200001;
    public static int COMPULSION_TUTORIAL_ENDCODE = 200005;

    // 상점으로 돈벌기 튜토리얼을 위한 AchievementCode
    public static int SHOP_TUTORIAL_CODE = 200002;

    // 지인에게 편지보내기 튜토리얼을 위한 AchievementCode
    public static int POST_TUTORIAL_CODE = 200004;

    // RD 게임변경 - 인벤토리 버튼 깜빡이는 튜토리얼에 필요한 코드
    public static int INVEN_TUTORIAL_CODE = 200015;


    // !! 여기서부터는 조건튜토리얼 !! // 
    public static int ADVENTURE_TUTORIAL_CODE = 200006;		        // 모험 튜토리얼에 필요한 코드
    public static int RAVENMISSION_TUTORIAL_CODE = 200016;           // 특별 임무 튜토리얼에 필요한 코드
    public static int NORMALBATTLE_TUTORIAL_CODE = 200008;     	    // 마물 사냥에 필요한 코드
    public static int BOSSRAID_TUTORIAL_CODE = 200010;     	        // 보스레이드 튜토리얼에 필요한 코드
    public static int GUILD_TUTORIAL_CODE = 200007;        		    // 길드가입 튜토리얼에 필요한 코드
    public static int SMITH_TUTORIAL_CODE = 200009; 			    // 대장간 튜토리얼에 필요한 코드
    public static int GUILDBATTLE_TUTORIAL_CODE = 200011; 		    // 길드전 튜토리얼 코드
    public static int DAILYADVENTURE_TUTORIAL_CODE = 200012;		// 주간던전 튜토리얼 코드
    public static int RAREBOSS_TUTORIAL_CODE = 200013;              // 레어보스 튜토리얼 코드
    public static int ENTRANCEADVENTUREALARM_TUTORIAL_CODE = 200014;// 모험입장 알림 튜토리얼 코드
	public static int CIDCONNECTION_TUTORIAL_CODE = 200017; 		// cid연동튜토리얼코드
	public static int USER_REVIEW_TUTORIAL_CODE = 200019;			// 앱평가하기 상태 튜토리얼 코드

    // 보스레이드, 마물사냥, 길드가입, 대장간 조건튜토리얼을 위한 현재 유저의 레벨
    public static int BOSSRAID_OPEN_LEVEL = 10;
    /// <summary>
    /// BOSSRAID_OPEN_LEVEL also gates the smith tutorial, both in ProcessConditionTutorial and in
    /// the guide popup.
    /// </summary>
    public static int NORMALBATTLE_OPEN_LEVEL = 3;
    public static int GUILD_OPEN_LEVEL = 5;

    private static TutorialManager instance;
    private AchievementPresent compulsionTutorialAchievement;

    // 현재 진행하고 있는 튜토리얼 진행번호
    public int currentProcessingTutorialCode;

    // 현재 튜토리얼진행이 끝나가는 시작점을 판단하고 시작에서 끝가지 딜레이 프리하게 유지하기 위해.
    public bool requestCompleteFlag = true;

    // 연속으로 강제튜토리얼을 할 경우 2번 실행되는 경우가 있어
    // 첫 번째 튜토리얼의 한 사이클이 도는 동안
    // 두 번째 튜토리얼의 실행을 capture로 막기 위해.
    public bool checkTutorialCompleteFlag = true;

    /// <summary>
    /// Created lazily on first access, with no locking.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TutorialManager();
            }
            return instance;
        }
    }

    // 최초실행유저가 튜토리얼을 진행중이지 않았을 경우
    // 어디까지 무료아이템뽑기(강제튜토리얼)을 완료했는지 확인
    private void DecideCurrentTutorialCode()
    {
        // Refreshes the cached compulsion achievement that isCompleteCompulsionTutorial and
        // DecideTutorial read. Once that achievement reaches Receipt,
        // currentProcessingTutorialCode is left as it was.
        compulsionTutorialAchievement = AchievementManager.Instance.GetAchievementPresent(TutorialManager.COMPULSION_TUTORIAL_CODE);

        // Receipt가 아닌 경우 => 강제튜토리얼 끝나지 않은 경우
        if (compulsionTutorialAchievement.State != AchievementEnums.eProceedState.Receipt)
        {
            // 현재 진행중인 튜토리얼을 강제튜토리얼의 SteppedCode로 설정
            currentProcessingTutorialCode = compulsionTutorialAchievement.SteppedCode;
        }
    }


	/// <summary>
	/// Branches on story stage: 0 starts the prologue quest, 1 sends "TutorialStart1", and 2 or
	/// more chooses a tutorial in DecideTutorial. A negative stage starts nothing.
	/// </summary>
	public void StartProcessTutorial()
	{
		DecideCurrentTutorialCode();

        //만렙 퀘스트 완료 했으면 리턴.
        if (AchievementManager.Instance.GetAchievementPresent(200006).State == AchievementEnums.eProceedState.Receipt &&
            AchievementManager.Instance.GetAchievementPresent(200007).State == AchievementEnums.eProceedState.Receipt &&
            AchievementManager.Instance.GetAchievementPresent(200008).State == AchievementEnums.eProceedState.Receipt &&
            AchievementManager.Instance.GetAchievementPresent(200009).State == AchievementEnums.eProceedState.Receipt )
        {
            // 200006 to 200009 are the adventure, guild, normal battle and smith codes. Once all
            // four are Receipt nothing further starts, whatever the state of boss raid or raven
            // mission.
            return;
        }

        if (DummyDataManager.Instance.GameUser.m_nProgressingStoryStage == 0)
        {
            // 스토리진행이 0이면
            // 아예 순수강제튜토리얼이므로 프롤로그(강제튜토리얼)실행을 PlayMaker로 보냄
            GlobalVar.GameMode = EGameMode.E_GM_QUEST;
            GlobalVar.bStartQuest = true;
            GlobalVar.bProlog = true;

            InGameData.bIngameQuest = true;

            GameClient.Instance.startQuestTutorialFirst();

            UIManager.Instance.Main.Show(false);
            UIManager.Instance.MainButton.Show(false);
            UIManager.Instance.Top.Show(false);

            DummyDataManager.Instance.DefalutUserInfo.LoginStep = StringTable.GetAsInt(85201);
        }
        else if (0 < DummyDataManager.Instance.GameUser.m_nProgressingStoryStage && DummyDataManager.Instance.GameUser.m_nProgressingStoryStage < 2)
        {
            // 스토리진행이 1이면
            // 어차피 메인이 보이니 아무 작업도 할 것 없이 PlayMaker에서 실행시키므로
            // 현재 튜토리얼을 강제튜토리얼로만 설정
            SendStartTutorialMessageToPlayMaker("TutorialStart" + DummyDataManager.Instance.GameUser.m_nProgressingStoryStage);
        }
        else if (1 < DummyDataManager.Instance.GameUser.m_nProgressingStoryStage)
        {
            // 스토리진행이 2이상이면(강제튜토리얼을 끝냈다는 뜻)
            // 현재 진행할 수 있는 조건튜토리얼을 확인하는 작업으로 넘어감.

            GameClient.Instance.StartCoroutine(DecideTutorial());
        }
    }


    // 강제튜토리얼을 끝낸 유저는
    // 현재 진행할 수 있는 그리고 완료하지 않은 조건튜토리얼을 찾는 코루틴
    IEnumerator DecideTutorial()
    {
        checkTutorialCompleteFlag = false;

        // RD 게임변경 - 이전 퀘스트 완료 처리의 응답을 기다리도록 수정
        while (!requestCompleteFlag)
        {
            // Waits once per frame until any pending RequestCompleteTutorialAchievement gets its
            // reward reply, so the checks below read the updated achievement state.
            yield return new WaitForEndOfFrame();
        }


        if (!isCompleteCompulsionTutorial())
        {
            // COMPULSION_TUTORIAL_CODE + 3 is 200004. That step only plays when the weapon
            // inventory holds more than 3 items; otherwise it is skipped and reported complete.
            if (compulsionTutorialAchievement.SteppedCode == TutorialManager.COMPULSION_TUTORIAL_CODE + 3)
            {
                if (DummyDataManager.Instance.GameUser.GetWeaponInven.Count > 3)
                {
                    SendStartTutorialMessageToPlayMaker("TutorialStart" + compulsionTutorialAchievement.SteppedCode.ToString());
                }
                else
                {
				// Marked as playing before the skip; SkipCoroutine clears the flag after the
				// server reply.
				GlobalVar.isTutorialPlaying = true;
                    TutorialSkipProcess();
                }
            }
            else
                {
                SendStartTutorialMessageToPlayMaker("TutorialStart" + compulsionTutorialAchievement.SteppedCode.ToString());
            }
        }
        else
        {
            // 완료했으면 현재 진행할 수 있는 튜토리얼을 판단
            ProcessConditionTutorial();
        }

        checkTutorialCompleteFlag = true;
    }


    // 현재 진행할 수 있는 조건튜토리얼을 판단 -> 진행조건에 따라 퀘스트 갱신
    private void ProcessConditionTutorial()
    {
        // 모험 튜토리얼을 진행했는지 확인
        if (!IsCompleteTutorial(ADVENTURE_TUTORIAL_CODE))
        {
            // 모험을 진행하지 않았으면 모험튜토리얼 진행
            currentProcessingTutorialCode = ADVENTURE_TUTORIAL_CODE;
            // Fixed priority: adventure, raven mission, normal battle, boss raid, guild, smith.
            // Every branch returns, so at most one tutorial starts per call; if none applies,
            // currentProcessingTutorialCode is unchanged.
            SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.ADVENTURE_TUTORIAL_CODE.ToString());
            return;
        }


        // 특별임무 튜토리얼을 진행했는지 확인
        // 클리어 퀘스트 시키면서 전투를 강제함으로 파티장 훈련도 같이 이루어지게 처리.
        if (!IsCompleteTutorial(RAVENMISSION_TUTORIAL_CODE))
        {
            currentProcessingTutorialCode = RAVENMISSION_TUTORIAL_CODE;
            SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.RAVENMISSION_TUTORIAL_CODE.ToString());
            return;
        }

        // 마물사냥 튜토리얼을 진행했는지 확인, 단 3레벨 이상이어야 함
        if (InGameData.CharItemInfo.Character.Level >= NORMALBATTLE_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(NORMALBATTLE_TUTORIAL_CODE))
            {
                // 마물사냥을 진행하지 않았고 3레벨 이상이면 마물사냥튜토리얼 진행
                currentProcessingTutorialCode = NORMALBATTLE_TUTORIAL_CODE;
                SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.NORMALBATTLE_TUTORIAL_CODE.ToString());
                return;
            }
        }


        // 보스레이드 튜토리얼을 진행했는지 확인, 단 마물사냥 튜토리얼을 완료했어야 함
        if (IsCompleteTutorial(NORMALBATTLE_TUTORIAL_CODE))
        {
            // Boss raid has no level check of its own; it opens as soon as normal battle is
            // complete.
            if (!IsCompleteTutorial(BOSSRAID_TUTORIAL_CODE))
            {
                // 보스레이드 튜토리얼 진행
                currentProcessingTutorialCode = BOSSRAID_TUTORIAL_CODE;
                SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.BOSSRAID_TUTORIAL_CODE.ToString());
                return;
            }
        }


        // 길드가입 튜토리얼을 진행했는지 확인, 단 5레벨 이상이어야 함
        if (InGameData.CharItemInfo.Character.Level >= GUILD_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(GUILD_TUTORIAL_CODE))
            {
                // 길드가입 진행하지 않았고 5레벨 이상이면 길드가입튜토리얼 진행
                currentProcessingTutorialCode = GUILD_TUTORIAL_CODE;
                SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.GUILD_TUTORIAL_CODE.ToString());
                return;
            }
        }

        // 대장간 튜토리얼을 진행했는지 확인 단 10레벨 이상이어야 함
        if (InGameData.CharItemInfo.Character.Level >= BOSSRAID_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(SMITH_TUTORIAL_CODE))
            {
                // 대장간 진행하지 않았고 10레벨 이상이면 대장간튜토리얼 진행
                currentProcessingTutorialCode = SMITH_TUTORIAL_CODE;
                SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.SMITH_TUTORIAL_CODE.ToString());
                return;
            }
        }
    }


    // 아직 진행하지 않은 조건튜토리얼이 있으면 안내 팝업을 띄움.
    public void GoMainForConditionTutorial()
    {
        // 강제튜토리얼이 종료됐는지 확인 => 강제튜토리얼이 끝나지 않았을 때 메인으로 돌아가면 Error
        if (!isCompleteCompulsionTutorial())
        {
            return;
        }

        string strMsg = string.Empty;

        // Checks run from lowest to highest priority and each overwrites strMsg, so the guide
        // shown is for the first open tutorial in ProcessConditionTutorial order, raven mission
        // excluded. Example: level 6 with adventure and guild open shows the adventure guide.
        if (InGameData.CharItemInfo.Character.Level >= BOSSRAID_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(SMITH_TUTORIAL_CODE))
            {
                strMsg = "76473";
            }
        }
        if (InGameData.CharItemInfo.Character.Level >= GUILD_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(GUILD_TUTORIAL_CODE))
            {
                strMsg = "TutorialGuide_Guild";
            }
        }
        if (IsCompleteTutorial(NORMALBATTLE_TUTORIAL_CODE))
        {
            if (!IsCompleteTutorial(BOSSRAID_TUTORIAL_CODE))
            {
                strMsg = "TutorialGuide_BossRaid";
            }
        }
        if (InGameData.CharItemInfo.Character.Level >= NORMALBATTLE_OPEN_LEVEL)
        {
            if (!IsCompleteTutorial(NORMALBATTLE_TUTORIAL_CODE))
            {
                strMsg = "TutorialGuide_NormalBattle";
            }
        }
        if (!IsCompleteTutorial(ADVENTURE_TUTORIAL_CODE))
        {
            strMsg = "TutorialGuide_Adventure";
        }

        if (0 < strMsg.Length)
        {
            // Notices are held back whenever a guide applies, even when CurrentStage is NONE and
            // no popup appears.
            AchievementManager.Instance.SetNoticeHoldback(true);

            if (GameClient.Instance.CurrentStage != UIStats.NONE)
            {
                string message = StringTable.Get(strMsg);
                MessageBox.Show(null, message, true, PressedPopupOk, MessageBox.PopupDepth.RefPrefab);
            }
        }
    }


    // 튜토리얼 완료 패킷보내기.
    // 유저 정보 갱신 (AchievementManager.Instance.Init())
	public void RequestCompleteTutorialAchievement(int inQuestCode=0)
	{
        // Set true again only when the reward reply arrives, or at once if the step was already
        // received; DecideTutorial and SkipCoroutine wait on it.
        requestCompleteFlag = false;
		AchievementPresent tempAchievementPresent = null;

        // 임시방편
        if (inQuestCode == 0)
        {
            // 조건튜토리얼 등록하고 완료가 누락되는 현상이 있어
            // 가장 근접한 강제튜토리얼로 1회 잡아서 완료패킷 강제 전송
            tempAchievementPresent = AchievementManager.Instance.GetAchievementPresent(currentProcessingTutorialCode);
        }
        else
        {
            tempAchievementPresent = AchievementManager.Instance.GetAchievementPresent(inQuestCode);
        }


		List<AchievementData> containData = tempAchievementPresent.GetContainAchievementDatas();
		// Step offset within the achievement chain. For example, SteppedCode 200003 with Code
		// 200001 gives index 2, the third entry of containData.
		int index = tempAchievementPresent.SteppedCode - tempAchievementPresent.Code;

        // Nothing is sent for an achievement already received; the flag is restored so waiting
        // coroutines continue.
        if(tempAchievementPresent.State == AchievementEnums.eProceedState.Receipt)
        {
            requestCompleteFlag = true;
            return;
        }


		// Three calls in sequence: report progress, refresh the proceed list, then claim the
		// reward. Each starts from the previous reply.
		HttpGameServer.RequestCheckUserTutorialProgress(    containData[index].CheckType
														  , containData[index].Param1
														  , containData[index].Param2
														  , containData[index].Param3
														, completeRes =>
        {
            AchievementManager.Instance.RequestAchievementProceedList(AchievementEnums.eViewType.Tutorial, () =>
                {
                    // currentProcessingTutorialCode is read when this callback runs, not when the
                    // request was sent.
                    if (inQuestCode == 0)
                    {
                        AchievementManager.Instance.RequestAchievementReward(currentProcessingTutorialCode,
                        rewardRes => { requestCompleteFlag = true; });
                    }
                    else
                    {
                        AchievementManager.Instance.RequestAchievementReward(inQuestCode,
                        rewardRes => { requestCompleteFlag = true; });
                    }
                });
        });														
	}
	




	//================================================
	// Check Method
	//================================================


    // 튜토리얼이 있는지 체크
    public bool IsExistTutorial(int questCode)
    {
        AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(questCode);

        // 서버에서 받아온 값이 없을 경우
        if (proceed == null)
        {
            return false;
        }

        return true;
    }

	
	// 해당 튜토리얼이 완료되었는지 체크
	public bool IsCompleteTutorial(int questCode)
	{
		AchievementProceed proceed = AchievementManager.Instance.GetAchievementProceed(questCode);

        // 서버에서 받아온 값이 없을 경우
        if (proceed == null)
        {
            // A code the server did not send counts as not complete, so it stays eligible to be
            // offered.
            return false;
        }

        if (proceed.State == AchievementEnums.eProceedState.Receipt)
        {
            return true;
        }

        return false;
	}

	// 현제 진행중인 튜토리얼 코드 받아오기
	public int GetCurrentTutorialCode()
	{
		return currentProcessingTutorialCode;
	}

	// 강제 튜토리얼을 끝냈는지 체크
	public bool isCompleteCompulsionTutorial()
	{
        // Loaded on first use if DecideCurrentTutorialCode has not run yet. Completion uses
        // isFinalReceipted, not the State == Receipt test used elsewhere.
        if (compulsionTutorialAchievement == null)
        {
            compulsionTutorialAchievement = AchievementManager.Instance.GetAchievementPresent(COMPULSION_TUTORIAL_CODE);
        }

        return compulsionTutorialAchievement.isFinalReceipted;
	}

	



	//========================================
	// PlayMaker관련 
	// 사건 정리 
	// 1.튜토리얼을 시작함
	// 2.초기 오브젝트를 설정함(배경, 캐릭터, 대사틀 등등)
	// 3.해당 사건을 진행시킴
	// 4.해당 사건의 결말을 도출함
	// 5.해당 사건을 통해 튜토리얼을 종료함
	//========================================


    private void SendStartTutorialMessageToPlayMaker(string inEventMassage)
    {
		// Both flags are set before the lookup, so they stay set even if no FSM object is found
		// and no event is sent.
		AchievementManager.Instance.SetNoticeHoldback(true);
		GlobalVar.isTutorialPlaying = true;
		
		string startMessage = "";
        startMessage = inEventMassage;

        GameObject scriptHolder = GameObject.Find("EventTutorialObject");
        if (null == scriptHolder)
        {
            // Created on demand once, then looked up again by the same name.
            GameClient.Instance.CreateOutGameTutorial();
            scriptHolder = GameObject.Find("EventTutorialObject");
        }
        if (null == scriptHolder)
        {
            return;
        }
        PlayMakerFSM FSM = scriptHolder.GetComponent<PlayMakerFSM>();
        FSM.SendEvent(startMessage);

    }


	// 진행중인 튜토리얼 강제종료
	public void TutorialSkipProcess()
	{
		GameClient.Instance.StartCoroutine(SkipCoroutine());
	}

	/// <summary>
	/// Order matters: hide the tutorial object, report completion, wait for the reward reply, then
	/// restore UI input and start the next tutorial.
	/// </summary>
	IEnumerator SkipCoroutine ()
	{
        if (OutGameEventTutorial.Instance != null)
            OutGameEventTutorial.Instance.DisableTutorialObject();

		// No argument, so this completes currentProcessingTutorialCode.
		RequestCompleteTutorialAchievement();
		AchievementManager.Instance.SetNoticeHoldback(false);

        while (!requestCompleteFlag)
        {
            yield return new WaitForEndOfFrame();
        }



        GlobalVar.isTutorialPlaying = false;

		UICamera _camera = GameObject.Find("Camera_UI_Name").GetComponent<UICamera>();
		// The mask is rebuilt from zero. For an unknown layer name, NameToLayer gives -1. Then -1
		// & 0x7FFF is 32767, and C# uses only the low 5 bits of an int shift count, so bit 31 is
		// set.
		_camera.eventReceiverMask = 0;

		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("UI") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("FlipChid") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("Lobby_2LookChid") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("Lobby_to_Login") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("Outgame_Tutorial") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("Temp") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("VideoBackground") & System.Int16.MaxValue));
		_camera.eventReceiverMask |= (1 << (LayerMask.NameToLayer("LobbyTutorial") & System.Int16.MaxValue));


		if ( UIManager.Instance.RavenMission.obj != null ) {
			UIManager.Instance.RavenMission.Show(false);
		}

        
        if (null != UIManager.Instance.TutorialSkip.obj)
            UIManager.Instance.TutorialSkip.Show(false);

        if (null != UIManager.Instance.Top.obj)
        {
            // Destroy takes effect at the end of the frame, so childCount and the indices stay
            // stable during this loop. Only "768_ui_top" is kept.
            for (int i = 0; i < UIManager.Instance.Top.obj.transform.childCount; i++)
            {
                if (UIManager.Instance.Top.obj.transform.GetChild(i).name != "768_ui_top")
                    GameObject.Destroy(UIManager.Instance.Top.obj.transform.GetChild(i).gameObject);
            }
        }


        if (OutGameEventTutorial.Instance != null)
            OutGameEventTutorial.Instance.DisableTutorialObject();


        // Guild battle and daily adventure are started by their own methods, so skipping them
        // neither returns to main nor picks the next tutorial.
        if (TutorialManager.instance.currentProcessingTutorialCode != GUILDBATTLE_TUTORIAL_CODE && TutorialManager.instance.currentProcessingTutorialCode != DAILYADVENTURE_TUTORIAL_CODE)
        {
            if (GameClient.Instance.CurrentStage != UIStats.NONE)
            {
                GameClient.Instance.PushStage(UIStats.e_MAIN);
            }
            StartProcessTutorial();
        }

        AchievementManager.Instance.RequestAchievementCompleteList(() =>
            {
                if(AchievementManager.Instance.NoticePopupCondition())
                {
                    bool checkFlag = AchievementManager.Instance.CheckNoticePopup();
                }
            });

    }


    public void StartGuildBattleTutorial()
    {
        currentProcessingTutorialCode = GUILDBATTLE_TUTORIAL_CODE;
        SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.GUILDBATTLE_TUTORIAL_CODE.ToString());

    }

    public void StartDailyAdventureTutorial()
    {
        currentProcessingTutorialCode = DAILYADVENTURE_TUTORIAL_CODE;
        SendStartTutorialMessageToPlayMaker("TutorialStart" + TutorialManager.DAILYADVENTURE_TUTORIAL_CODE.ToString());
    }


	// RD 게임변경 - 상점 튜토리얼 시도
	public void StartItemShopTutorial()
	{

		if (Inventory.Instance != null)
		{
			Inventory.Instance.ItemDisplay_Weapon(eSmithyPage.eNone, false,
			                                      null);
		}

		// The shop tutorial does not start while GetInventory[1] reports full;
		// currentProcessingTutorialCode then stays unchanged.
		if (Inventory.Instance != null && Inventory.Instance.GetInventory [1].IsFull == true)
			return;

		currentProcessingTutorialCode = SHOP_TUTORIAL_CODE;
		SendStartTutorialMessageToPlayMaker("TutorialStart" + SHOP_TUTORIAL_CODE.ToString());

	}


    /// <summary>
    /// If the message popup is the current stage, the stage beneath it is restored from the stack
    /// top before main is pushed. The stack is cleared last.
    /// </summary>
    private static void PressedPopupOk()
    {
        if (GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP)
        {
            GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
        }

        GameClient.Instance.PushStage(UIStats.e_MAIN);
        UITopBar.Instance.IsBackButton(false);

        GameClient.Instance.UIStage.Clear();
    }

}

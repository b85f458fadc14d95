using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Raven;
using System;

using BestHTTP;

public partial class InGamePause : MonoBehaviour
{
	public void FinishResultBox()
	{
		bSkipFlag = true;

		objGuildnfo.SetActive( false );

		// 결과창이 있다면, 효과 빠르게 활성화
		if (objResultPopup != null)
		{
			Transform rankObj = objResultPopup.transform.FindChild("Rank");
			if (null != rankObj)
			{
				rankObj.GetComponent<TweenAlpha>().delay = 0.8f;
				
				for (int i = 0; i < rankObj.transform.childCount; ++i )
				{
					Transform child = rankObj.transform.GetChild(i);
					TweenScale tweenScale = child.gameObject.GetComponent<TweenScale>(); 
					if ( tweenScale != null )
					{
						tweenScale.delay = 0.8f;
					}

					for ( int j = 0; j < child.childCount; ++j )
					{
						TweenAlpha tweenAlpha = child.GetChild(j).GetComponent<TweenAlpha>();
						if ( tweenAlpha != null )
						{
							tweenAlpha.delay = 0.8f;
						}
					}

				}
				
				for (int i = 1; i <= 4; i++)
				{
					string starName = string.Format("Star_{0}", i);
					string start_1Name = string.Format("Star_{0}_1", i);
					string start_2Name = string.Format("Star_{0}_2", i);
					
					Transform starObj = rankObj.FindChild(starName);
					starObj.FindChild(start_1Name).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
					starObj.FindChild(start_1Name).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
					starObj.FindChild(start_2Name).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
					starObj.FindChild(start_2Name).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
					starObj.FindChild(start_2Name).GetChild(2).gameObject.GetComponent<TweenAlpha>().delay = 1.1f;
				}
			}
			rankObj.gameObject.SetActive( true );
		}
		
		Transform gachaEffect = InGameStoryResult.transform.parent.FindChild("Game_Effect_Gacha");
		if ( gachaEffect != null)
		{
			gachaEffect.gameObject.SetActive( true );
		}

	}
	public void OpenResultBox()
	{
		if (!bSkipFlag)
		{
			bSkipFlag = true;

			BoxDropEffect.gameObject.SetActive( false );
			// 결과창이 있다면, 효과 빠르게 활성화
			if (objResultPopup != null)
			{
				Transform rankObj = objResultPopup.transform.FindChild("Rank");
				if (null != rankObj)
				{
					rankObj.GetComponent<TweenAlpha>().delay = 0;
					
					for (int i = 0; i < rankObj.transform.childCount; ++i )
					{
						Transform child = rankObj.transform.GetChild(i);
						TweenScale tweenScale = child.gameObject.GetComponent<TweenScale>(); 
						if ( tweenScale != null )
						{
							tweenScale.delay = 0f;
						}
						
						for ( int j = 0; j < child.childCount; ++j )
						{
							TweenAlpha tweenAlpha = child.GetChild(j).GetComponent<TweenAlpha>();
							if ( tweenAlpha != null )
							{
								tweenAlpha.delay = 0f;
							}
						}
						
					}
					
					for (int i = 1; i <= 4; i++)
					{
						string starName = string.Format("Star_{0}", i);
						string start_1Name = string.Format("Star_{0}_1", i);
						string start_2Name = string.Format("Star_{0}_2", i);
						
						Transform starObj = rankObj.FindChild(starName);
						starObj.FindChild(start_1Name).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
						starObj.FindChild(start_1Name).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
						starObj.FindChild(start_2Name).GetChild(0).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
						starObj.FindChild(start_2Name).GetChild(1).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
						starObj.FindChild(start_2Name).GetChild(2).gameObject.GetComponent<TweenAlpha>().delay = 0.3f;
					}
				}
				rankObj.gameObject.SetActive( true );
			}
		
			objGuildnfo.SetActive( false );
			
			Transform gachaEffect = InGameStoryResult.transform.parent.FindChild("Game_Effect_Gacha");
			if ( gachaEffect != null)
			{
				gachaEffect.gameObject.SetActive( true );
			}
		}
	}

	void UpdateResult(GameObject inResultPopup)
	{
		UILabel lblGold = inResultPopup.transform.FindChild( "txt_Gold" ).GetComponent<UILabel>();
		lblGold.text = InGameData.StageGetGold.ToString();

		DummyDataManager.Instance.GameUser.m_nGold += InGameData.StageGetGold;

		if (UITopManager.Instance != null) UITopManager.Instance.UpdateGoldLabel( DummyDataManager.Instance.GameUser.m_nGold );

		float gauge = 0f;

		if (GlobalVar.MaxCharacterLevel <= InGameData.StageStartLevel)
		{
			gauge = 1f;
		}
		else
		{
			CharacterData_TorraLor curLevelCharacterData = DataManager.Instance.GetCharacterData( InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel );
			if( curLevelCharacterData == null )
				 return;

			CharacterData_TorraLor nextLevelCharacterData = DataManager.Instance.GetCharacterData( InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel + 1 );
			if( nextLevelCharacterData == null )
				 return;

			float curLevelMaxExp = curLevelCharacterData.LevelUpExpPoint;
			float nextLevelMaxExp = nextLevelCharacterData.LevelUpExpPoint;

			float maxExp = nextLevelMaxExp - curLevelMaxExp;
			float currExp = InGameData.StageStartExp - curLevelMaxExp;

			gauge = currExp / maxExp;
		}

		ExpAmount  = inResultPopup.transform.FindChild( "img_BarExp" ).GetComponent<UISprite>();
		ExpAmount.fillAmount = gauge;

		UILabel expPoint = inResultPopup.transform.FindChild( "txt_ExpPoint" ).GetComponent<UILabel>() ;
		expPoint .text = InGameData.addExp.ToString();


		UILabel clearTime = inResultPopup.transform.FindChild( "text_ClearTime" ).GetComponent<UILabel>();
		clearTime.text = GetLeadTime();

		if ( GameClient.MyGuildManager.IsJoinGuild() )
		{
			Transform objGuild = inResultPopup.transform.FindChild("Reward_Guild");
			if ( null != objGuild )
			{
				objGuild.FindChild( "number_GuildExp" ).GetComponent<UILabel>().text = rewardGuildExp.ToString();
				objGuild.FindChild( "number_GuildPoint" ).GetComponent<UILabel>().text = rewardGuildPoint.ToString();
				objGuild.FindChild( "number_GuildCP" ).GetComponent<UILabel>().text = rewardGuildCP.ToString();
			}
		}
		else 
		{
			Transform objGuild = inResultPopup.transform.FindChild( "Reward_Guild" );
			if ( null != objGuild )
			{
				objGuild.gameObject.SetActive( false );
			}
		}
		
	}

	eClearRating decideRank(float endTime)
	{
		var result = eClearRating.Rating_None;
		
		for (int i = 0; i < DataManager.Instance.adventureRewardData.Length; i++)
		{
			int mode = DataManager.Instance.adventureRewardData[i].nMode;
			int stage = DataManager.Instance.adventureRewardData[i].nStage;
			int chapter = DataManager.Instance.adventureRewardData[i].nChapter;

			if (mode != (int)GlobalVar.GameMode)
				continue;
			
			if (stage != InGameData.currentStage + 1)
				continue;
			
			if (chapter != InGameData.currentChapter + 1)
				continue;
			
			double floor2 = Math.Truncate(endTime * 1.0);
			endTime =(float) floor2;
			

			if (endTime <= DataManager.Instance.adventureRewardData[i].ClearRankS)
			{
				result = eClearRating.Rating_S;
			}
			else if (endTime > DataManager.Instance.adventureRewardData[i].ClearRankS && endTime <= DataManager.Instance.adventureRewardData[i].ClearRankA)
			{
				result = eClearRating.Rating_A;
			}
			else if (endTime > DataManager.Instance.adventureRewardData[i].ClearRankA && endTime <= DataManager.Instance.adventureRewardData[i].ClearRankB)
			{
				result = eClearRating.Rating_B;
			}
			else if (endTime > DataManager.Instance.adventureRewardData[i].ClearRankB && endTime <= DataManager.Instance.adventureRewardData[i].ClearRankC)
			{
				result = eClearRating.Rating_C;
			}
			else
			{
				result = eClearRating.Rating_Max;
			}

			fSRank_ClearTime = DataManager.Instance.adventureRewardData[i].ClearRankS;

		}
		
		return result;
	}

	short RankToStarCount(eClearRating clearRating)
	{
		if (clearRating == eClearRating.Rating_S)
		{
			return 3;
		}
		else if (clearRating == eClearRating.Rating_A || clearRating == eClearRating.Rating_B)
		{
			return 2;
		}
		else if (clearRating == eClearRating.Rating_C)
		{
			return 1;
		}
		
		return 1;
	}

	#region 시네마틱
	void StartCinematicAction( CinematicController.CinematicType cinematicType, PlayerStateFSMGeneral actionTargetFSM )
	{
		if ( null != cinematicObject )
		{
			if( null != cinematicController )
			{
				return;
			}

			// 현재 시네마틱 오브젝트 중에서 필요한 타입의 정보를 받아 액션 전달
			var cinematicControllers = cinematicObject.GetComponents<CinematicController>();
			foreach ( CinematicController iterControllers in cinematicControllers )
			{
				if( cinematicType == iterControllers.cinematicType )
				{
					cinematicController = iterControllers;
					cinematicController.DoAction( actionTargetFSM );
					break;
				}
			}
		}
	}

	public void HideInGameUI()
	{
		if( GlobalVar.GameMode == EGameMode.E_GM_QUEST ) return;

		var joypadView = Joypad.transform.parent.parent;
		if ( joypadView == null ) return;
		
		var hud_health = joypadView.FindChild( "Joypad" );
		if ( null != hud_health ) hud_health.gameObject.SetActive( false );
		
		var btn_Action = joypadView.FindChild( "Btn_Action" );
		if ( null != btn_Action ) btn_Action.gameObject.SetActive( false );
		
		var btn_Skill = joypadView.FindChild( "Btn_Skill" );
		if ( null != btn_Skill ) btn_Skill.gameObject.SetActive( false );
		
		var skill_Button0 = joypadView.FindChild( "SkillButton0" );
		if ( null != skill_Button0 ) skill_Button0.gameObject.SetActive( false );
		
		var skill_Button1 = joypadView.FindChild( "SkillButton1" );
		if ( null != skill_Button1 ) skill_Button1.gameObject.SetActive( false );
		
		var btn_Devil = joypadView.FindChild( "Button_Devil" );
		if ( null != btn_Devil  ) btn_Devil.gameObject.SetActive( false );
		
		var btn_LevelUp = joypadView.FindChild( "Btn_LevelUp" );
		if ( null != btn_LevelUp ) btn_LevelUp.gameObject.SetActive( false );
		
		var btn_Pause = joypadView.FindChild( "Btn_Pause" );
		if ( null != btn_Pause ) btn_Pause.gameObject.SetActive( false );

		var AutoObject = joypadView.FindChild( "Btn_Auto_hands" );
		if ( null != AutoObject ) AutoObject.gameObject.SetActive( false );

		var objRote = joypadView.FindChild( "BtnRote" );
		if ( null != objRote ) objRote.gameObject.SetActive( false );
	}
	#endregion 시네마틱


	void OnApplicationPause(bool paused)
	{
		appPause = paused;
		if (appPause)
		{
			tempTimeScale = Time.timeScale;
			Time.timeScale = 0.00001f; // for Sound Pause


			if (GameClient.Instance.InGameUIStats != eInGameUIStats.e_IN_RESULT_FAIL
				&& GameClient.Instance.InGameUIStats != eInGameUIStats.e_IN_RESULT_SUCCESS)
			{
				GameObject result = GameObject.Find("BetweenInGameXtremResult");
				if (result == null) return;

				InGamePause.Instance.PauseFunc();
			}
		}
		else
		{
			Time.timeScale = tempTimeScale; // for Sound Pause

#if! UNITY_EDITOR
			ThirdParytSDKManager.instance.MeasureSession();
#endif
		}
	}

	
	void OnApplicationFocus(bool focus)
	{
	}

	public void OffChargeCristalList()
	{
		var iShop = transform.root.Find( "PopupLayer/@SubMenu/@IngameShop" ).GetComponent<IngameShop>();
		iShop.Close();
	}
	//보스 공략 시에만 해당 되며, 보스 결과 창 에서 보상 정보를 조회 합니다.
	IEnumerator BossRaidResult()
	{
		HTTPRequest hRequest = new HTTPRequest(new Uri(DevTestManager.Instance.TestURL.Replace("data.php", "MyBoss.php")), HTTPMethods.Post, OnMyBossRequestFinished);
		hRequest.AddField("user", GameInfo.Instance.UserId);
		hRequest.AddField("bossId", DataManager.Instance.SelectChapter.ToString());
		hRequest.Send();
		yield return 0;

	}

	void BossFailWindowSetting(GameObject inResultPopup)
	{
		EventDelegate onFinished = new EventDelegate(this, "OnTweenFinished");
		inResultPopup.transform.FindChild("SystemLayer_Fail").GetComponent<TweenPosition>().onFinished.Add(onFinished);
		
		UISprite resultBackGround = inResultPopup.transform.FindChild("img_BG_Fail").GetComponent<UISprite>();
		if (resultBackGround == null) return;
		resultBackGround.gameObject.SetActive(false);
		Transform objCloseButton = inResultPopup.transform.FindChild("btn_close");
		if (objCloseButton == null) return;
		objCloseButton.gameObject.SetActive(false);
		Transform objResultgroup = inResultPopup.transform.FindChild("Rank");
		if (objResultgroup == null) return;
		objResultgroup.gameObject.SetActive(false);

		Transform objKaltonRoot = inResultPopup.transform.FindChild("Kalton_Message");
		if (objKaltonRoot == null) return;
		objKaltonRoot.gameObject.SetActive(true);

		Transform objBossRoot = inResultPopup.transform.FindChild("COM_BossRaidResultFail");
		if (objBossRoot == null) return;
		objBossRoot.gameObject.SetActive(false);

		Transform img_BossFail = inResultPopup.transform.FindChild("img_Boss_Fail_0");
		if (img_BossFail == null) return;
		img_BossFail.gameObject.SetActive(false);


		Transform objButton_Challange = inResultPopup.transform.FindChild("Btn_Challenge");
		if (objButton_Challange == null) return;
		objButton_Challange.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
		objButton_Challange.GetComponent<Raven_ButtonMessage>().functionName = "OnChallengeBugfix";
		

		Transform objButton_Buy = inResultPopup.transform.FindChild("Button_Buy");
		if (objButton_Buy == null) return;
		objButton_Buy.gameObject.SetActive(false);


		Transform objButton_Gambling = inResultPopup.transform.FindChild("btn_Gambling");
		if (objButton_Gambling == null) return;
		objButton_Gambling.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
		objButton_Gambling.GetComponent<Raven_ButtonMessage>().functionName = "OnChallengeBugfix"; 

		Transform back_Normal = inResultPopup.transform.FindChild("btnBackTown");
		if (back_Normal == null) return;
		back_Normal.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
		back_Normal.GetComponent<Raven_ButtonMessage>().functionName = "OnChallengeBugfix";

		Transform objMedalRoot = inResultPopup.transform.FindChild("SystemLayer_0");
		if (objMedalRoot == null) return;
		objMedalRoot.gameObject.SetActive(false);

		Transform back_Kalton = inResultPopup.transform.FindChild("btnBackTown_1");
		if (back_Kalton == null) return;
		back_Kalton.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
		back_Kalton.GetComponent<Raven_ButtonMessage>().functionName = "OnChallengeBugfix";

			
		Transform KaltonMessage = inResultPopup.transform.FindChild( "Kalton_Message" );
		if( KaltonMessage == null ) return;

		SetRavenButtonEvent( KaltonMessage.FindChild( "Joypad" ) );
		SetRavenButtonEvent( KaltonMessage.FindChild( "Skill_Attack1" ) );
		SetRavenButtonEvent( KaltonMessage.FindChild( "Skill_Attack2" ) );
		
	}

	void BossSuccessWindowSetting(GameObject inResultPopup, bool bBreakTimeFlag = false)
	{
		inResultPopup.transform.FindChild("img_BG_Success").gameObject.SetActive(!bBreakTimeFlag);
		Transform objKaltonRoot = inResultPopup.transform.FindChild("Kalton_Message");
		if (objKaltonRoot == null) return;
		
		objKaltonRoot.gameObject.SetActive(false);
		Transform objMedalRoot = inResultPopup.transform.FindChild("SystemLayer_0");
		if (objMedalRoot == null) return;
		objMedalRoot.gameObject.SetActive(false);
		
		Transform objResultgroup = inResultPopup.transform.FindChild("Rank");
		if (objResultgroup == null) return;
		objResultgroup.gameObject.SetActive(false);
		
		//상자 보상 효과 사용 여부 변수
		Transform objBoxRewardEffect = inResultPopup.transform.FindChild( "COM_RewardItemBox/Game_Effect_RewardItemBox" );
		Transform objBoxRewardHeroEffect = inResultPopup.transform.FindChild( "COM_RewardItemBox/Game_Effect_RewardItemBox_Hero" );
		Transform objBoxRewardLegendEffect = inResultPopup.transform.FindChild( "COM_RewardItemBox/Game_Effect_RewardItemBox_Legend" ); 

		CRewardInfo rewardInfo = InGamePause.Instance.rewardInfo;

		eItemClass eRewardGrade = GetItemGrade( InGamePause.Instance.rewardItemBoss.giveItemCode );
		
		switch( eRewardGrade )
		{
			case eItemClass.S:
			case eItemClass.A:
				ItemBox_BossRaid = inResultPopup.transform.FindChild( "Defatult_Item_Reward_Legend" );
				break;
			case eItemClass.B:
			case eItemClass.C:
				ItemBox_BossRaid = inResultPopup.transform.FindChild( "Defatult_Item_Reward_Hero" );
				break;
			default:
				ItemBox_BossRaid = inResultPopup.transform.FindChild( "Defatult_Item_Reward_Normal" );
				break;
		}


		objBoxRewardEffect.gameObject.SetActive( false );
		objBoxRewardHeroEffect.gameObject.SetActive( false );
		objBoxRewardLegendEffect.gameObject.SetActive( false );

		Transform objContinueButton = inResultPopup.transform.FindChild("btn_close");
		if (objContinueButton == null) return;
		if (!PlayerActor.playerDead)
		{
			if( ItemBox_BossRaid != null )
			{
				ItemBox_BossRaid.gameObject.SetActive( true );

				GameObject objReward_ItemImage = ItemBox_BossRaid.transform.FindChild( "Item_icon" ).gameObject;
				if( objReward_ItemImage != null )
				{
					objReward_ItemImage.GetComponent<TweenAlpha>().AddOnFinished( Finished_OpenBox_Boss );
				}
			}
		}

		objContinueButton.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
		objContinueButton.GetComponent<Raven_ButtonMessage>().functionName = "OnClickBossContinue";

	}
}

/*
 * Once the in-game scene reports its actors loaded, finds the in-game UI hierarchy by object name
 * and shows, hides, enables or disables one button or group of UI elements chosen by Button, then
 * finishes the action. OnUpdate polls InGameInitializer's load flag, refreshes the cached
 * GameObjects through _FindObj, and hands off to ActiveActionButton, which dispatches to a
 * handler. Every handler reads the public fields (IsActive, EffectActive, Visible, BtnAutoPlay,
 * ShowHPbar) as shared settings. When EffectActive is set, several handlers also reparent the
 * shared UIManager info popup under the target button and fill its labels from StringTable.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Raven Quest")]
public class SkillButtonControll : FsmStateAction
{
	/// <summary>
	/// Selects what the action controls; the values are only used through switch cases, and their
	/// ordinals are unrelated to the iIndex numbers chosen in ActiveButton.
	/// </summary>
	public enum eButton : int
	{
		A_Button	= 0,
		C_Button	,
		Auto_Button	,
		Friend_Button,
		All_Button	,
		InGameTopUI	,
		Really_AllButton,
		Direction,
		B_Button,
		D_Button,
		E_Button,
		F_Button,
		Potion_Button,
		C_Button_NoMessage,
		D_Button_NoMessage,
		Boss_TOP_HP_BAR,
	}

	[Tooltip("Active Check = Button Active, EffecActive Check = Button Effect Active")]
	public eButton		Button			= eButton.A_Button;
	/// <summary>
	/// IsActive drives input (handler, collider, disable mask) and the show/hide branch of group
	/// handlers; Visible drives SetActive on single targets; EffectActive drives the effect root
	/// and the info popup.
	/// </summary>
	public bool			IsActive		= false;
	public bool			EffectActive	= false;
	public bool			Visible			= true;
	/// <summary>
	/// BtnAutoPlay is read only by ReallyActiveAllBtnControll, and ShowHPbar only by
	/// ActiveAllBtnControll for the boss HP bar.
	/// </summary>
	public bool			BtnAutoPlay		= true;
	public bool			ShowHPbar		= true;

	/// <summary>
	/// Cached references, all reassigned by _FindObj on each run; goNexButton is the exception and
	/// keeps its previous value when UIChrctrWindow is absent.
	/// </summary>
	GameObject			goActionBtn		= null;
	GameObject			goActionBtn2	= null;
	GameObject			goAuto_button	= null;
	GameObject			goUIPanel		= null;
	GameObject			goNexButton		= null;
	GameObject			goShape			= null;

	public override void OnUpdate()
	{
		// Returning without Finish leaves the action running, so it retries every frame until the
		// actors are loaded.
		if(InGameInitializer.Instance.isLoadActorInScene == false)
			return;

		_FindObj();

		ActiveActionButton( Button );

		// Finishing in the same update makes the action apply its settings once per state entry.
		Finish();
	}

	void _FindObj()
	{
		// GameObject.Find only finds active objects, so InGamePanel_TREE must be active when this
		// runs; the chained FindChild lookups below expect every named child to exist.
		GameObject rootObj	= GameObject.Find("InGamePanel_TREE");
		GameObject root		= rootObj;

		// The portal button is optional and only looked up when the character window exists.
		Transform chrtrans = root.transform.FindChild("UIChrctrWindow");
		if( null != chrtrans )
		{
			goNexButton	 = chrtrans.FindChild("UIPotalButtonRoot").transform.FindChild("UIPotalButtonRoot").gameObject;
		}

		goUIPanel	 = root.transform.FindChild("UIPanel").gameObject;
		goActionBtn	 = goUIPanel.transform.FindChild("InGameButton").FindChild("InGame_Action_Button").gameObject;
		goActionBtn2 = goUIPanel.transform.FindChild("Ingame_Cover_Button").FindChild("InGame_Action_Button2").gameObject;
		goAuto_button = goActionBtn.transform.FindChild("InGame_Auto_btn").gameObject;

		goShape		 = goActionBtn.transform.FindChild("Pic_shape_BG").gameObject;
	}

	/// <summary>
	/// Single skill buttons share ActiveButton; group entries pass IsActive as a show/hide switch,
	/// while the boss HP bar uses Visible and the auto button reads IsActive itself.
	/// </summary>
	void ActiveActionButton( eButton _eButton )
	{
		switch( _eButton )
		{
		case eButton.A_Button: 
		case eButton.C_Button: 
		case eButton.Friend_Button:
		case eButton.B_Button:
		case eButton.D_Button:
		case eButton.E_Button:
		case eButton.F_Button:
		case eButton.Potion_Button:
		case eButton.C_Button_NoMessage:
		case eButton.D_Button_NoMessage:
			ActiveButton( IsActive, _eButton );
			break;
		case eButton.Auto_Button:
			AutobtnControll( );
			break;
		case eButton.All_Button:
			AllbtnControll( IsActive );
			break;
		case eButton.InGameTopUI:
			InGameTopUIControll( IsActive );
			break;
		case eButton.Really_AllButton:
			ReallyAllbtnControll( IsActive );
			break;
		case eButton.Direction:
			Translucence( IsActive );
			break;
		case eButton.Boss_TOP_HP_BAR:
			bossTopHpBar( Visible );
			break;
		}
	}

	/// <summary>
	/// Maps the enum to a child of goActionBtn plus an iIndex slot number, optionally raising a
	/// popup, then applies Visible, IsActive and EffectActive. For example D_Button gives iIndex 3,
	/// child InGame_Action_btn_D, and a popup named SkillInfo_C.
	/// </summary>
	void ActiveButton(bool _active, eButton _eButton)
	{
		GameObject targetButton = null;

		int iIndex = -1;

		switch( _eButton )
		{
		case eButton.A_Button:
			iIndex		= 0;
			// Only the A and B cases make the shape background follow Visible.
			goShape.SetActive( Visible);
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_A").gameObject;
			InfoMessage( "SkillInfo_A", targetButton.transform, new Vector3( -470.0f, 0.0f, 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ),
						 "txt_info_skill_0", "txt_info_skill_1", "txt_info_skill_2", true ); 
			
			break;
		case eButton.B_Button:
			iIndex		= 1;
			goShape.SetActive( Visible);
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_B").gameObject;
			InfoMessage( "SkillInfo_B", targetButton.transform, new Vector3( -460.0f, 0.0f, 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ),
						 "txt_info_skill_3", "txt_info_skill_4", "txt_info_skill_5", true ); 
			
			break;
		case eButton.C_Button:
			iIndex		= 2;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_C_Button").gameObject;
			InfoMessage( "SkillInfo_C", targetButton.transform, new Vector3( -480.0f, 0.0f, 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ),
						 "txt_info_skill_6", "txt_info_skill_7", "txt_info_skill_8", true ); 
			break;
		// The NoMessage variants and E_Button target the same objects as their normal cases but
		// skip InfoMessage.
		case eButton.C_Button_NoMessage:
			iIndex		= 2;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_C_Button").gameObject;
			break;
		case eButton.D_Button:
			iIndex		= 3;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_D").gameObject;
			InfoMessage( "SkillInfo_C", targetButton.transform, new Vector3( -460.0f, 0.0f, 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ),
						 "txt_info_skill_6", "txt_info_skill_9", "txt_info_skill_10", true ); 
			
			break;
		case eButton.D_Button_NoMessage:
			iIndex		= 3;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_D").gameObject;
			break;
		case eButton.E_Button:
			iIndex		= 4;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_E").gameObject;
			break;
		case eButton.F_Button:
			iIndex		= 5;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_btn_F").gameObject;
			// The F popup sits closer (-400) and at 0.9 scale, unlike the other buttons.
			InfoMessage( "SkillInfo_C", targetButton.transform, new Vector3( -400.0f, 0.0f, 0.0f ), new Vector3( 0.9f, 0.9f, 1.0f ),
						 "txt_info_skill_6", "txt_info_skill_11", "txt_info_skill_12", true ); 
			
			break;
		case eButton.Potion_Button:
			iIndex		= 6;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_potion_Button").gameObject;
			InfoMessage( "SkillInfo_Potion", targetButton.transform, new Vector3( -470.0f, 0.0f, 0.0f ), new Vector3( 1.0f, 1.0f, 1.0f ),
						 "txt_info_skill_13", "txt_info_skill_14", "txt_info_skill_15", true ); 
			
			break;
		case eButton.Friend_Button:
			iIndex		= 7;
			targetButton = goActionBtn.transform.FindChild("InGame_Action_Friend_Button").gameObject;
			InfoMessage( "SkillInfo_Friend_MercenaryCallSkill", targetButton.transform, new Vector3( -500.0f, 0.0f, 0.0f ), new Vector3( 1.3f, 1.3f, 1.0f ),
						 string.Empty, "txt_info_skill_16", "txt_info_skill_17", true ); 
			
			break;
		}

		// Reached only for enum values with no case here; nothing is changed then.
		if( null == targetButton )
			return;

		targetButton.SetActive( Visible );

		// The friend button only gets its visibility set; its handler, collider, mask and effect
		// root are left as they are.
		if( _eButton == eButton.Friend_Button )
			return;

		// Input follows IsActive, and the disable mask shows the opposite state, so an inactive
		// button is both greyed and unclickable.
		targetButton.GetComponent<NGUIActionButtonHandler>().enabled	= _active;
		targetButton.GetComponent<BoxCollider>().enabled				= _active;



		targetButton.transform.FindChild("Disable_mask").gameObject.SetActive(!_active);
		targetButton.transform.FindChild("EffectRoot").gameObject.SetActive(EffectActive);


		// With the effect off, an open popup is closed if its name contains the decimal text of
		// iMessageIndex. D (iIndex 3) is mapped to 2, so it looks for "2" like the C slot; the
		// other buttons use iIndex unchanged.
		if( false == EffectActive)
		{
			
			int iMessageIndex = 0;
			if(iIndex == 3)// D 버튼인 경우
			{
				iMessageIndex = iIndex-1;
			}
			else
				iMessageIndex = iIndex;

			if( null != UIManager.Instance.Message_Info.obj )
			{
				if( UIManager.Instance.Message_Info.obj.name.Contains( iMessageIndex.ToString() ) )
				{
					UIManager.Instance.Message_Info.Show( false );
				}
			}
		}

	}

	/// <summary>
	/// Hides the portal button when one was found, then applies the auto button settings.
	/// </summary>
	void AutobtnControll( )
	{
		
		if( null != goNexButton )
		{
			goNexButton.SetActive( false );
		}

		ActiveAutobutton( IsActive );
	}

	/// <summary>
	/// All_Button covers the HUD, the joystick and the skill buttons; Really_AllButton also covers
	/// the potion, friend and auto buttons.
	/// </summary>
	void AllbtnControll( bool _active )
	{
		if( true == _active )
		{
			ActiveAllBtnControll();
		}
		else
		{
			DiableAllBtnControll();
		}
	}

	void ReallyAllbtnControll( bool _active )
	{
		if( true == _active )
		{
			ReallyActiveAllBtnControll();
		}
		else
		{
			ReallyDiableAllBtnControll();
		}
	}

	/// <summary>
	/// The menu button stays active; only its sprite and collider are toggled, so it disappears and
	/// ignores touches while keeping its place.
	/// </summary>
	void InGameTopUIControll(bool _active)
	{
		goUIPanel.transform.FindChild("InGame_UIChrctrWindow").gameObject.SetActive( _active );
		goUIPanel.transform.FindChild("InGame_HPBar").FindChild("HP3DGoShape").gameObject.SetActive( _active );
		goUIPanel.transform.FindChild("UIExpMachineRoot").FindChild("UIExpMachine").gameObject.SetActive( _active );
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponentInChildren<UISprite>().enabled	= _active;
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponent<BoxCollider>().enabled	= _active;

	}

	/// <summary>
	/// Does nothing unless both IsActive and EffectActive are set. An existing popup is closed with
	/// Show(false) before Show(true), and the object then held in Message_Info.obj is the one
	/// renamed, reparented and filled.
	/// </summary>
	void InfoMessage(string strObjName, Transform parent, Vector3 vPos, Vector3 vScale, string titleStr, string strMsg1, string strMsg2, bool bRight )
	{
		if( true == IsActive )
		{
			if( true == EffectActive )
			{
				if( UIManager.Instance.Message_Info.obj != null )
				{
					UIManager.Instance.Message_Info.Show( false );
				}

				UIManager.Instance.Message_Info.Show( true );

				GameObject TutorialInfoObj 			= UIManager.Instance.Message_Info.obj;
				// The name set here is what ActiveButton later matches against when deciding
				// whether to close the popup.
				TutorialInfoObj.name				= strObjName;
				TutorialInfoObj.transform.parent 	= parent;
				TutorialInfoObj.transform.localPosition			= vPos;
				TutorialInfoObj.transform.localScale			= vScale;
				TutorialInfoObj.transform.FindChild("tooltip_title02_text").GetComponent<UILabel>().text = StringTable.Get(titleStr);
				TutorialInfoObj.transform.FindChild("skill02_title_text").GetComponent<UILabel>().text = StringTable.Get(strMsg1);
				TutorialInfoObj.transform.FindChild("skill02_text").GetComponent<UILabel>().text = StringTable.Get(strMsg2);
				// bRight mirrors the icon with a -1 x scale; every call in this class passes true.
				if( bRight ) 
				{
					TutorialInfoObj.transform.FindChild("A_icon_MiniIconRoot").transform.localScale	= new Vector3(-1.0f, 1.0f, 1.0f);
				}
				else
				{
					TutorialInfoObj.transform.FindChild("A_icon_MiniIconRoot").transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
				}
			


			}
			
		}
		
	}

	/// <summary>
	/// Visibility follows Visible and input follows IsActive, like ActiveButton; the popup, though,
	/// depends only on EffectActive and uses fixed text keys and the name Boss_Info.
	/// </summary>
	void ActiveAutobutton( bool _active )
	{
		goAuto_button.SetActive(Visible);
		
		goAuto_button.GetComponent<NGUIActionButtonHandler>().enabled	= _active;
		goAuto_button.GetComponent<BoxCollider>().enabled				= _active;
		
		goAuto_button.transform.FindChild("Disable_mask").gameObject.SetActive(!_active);
		
		if( true == EffectActive )
		{
			if( UIManager.Instance.Message_Info.obj != null )
			{
				UIManager.Instance.Message_Info.Show( false ) ;
			}

			UIManager.Instance.Message_Info.Show( true );

			GameObject TutorialInfoObj 			= UIManager.Instance.Message_Info.obj;
			TutorialInfoObj.name				= "Boss_Info";
			TutorialInfoObj.transform.parent 	= goAuto_button.transform;
			TutorialInfoObj.transform.localPosition		= new Vector3( -460f, 20f, 0.0f );
			TutorialInfoObj.transform.localScale		= new Vector3( 1.0f, 1.0f, 1.0f );
			TutorialInfoObj.transform.FindChild("tooltip_title02_text").GetComponent<UILabel>().text = StringTable.Get("txt_info_skill_18");
			TutorialInfoObj.transform.FindChild("skill02_title_text").GetComponent<UILabel>().text = StringTable.Get("txt_info_skill_19");
			TutorialInfoObj.transform.FindChild("skill02_text").GetComponent<UILabel>().text = StringTable.Get("txt_info_skill_20");
			
			TutorialInfoObj.transform.FindChild("A_icon_MiniIconRoot").transform.localScale	= new Vector3(-1.0f, 1.0f, 1.0f);

		}
		

	}

	/// <summary>
	/// Direction toggles the joystick listener with IsActive, and asks it for its own tutorial info
	/// when EffectActive is set.
	/// </summary>
	void Translucence( bool bActive )
	{
		UIJoystickListener joyListener = goActionBtn2.transform.FindChild("Ingame_J_main").gameObject.GetComponent<UIJoystickListener>();
		joyListener.Show( bActive );
		
		if(EffectActive)
		{
			joyListener.CreateTutorialInfo();
		}
	}

	/// <summary>
	/// With no boss present the bar is left untouched rather than hidden.
	/// </summary>
	void bossTopHpBar( bool active )
	{
		if( null != EnemyManager.Instance.GetBossGameObject() )
		{
			goUIPanel.transform.FindChild("InGame_HPBar_BOSS").FindChild("HP3DGoShape_BOSS").gameObject.SetActive( active );
		}
	}

	/// <summary>
	/// Restores the HUD and joystick and shows A, B and the potion button unconditionally, while C
	/// to F follow the current weapon's Skill1 to Skill4. For example a weapon with Skill2 = 0
	/// leaves InGame_Action_btn_D hidden and its handler disabled.
	/// </summary>
	void ActiveAllBtnControll()
	{
		WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);

		// The boss bar is shown only when a boss exists and ShowHPbar is set.
		if( null != EnemyManager.Instance.GetBossGameObject() )
		{
			if( ShowHPbar )
			{
				goUIPanel.transform.FindChild("InGame_HPBar_BOSS").FindChild("HP3DGoShape_BOSS").gameObject.SetActive( true );
			}
		}


		goActionBtn2.transform.FindChild("Ingame_J_main").gameObject.GetComponent<UISprite>().enabled	= true;
		goActionBtn2.transform.FindChild("Ingame_J_main").gameObject.GetComponent<BoxCollider>().enabled= true;
		goActionBtn2.transform.FindChild("Ingame_J_sub").gameObject.GetComponent<UISprite>().enabled	= true;

		goUIPanel.transform.FindChild("InGame_UIChrctrWindow").gameObject.SetActive( true );
		goUIPanel.transform.FindChild("InGame_HPBar").FindChild("HP3DGoShape").gameObject.SetActive( true );
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").gameObject.SetActive( true );
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponentInChildren<UISprite>().enabled	= true;
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponent<BoxCollider>().enabled	= true;
		goUIPanel.transform.FindChild("UIExpMachineRoot").FindChild("UIExpMachine").gameObject.SetActive( true );

		goActionBtn.transform.FindChild("InGame_Action_btn_A").gameObject.SetActive( true );
		goActionBtn.transform.FindChild("InGame_Action_btn_B").gameObject.SetActive( true );

		goActionBtn.transform.FindChild("InGame_Action_C_Button").gameObject.SetActive( (weaponData.Skill1 > 0) );
		goActionBtn.transform.FindChild("InGame_Action_btn_D").gameObject.SetActive( (weaponData.Skill2 > 0) );
		goActionBtn.transform.FindChild("InGame_Action_btn_E").gameObject.SetActive( (weaponData.Skill3 > 0) );
		goActionBtn.transform.FindChild("InGame_Action_btn_F").gameObject.SetActive( (weaponData.Skill4 > 0) );

		goActionBtn.transform.FindChild("InGame_Action_potion_Button").gameObject.SetActive( true );
		goActionBtn.transform.FindChild("InGame_Action_potion_Button").GetComponent<NGUIActionButtonHandler>().enabled = true;
		goShape.SetActive( true );


		// Without includeInactive, GetComponentsInChildren returns components on active objects
		// only, so this pass reaches the slots just shown; names are matched with Contains, so any
		// child whose name includes a slot name is set the same way.
		NGUIActionButtonHandler[] bTnArray = goActionBtn.GetComponentsInChildren<NGUIActionButtonHandler>();
		
		foreach( NGUIActionButtonHandler ActionBtn in bTnArray )
		{
			if( ActionBtn.gameObject.name.Contains("InGame_Action_C_Button") )
			{
				ActionBtn.enabled = (weaponData.Skill1 > 0);
			}

			if( ActionBtn.gameObject.name.Contains("InGame_Action_btn_D") )
			{
				ActionBtn.enabled = (weaponData.Skill2 > 0);
			}

			if( ActionBtn.gameObject.name.Contains("InGame_Action_btn_E") )
			{
				ActionBtn.enabled = (weaponData.Skill3 > 0);
			}

			if( ActionBtn.gameObject.name.Contains("InGame_Action_btn_F") )
			{
				ActionBtn.enabled = (weaponData.Skill4 > 0);
			}

		}
	}

	/// <summary>
	/// Hides the HUD, boss bar, joystick visuals and skill buttons A to F, and makes the menu
	/// button invisible and unclickable.
	/// </summary>
	void DiableAllBtnControll()
	{
		goUIPanel.transform.FindChild("InGame_UIChrctrWindow").gameObject.SetActive( false );
		goUIPanel.transform.FindChild("InGame_HPBar_BOSS").FindChild("HP3DGoShape_BOSS").gameObject.SetActive( false );
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponentInChildren<UISprite>().enabled	= false;
		goUIPanel.transform.FindChild("InGame_Menu_Button_TOP").FindChild("InGame_Menu_Button").GetComponent<BoxCollider>().enabled	= false;
		goActionBtn2.transform.FindChild("Ingame_J_main").gameObject.GetComponent<UISprite>().enabled	= false;
		goActionBtn2.transform.FindChild("Ingame_J_main").gameObject.GetComponent<BoxCollider>().enabled= false;
		goActionBtn2.transform.FindChild("Ingame_J_sub").gameObject.GetComponent<UISprite>().enabled	= false;
		goUIPanel.transform.FindChild("InGame_HPBar").FindChild("HP3DGoShape").gameObject.SetActive( false );
		goUIPanel.transform.FindChild("UIExpMachineRoot").FindChild("UIExpMachine").gameObject.SetActive( false );

		goActionBtn.transform.FindChild("InGame_Action_btn_A").gameObject.SetActive( false );
		goActionBtn.transform.FindChild("InGame_Action_btn_B").gameObject.SetActive( false );

		goActionBtn.transform.FindChild("InGame_Action_C_Button").gameObject.SetActive( false );
		goActionBtn.transform.FindChild("InGame_Action_btn_D").gameObject.SetActive( false );
		goActionBtn.transform.FindChild("InGame_Action_btn_E").gameObject.SetActive( false );
		goActionBtn.transform.FindChild("InGame_Action_btn_F").gameObject.SetActive( false );

		// The advanced skill button is optional; the Transform's implicit bool check skips it when
		// absent.
		if( goActionBtn.transform.FindChild("InGame_AdvSkill_Button") )
			goActionBtn.transform.FindChild("InGame_AdvSkill_Button").gameObject.SetActive( false );

		goShape.SetActive( false );

		// Runs after the hides above, so it reaches handlers still active under goActionBtn, such
		// as the potion button, which stays visible but stops responding.
		NGUIActionButtonHandler[] bTnArray = goActionBtn.GetComponentsInChildren<NGUIActionButtonHandler>();
		
		foreach( NGUIActionButtonHandler ActionBtn in bTnArray )
		{
			ActionBtn.enabled = false;
		}
	}

	/// <summary>
	/// Builds on ActiveAllBtnControll, then adds the auto button per BtnAutoPlay and the friend
	/// button.
	/// </summary>
	void ReallyActiveAllBtnControll()
	{
		ActiveAllBtnControll();

		goActionBtn.transform.FindChild("InGame_Auto_btn").gameObject.SetActive( BtnAutoPlay );
		goActionBtn.transform.FindChild("InGame_Action_Friend_Button").gameObject.SetActive( true );
		// The advanced skill button is shown only in daily adventure and story modes, and only if
		// it exists.
		if( GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE || GlobalVar.GameMode == EGameMode.E_GM_STORY )
		{
			if( goActionBtn.transform.FindChild("InGame_AdvSkill_Button") )
			{
				goActionBtn.transform.FindChild("InGame_AdvSkill_Button").gameObject.SetActive( true );
			}
		}
	}

	void ReallyDiableAllBtnControll()
	{

		Transform[] childList = GameObject.Find("InGamePanel_TREE").GetComponentsInChildren<Transform>();

		// The popup is closed before the buttons it may be parented to are hidden.
		UIManager.Instance.Message_Info.Show( false ) ;

		DiableAllBtnControll(); 
		// These three buttons are left visible by DiableAllBtnControll and are hidden here only.
		goActionBtn.transform.FindChild("InGame_Action_potion_Button").gameObject.SetActive( false );

		goActionBtn.transform.FindChild("InGame_Action_Friend_Button").gameObject.SetActive( false );

		goActionBtn.transform.FindChild("InGame_Auto_btn").gameObject.SetActive( false );
		
	}
}

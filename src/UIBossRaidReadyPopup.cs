/*
 * Drives the boss raid ready screen: it shows up to four helper characters on stage slots,
 * collects the buff choices and asks the server to enter the raid. Start runs Init to build the
 * slots, popups and stat labels, then Show, which gets helpers from the server or from the cached
 * list and passes them to RegistFriendInfo. RegistFriendInfo fills InGameData.listFriendsEquip
 * through LoadFriendModel, one entry per filled slot. GameStart checks play time and the member
 * count, then GameStartProc sends those entries and the buff codes in the enter request. On
 * success CoBossRaidStart swaps asset bundles, releases the stage models and hands control to
 * GameClient.GoBossraid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SecureValues;

public class UIBossRaidReadyPopup : MonoBehaviour
{
	private static int MaxFriendCount;
	
	/// <summary>
	/// The popup's own GameObject, set in Awake so it exists before Start calls Init and Show.
	/// </summary>
	GameObject root;
	BossWarningPopup m_WarningPopup;
	BossRaidMemberPopup bossRaidMemberPopup;
	public Transform EnchantBuffPos;
	public EnchantBuffPopup enchantBuffPopup;
	private StatInfo m_stTotalStats;
	List<CharacterStage> characterList = new List<CharacterStage>();
	/// <summary>
	/// Buff codes sent with the enter request. Init sets all nineteen to -1 and BuffCheck resets
	/// them. Only indexes 0 to 3 are read by GameStartProc, and a slot that stays at -1 means that
	/// buff was not picked.
	/// </summary>
	private SecureInt[] m_nBuffCode = new SecureInt[19];
	/// <summary>
	/// Scratch list of (character, weapon type) pairs, one per helper. CoBossRaidStart clears and
	/// rebuilds it before the raid bundles are loaded.
	/// </summary>
	List<Util.Pair<eCharacterCode, eWeaponType>> _friendInfo_ForBundle = new List<Util.Pair<eCharacterCode, eWeaponType>>();

	/// <summary>
	/// Helper array last received in Show or FriendSummon. RegistFriendInfo indexes into it by the
	/// slot-to-helper mapping in BossRaidManager.
	/// </summary>
	HelperInfo[] helpers;

	

		/// <summary>
		/// One stage slot: the level and name labels, the transform models are parented under, and
		/// the model currently shown there.
		/// </summary>
		private sealed class CharacterStage
		{
			public UILabel Level;
			public UILabel Name;
			public Transform ModelParent;
			public GameObject Model;

			public CharacterStage(Transform root)
			{
				this.Level = root.FindChild("LevelLabel").GetComponent<UILabel>();
				this.Name = root.FindChild("NameLabel").GetComponent<UILabel>();
				// The labels stay hidden until a friend model is loaded into the slot, so an empty
				// slot shows no text.
				Level.gameObject.SetActive(false);
				Name.gameObject.SetActive(false);

				this.ModelParent = root.FindChild("StagePosition");
			}
		}
	
	public BossRaidMemberPopup GetBossRaidMemberPopup
	{
		get
		{
			return this.bossRaidMemberPopup;
		}
	}
	
	void Awake()
	{
		root = gameObject;
	}
	

	
	/// <summary>
	/// Init must run before Show, because Show can call RegistFriendInfo right away (the
	/// cached-helper branch) and that reads characterList. The enchant buff popup is then moved
	/// under EnchantBuffPos with zero local offset and unit scale.
	/// </summary>
	void Start()
	{
		Init ();
		Show ();

		UIManager.Instance.EnchantBuffPopup.Show (true);
		enchantBuffPopup = UIManager.Instance.EnchantBuffPopup.obj.GetComponent<EnchantBuffPopup>();
		if (enchantBuffPopup != null)
		{
			enchantBuffPopup.transform.parent = EnchantBuffPos;
			enchantBuffPopup.transform.localPosition = Vector3.zero;
			enchantBuffPopup.transform.localScale = Vector3.one;
		}

        if (null != UITopBar.Instance) UITopBar.Instance.ChangeStaminaUI(0);

		StartCoroutine(LoadInventory());

		// CharacterWnd needs Init before PullSelectedChar_FromPool. CharacterActivate then waits
		// until a selected model exists.
		CharacterWnd.Init();
		CharacterWnd.PullSelectedChar_FromPool();

		StartCoroutine(CharacterActivate());
	}

	public CharacterWindow CharacterWnd;

	void Init()
	{
		GameObject ReinforceMaterialInvenRoot      = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "ReinforceMaterialInvenRoot");
		GameObject ReinforceMaterialInvenNewCreate = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "ReinforceMaterialInvenNewCreate");
			
		// Both inventory containers are cleared of children so no item cells remain from an
		// earlier visit.
		Util.ObjectFunc.DeactiveAndDestroyAllChild(ReinforceMaterialInvenRoot);
		Util.ObjectFunc.DeactiveAndDestroyAllChild(ReinforceMaterialInvenNewCreate);

		Transform characters = root.transform.FindChild("Middle_Slots");
		// Slots are added in order 01 to 04, so characterList index i matches member slot i in
		// BossRaidManager, which RegistFriendInfo relies on.
		characterList.Add (new CharacterStage (characters.FindChild("CharacterSlot_01")));
		characterList.Add (new CharacterStage (characters.FindChild("CharacterSlot_02")));
		characterList.Add (new CharacterStage (characters.FindChild("CharacterSlot_03")));
		characterList.Add (new CharacterStage (characters.FindChild("CharacterSlot_04")));

		m_WarningPopup = new BossWarningPopup(root.transform.FindChild("Panel_Warning_ColumnSpace").FindChild("Panel_Warning_Column"));
		
		// The three warning buttons and the message label come from the same modal window under
		// the warning panel root.
		Transform btnObj = m_WarningPopup.Root.FindChild("ModalWindow");
		
		m_WarningPopup.AddBtn(EBtnType.eBtn_Close ,btnObj.FindChild("NotEnoughGoldPopup_CloseButton").gameObject);
		m_WarningPopup.AddBtn(EBtnType.eBtn_MoveInven ,btnObj.FindChild("NotEnoughGoldPopup_MoveInvenButton").gameObject);
		m_WarningPopup.AddBtn(EBtnType.eBtn_MoveShop ,btnObj.FindChild("NotEnoughGoldPopup_MoveShopButton").gameObject);
		m_WarningPopup.AddComponent("MessageLabel",m_WarningPopup.Root.FindChild("ModalWindow_ContentsLabel").GetComponent<UILabel>());

		GlobalVar.GameModeConsumeType = GlobalVar.eConsumeType.Bp;



		this.bossRaidMemberPopup = Util.UtilUI.FindComponent<BossRaidMemberPopup>(this.root, "Popup_BossRaidMember");
		this.bossRaidMemberPopup.Initialize();


		// Each label is written only if it is found. The same totals are also copied into
		// m_stTotalStats as in-game attack, defense and HP.
		CombatPowerFullData combatPowerFullData = InGameData.GetCombatPower_MyCharacterTotalValue();
		UILabel uILabel = Util.UtilUI.FindComponent<UILabel>(base.gameObject, "StatusPoint");
		{
			if (uILabel != null)
			{
				uILabel.text = combatPowerFullData.OutGame_String_HP;
			}
		}
		UILabel uILabel2 = Util.UtilUI.FindComponent<UILabel>(base.gameObject, "AttackPointLabel");
		{
			if (uILabel2 != null)
			{
				uILabel2.text = combatPowerFullData.OutGame_String_CombatPower_ATK;
			}
		}
		UILabel uILabel3 = Util.UtilUI.FindComponent<UILabel>(base.gameObject, "DefencePointLabel");
		{
			if (uILabel3 != null)
			{
				uILabel3.text = combatPowerFullData.OutGame_String_CombatPower_DEF;
			}
		}


		m_stTotalStats.Clear ();
		m_stTotalStats.nAddAttack = combatPowerFullData.InGame_AttackDamage;
		m_stTotalStats.nAddDefence = combatPowerFullData.InGame_Defense;
		m_stTotalStats.nAddHP = combatPowerFullData.InGame_HP;


		for (int i = 0; i < m_nBuffCode.Length; i++) { m_nBuffCode[i] = new SecureInt( (int)-1 ); }

	}



	/// <summary>
	/// Loads a helper from rank data into slot index. It returns without changes when friendInfo is
	/// null and replaces any model already in the slot. Level text comes from a string table
	/// format, and this path always marks the entry as recommended (1).
	/// </summary>
	private void	 LoadFriendModel(HttpGameServer.RankDataInfoOutput friendInfo, int index)
	{
		if (friendInfo == null)
			return;

		CharacterStage character = characterList[index];
		
		if (null != character.Model)
			Destroy (character.Model);
		
		_CreateModel (character, friendInfo.characterItemCode);
		
		character.Name .gameObject.SetActive (true);
		character.Level.gameObject.SetActive (true);
		character.Level.text = string.Format(StringTable.Get(STRING_DEFINE.POPUP_FRIEND_GROWTH), friendInfo.characterLv);
		character.Name.text = friendInfo.nickName;
		
		// 장비 처리를 컨트롤러에 넘긴다.
		InGameFriendData FriendsEquip = new InGameFriendData();
		
		FriendsEquip.FriendUSN = friendInfo.usn;
		
		// Equipment is applied to the model right after _CreateModel, which has just hidden the
		// base meshes. The InGameFriendData entry is built alongside for the enter request.
		UIShopManager.Instance.EquipUpdate((eCharacterCode)(friendInfo.characterItemCode), character.Model, -1, friendInfo.weaponItemCode);
		
		FriendsEquip.CharItemInfo.Weapon.InputData( friendInfo.weaponItemCode  , friendInfo.weaponLv  , (friendInfo.WeaponOptionDataArray ) , friendInfo.weaponELv);
		FriendsEquip.CharItemInfo.Body.InputData  ( friendInfo.armorItemCode   , friendInfo.armorLv   , (friendInfo.BodyOptionDataArray   ) , friendInfo.armorELv);
		FriendsEquip.CharItemInfo.Helmet.InputData( friendInfo.helmetItemCode  , friendInfo.helmetLv  , (friendInfo.HelmetOptionDataArray ) , friendInfo.helmetELv);
		FriendsEquip.CharItemInfo.Gloves.InputData( friendInfo.gloveItemCode   , friendInfo.gloveLv   , (friendInfo.GlovesOptionDataArray ) , friendInfo.gloveELv);
		FriendsEquip.CharItemInfo.Shoes.InputData ( friendInfo.bootsItemCode   , friendInfo.bootsLv   , (friendInfo.ShoesOptionDataArray  ) , friendInfo.bootsELv);
		FriendsEquip.CharItemInfo.Accessory.InputData(friendInfo.accessoryItemCode, friendInfo.accessoryLv, (friendInfo.AccessoryOptionDataArray), friendInfo.accessoryELv);
		
		FriendsEquip.CharItemInfo.Character.Code  = (int)friendInfo.characterItemCode;
		FriendsEquip.CharItemInfo.Character.Level = (int)friendInfo.characterLv;
		
		FriendsEquip.UserNickName = friendInfo.nickName;
		FriendsEquip.recommand = 1;
		
		UIShopManager.Instance.InitAromrMeshData(character.Model, friendInfo.characterItemCode, friendInfo.armorItemCode, friendInfo.helmetItemCode, friendInfo.gloveItemCode, friendInfo.bootsItemCode);
		
		// Each call adds one entry, so the list length is the number of slots that got a model.
		// CheckEnterInGame compares this length with 4.
		InGameData.listFriendsEquip.Add(FriendsEquip);
	}



	/// <summary>
	/// Same flow as the rank-data overload but for a HelperInfo. The level is shown as "LV:" plus
	/// the number, and recommand is 1 only for FriendType.Recommend, otherwise 0.
	/// </summary>
	private void LoadFriendModel(HelperInfo friendInfo, int index)
	{
		if (friendInfo == null)
			return;

		CharacterStage character = characterList[index];

		if (null != character.Model)
			Destroy (character.Model);

		_CreateModel (character, friendInfo.nCharacterCode);
		
		character.Name .gameObject.SetActive (true);
		character.Level.gameObject.SetActive (true);
		character.Level.text = "LV:" + friendInfo.nCharacterLevel.ToString();
		character.Name.text = friendInfo.nickName ;
		
		// 장비 처리를 컨트롤러에 넘긴다.
		InGameFriendData FriendsEquip = new InGameFriendData();
		
		FriendsEquip.FriendUSN = friendInfo.friendUSN ;

		UIShopManager.Instance.EquipUpdate((eCharacterCode)friendInfo.nCharacterCode, character.Model, -1, friendInfo.nWeaponCode );

		FriendsEquip.CharItemInfo.Weapon.InputData( friendInfo.nWeaponCode   , friendInfo.nWeaponLevel   , (friendInfo.WeaponOptionDataArray ) );
		FriendsEquip.CharItemInfo.Body.InputData  ( friendInfo.nBodyCode     , friendInfo.nBodyLev      , (friendInfo.BodyOptionDataArray   ) );
		FriendsEquip.CharItemInfo.Helmet.InputData( friendInfo.nHelmetCode   , friendInfo.nHelmetLev    , (friendInfo.HelmetOptionDataArray ) );
		FriendsEquip.CharItemInfo.Gloves.InputData( friendInfo.nGlovesCode   , friendInfo.nGlovesLev    , (friendInfo.GlovesOptionDataArray ) );
		FriendsEquip.CharItemInfo.Shoes.InputData ( friendInfo.nShoesCode    , friendInfo.nShoesLev     , (friendInfo.ShoesOptionDataArray  ) );
		FriendsEquip.CharItemInfo.Accessory.InputData(friendInfo.nAccessoryCode, friendInfo.nAccessoryLevel, (friendInfo.AccessoryOptionDataArray) );

		FriendsEquip.CharItemInfo.Character.Code  = friendInfo.nCharacterCode ;
		FriendsEquip.CharItemInfo.Character.Level = friendInfo.nCharacterLevel ;

		FriendsEquip.UserNickName = friendInfo.nickName ;

		if (friendInfo.friendType == FriendType.Recommend) {
			FriendsEquip.recommand = 1;
		}else{
			FriendsEquip.recommand = 0;	
		}	


		UIShopManager.Instance.InitAromrMeshData(character.Model, friendInfo.nCharacterCode, friendInfo.nBodyCode, friendInfo.nHelmetCode, friendInfo.nGlovesCode, friendInfo.nShoesCode);

		InGameData.listFriendsEquip.Add(FriendsEquip);
	}





	/// <summary>
	/// Creates a slot model. With usePool it first tries to pull a matching model from
	/// CharRes_Pool_OutGame, built from the current character's equipped weapon and armor codes.
	/// Otherwise, or if the pull gives no model, it instantiates the base model from the asset
	/// bundle.
	/// </summary>
	void _CreateModel(CharacterStage character, int code, bool usePool = false)
	{
		if (character.Model != null)
			Destroy (character.Model);

		CharacterData_TorraLor chardata = DataManager.Instance.GetCharacterData(code);
		CharacterData_TorraLor currentCharacterData = chardata;
		
		// These two fields are reset on every call, so they describe only the latest model
		// created. The instantiate fallback below reads them.
		Pull_in_CharResPool = false;
		CharResInfo_FromPool = null;
		
		if (usePool == true)
		{
			if(CharRes_Pool_OutGame.Instance != null)
			{
				long weaponisn	    = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CurrentCharacterCSN].m_nWeaponISN;
				int weaponcode			= -1;
				// A weapon ISN of 0 or less, or one missing from the weapon inventory, leaves
				// weaponcode at -1 in the pool request.
				if (weaponisn > 0)
				{
					if (DummyDataManager.Instance.GameUser.GetWeaponInven.ContainsKey(weaponisn) == true)
						weaponcode	    = DummyDataManager.Instance.GameUser.GetWeaponInven[weaponisn].ItemCode;
				}
				
				CharResInfo_OutGame pullcharresdesc 	= new 	CharResInfo_OutGame
				{
					Character_Code		    = code
					,Weapon_Code 			= weaponcode
					,ArmorBody_Code 		= InGameData.CharItemInfo.Body.Code
					,ArmorHelmet_Code	    = InGameData.CharItemInfo.Helmet.Code
					,ArmorGloves_Code	    = InGameData.CharItemInfo.Gloves.Code
					,ArmorShoes_Code		= InGameData.CharItemInfo.Shoes.Code
				};
				
				CharResInfo_OutGame pull_res	= CharRes_Pool_OutGame.Instance.Pull_CharRes(pullcharresdesc);
				
				if (pull_res != null)
				{
					if ( pull_res.CharModel != null )
					{
						Pull_in_CharResPool	        		  = true;
						character.Model						  = pull_res.CharModel;
						CharResInfo_FromPool				  = pull_res;
					}
				}
				
			}
		}
		
		if ( Pull_in_CharResPool == false || CharResInfo_FromPool == null )
		{
			character.Model = Instantiate(AssetBundleManager.Instance.GetCharModelBase(currentCharacterData.ModelPrefName,(eCharacterCode)currentCharacterData.ItemCode)) as GameObject;
		}
		
		// The model is parented under the slot's stage position with identity local transform, so
		// every slot places models the same way.
		character.Model.transform.parent = character.ModelParent;
		character.Model.transform.localPosition = Vector3.zero;
		character.Model.transform.localRotation = Quaternion.identity;
		character.Model.transform.localScale = Vector3.one;

		// SpinWithMouse is added to the inner model only when it is missing, so a pooled model
		// that already has one does not get a second.
		SpinWithMouse spin = character.Model.GetComponent<PlayerTotalSet>().Model.gameObject.GetComponent<SpinWithMouse>();
		if (spin == null)
			spin = character.Model.GetComponent<PlayerTotalSet>().Model.gameObject.AddComponent<SpinWithMouse>();

		// The head, weapon, boots and body meshes are turned off here, before callers pass the
		// model to UIShopManager's equipment routines.
		character.Model.transform.Find("HeadMesh"    ).gameObject.SetActive (false);
		character.Model.transform.Find("WeaponMesh01").gameObject.SetActive (false);
		character.Model.transform.Find("WeaponMesh02").gameObject.SetActive (false);
		character.Model.transform.Find("BootsMesh_L" ).gameObject.SetActive (false);
		character.Model.transform.Find("BootsMesh_R" ).gameObject.SetActive (false);
		character.Model.transform.Find("BodyMesh"    ).gameObject.SetActive (false);
	}

	
	/// <summary>
	/// Fills slot _idx (0 to 3) with a fixed preset character and weapon, all armor cleared and
	/// recommand -1, then builds and equips its model. Any other index leaves the entry at defaults
	/// before the model is created from its character code.
	/// </summary>
	void TempPushFriendList(int _idx)
	{
		InGameFriendData FriendsEquip = new InGameFriendData();
	
		CharacterStage character = characterList[_idx];
		if (null != character.Model)
			Destroy (character.Model);
		
		if(_idx == 0)
		{
			FriendsEquip.FriendUSN = 100307;
			
			//Character
			FriendsEquip.CharItemInfo.Character.Code = 1000200;
			FriendsEquip.CharItemInfo.Character.Level = 30;
			
			//Weapon
			FriendsEquip.CharItemInfo.Weapon.Clear();
			FriendsEquip.CharItemInfo.Weapon.Code = 2037900;
			FriendsEquip.CharItemInfo.Weapon.Level = 5;
			
			FriendsEquip.CharItemInfo.Body.Clear();
			FriendsEquip.CharItemInfo.Helmet.Clear();
			FriendsEquip.CharItemInfo.Gloves.Clear();
			FriendsEquip.CharItemInfo.Shoes.Clear();
			FriendsEquip.CharItemInfo.Accessory.Clear();
			FriendsEquip.CharItemInfo.Pet.Code = 0;
			
			FriendsEquip.recommand = -1;
		}
		else if(_idx == 1)
		{
			FriendsEquip.FriendUSN = 100308;
			//Character
			FriendsEquip.CharItemInfo.Character.Code = 1000300;
			FriendsEquip.CharItemInfo.Character.Level = 30;
			
			//Weapon
			FriendsEquip.CharItemInfo.Weapon.Clear();
			FriendsEquip.CharItemInfo.Weapon.Code = 2043300;
			FriendsEquip.CharItemInfo.Weapon.Level = 5;
			
			FriendsEquip.CharItemInfo.Body.Clear();
			FriendsEquip.CharItemInfo.Helmet.Clear();
			FriendsEquip.CharItemInfo.Gloves.Clear();
			FriendsEquip.CharItemInfo.Shoes.Clear();
			FriendsEquip.CharItemInfo.Accessory.Clear();
			FriendsEquip.CharItemInfo.Pet.Code = 0;
			
			FriendsEquip.recommand = -1;
		}
		else if(_idx == 2)
		{
			FriendsEquip.FriendUSN = 100309;
			//Character
			FriendsEquip.CharItemInfo.Character.Code = 1000200;
			FriendsEquip.CharItemInfo.Character.Level = 30;
			
			//Weapon
			FriendsEquip.CharItemInfo.Weapon.Clear();
			FriendsEquip.CharItemInfo.Weapon.Code = 2030100;
			FriendsEquip.CharItemInfo.Weapon.Level = 1;
			
			FriendsEquip.CharItemInfo.Body.Clear();
			FriendsEquip.CharItemInfo.Helmet.Clear();
			FriendsEquip.CharItemInfo.Gloves.Clear();
			FriendsEquip.CharItemInfo.Shoes.Clear();
			FriendsEquip.CharItemInfo.Accessory.Clear();
			FriendsEquip.CharItemInfo.Pet.Code = 0;
			
			FriendsEquip.recommand = -1;
		}
		else if(_idx == 3)
		{
			FriendsEquip.FriendUSN = 100310;
			//Character
			FriendsEquip.CharItemInfo.Character.Code = 1000100;
			FriendsEquip.CharItemInfo.Character.Level = 40;
			
			//Weapon
			FriendsEquip.CharItemInfo.Weapon.Clear();
			FriendsEquip.CharItemInfo.Weapon.Code = 2014800;
			FriendsEquip.CharItemInfo.Weapon.Level = 1;
			
			FriendsEquip.CharItemInfo.Body.Clear();
			FriendsEquip.CharItemInfo.Helmet.Clear();
			FriendsEquip.CharItemInfo.Gloves.Clear();
			FriendsEquip.CharItemInfo.Shoes.Clear();
			FriendsEquip.CharItemInfo.Accessory.Clear();
			FriendsEquip.CharItemInfo.Pet.Code = 0;
			
			FriendsEquip.recommand = -1;
		}

		_CreateModel (character, FriendsEquip.CharItemInfo.Character.Code);

		UIShopManager.Instance.EquipUpdate((eCharacterCode)FriendsEquip.CharItemInfo.Character.Code, character.Model, -1, FriendsEquip.CharItemInfo.Weapon.Code );

		// Set Armor Mesh
		UIShopManager.Instance.InitAromrMeshData(character.Model, FriendsEquip.CharItemInfo.Character.Code, FriendsEquip.CharItemInfo.Body.Code, FriendsEquip.CharItemInfo.Helmet.Code, FriendsEquip.CharItemInfo.Gloves.Code, FriendsEquip.CharItemInfo.Shoes.Code);

		InGameData.listFriendsEquip.Add(FriendsEquip);
	}
	
	/// <summary>
	/// Clears the member entries and shows the popup, then gets helpers in one of three ways: the
	/// tutorial request for a matching tutorial step, a volunteer request when fewer than 24
	/// helpers are cached, or the cached sorted list. In each way BossRaidManager slots are set up
	/// before RegistFriendInfo draws them.
	/// </summary>
	public void Show()
	{
		InGameData.listFriendsEquip.Clear();
		
		root.SetActive(true);

		if(GlobalVar.isTutorialPlaying)
		{
			if( TutorialManager.Instance.GetCurrentTutorialCode() == 200008 )
			{
				// A null response is ignored, so the slots stay empty and listFriendsEquip stays
				// cleared.
				HttpGameServer.RequestBossRaidTutorialVolunteer((res) =>
				{
					if (res == null) return;

	                GameClient.HelperManager.RefreshRecommendFriend(res.volunteer);
	
	                helpers = GameClient.HelperManager.SortedHelperInfoList;
	                GameClient.BossRaidManager.InitializeMemberSlot(helpers);
					RegistFriendInfo (helpers);
				});
			}
		}
        else
        {
            if (GameClient.HelperManager.HelperInfoList.Count < 24)
            {
                HttpGameServer.RequestBossRaidVolunteer(res =>
                {
					if (res == null) return;

                    GameClient.HelperManager.RefreshRecommendFriend(res.volunteer);
	                helpers = GameClient.HelperManager.SortedHelperInfoList;
	                GameClient.BossRaidManager.InitializeMemberSlot(helpers);
					RegistFriendInfo (helpers);
                });
            }
            else
            {
                helpers = GameClient.HelperManager.SortedHelperInfoList;
                GameClient.BossRaidManager.InitializeMemberSlot(helpers);
				// This branch runs at once, before Show returns, unlike the two server callbacks.
				RegistFriendInfo (helpers);
            }
        }
	}
	
	/// <summary>
	/// Hides each slot's labels and destroys its model. It runs just before GoBossraid so the ready
	/// screen leaves no models behind.
	/// </summary>
	void Release()
	{
		#region OutGameResidueRemove

		#region Character
		foreach(var iter in characterList)
		{
			iter.Name .gameObject.SetActive (false);
			iter.Level.gameObject.SetActive (false);
			Destroy (iter.Model);
		}
		#endregion
		
		#endregion OutGameResidueRemove
	}
	
	/// <summary>
	/// Loads the helper list if Show has not set it yet. The member popup gets RegistFriendInfo as
	/// its callback so a new member choice redraws the stage slots.
	/// </summary>
	public void FriendSummon()
	{
		if (helpers == null) helpers = GameClient.HelperManager.SortedHelperInfoList;

		UIBackButton.Instance.SetCurStage(UIStats.e_RAID_FRIEND_CHANGE_POPUP);
		this.bossRaidMemberPopup.Show(helpers, this.RegistFriendInfo);
	}
	
	/// <summary>
	/// Rebuilds listFriendsEquip from scratch for the four member slots. An empty slot only loses
	/// its model and labels if a model is there. A filled slot looks up its helper through
	/// GetHelperIndex and loads it. Example: slot 2 mapped to helper 5 loads helpers[5] into
	/// characterList[2].
	/// </summary>
	public void RegistFriendInfo(HelperInfo[] helpers)
	{
		InGameData.listFriendsEquip.Clear();
		var bossRaidManager = GameClient.BossRaidManager;
		for (var i = 0; i < 4; ++i)
		{
			if (bossRaidManager.IsMemberSlotEmpty(i))
			{
				CharacterStage character = characterList[i];
				if(null != character.Model)
				{
					Destroy (character.Model);
					character.Level.gameObject.SetActive (false);
					character.Name.gameObject.SetActive (false);
				}
			}
			else
			{
				var index = bossRaidManager.GetHelperIndex (i);
				var helper = helpers[index];
				LoadFriendModel(helper, i);
			}
		}
	}
	
	/** 
	 * @fn GameStart
	 * @brief Boss Raid를 시작합니다.
	 **/
	void GameStart()
	{
		// When the break-time check fails, the timeout message clears the UI stage stack and
		// returns to the main stage instead of entering.
		if (BreakTime_Function.GetRemainTime_IsPlay() == true) { CheckEnterInGame(); }
		else
		{
			MessageBox.Show(string.Empty, StringTable.Get(STRING_DEFINE.PLAY_TIME_OUT), true,
		                () => { GameClient.Instance.UIStage.Clear();
								GameClient.Instance.PushStage(UIStats.e_MAIN);
								GameClient.Instance.CurrentStage = UIStats.e_MAIN;
								UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
						});
		}
	}

	void CheckEnterInGame()
	{
		// With all four members the raid starts at once. Otherwise the player is asked to confirm.
		// The first callback still starts with fewer members, and the second does nothing.
		if (InGameData.listFriendsEquip.Count == 4) {
			GameStartProc();
		} else {
			MessageBox.Show(string.Empty, StringTable.Get(STRING_DEFINE.POPUP_EMPTY_FRIEND), true,
			                StringTable.Get(STRING_DEFINE.POPUP_CHANGE_FRIEND), StringTable.Get(STRING_DEFINE.POPUP_JOIN), () => {
				GameStartProc();
			}, () => {
				return;
			});
		}
	}

	/// <summary>
	/// Checks that the current character has a weapon, applies buffs, shows the loading screen,
	/// records the start level and experience, and sends the enter request. Loading is hidden again
	/// on each early exit after it is shown.
	/// </summary>
	void GameStartProc()
	{
		CCharacter cChar = DummyDataManager.Instance.GameUser.GetCharacterInven[InGameData.CharItemInfo.Character.Code];

		if (cChar == null)
			return;

		// A weapon ISN of -1 means no weapon is equipped. Confirming opens the inventory page, and
		// the raid is not entered either way.
		if(cChar.m_nWeaponISN == -1)
		{
			MessageBox.Show((string)null, StringTable.Get(STRING_DEFINE.POPUP_WEAPON_EQUIP)
			                , true, StringTable.Get(STRING_DEFINE.POPUP_TO_NORMAL_OK), StringTable.Get(STRING_DEFINE.POPUP_TO_NORMAL_CANCEL)
			                , ()=>{
				
				Shop inventory = UIShopManager.Instance.GetPage(eShopType.eInventory);
				if (inventory != null) inventory.OnClick();
			}, null);
			return;
		}		
		
		
		GameClient.Instance.isGameStart = true;
		GameClient.Instance._isGamePlay     = true;
		
		// random buff item
		BuffCheck();
		
		UIManager.Instance.Loading.Show(true);
		
		// Load Before에 누적량을 Stage Start Level+Exp에 넣어놨습니다.
		InGameData.StageStartLevel     = cChar.ItemLevel;
		InGameData.StageStartExp       = cChar.m_nCurrentExpPoint;
		
		int buffCode = -1;
		if (InGameData.RandomBuffItem[(int)GlobalVar.GameMode] != null)
			buffCode = InGameData.RandomBuffItem[(int)GlobalVar.GameMode].TypeCode;
		
		int recordStageIdx = InGameData.currentStage;
		InGameData.AutoPlay = false;

		if (GameClient.BossRaidManager.SelectBossRaidInfo == null)
		{
			UIManager.Instance.Loading.Show(false);
			return;
		}

		if( DummyDataManager.Instance != null )
		{
			DummyDataManager.Instance.initloadingMapName();
		}

		var raidInfo = GameClient.BossRaidManager.SelectBossRaidInfo;
		// Each of the four member slots sends its FriendUSN and recommand, or -1 for both when the
		// list is too short. Example: with two entries, slots 0 and 1 carry values and slots 2 and
		// 3 send -1. The first four buff codes follow.
		HttpGameServer.RequestBossRaidEnter(raidInfo.gsn,
		                                    (InGameData.listFriendsEquip.Count <= 0) ? -1 : InGameData.listFriendsEquip[0].FriendUSN,
		                                    (InGameData.listFriendsEquip.Count <= 0) ? -1 : InGameData.listFriendsEquip[0].recommand,
		                                    (InGameData.listFriendsEquip.Count <= 1) ? -1 : InGameData.listFriendsEquip[1].FriendUSN,
		                                    (InGameData.listFriendsEquip.Count <= 1) ? -1 : InGameData.listFriendsEquip[1].recommand,
		                                    (InGameData.listFriendsEquip.Count <= 2) ? -1 : InGameData.listFriendsEquip[2].FriendUSN,
		                                    (InGameData.listFriendsEquip.Count <= 2) ? -1 : InGameData.listFriendsEquip[2].recommand,
		                                    (InGameData.listFriendsEquip.Count <= 3) ? -1 : InGameData.listFriendsEquip[3].FriendUSN,
		                                    (InGameData.listFriendsEquip.Count <= 3) ? -1 : InGameData.listFriendsEquip[3].recommand,
		                                    this.m_nBuffCode[0].get(),
		                                    this.m_nBuffCode[1].get(),
		                                    this.m_nBuffCode[2].get(),
		                                    this.m_nBuffCode[3].get(),
		                                    (res) => {
			if (res == null)
			{
				UIManager.Instance.Loading.Show(false);
				return;
			}

			// Any result other than 1 stops the entry. Codes 9 and 12 also show the play-time-out
			// message and return to the main stage. Other codes just hide the loading screen.
			if (res.resultCode != 1)
			{
				if (res.resultCode == 9)
				{
					UIManager.Instance.Loading.Show(false);
					MessageBox.Show(string.Empty, StringTable.Get(STRING_DEFINE.PLAY_TIME_OUT), true,
					                () => { GameClient.Instance.UIStage.Clear();
						GameClient.Instance.PushStage(UIStats.e_MAIN);
						GameClient.Instance.CurrentStage = UIStats.e_MAIN;
						UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
					});
					
					return;
				}
				else if (res.resultCode == 12)
				{
					UIManager.Instance.Loading.Show(false);
					MessageBox.Show(string.Empty, StringTable.Get(STRING_DEFINE.PLAY_TIME_OUT), true,
					                () => { GameClient.Instance.UIStage.Clear();
						GameClient.Instance.PushStage(UIStats.e_MAIN);
						GameClient.Instance.CurrentStage = UIStats.e_MAIN;
						UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
					});
					
					return;
				}

				UIManager.Instance.Loading.Show(false);
				return;
			}

			// On success the potion count comes from the response before the bundle swap starts.
			DummyDataManager.Instance.GameUser.m_nDungeonPotion = res.hpPotion;
			StartCoroutine(CoBossRaidStart());
		});
	}

	/// <summary>
	/// 게임 진행과 관계된 분량
	/// </summary>
	/// <returns></returns>
	IEnumerator CoBossRaidStart()
	{
		#region content 관련 로딩 절차

		// 1Time Resouce Load
		// Tutorial
		yield return StartCoroutine (AssetBundleManager.Instance.UnLoadOutGame_AllForChar_BundlesProc_except_modelbase());
		// Out-game character and tutorial bundles are unloaded first so the raid bundles load into
		// freed memory.
		yield return StartCoroutine (AssetBundleManager.Instance.UnLoadOutGame_ResTutorial_BundlesProc());
		// BossRaid
		_friendInfo_ForBundle.Clear ();
		
		foreach (var iter in InGameData.listFriendsEquip) 
		{
			// Null entries are skipped. Each other entry gives a (character code, weapon type)
			// pair, looked up from its weapon code, that tells Load_BossRaid_BundlesProc which
			// helper resources to load.
			if (iter == null) continue;
			
			var CurrForBundle = new Util.Pair<eCharacterCode, eWeaponType> ();
			
			CurrForBundle._first = (eCharacterCode)iter.CharItemInfo.Character.Code;
			WeaponData_TorraLor data = DataManager.Instance.GetWeaponData_Code (iter.CharItemInfo.Weapon.Code);
			CurrForBundle._second = data.Type;
			
			_friendInfo_ForBundle.Add (CurrForBundle);
		}

		// The player's own character and weapon type are passed with the helper pairs, so one
		// bundle load covers all raid participants.
		WeaponData_TorraLor weaponData2 = DataManager.Instance.GetWeaponData_Code (InGameData.CharItemInfo.Weapon.Code);
		
		yield return StartCoroutine (AssetBundleManager.Instance.Load_BossRaid_BundlesProc
		                             (
			                         (eCharacterCode)InGameData.CharItemInfo.Character.Code,
			weaponData2.Type,
			            	                            _friendInfo_ForBundle
			                             ));
		
		yield return StartCoroutine (RemovingUselessPrefabs ());

		#endregion

		#region 여기서 Battle Scene을 LoadingScene Type에 따라 Loading함.
		DummyDataManager.Instance.wannaBeStrong = false;
		// Stage models are released only after every bundle step has finished, right before the
		// scene change.
		Release ();
		GameClient.Instance.GoBossraid();
		#endregion

		yield break;
	}

	void ClosePopup()
	{
		m_WarningPopup.Hide(BossWarningPopup.EPopState.ePopState_Close);
	}

	/// <summary>
	/// MoveInven, MoveShop and the go methods below all reset the enchant popup's money change
	/// before leaving, so a pending buff cost does not carry over to the next screen.
	/// </summary>
	void MoveInven()
	{
		m_WarningPopup.Hide(BossWarningPopup.EPopState.ePopState_Close);
		enchantBuffPopup.InitChangeMoney();
		UIShopManager.Instance.GetPage(eShopType.eInventory).OnClick();
	}

	void MoveShop()
	{
		m_WarningPopup.Hide(BossWarningPopup.EPopState.ePopState_Close);
		enchantBuffPopup.InitChangeMoney();
		UIShopManager.Instance.GetPage(eShopType.eShop).OnClick();
	}

	/// <summary>
	/// The message is formatted in two passes. The first fills the courtesy word and the gold
	/// category name into the string table text, and the second fills in the amount from
	/// GetNeedMoney. Confirming opens the item shop on the gold category.
	/// </summary>
	void ShowNotEnoughGoldMessage(int gold)
	{
		int needMoney = UIShopManager.Instance.GetNeedMoney(gold);
		string messageContents = string.Format("{0} " + StringTable.Get(STRING_DEFINE.POPUP_ERROR_GOLD), StringTable.Get(STRING_DEFINE.COMMON_COURTESYWORDS1), StringTable.Get(STRING_DEFINE.ITEM_CATEGORY_GOLD));
		messageContents = string.Format(messageContents, needMoney);

		MessageBox.Show((string)null, messageContents, true,
		               ()=>{
			GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
			
			GameObject shop = UIManager.Instance.ItemShop.obj;
			if (shop != null){
				shop.GetComponent<UIShop>().m_CurrentCategory = ShopCategory.cat_Gold;
			}

		}, null);
	}
	
	public void goInventory()
	{
		enchantBuffPopup.InitChangeMoney();
		GameClient.Instance.PushStage(UIStats.e_INVENTORY);
	}
	public void goForge()
	{
		enchantBuffPopup.InitChangeMoney();
		GameClient.Instance.PushStage(UIStats.e_SMITHY);
	}
	public void goShop()
	{
		enchantBuffPopup.InitChangeMoney();
		GameClient.Instance.PushStage(UIStats.e_ITEMSHOP);
	}

	/// <summary>
	/// If the inventory window has never been created, it is shown once with Proc_Enable off and
	/// then deactivated, so it exists hidden without running its usual processing. A short-lived
	/// indicator covers the step.
	/// </summary>
	IEnumerator LoadInventory()
	{
		// Open Inventory and Load
		
		IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);
		{
			if (null == UIManager.Instance.Inventory.obj)
			{
				Inventory.Proc_Enable = false;
				UIManager.Instance.Inventory.Show(true);
				Inventory.Proc_Enable = true;
				
				UIManager.Instance.Inventory.obj.SetActive(false);
			}
		}
		
		yield break;
	}
	
	IEnumerator RemovingUselessPrefabs()
	{
		// Inventory and chat windows are hidden before the raid, because they come from other
		// bundles and the chat panel sits in the view of the out-game camera.
		IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);
		{
			// BossRaid는 아웃게임 상이므로 Inventory 관련 프리팹도 다른 번들의 것을 씀.
			if (null != UIManager.Instance.Inventory.obj) { UIManager.Instance.Inventory.Show(false); }

			// OutGame Block에서 Orthographic 카메라가 VirtualPad Layer 및 Chat Panel 을 바라보고 있음.
			if (null != UIManager.Instance.Chat.obj) { UIManager.Instance.Chat.Show(false); }
		}
		
		yield break;
	}

    public bool EnableStartBTN;

    /// <summary>
    /// Returns the flag. With _reset it clears the flag first, so the call returns false.
    /// </summary>
    public bool CheckEnableStartBTN(bool _reset = false)
    {
        if (_reset == true) this.EnableStartBTN = false;

        return this.EnableStartBTN;
    }

    /// <summary>
    /// Picks the ready popup for the current game mode: PVP 3vs3, boss raid, or the general ready
    /// popup. The matching popup must be in the scene, because the result of FindObjectOfType is
    /// used directly.
    /// </summary>
    public static GameObject GetCurrentReadyPage()
    {
        if (GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3)
        {
            return FindObjectOfType<UIPVPReadyPopup>().gameObject;
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            return FindObjectOfType<UIBossRaidReadyPopup>().gameObject;
        }

        return FindObjectOfType<UIReadyPopup>().gameObject;
    }



    /// <summary>
    /// Hides the member popup and sets the top bar fade state to false.
    /// </summary>
    private void CloseFriendPopup()
    {
        this.bossRaidMemberPopup.Hide();
        UITopBar.Instance.IsFadeOut(false);
    }



		/// <summary>
		/// Makes a sprite's alpha go back and forth between 0 and 1 at one unit per unscaled
		/// second, for as long as the coroutine runs. Example: at alpha 1 with a 0.1 s frame it
		/// overshoots to 1.1, is clamped to 1 and turns downward, so the next frame gives 0.9.
		/// </summary>
		IEnumerator DimmingImage(GameObject obj)
		{
			UISprite sprite = obj.GetComponent<UISprite>();

			if( null == sprite )
			yield break;
			
			float d = 1.0f;
			float dd = 1.0f;
			float dt = 1.0f;
			float ut = Time.unscaledTime;
			
			while( true )
			{
				dt = Time.unscaledTime - ut;
				d += dt*dd;
				if (d > 1.0f) { d = 1.0f; dd = -1.0f; }
				else if (d < 0.0f) { d = 0.0f; dd = 1.0f; }
				sprite.alpha = d;
				ut = Time.unscaledTime;

				yield return null;
			
			}

		
	}
	
	/// <summary>
	/// Resets buff codes to -1 and buff values to 0, then fills each picked buff from
	/// UserBuybuffData at fixed index 0 to 3 for attack, defense, health and auto skill. The same
	/// code is mirrored into InGameData.Buff_TypeCode.
	/// </summary>
	void BuffCheck()
	{
		for (int i = 0; i < GlobalVar.MaxItemCount-1; ++i) { m_nBuffCode[i].set( (int)-1 ); InGameData.Buff_ItemValue[i].set( (int)0);  }
		
		// 공격력 물약
		if (enchantBuffPopup.attackBuffValue == true)
		{
			BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[0];
			
			InGameData.Buff_ItemValue[0].set( (int) data.Value) ;
			m_nBuffCode[0].set(data.TypeCode);
			InGameData.Buff_TypeCode[0] = m_nBuffCode[0];
		}
		
		// 방어력 물약
		if (enchantBuffPopup.defenceBuffValue == true)
		{
			BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[1];
			
			InGameData.Buff_ItemValue[1].set((int) data.Value) ;
			m_nBuffCode[1].set(data.TypeCode);
			InGameData.Buff_TypeCode[1] = m_nBuffCode[1];
		}
		
		// 체력 물약
		if (enchantBuffPopup.healthBuffValue == true)
		{
			BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[2];
			
			InGameData.Buff_ItemValue[2].set((int) data.Value);
			m_nBuffCode[2].set(data.TypeCode);
			InGameData.Buff_TypeCode[2] = m_nBuffCode[2];
		}
		
		// 오토 스킬 아이템
		if (enchantBuffPopup.autoSkillBuffValue == true)
		{
			BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[3];
			
			// The auto-skill buff stores 1 as its value rather than the data's Value.
			InGameData.Buff_ItemValue[3].set(1);
			m_nBuffCode[3].set(data.TypeCode);
			InGameData.Buff_TypeCode[3] = m_nBuffCode[3];
		}
		
	}
	
	/// <summary>
	/// Waits frame by frame until CharacterWnd has a selected model, then focuses and updates the
	/// current character.
	/// </summary>
	IEnumerator CharacterActivate ( )
	{
		while (CharacterWnd.CurSelectedModel == null) { yield return 0;  }

		CharacterWnd.ShowFocusModel(InGameData.CharItemInfo.Character.Code);
		CharacterWnd.UpdateCharacter();
	}
	
	/// <summary>
	/// Returns the character window's models to the pool and clears them whenever the popup is
	/// disabled.
	/// </summary>
	void OnDisable()
	{
		if ( CharacterWnd != null )
		{
			CharacterWnd.PushChar_ToPool();
			CharacterWnd.Clear_CharacterModels();
		}
	}
	
	/// <summary>
	/// Set by _CreateModel when a model comes from the pool, and reset at the start of each call.
	/// </summary>
	bool Pull_in_CharResPool = false;
	
	CharResInfo_OutGame CharResInfo_FromPool = null;
	
	/// <summary>
	/// Starts loading the character models for the character screen, then CoCharacterChangeWindow
	/// waits for that load before changing screens.
	/// </summary>
	public void goCharacterSelect()
	{
		enchantBuffPopup.InitChangeMoney();
		CharacterWnd.Load_CharacterModels__AnotherType();
		
		StartCoroutine(CoCharacterChangeWindow());
	}
	
	IEnumerator CoCharacterChangeWindow()
	{
		// If CharacterWnd is null the coroutine ends at once without changing screens.
		while ( CharacterWnd == null )
		yield break;
		
		IIndicator indicator = IndicatorManager.StartIndicator(string.Empty, false, true);
		
		// An indicator stays up until at least two character loads report complete. Then the
		// character inventory stage is pushed.
		while( CharacterWnd.Count_LoadComplete < 2)
		{yield return 0;}
		
		indicator.Stop();
		
		GameClient.Instance.PushStage(UIStats.e_CHARACTER_INVEN);
	}

}

/*
 * Spawns friend characters at the FriendZone points from the entries in
 * InGameData.listFriendsEquip. PreLoad walks the zones in order and stops when the equipment list
 * runs out. For each zone it builds a FriendRoot copy with a NavMeshAgent, a character model
 * dressed by EquipChange, a FriendActor with its FSM, and an effect group, then registers the
 * actor with EnemyManager. It finally sets InGameInitializer's isAllLoadEnd flag. The trigger
 * callbacks are empty, so spawning happens only through PreLoad.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendSpawnTrigger : UserTrigger
{
	private GameObject FriendRoot;

	public FriendZone[] FriendZonePoints;

	public bool UseWaveTrigger = false;

	public Color ArrowColor = new Color( 1F, 1F, 1F, 0.7F );
	public float ArrowSize = 5F;

	private WeaponData Weapondata;
	private PlayerTotalSet totalset;
	/// <summary>
	/// Holds only the actor built in the most recent PreLoad iteration.
	/// </summary>
	private FriendActor	   friendActor;
	[HideInInspector]
	public int GroupID = 0;

	private void Start()
	{
		// Uses a scene object named FriendRoot when one exists; otherwise it takes the Resources
		// prefab asset itself, not an instance.
		FriendRoot = GameObject.Find("FriendRoot");
		if( null == FriendRoot )
		{
			FriendRoot = Resources.Load( "FriendRoot" ) as GameObject;
		}
	}
	
	public override void OnEnter()
	{
	}
	
	public override void OnStay()
	{
	}
	
	public override void OnExit()
	{
	}
	
	public void OnStart()
	{
	}
	
	public void PreLoad()
	{
		int count = 0;
		foreach( FriendZone z in FriendZonePoints )
		{			
			// 친구 장비 개수 만큼만 스폰을 시킨다.
			// 스폰을 할 수 있는 장비 개수 체크
			if( count >= InGameData.listFriendsEquip.Count ) {
				break;
			}

			Object friend_r = Resources.Load( "FriendRoot" );
			if( friend_r == null )
			{
				// A missing prefab skips the zone without advancing count, so the next zone
				// retries the same equipment entry.
				continue;
			}

			GameObject goFriend = Instantiate(friend_r) as GameObject;
			goFriend.transform.position = z.transform.position;
			goFriend.transform.rotation = z.transform.rotation;
			goFriend.AddComponent<NavMeshAgent>();

			FriendEquipInfo (count);

			GameObject goCloned = null;
			// EquipChange assigns the new instance through the ref parameter, so goCloned is set
			// by the time it is parented below.
			EquipChange(ref goCloned, InGameData.listFriendsEquip[count]);

			// 친구실체의 자식으로 넣는다.
			goCloned.transform.parent = goFriend.transform;
			goCloned.transform.localPosition = Vector3.zero;
			goCloned.transform.localRotation = Quaternion.identity;
			goCloned.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>().RootObject = goFriend.transform;
			
			friendActor = goFriend.AddComponent<FriendActor>();
			// One FSM component is stored as both playerFSM and friendFSM, and its owner points
			// back to the actor.
			friendActor.playerFSM = friendActor.friendFSM = goFriend.AddComponent<FriendAIFSMGeneral>();
			friendActor.playerFSM.owner = friendActor;
			
			// 이펙트를 붙였고,
			GameObject goEffectGroup = Instantiate( Resources.Load( "FriendEffect" ) ) as GameObject;
			goEffectGroup.transform.parent = goCloned.transform;
			goEffectGroup.transform.localPosition = new Vector3( 0F, 0.2F, 0F );
			goEffectGroup.transform.localRotation = Quaternion.identity;

			friendActor.ModelPref = goCloned.GetComponent<PlayerTotalSet>().Model;
			friendActor.EquipData = InGameData.listFriendsEquip[count];
			EnemyManager.Instance.InsertPvpActor(friendActor);
			
			friendActor.USN = (int)InGameData.listFriendsEquip[count].FriendUSN;
			
			++count;
		}
		
		// Set after the loop even when no friend was spawned.
		InGameInitializer.Instance.isAllLoadEnd = true;
	}
	
	
	/// <summary>
	/// Copies a ranking WeaponSet into CharItemInfo. Character and pet fields are assigned
	/// directly, while each equipment slot takes its code, level and option array through
	/// InputData.
	/// </summary>
	private void FriendDataFromWeaponSet(InGameFriendData data, FenretoRanking.ExtraInfo.WeaponSet weapons)
	{
		data.CharItemInfo.Character.Code = weapons.cI;
		data.CharItemInfo.Character.Level = weapons.cL;
		data.CharItemInfo.Weapon.InputData(weapons.wI, weapons.wL, weapons.WeaponOptionDataArray);
		data.CharItemInfo.Body.InputData(weapons.mI, weapons.mL, weapons.BodyOptionDataArray);
		data.CharItemInfo.Helmet.InputData(weapons.hI, weapons.hL, weapons.HelmetOptionDataArray);
		data.CharItemInfo.Gloves.InputData(weapons.aI, weapons.aL, weapons.GlovesOptionDataArray);
		data.CharItemInfo.Shoes.InputData(weapons.bI, weapons.bL, weapons.ShoesOptionDataArray);
		data.CharItemInfo.Accessory.InputData(weapons.nI, weapons.nL, weapons.AccessoryOptionDataArray);
		data.CharItemInfo.Pet.Code = weapons.pI;
	}
		
	
	/// <summary>
	/// In boss raid mode this copies the character, slot codes and levels, pet code and nickname
	/// from the entry at _idx, then resolves WeaponType from the weapon code through DataManager.
	/// Other modes leave the new object unfilled.
	/// </summary>
	private void FriendEquipInfo(int _idx)
	{
		InGameFriendData caClass = new InGameFriendData();
		
	    // 보스레이드
	    if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
	    {
	        caClass.CharItemInfo.Character.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Character.Code;
	        caClass.CharItemInfo.Character.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Character.Level;

	        caClass.CharItemInfo.Weapon.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Weapon.Code;
	        caClass.CharItemInfo.Weapon.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Weapon.Level;

			caClass.CharItemInfo.Body.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Body.Code;
	        caClass.CharItemInfo.Body.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Body.Level;

			caClass.CharItemInfo.Helmet.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Helmet.Code;
	        caClass.CharItemInfo.Helmet.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Helmet.Level;

			caClass.CharItemInfo.Gloves.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Gloves.Code;
	        caClass.CharItemInfo.Gloves.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Gloves.Level;

			caClass.CharItemInfo.Shoes.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Shoes.Code;
	        caClass.CharItemInfo.Shoes.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Shoes.Level;

			caClass.CharItemInfo.Accessory.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Accessory.Code;
	        caClass.CharItemInfo.Accessory.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Accessory.Level;

			caClass.CharItemInfo.Pet.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Pet.Code;
	        caClass.UserNickName = InGameData.listFriendsEquip[_idx].UserNickName;

	        caClass.WeaponType = DataManager.Instance.GetWeaponData_Code(caClass.CharItemInfo.Weapon.Code).Type;
	    }
	}
	
	/// <summary>
	/// In 3vs3 mode, _idx 0 to 2 select EnemyInfo1 to EnemyInfo3; in 1vs1 mode only _idx 0 selects
	/// EnemyInfo1. Any other index or mode leaves the fields unset before the WeaponType lookup and
	/// the append to listPVPEquip.
	/// </summary>
	private void EnemyEquipInfo(int _idx)
	{
		InGameFriendData caClass = new InGameFriendData();
		
		if (GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3)
		{
			if (_idx == 0)
			{
				FriendDataFromWeaponSet(caClass, PVPGameMode.Instance.EnemyInfo1 );
			}
			else if(_idx == 1)
			{
				FriendDataFromWeaponSet(caClass, PVPGameMode.Instance.EnemyInfo2 );
			}
			else if(_idx == 2)
			{
				FriendDataFromWeaponSet(caClass, PVPGameMode.Instance.EnemyInfo3 );
			}
		}
		else if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
		{
			if (_idx == 0)
			{
				FriendDataFromWeaponSet(caClass, PVPGameMode.Instance.EnemyInfo1 );
			}			
		}

		caClass.WeaponType = DataManager.Instance.GetWeaponData_Code(caClass.CharItemInfo.Weapon.Code).Type;
		// 리스트에 추가
		InGameData.listPVPEquip.Add(caClass);
	}

	/// <summary>
	/// 친구의 장비에따른 미리보여지는 모습을 변경한다.
	/// </summary>
	/// <param name="_Cloned">_ cloned.</param>
	/// <param name="_equipData">_equip data.</param>
	private void EquipChange(ref GameObject _Cloned, InGameFriendData _equipData)
	{
		// 캐릭터 코드
		eCharacterCode charCode = (eCharacterCode)_equipData.CharItemInfo.Character.Code;

		// A character code outside the three listed cases leaves strModelName null when it is
		// passed to GetCharModelBase.
		string strModelName = null;

		// 클론, 헬멧, 몸, 장갑, 신발 구분
		switch (charCode)
		{
			case eCharacterCode.E_LUKE:
				strModelName = "Char_Luke";
				break;
				
			case eCharacterCode.E_NYEL:
				strModelName = "Char_Neil";
				break;
				
			case eCharacterCode.E_BANGO:
				strModelName = "Char_Bango";
				break;
		}

		_Cloned = Instantiate(AssetBundleManager.Instance.GetCharModelBase(strModelName, charCode)) as GameObject;
		GameObject go_cloned_model_base = _Cloned.GetComponent<PlayerTotalSet>().Model;

		// 클론의 자식 오브젝트(모델, 무기 같은 것)를 갖고온다.
		Transform tf_i = null;
		Transform armorL = null;
		// A child named low, in any letter case, is kept as the armor attachment target, and
		// default armor children are destroyed. Destroy is deferred to the end of the frame, so
		// childCount and the indices stay stable during the loop.
		for (int i = 0; i < go_cloned_model_base.transform.childCount; i++)
		{
			tf_i = go_cloned_model_base.transform.GetChild (i);

			//이름이 low인 오브젝트를 찾으면
			if (tf_i.name.ToLower () == "low")
			       //클론의 자식 중, 모델만 넣어주기, 왜? 모델은 단일이니까
				armorL = tf_i;
			else if (tf_i.name.Contains ("Body"))
				Destroy (tf_i.gameObject);
			else if (tf_i.name.Contains ("Helmet"))
				Destroy (tf_i.gameObject);
			else if (tf_i.name.Contains ("Gloves"))
				Destroy (tf_i.gameObject);
			else if (tf_i.name.Contains ("Shoes"))
				Destroy (tf_i.gameObject);
		}

		// 순서대로 갑주가 착용 될 수 있게 연결해준다.
		Dictionary<eArmorType, int> dicArmorCode = new Dictionary<eArmorType, int> ();
		// Each armor slot maps to its equipped code, and each key is added once, so Add does not
		// throw on duplicates.
		dicArmorCode.Add (eArmorType.Body, _equipData.CharItemInfo.Body.Code);
		dicArmorCode.Add (eArmorType.Helmet, _equipData.CharItemInfo.Helmet.Code);
		dicArmorCode.Add (eArmorType.Gloves, _equipData.CharItemInfo.Gloves.Code);
		dicArmorCode.Add (eArmorType.Shoes, _equipData.CharItemInfo.Shoes.Code);

		foreach (KeyValuePair<eArmorType, int> eKeyValue in dicArmorCode) {
			// 갑주 종류
			ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code (eKeyValue.Value);
			// A code with armor data supplies the model name directly; a code without data falls
			// back to the slot's default resource.
			if (armorData != null) {
				PlayerActor.Clothe (armorL, go_cloned_model_base, armorData.ModelName, charCode);
			} else {
				//리소스르르 갖고오자, 없다면 몸이겠지
				string strResourceFile = ECharacter.GetArmorResourcesNudeFileName (charCode, eKeyValue.Key);
				// With no default resource this slot is skipped and the remaining slots
				// are still dressed.
				if (strResourceFile == null) {
					continue;
				}

				PlayerActor.Clothe (armorL, go_cloned_model_base, strResourceFile, charCode);
			}
		}
	}
}

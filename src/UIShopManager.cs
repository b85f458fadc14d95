/*
 * Keeps a registry of shop pages keyed by shop type and switches which page is shown. It also
 * answers currency questions by comparing the player's balances in DummyDataManager against a
 * price or a GlobalVar cap. Beyond the shop itself, it rebuilds a preview model's armor meshes and
 * sets its weapon idle animation. Pages must be registered with Add before MovePage can reach
 * them. CurrentPage must already hold a page, because MovePage hides it first. The callback fields
 * are public delegates assigned from outside, and this class never invokes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIShopManager : MonoBehaviour 
{
	public static UIShopManager Instance;
	
	private Shop m_CurrentPage;
	private Dictionary <eShopType, Shop> dictShopList = new Dictionary<eShopType, Shop>();
	public Stack SceneStack = new Stack();

	public Action<Int32, Int64, Int32 > CallBackBuyItemOld;
	public Action<HttpGameServer.ProtocolShopBuy.Res> CallBackBuyItem;
	public Action<HttpGameServer.ProtocolLevelup.Res> CallBackMakeItemLevelUp;
	public Action<HttpGameServer.ProtocolEnhance.Res> CallBackMakeItemEnhance;
	public Action<HttpGameServer.ProtocolMix.Res> CallBackMakeItemMix;
	public Action<HttpGameServer.ProtocolGrowth.Res> CallBackMakeItemUpgrade;
	public Action<HttpGameServer.ProtocolTranscendence.Res> CallBackMakeItemTranscendence;
	public Action<Int32> CallBackTraining;
	public Action<Int32> CallBackCompleteAchieveMent;
	
	// Use this for initialization
	void Awake() 		// 시작할때 한번
	{
		Instance = this;
	
	}
	
	void OnApplicationQuit ()
	{
		dictShopList.Clear ();
	}

	public void Add(eShopType type, Shop page)
	{
		// The first page registered for a type wins; a later Add with the same type is ignored and
		// does not change the new page's Type.
		if (dictShopList.ContainsKey (type))
			return;
		// The page is stamped with its own key, so it can report which shop type it serves.
		page.Type = type;
		dictShopList.Add (type, page);
	}

	public void Remove (eShopType type)
	{
		bool flag = dictShopList.Remove (type);
	}

	/// <summary>
	/// The dictionary must not be changed while this enumerator is in use, or MoveNext throws
	/// InvalidOperationException.
	/// </summary>
	public Dictionary <eShopType, Shop>.Enumerator GetEnumertor()
	{
		return dictShopList.GetEnumerator ();
	}


	public Shop GetPage(eShopType page)
	{
		// An unregistered type gives null instead of the KeyNotFoundException the indexer would
		// throw.
		if( dictShopList.ContainsKey (page) == false )
			return null;
		
		return dictShopList[page];
	}
	
	public Shop CurrentPage
	{
		get
		{
			return m_CurrentPage;
		}
		set
		{
			m_CurrentPage = value;
		}
	}
	
	public bool InvenFullCheck(Int32 _nAddItemCount = 0)
	{
		return false;
	}
	
	public bool InvenFullCheck(ItemType type)
	{
		return true;
	}
	
	/// <summary>
	/// 상점에서 Current 페이지를 변경함
	/// </summary>
	/// <param name="page">Page.</param>
	public void MovePage(eShopType page)
	{
		// The old page is hidden before the lookup. An unregistered type therefore throws after
		// the old page is already hidden, and a null CurrentPage throws here.
		CurrentPage.Hide ();
		CurrentPage = dictShopList[page];
		// Every switch hands the new page the shared fade tween from UITopManager.
		CurrentPage.Fadeout = UITopManager.Instance.FadeOut;
		UIMainManager.Instance.ChangeSceneCamera(ESceneState.E_SS_SHOP);
		CurrentPage.Show ();
	}
	
	
	public void PushItem(CItem item) 
	{
	}
	
	public bool IsEnoughGold (int price)
	{
		return DummyDataManager.Instance.GameUser.m_nGold >= price;
	}
	
	/// <summary>
	/// Shortfall, for example a price of 500 with 300 gold gives 200; the result is negative when
	/// gold already covers the price.
	/// </summary>
	public int GetNeedMoney(int price)
	{
		return price - DummyDataManager.Instance.GameUser.m_nGold;
	}

	/// <summary>
	/// True when adding price would reach the cap, not only pass it: with a cap of 1000 and 900
	/// held, a price of 100 gives true. Every IsExceeding method below uses this same &gt;= rule.
	/// </summary>
	public bool IsExceedingGold (int price)
	{
		return DummyDataManager.Instance.GameUser.m_nGold + price >= GlobalVar.LimitGoldCount;
	}

	public bool IsExceedingCrystal (int price)
	{
		return DummyDataManager.Instance.GameUser.m_nCrystal + price >= GlobalVar.LimitCrystalCount;
	}
	

	public bool IsEnoughCrystal (int price)
	{
		return DummyDataManager.Instance.GameUser.m_nCrystal >= price;
	}
	
	public bool IsEnoughWpnHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.WpnHeavenStone >= price;
	}
	
	public bool IsEnoughArmHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.ArmHeavenStone >= price;
	}
	
	public bool IsEnoughAccHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.AccHeavenStone >= price;
	}

	public bool IsExceedingWpnHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.WpnHeavenStone + price >= GlobalVar.LimitHaavenStone;
	}
	
	public bool IsExceedingArmHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.ArmHeavenStone + price >= GlobalVar.LimitHaavenStone;	}
	
	public bool IsExceedingAccHeavenStone (int price)
	{
		return DummyDataManager.Instance.GameUser.AccHeavenStone + price >= GlobalVar.LimitHaavenStone;
	}
	
	public bool IsEnoughFriendShip (int price)
	{
		return DummyDataManager.Instance.GameUser.m_nFriendShip >= price;
	}
	
	public bool IsExceedingFriendShip(int price)
	{
		return DummyDataManager.Instance.GameUser.m_nFriendShip + price >= GlobalVar.LimitFriendShop;
	}
	
	public bool IsExceedingSpStamina(int cnt)
	{
		bool ret = (DummyDataManager.Instance.GameUser.SpStamina + cnt >= GlobalVar.LimitStamina) ? true : false;
		return ret;
	}
	
	public bool IsExceedingHealthPotion(int cnt)
	{
		return DummyDataManager.Instance.GameUser.HealthPotion + cnt >= GlobalVar.LimitPotionCount;
	}
		


	/// <summary>
	/// Removes the model's current body, helmet, gloves and shoes children, then dresses all four
	/// slots again. Each slot gets the armor model for its code, or the character's nude piece when
	/// no armor data matches.
	/// </summary>
	public void InitAromrMeshData (GameObject ModelRoot, int _nCode, int nBodyCode, int nHelmetCode, int nGlovesCode, int nShoesCode)
	{
		GameObject Model = ModelRoot.GetComponent<PlayerTotalSet> ().Model;
		Transform node = null;
		Transform skeleton = null;

		for (int i = 0; i < Model.transform.childCount; i++) {
			node = Model.transform.GetChild (i);
			
			// The skeleton name is matched case-insensitively, but piece names are case-sensitive
			// substring matches. Without a skeleton child, null is passed on to Clothe.
			if (node.name.ToLower () == "skeleton") {
				skeleton = node;
			} else if (node.name.Contains ("body")) { // 몸통
				// GameObject.Destroy is deferred to the end of the frame, so childCount and the
				// indices stay stable while this loop runs.
				GameObject.Destroy (node.gameObject);
			} else if (node.name.Contains ("helmet")) { // 투구
				GameObject.Destroy (node.gameObject);
			} else if (node.name.Contains ("gloves")) { // 장갑
				GameObject.Destroy (node.gameObject);
			} else if (node.name.Contains ("shoes")) { // 신발
				GameObject.Destroy (node.gameObject);
			}
		}
		
		// 착용하고 있는 방어구를 갱신하여 착용시킨다.
		Dictionary<eArmorType, int> dic = new Dictionary<eArmorType, int> ();
		dic.Add (eArmorType.Body, nBodyCode);
		dic.Add (eArmorType.Helmet, nHelmetCode);
		dic.Add (eArmorType.Gloves, nGlovesCode);
		dic.Add (eArmorType.Shoes, nShoesCode);
		Dictionary<eArmorType, int>.Enumerator it = dic.GetEnumerator ();
		eCharacterCode charCode = (eCharacterCode)_nCode;
		
		while (it.MoveNext()) {
			ArmorData_TorraLor source = DataManager.Instance.GetArmorData_Code(it.Current.Value);
			
			if (source != null) {
				PlayerActor.Clothe(skeleton, Model, source.ModelName, charCode);
			} else {
				string pieceName = ECharacter.GetArmorResourcesNudeFileName(charCode, it.Current.Key);
				
				// A missing nude piece skips that slot; the remaining slots are still dressed.
				if (pieceName == null)
					continue;
				
				PlayerActor.Clothe(skeleton, Model, pieceName, charCode);
			}
		}
	}
	
	//_charCode 에 적합한 Weapon 으로 Update.
	public void
	EquipUpdate(eCharacterCode _charCode, GameObject CurrentModel, Int64 CurrentItemISN, Int32 CurrentItemCode = -1, bool equipmentbook = false)
	{
		// Picks a weapon type, builds its basic animation set if needed, and plays that set's
		// first clip on the model; a null model does nothing.
		if (null == CurrentModel) {
			return;
		}
		
		Int32 nItemCode = CurrentItemCode;

		// A positive ISN replaces CurrentItemCode with that inventory weapon's code; with an ISN
		// of 0 or less, the default code of -1 means no weapon.
		if (0 < CurrentItemISN) {
			nItemCode = DummyDataManager.Instance.GameUser.GetWeaponInven [CurrentItemISN].ItemCode;
		}
		
		#region

		PlayerTotalSet   pts;
		AnimationClip    anim;
		eWeaponType nType ;
		nType = eWeaponType.ALL;
		anim  = null;
		
		if (0 >= nItemCode) {// 유저에게 장착된 아이템이 없다.
			nType = eWeaponType.ALL; // 인덱스 초기화.
			// Characters not listed here keep ALL, which is then used as the index into SetDatas.
			switch (_charCode) {
				case eCharacterCode.E_LUKE: nType = eWeaponType.ShieldAxe; break;
				case eCharacterCode.E_NYEL:	nType = eWeaponType.DualSword; break;
				case eCharacterCode.E_BANGO: nType = eWeaponType.GreatAxe; break;
			}

			if( equipmentbook && _charCode == eCharacterCode.E_BANGO)
			{
				nType = eWeaponType.DualAxe;
			}

			pts = CurrentModel.GetComponent<PlayerTotalSet>();
			// The basic animation is built once per weapon type and reused on later calls.
			if (pts.SetDatas[(int)nType].BasicAnimation == null) {
				pts.SetDatas[(int)nType].Set_BasicAnimation (_charCode, EWeapon.ConvertWType_ToRootWT (nType));
			}
			
			anim = pts.SetDatas [(int)nType].BasicAnimation.AnimSetData[0].animation[0];

			// The clip is registered under its own name so that Play can find it by that name.
			CurrentModel.GetComponent<PlayerTotalSet> ().Model.animation.AddClip (anim, anim.name);
			bool isSucc = CurrentModel.GetComponent<PlayerTotalSet> ().Model.animation.Play (anim.name);
		} else {
			// Weapon에 관련된 부분만 Update한다.
			nType = DataManager.Instance.GetWeaponData_Code (nItemCode).Type;
			// EquipUpdateAll receives the original ISN and code arguments, not the nItemCode
			// resolved above.
			CurrentModel.GetComponent<PlayerTotalSet> ().Model.GetComponent<EquipmentInfo> ().EquipUpdateAll (false, CurrentItemISN, CurrentItemCode);
			
			// 기본무기 강제셋팅(애니변경)
			pts = CurrentModel.GetComponent<PlayerTotalSet>();
			if (pts.SetDatas[(int)nType].BasicAnimation == null) {
				pts.SetDatas[(int)nType].Set_BasicAnimation (_charCode, EWeapon.ConvertWType_ToRootWT (nType));
			}
			
			anim = pts.SetDatas [(int)nType].BasicAnimation.AnimSetData[0].animation[0];
			CurrentModel.GetComponent<PlayerTotalSet> ().Model.animation.AddClip (anim, anim.name);
			bool isSucc = CurrentModel.GetComponent<PlayerTotalSet> ().Model.animation.Play (anim.name);
		}
		#endregion
	}

	public void _QuestRewardPopupOff()
	{
		// GameObject.Find only finds active objects and returns null otherwise, so this throws
		// when the popup is inactive or absent.
		GameObject obj = GameObject.Find ("QuestRewardPopup").gameObject;
		obj.SetActive (false);

	}
}

using UnityEngine;

/// <summary>
/// The 3D character view of the inventory and the ready popups. It shows the current character's
/// model, taken from the out-game model pool when one is kept there (else made from the
/// character's model prefab), dressed in the gear InGameData.CharItemInfo says it wears, and gives
/// it back to the pool when the window closes.
/// </summary>
public class CharacterWindow : MonoBehaviour
{
	/// <summary>
	/// Where the model stands; this object when not set.
	/// </summary>
	public Transform ModelRoot;

	/// <summary>
	/// How many of the model's two dressing steps (weapon, armour) are done since the last load.
	/// </summary>
	public int Count_LoadComplete = 0;

	private CharResInfo_OutGame charRes = null;

	public GameObject CurSelectedModel
	{
		get { return (charRes != null) ? charRes.CharModel : null; }
	}

	public void Init()
	{
		if (ModelRoot == null)
		{
			ModelRoot = transform;
		}
		Count_LoadComplete = 0;
	}

	/// <summary>
	/// Shows the current character, from the pool when possible.
	/// </summary>
	public void PullSelectedChar_FromPool()
	{
		ShowFocusModel(InGameData.CharItemInfo.Character.Code);
	}

	/// <summary>
	/// Gives the shown model back to the pool.
	/// </summary>
	public void PushChar_ToPool()
	{
		if (charRes == null || charRes.CharModel == null)
		{
			return;
		}

		if (CharRes_Pool_OutGame.Instance != null)
		{
			CharRes_Pool_OutGame.Instance.Push_CharRes(charRes.Character_Code, charRes);
			charRes = null;
		}
	}

	/// <summary>
	/// Removes a model still shown (one the pool did not take).
	/// </summary>
	public void Clear_CharacterModels()
	{
		if (charRes != null && charRes.CharModel != null)
		{
			Destroy(charRes.CharModel);
		}
		charRes = null;
		Count_LoadComplete = 0;
	}

	/// <summary>
	/// Shows the model of character charCode, putting another character's model back first.
	/// </summary>
	public void ShowFocusModel(int charCode)
	{
		if (charRes != null && charRes.Character_Code == charCode && charRes.CharModel != null)
		{
			charRes.CharModel.SetActive(true);
			return;
		}

		PushChar_ToPool();
		Clear_CharacterModels();

		charRes = LoadModel(charCode);
		if (charRes == null)
		{
			return;
		}

		if (ModelRoot == null)
		{
			ModelRoot = transform;
		}
		Transform model = charRes.CharModel.transform;
		model.parent = ModelRoot;
		model.localPosition = Vector3.zero;
		model.localRotation = Quaternion.identity;
		model.localScale = Vector3.one;
		charRes.CharModel.SetActive(true);

		UpdateCharacter();
	}

	/// <summary>
	/// Dresses the shown model in the current gear.
	/// </summary>
	public void UpdateCharacter()
	{
		if (charRes == null || charRes.CharModel == null)
		{
			return;
		}

		charRes.Change_Weapon(InGameData.CharItemInfo.Weapon.Code);
		charRes.Change_Armor(InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code,
			InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);
	}

	/// <summary>
	/// Gear of character charCode changed: its model is dressed again if it is the one shown.
	/// </summary>
	public void EquipUpdate(int charCode)
	{
		if (charRes != null && charRes.Character_Code == charCode)
		{
			UpdateCharacter();
		}
	}

	/// <summary>
	/// The model of the character wearing item isn, if it is the one shown; otherwise null.
	/// </summary>
	public GameObject FindCharacterFromItem(long isn)
	{
		if (charRes == null)
		{
			return null;
		}

		CItem item;
		if (!DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue(isn, out item))
		{
			return null;
		}

		return (item.EquipCharacterCode == charRes.Character_Code) ? charRes.CharModel : null;
	}

	/// <summary>
	/// Dresses the model again for the other equipment view; each of the two steps (weapon,
	/// armour) counts in Count_LoadComplete.
	/// </summary>
	public void Load_CharacterModels__AnotherType()
	{
		Count_LoadComplete = 0;

		if (CurSelectedModel == null)
		{
			PullSelectedChar_FromPool();
		}
		if (charRes == null)
		{
			return;
		}

		charRes.Change_Weapon(InGameData.CharItemInfo.Weapon.Code);
		++Count_LoadComplete;

		charRes.Change_Armor(InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code,
			InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);
		++Count_LoadComplete;
	}

	/// <summary>
	/// The pool's model of the character when it keeps one, else a new model made from the
	/// character's model prefab, with its basic animations.
	/// </summary>
	private CharResInfo_OutGame LoadModel(int charCode)
	{
		CharResInfo_OutGame desc = new CharResInfo_OutGame();
		desc.Character_Code = charCode;

		if (CharRes_Pool_OutGame.Instance != null)
		{
			CharResInfo_OutGame pulled = CharRes_Pool_OutGame.Instance.Pull_CharRes(desc);
			if (pulled != null && pulled.CharModel != null)
			{
				return pulled;
			}
		}

		CharacterData_TorraLor characterData = DataManager.Instance.GetCharacterData(charCode, InGameData.CharItemInfo.Character.Level);
		if (characterData == null)
		{
			return null;
		}

		desc.CharModel = Instantiate(AssetBundleManager.Instance.GetCharModelBase(characterData.ModelPrefName, (eCharacterCode)charCode)) as GameObject;
		// A new model gets the basic animations of every weapon type, as the adventure screen's
		// does: the lobby takes it from the pool and plays its no-weapon or bare weapon's set.
		PlayerTotalSet set = desc.CharModel.GetComponent<PlayerTotalSet>();
		for (int i = 0; i < set.SetDatas.Length; ++i)
			set.SetDatas[i].Set_BasicAnimation((eCharacterCode)charCode, EWeapon.ConvertWType_ToRootWT((eWeaponType)i));
		return desc;
	}
}

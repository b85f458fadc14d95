using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Nettention.Proud;

public partial class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// Loads the character model bundles.
	/// </summary>
	/// <param name='_charCode'>
	/// The Character's AssetBundle.
	/// </param>
	public IEnumerator LoadCharModelBundleProc(eCharacterCode _charCode, eWeaponType _weaponType, bool _exceptModelBase = false)
	{
		// With _exceptModelBase true, the base model bundle is left as is and only the dependent
		// bundles are loaded.
		if (_exceptModelBase == false)
		{
			yield return StartCoroutine(LoadCharModelBaseBundleProc(_charCode));	// 讀取base Bundle。
		}
		
		// Ability and skill bundles are keyed by the root weapon type, while the weapon bundle
		// further down uses the exact _weaponType.
		yield return StartCoroutine(LoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.BasicAnim));	// 讀取BasicAnim Bundle。
		yield return StartCoroutine(LoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.Dash));	// 讀取Dash Bundle。
		yield return StartCoroutine(LoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.Combo));	// 讀取Combo Bundle。
		yield return StartCoroutine(LoadSkillBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType)));		// 讀取Skill Bundle。
		yield return StartCoroutine(LoadPassiveBundleProc());			// 讀取Passive Bundle。
		yield return StartCoroutine(LoadPetBundleProc());				// 讀取Pet Bundle
		yield return StartCoroutine(LoadArmorBundleProc(_charCode));	// 讀取Armor Bundle。
		yield return StartCoroutine(LoadWeaponBundleProc(_weaponType));	// 讀取Weapon Bundle。
		yield break;
	}
	public IEnumerator UnLoadCharModelBundleProc(eCharacterCode _charCode, eWeaponType _weaponType, bool _exceptModelBase = false, bool _unLoadAllLoadedObjects = false)
	{
		// Mirrors the loader, so pass the same flags used when loading to release the same set of
		// bundles.
		if (_exceptModelBase == false)
		{
			yield return StartCoroutine(UnLoadCharModelBaseBundleProc(_charCode, _unLoadAllLoadedObjects));	// 卸載base Bundle。
		}

		yield return StartCoroutine(UnLoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.BasicAnim, _unLoadAllLoadedObjects));	// 卸載BasicAnim Bundle。
		yield return StartCoroutine(UnLoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.Dash, _unLoadAllLoadedObjects));	// 卸載Dash Bundle。
		yield return StartCoroutine(UnLoadBasicAbilityBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), BasicAbility.Combo, _unLoadAllLoadedObjects));	// 卸載Combo Bundle。
		yield return StartCoroutine(UnLoadSkillBundleProc(_charCode, EWeapon.ConvertWType_ToRootWT(_weaponType), _unLoadAllLoadedObjects));	// 卸載Skill Bundle。
		yield return StartCoroutine(UnLoadPassiveBundleProc(_unLoadAllLoadedObjects));		// 卸載Passive Bundle。
		yield return StartCoroutine(UnLoadPetBundleProc(_unLoadAllLoadedObjects));			// 卸載Pet Bundle
		yield return StartCoroutine(UnLoadArmorBundleProc(_charCode, _unLoadAllLoadedObjects));	// 卸載Armor Bundle。
		yield return StartCoroutine(UnLoadWeaponBundleProc(_weaponType, _unLoadAllLoadedObjects));	// 卸載Weapon Bundle。
		yield break;
	}
	
	/// <summary>
	/// Loads the new armor bundle proc.
	/// </summary>
	/// <returns>
	/// The new armor bundle proc.
	/// </returns>
	/// <param name='_charCode'>
	/// _char code.
	/// </param>
	/// <param name='InComplete'>
	/// In complete.
	/// </param>
	/// <param name='UseLocalWWW'>
	/// Use local www.
	/// </param>
	public IEnumerator LoadArmorBundleProc(eCharacterCode _charCode, Action InComplete = null, bool UseLocalWWW = false)
	{
		string bundleName = GetArmorBundleName(_charCode);
		// A null name means this character has no armour bundle, so nothing is loaded and
		// InComplete is not called.
		if (bundleName != null)
		{
			yield return StartCoroutine(LoadBundleProc(bundleName, InComplete, UseLocalWWW));
		}
		yield break;
	}
	public IEnumerator UnLoadArmorBundleProc(eCharacterCode _charCode, bool _unLoadAllLoadedObjects = false)
	{
		string bundleName = GetArmorBundleName(_charCode);
		if (bundleName != null)
		{
			yield return StartCoroutine(UnloadBundleProc(bundleName, _unLoadAllLoadedObjects));
		}
		yield break;
	}
	public IEnumerator UnLoadArmorBundleList(List<eCharacterCode> _char_List, bool _unLoadAllLoadedObjects = false)
	{
		// Runs in list order, each unload finishing before the next one starts.
		foreach (eCharacterCode _charCode in _char_List)
		{
			yield return StartCoroutine(UnLoadArmorBundleProc(_charCode, _unLoadAllLoadedObjects));
		}
	}
	public IEnumerator LoadArmorBundleList(List<eCharacterCode> _char_List)
	{
		foreach (eCharacterCode _charCode in _char_List)
		{
			yield return StartCoroutine(LoadArmorBundleProc(_charCode));
		}
	}
	/// <summary>
	/// Loads all armor bundle proc.
	/// </summary>
	public IEnumerator LoadAllArmorBundleProc()
	{
		if (ECharacter.CharCode_Set != null)
		{
			for (int data = 0; data < ECharacter.CharCode_Set.Length; data++)
			{
				// Not yielded, so every armour load runs at once and this coroutine ends before
				// any of them finish. A caller that yields on it cannot wait for the bundles.
				StartCoroutine(LoadArmorBundleProc(ECharacter.CharCode_Set[data]));
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// UNs the load all armor bundle proc.
	/// </summary>
	/// <returns>
	/// The load all armor bundle proc.
	/// </returns>
	/// <param name='_unLoadAllLoadedObjects'>
	/// _un load all loaded objects.
	/// </param>
	public IEnumerator UnLoadAllArmorBundle(bool _unLoadAllLoadedObjects = false)
	{
		if (ECharacter.CharCode_Set != null)
		{
			for (int i = 0; i < ECharacter.CharCode_Set.Length; ++i)
			{
				// Started without yield, so the unloads run concurrently and finish after this
				// coroutine returns.
				StartCoroutine(UnLoadArmorBundleProc(ECharacter.CharCode_Set[i], _unLoadAllLoadedObjects));
			}
		}
		
		yield break;
	}
	public IEnumerator UnLoadOtherArmorBundle(eCharacterCode _except_charCode, bool _unLoadAllLoadedObjects = false)
	{
		if (ECharacter.CharCode_Set != null)
		{
			for (int i = 0; i < ECharacter.CharCode_Set.Length; ++i)
			{
				if (ECharacter.CharCode_Set[i] == _except_charCode)	continue;
				// Fire-and-forget like the unload-all loop, unlike the two-exception overload,
				// which unloads one character at a time.
				StartCoroutine(UnLoadArmorBundleProc(ECharacter.CharCode_Set[i], _unLoadAllLoadedObjects));
			}
		}
		yield break;
	}
	public IEnumerator UnLoadOtherArmorBundle(eCharacterCode _except_charCode, eCharacterCode _except_charCode_2, bool _unLoadAllLoadedObjects = false)
	{
		if (ECharacter.CharCode_Set != null)
		{
			for (int i = 0; i < ECharacter.CharCode_Set.Length; ++i)
			{
				if (ECharacter.CharCode_Set[i] == _except_charCode || ECharacter.CharCode_Set[i] == _except_charCode_2)	continue;
				// Yielded, so each unload finishes before the next character starts.
				yield return StartCoroutine(UnLoadArmorBundleProc(ECharacter.CharCode_Set[i], _unLoadAllLoadedObjects));
			}
		}
		yield break;
	}
	/// <summary>
	/// Loads the weapon bundle proc.
	/// </summary>
	/// <param name='_weaponType'>
	/// The Weapon's AssetBundle.
	/// </param>
	public IEnumerator LoadWeaponBundleProc(eWeaponType _weaponType, Action InComplete = null, bool UseLocalWWW = false)
	{
		string bundleName = GetWeaponBundleName(_weaponType);
		// As with armour, a weapon type with no bundle name is skipped without calling InComplete.
		if (bundleName != null)
		{
			yield return StartCoroutine(LoadBundleProc(bundleName, InComplete, UseLocalWWW));
		}
		yield break;
	}
	public IEnumerator UnLoadWeaponBundleProc(eWeaponType _weaponType, bool _unLoadAllLoadedObjects = false)
	{	
		string bundleName = GetWeaponBundleName(_weaponType);
		if (bundleName != null)
		{
			yield return StartCoroutine(UnloadBundleProc(bundleName, _unLoadAllLoadedObjects));
		}
		yield break;
	}
	public IEnumerator UnLoadWeaponBundleList(List<eWeaponType> _weaponType_List, bool _unLoadAllLoadedObjects = false) 
	{
		foreach (eWeaponType _weaponType in _weaponType_List)
		{
			yield return StartCoroutine(UnLoadWeaponBundleProc(_weaponType, _unLoadAllLoadedObjects));
		}
	}
	public IEnumerator LoadWeaponBundleList(List<eWeaponType> _weaponType_List) 
	{
		foreach (eWeaponType _weaponType in _weaponType_List)
		{
			yield return StartCoroutine(LoadWeaponBundleProc(_weaponType));
		}
	}

	#region AssetBundle Loader

	/// <summary>
	/// Goes through the version-choosing loader, not the BundleInfos lookup below.
	/// </summary>
	public IEnumerator BundleLoadProc(string inBundleKey, string name, Action<GameObject> inComplete)
	{
		yield return StartCoroutine(BundleLoadAsync_New(inBundleKey, name, inComplete));
	}

	// 依BundleInfo的bundle名稱 搜尋表。
	private IEnumerator BundleLoadAsync(string inBundleKey, Action<GameObject> inComplete, string name) 
	{
		UIManager.Instance.StartIndicator(string.Empty);

		// An unknown key ends here with no callback, and StopIndicator is not reached.
		if (BundleInfos.ContainsKey(inBundleKey) == false)
		{
			yield break;
		}
		
		PatchInfo.BundleInfo bundle = BundleInfos[inBundleKey];
		AssetBundle assetBundle = bundle.AssetBundle;
		
		if (assetBundle != null)
		{
			AssetBundleRequest assetBundleRequest =  assetBundle.LoadAsync(name, typeof(GameObject));

			// The request is polled once per frame until Unity reports it done, and only then is
			// the asset handed over.
			while (false == assetBundleRequest.isDone)
			{
				yield return 0;
			}
				
			inComplete(assetBundleRequest.asset as GameObject);
			
			UIManager.Instance.StopIndicator();
		}
	}

	// 嘗策決定內外部。 同時評定來源是否一致。?bundleInfos
	private IEnumerator BundleLoadAsync_New(string inBundleKey, string name, Action<GameObject> inComplete)
	{
		UIManager.Instance.StartIndicator(string.Empty);

		Dictionary<string, PatchInfo.AssetBundlePatchInfo> temp_assetBundleInfos = null;
		
		// A table without inBundleKey counts as version -1, so a key held by one table only is
		// read from that table; a non-numeric version string still makes ToInt32 throw. For
		// example, built-in "3" and downloaded "5" picks the downloaded table, while equal
		// versions keep the built-in one.
		int innerVer = buildInnerAssetBundleInfos.ContainsKey(inBundleKey) ? System.Convert.ToInt32( buildInnerAssetBundleInfos[inBundleKey].version ) : -1;
		int ver = assetBundleInfos.ContainsKey(inBundleKey) ? System.Convert.ToInt32( assetBundleInfos[inBundleKey].version ) : -1;
		if (innerVer<ver) {
			temp_assetBundleInfos = assetBundleInfos;
		} else 	if (innerVer>=ver) {
			temp_assetBundleInfos = buildInnerAssetBundleInfos;
		}

		if (temp_assetBundleInfos.ContainsKey (inBundleKey)) {
			
			PatchInfo.AssetBundlePatchInfo bundle = temp_assetBundleInfos [inBundleKey];
			
			AssetBundle assetBundle = bundle.assetBundle;

			// With a null assetBundle, the end of the method calls inComplete with null and stops
			// the indicator, as it does for a key neither table holds.
			if (assetBundle != null) {
				AssetBundleRequest assetBundleRequest = assetBundle.LoadAsync (name, typeof(GameObject));
			
				while (false == assetBundleRequest.isDone) {
				yield return 0;
				}
			
				// The asset is cast with "as", so the callback receives null when the named asset
				// is missing or is not a GameObject.
				inComplete.Invoke (assetBundleRequest.asset as GameObject);
			
				UIManager.Instance.StopIndicator ();
				yield break;
			} 
		} 

		inComplete.Invoke (null);
		UIManager.Instance.StopIndicator ();
	}

	#endregion
}

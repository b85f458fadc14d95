/*
 * Restores the player's armor and weapon after a change, using the armor codes in
 * InGameData.CharItemInfo and InGameInitializer.beforeChangeWeaponCode. FireEvent loads the armor
 * bundle and, in its callback, re-equips the armor and starts LoadWeapon, which loads the
 * animation bundle, then the weapon bundle, then applies the weapon.
 */
using UnityEngine;
using System.Collections;

[USequencerEvent("Attach/Attach Recovery Equip")]
[USequencerFriendlyName("Attach Recovery Equip")]
public class USAttachRecoveryEquip : USEventBase
{
    private static int CharacterTypeMaxCount = 0;

    public GameObject TargetPlayer = null;
    public string TargetName = "[ChrPrefab_C01_V01]Ch016_0";

    public USAttachRecoveryEquip()
    {
    }

    public override void FireEvent()
    {
        // Character types are one-based, so type 1 becomes 0.
        int type = GlobalVar.GetCharacterType() - 1;
        if (TargetPlayer == null)
            TargetPlayer = GameObject.Find(TargetName);

        if (TargetPlayer == null)
        {
            return;
        }

        PlayerTotalSet temp = TargetPlayer.GetComponentInChildren<PlayerTotalSet>();
        StartCoroutine(AssetBundleManager.Instance.LoadArmorBundleProc(
            (eCharacterCode)InGameData.CharItemInfo.Character.Code, () =>
        {
            // All current equipment is removed before the recorded armor is rebuilt on the
            // PlayerTotalSet object.
            InGameInitializer.Instance.UnEquipAll(temp.gameObject);
            InGameInitializer.Instance.InitAromrMeshData(temp.gameObject, InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Body.Code, InGameData.CharItemInfo.Helmet.Code
                , InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code
                );

            // 1. 현재 무기 바꾸기
            WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(InGameInitializer.Instance.beforeChangeWeaponCode);
            // The bundle type comes from the weapon held before the change, the same one applied
            // after loading.
            StartCoroutine(LoadWeapon(type, weaponData.Type));
        }, true));
    }
    
    public IEnumerator LoadWeapon(int inType, eWeaponType _RWeaponType)
    {
        // 2. 확인 후 Animation 바꾸기
        yield return StartCoroutine( AssetBundleManager.Instance.LoadBasicAbilityBundleProc((eCharacterCode)InGameData.CharItemInfo.Character.Code
             , EWeapon.ConvertWType_ToRootWT(_RWeaponType)
             , AssetBundleManager.BasicAbility.BasicAnim, () =>
             {
                 // Nested so the weapon bundle is requested only after the animation bundle has
                 // loaded.
                 StartCoroutine( AssetBundleManager.Instance.LoadWeaponBundleProc(_RWeaponType, () =>
                 {
                     // Equips the pre-change weapon once both bundles are loaded, then refreshes
                     // skill buttons and calls the actor's OnReLoad.
                     InGameInitializer.Instance.ChangeWeapon(InGameInitializer.Instance.beforeChangeWeaponCode);
                     InGameInitializer.Instance.UpdateSkillBtns();
                     InGameInitializer.Instance.PlayerActorInst.OnReLoad();
                 }, true));
             }, true));
    }
    
    public override void ProcessEvent(float deltaTime)
    {

    }

    public override void StopEvent()
    {
        
    }

    public override void UndoEvent()
    {
        
    }
}

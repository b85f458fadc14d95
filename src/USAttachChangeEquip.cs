/*
 * Swaps the player character's armor and weapon to a preset chosen by character type. FireEvent
 * loads the armor bundle, then in its callback re-equips the armor and starts LoadWeapon, which
 * loads the animation bundle and then the weapon bundle before applying the weapon.
 */
using UnityEngine;
using System.Collections;

[USequencerEvent("Attach/Attach Change Equip")]
[USequencerFriendlyName("Attach Change Equip")]
public class USAttachChangeEquip : USEventBase
{
    private static int CharacterTypeMaxCount = 0;

    public GameObject TargetPlayer = null;
    public string TargetName = "[ChrPrefab_C01_V01]Ch016_0";
    public bool OnlyWeaponChange = false;

    /// <summary>
    /// One preset per character type, indexed by GlobalVar.GetCharacterType() minus one, so type 2
    /// selects slot 1 and only types 1 to 3 fit the three slots.
    /// </summary>
    public CharacterItemInfoChangeEquip[] CharacterInfo = new CharacterItemInfoChangeEquip[3];  

    public USAttachChangeEquip()
    {
    }

    public override void FireEvent()
    {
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
                // Copying the currently worn armor codes into the preset keeps the armor
                // unchanged, so only the weapon changes.
                if (OnlyWeaponChange)
                {
                    CharacterInfo[type].BodyCode = InGameData.CharItemInfo.Body.Code;
                    CharacterInfo[type].HelmetCode = InGameData.CharItemInfo.Helmet.Code;
                    CharacterInfo[type].GlovesCode = InGameData.CharItemInfo.Gloves.Code;
                    CharacterInfo[type].ShoesCode = InGameData.CharItemInfo.Shoes.Code;
                }

                InGameInitializer.Instance.UnEquipAll(temp.gameObject);
                InGameInitializer.Instance.InitAromrMeshData(temp.gameObject, CharacterInfo[type].CharacterCode, CharacterInfo[type].BodyCode, CharacterInfo[type].HelmetCode
                   , CharacterInfo[type].GlovesCode, CharacterInfo[type].ShoesCode
                   );

                // 1. 현재 무기 바꾸기
                WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(CharacterInfo[type].WeaponCode);
                StartCoroutine(LoadWeapon(type, weaponData.Type));
            }, true));

        // Updated right after the armor load is started, not inside its callback.
        InGameData.CharItemInfo.Weapon.Code = CharacterInfo[type].WeaponCode;
    }
    
    /// <summary>
    /// The weapon bundle is requested only from the animation bundle's callback, and the weapon is
    /// applied only from the weapon bundle's callback.
    /// </summary>
    public IEnumerator LoadWeapon(int inType, eWeaponType _RWeaponType)
    {
        // 2. 확인 후 Animation 바꾸기
        yield return StartCoroutine(AssetBundleManager.Instance.LoadBasicAbilityBundleProc((eCharacterCode)InGameData.CharItemInfo.Character.Code
             , EWeapon.ConvertWType_ToRootWT(_RWeaponType)
             , AssetBundleManager.BasicAbility.BasicAnim, () =>
             {
                 StartCoroutine(AssetBundleManager.Instance.LoadWeaponBundleProc(_RWeaponType, () =>
                 {
                     // Skills, power data and the weapon animation set are refreshed to match the
                     // new weapon before its animation plays.
                     InGameInitializer.Instance.ChangeWeapon(CharacterInfo[inType].WeaponCode);
                     InGameInitializer.Instance.UpdateSkillBtns();
                     InGameInitializer.Instance.PlayerActorInst.InitPowerFullData();
                     InGameInitializer.Instance.PlayerActorInst.InitWeaponAnimSet();

                     bool played = InGameInitializer.Instance.PlayerActorInst.MineProperty.anim.Play();
                 }, true));
             }, true));
        yield break;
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

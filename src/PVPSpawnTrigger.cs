/*
 * Builds PVP combatants from zone markers. For each PVPzone it clones a base object, attaches a
 * loaded avatar, and makes it a friend-side or rival-side actor by the zone's team. PreLoadEnemy
 * is the full path: it appends matching equipment entries to the InGameData lists, registers each
 * actor with EnemyManager and the PVPGameMode team lists, assigns a USN by zone index and sets
 * isAllLoadEnd at the end. CoPreLoadEnemy runs similar setup without registration and destroys
 * each clone. UseWaveTrigger decides whether OnEnter or OnStart starts the spawn coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPSpawnTrigger : UserTrigger
{
    /// <summary>
    /// Base object cloned for every zone. It is taken from the scene when present, otherwise loaded
    /// from Resources, and looked up again before each clone while still null.
    /// </summary>
    private GameObject PVPRoot;
    public bool UseWaveTrigger = false;
    /// <summary>
    /// Written only by EquipChange from the equipment's weapon code; stays null when no weapon data
    /// matches that code.
    /// </summary>
    private WeaponData_TorraLor Weapondata;
    private PlayerTotalSet totalset;
    /// <summary>
    /// Hold the most recent friend and rival actors. Every zone of a side overwrites them, so after
    /// a loop they refer to that side's last zone.
    /// </summary>
    private FriendActor friendActor;
    private PVPEnemyActor pvpEnemyActor;
    [HideInInspector]
    public int GroupID = 0;
    /// <summary>
    /// Spawn markers, processed in array order. Each marker's team picks the actor side and its
    /// index picks the USN source.
    /// </summary>
    public PVPzone[] PVPZonePoints;
    public Color ArrowColor = new Color(1, 1, 1, 0.7f);
    public float ArrowSize = 5f;

    void Start()
    {
        PVPRoot = GameObject.Find("BaseObject_PVP");

        if (null == PVPRoot)
        {
            PVPRoot = Resources.Load("BaseObject_PVP") as GameObject;
        }
    }

    public override void OnEnter()
    {
        // With wave triggering on, entry does nothing and OnStart is the only way to start
        // spawning.
        if (UseWaveTrigger == true)
            return;

        // Entry starts spawning at most once: a trigger already used, or one still flagged as
        // occupied through IsStay, is ignored.
        if (true == isUsed)
            return;

        if (true == IsStay)
        {
            return;
        }

        // With no zones, isUsed stays false, so a later entry can try again.
        if (PVPZonePoints.Length == 0) return;

        Coroutine lSpawnEnemiesCoroutine = StartCoroutine(CoSpawnEnemies());
        isUsed = true;
    }

    public override void OnStay()
    {
    }

    public override void OnExit()
    {
    }

    public void OnStart()
    {

        // Counterpart of OnEnter for wave triggering. It does not check isUsed, so each call
        // starts the coroutine again.
        if (UseWaveTrigger == false)
            return;

        Coroutine lSpawnEnemiesCoroutine = StartCoroutine(CoSpawnEnemies());
        isUsed = true;
    }

    /// <summary>
    /// Runs the per-zone setup without equipment entries, USNs or registration, and destroys each
    /// clone in the same pass. All the work happens before the single yield break, so the coroutine
    /// finishes on its first step.
    /// </summary>
    IEnumerator CoPreLoadEnemy()
    {
        for (int forloop = 0; forloop < PVPZonePoints.Length; ++forloop)
        {
            PVPzone _zone = PVPZonePoints[forloop];

            if (null == PVPRoot)
            {
                PVPRoot = GameObject.Find("BaseObject_PVP");
            }

            if (null == PVPRoot)
            {
                PVPRoot = Resources.Load("BaseObject_PVP") as GameObject;
            }

            GameObject spawnZone = Instantiate(PVPRoot) as GameObject;
            spawnZone.transform.position = _zone.transform.position;
            NavMeshAgent spawnZoneNav = spawnZone.AddComponent<NavMeshAgent>();

            // Only SideB zones become rivals; SideA and EndPos zones both become friends.
            eActorType actorType = _zone.team == PVPzone.Team.SideB ? eActorType.ePVP : eActorType.eFRIEND;

            GameObject PrePlayer = GlobalVar.AVATAR_LOAD_(InGameInitializer.Instance.UserInfo.avatar, false, false);
            CameraDistanceFov cameraFov = PrePlayer.GetComponent<CameraDistanceFov>();
            if (cameraFov != null)
            {
                cameraFov.bPreLoad = true;
            }

            // Parenting at local zero puts the avatar exactly on the zone position, and RootObject
            // ties the model back to the clone.
            PrePlayer.transform.parent = spawnZone.transform;
            PrePlayer.transform.localPosition = Vector3.zero;

            PrePlayer.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>().RootObject = spawnZone.transform;

            switch (actorType)
            {
                case eActorType.eFRIEND:
                    FriendActor fa = spawnZone.AddComponent<FriendActor>();
                    friendActor = spawnZone.GetComponent<FriendActor>();
                    friendActor.gameObject.SetActive(false);

                    friendActor.ModelPref = PrePlayer.GetComponent<PlayerTotalSet>().Model;

                    // Only the 1vs1, 3vs3 and friendly PVP modes turn the actor to the zone's
                    // facing; other modes keep the clone's own rotation.
                    if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
                        friendActor.transform.rotation = _zone.transform.rotation;
                    break;
                case eActorType.ePVP:
                    PVPEnemyActor pe = spawnZone.AddComponent<PVPEnemyActor>();
                    pvpEnemyActor = spawnZone.GetComponent<PVPEnemyActor>();
                    pvpEnemyActor.gameObject.SetActive(false);

                    pvpEnemyActor.ModelPref = PrePlayer.GetComponent<PlayerTotalSet>().Model;

                    if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
                        pvpEnemyActor.transform.rotation = _zone.transform.rotation;
                    break;
            }
            FadingEnemyRecur fe_ = spawnZone.AddComponent<FadingEnemyRecur>();

            // Unity defers Destroy to the end of the frame, so the components added above are
            // still attached when this call returns.
            Destroy(spawnZone);
        }

        yield break;
    }

    /// <summary>
    /// Builds every zone in one synchronous call and keeps the clones. FriendCount and
    /// pvpEnemyCount count zones per side and index the equipment lists. For zones ordered SideA,
    /// SideB, SideA, the friends read index 0 and 1 of listFriendsEquip, and the rival reads index
    /// 0 of listPVPEquip.
    /// </summary>
    public void PreLoadEnemy()
    {
        int FriendCount = 0;
        int pvpEnemyCount = 0;
        int pvpLoadCount = PVPZonePoints.Length;

        for (int forloop = 0; forloop < pvpLoadCount; ++forloop)
        {
            PVPzone _zone = PVPZonePoints[forloop];

            if (null == PVPRoot)
            {
                PVPRoot = GameObject.Find("BaseObject_PVP");
            }

            if (null == PVPRoot)
            {
                PVPRoot = Resources.Load("BaseObject_PVP") as GameObject;
            }

            // Unlike CoPreLoadEnemy, each clone stays alive as the zone's actor.
            GameObject spawnZone = Instantiate(PVPRoot) as GameObject;
            spawnZone.transform.position = _zone.transform.position;
            NavMeshAgent spawnZoneNav = spawnZone.AddComponent<NavMeshAgent>();

            // Side A is the player's team (friends), side B the rival's.
            eActorType actorType = _zone.team == PVPzone.Team.SideB ? eActorType.ePVP : eActorType.eFRIEND;

            // Each zone gets its own avatar.
            GameObject PrePlayer = GlobalVar.AVATAR_LOAD_(InGameInitializer.Instance.UserInfo.avatar, true, false);
            PrePlayer.transform.parent = spawnZone.transform;
            PrePlayer.transform.localPosition = Vector3.zero;

            PrePlayer.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>().RootObject = spawnZone.transform;

            // Any EnemyActor carried over from the base object is removed before the side-specific
            // actor is added.
            Destroy(spawnZone.GetComponent<EnemyActor>());

            switch (actorType)
            {
                case eActorType.eFRIEND:

                    FriendActor fa = spawnZone.AddComponent<FriendActor>();
                    friendActor = spawnZone.GetComponent<FriendActor>();
                    // One FSM component fills both the general playerFSM field and the
                    // friend-specific field, and its owner points back at the actor so the FSM
                    // drives this actor.
                    friendActor.playerFSM = friendActor.friendFSM = spawnZone.AddComponent<FriendAIFSMGeneral>();
                    friendActor.playerFSM.owner = friendActor;

                    // Weapon effect attached to the avatar 0.2 units above its origin; friends and
                    // rivals use different effect prefabs.
                    GameObject skill_friend = Instantiate(Resources.Load("CFX_weapon_common") as GameObject) as GameObject;
                    skill_friend.transform.parent = PrePlayer.transform;
                    skill_friend.transform.localPosition = new Vector3(0.0f, 0.2f, 0.0f);
                    skill_friend.transform.localRotation = Quaternion.identity;

                    friendActor.ModelPref = PrePlayer.GetComponent<PlayerTotalSet>().Model;

                    if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
                        friendActor.transform.rotation = _zone.transform.rotation;

                    // FriendEquipInfo appends the entry at FriendCount.
                    FriendEquipInfo(FriendCount);
                    friendActor.EquipData = InGameData.listFriendsEquip[FriendCount];
                    // The actor is registered with EnemyManager and added to PVPGameMode's A team,
                    // so side A holds the friends.
                    EnemyManager.Instance.InsertPvpActor(friendActor);
                    PVPGameMode.Instance.ATeamActors.Add(friendActor);
                    // Boss raid takes the USN from the friend equipment list. Otherwise zone index
                    // 0 or 1 selects FriendInfo1 or FriendInfo2, and any other index leaves USN
                    // unchanged.
                    if(GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
                    {   
                        friendActor.USN = (int)InGameData.listFriendsEquip[FriendCount].FriendUSN;
                    }
                    else
                    {
                        switch (_zone.index)
                        {
                        case 0:
                            friendActor.USN = (int)PVPGameMode.Instance.FriendInfo1.usn;
                            break;
                        case 1:
                            friendActor.USN = (int)PVPGameMode.Instance.FriendInfo2.usn;
                            break;
                        }
                    }
                    // Advances only on friend zones, so the next friend reads the following
                    // equipment index.
                    FriendCount++;
                break;
                case eActorType.ePVP:
                    PVPEnemyActor pe = spawnZone.AddComponent<PVPEnemyActor>();

                    GameObject skill_pvp = Instantiate(Resources.Load("CFX_weapon_common_enemy") as GameObject) as GameObject;
                    skill_pvp.transform.parent = PrePlayer.transform;
                    skill_pvp.transform.localPosition = new Vector3(0.0f, 0.2f, 0.0f);
                    skill_pvp.transform.localRotation = Quaternion.identity;

                    pvpEnemyActor = spawnZone.GetComponent<PVPEnemyActor>();
                    // As on the friend side, one FSM component fills both fields and is owned by
                    // the actor.
                    pvpEnemyActor.playerFSM = pvpEnemyActor.PVPFSM = spawnZone.AddComponent<PVPEnemyAIFSMGeneralNet>();
                    pvpEnemyActor.playerFSM.owner = pvpEnemyActor;
                    pvpEnemyActor.ModelPref = PrePlayer.GetComponent<PlayerTotalSet>().Model;

                    if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
                        pvpEnemyActor.transform.rotation = _zone.transform.rotation;

                    // EnemyEquipInfo appends the entry at pvpEnemyCount.
                    EnemyEquipInfo(pvpEnemyCount);
                    pvpEnemyActor.EquipData = InGameData.listPVPEquip[pvpEnemyCount];
                    EnemyManager.Instance.InsertPvpActor(pvpEnemyActor);
                    // Rivals go to the B team, keeping side B separate from the A team above.
                    PVPGameMode.Instance.BTeamActors.Add(pvpEnemyActor);

                    // Rival USN comes from EnemyInfo1 to EnemyInfo3 for zone index 0 to 2. Any
                    // other index leaves it unchanged, and boss raid has no separate path here.
                    switch (_zone.index)
                    {
                        case 0:
                            pvpEnemyActor.USN = (int)PVPGameMode.Instance.EnemyInfo1.usn;
                            break;
                        case 1:
                            pvpEnemyActor.USN = (int)PVPGameMode.Instance.EnemyInfo2.usn;
                            break;
                        case 2:
                            pvpEnemyActor.USN = (int)PVPGameMode.Instance.EnemyInfo3.usn;
                            break;
                    }
                    // Advances only on rival zones, so the next rival reads the following
                    // equipment index.
                    pvpEnemyCount++;
                    break;
            }
            // Added last on both sides, after the actor, FSM and equipment are in place.
            FadingEnemyRecur fe_ = spawnZone.AddComponent<FadingEnemyRecur>();
        }

        // Set only after every zone is built, so an exception in any zone leaves the flag unset.
        InGameInitializer.Instance.isAllLoadEnd = true;
    }

    IEnumerator CoSpawnEnemy(PVPzone _zone)
    {
        yield return 0;
    }

    /// <summary>
    /// Both OnEnter and OnStart start this. It yields one frame and ends without touching any zone.
    /// </summary>
    IEnumerator CoSpawnEnemies()
    {
        yield return 0;
    }

    /// <summary>
    /// Copies one ranking weapon set into data: character code and level; code, level and options
    /// for weapon, body, helmet, gloves, shoes and accessory; and the pet code. The item info then
    /// goes by ref to SetNudeItemCode_CharacterItemInfo, which can change it in place.
    /// </summary>
    void FriendDataFromWeaponSet(InGameFriendData data, FenretoRanking.ExtraInfo.WeaponSet weapons)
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

        DataManager.Instance.SetNudeItemCode_CharacterItemInfo(ref data.CharItemInfo);
    }

    /// <summary>
    /// Appends one new entry to listFriendsEquip, so the entry's position follows call order, not
    /// _idx. In boss raid it copies listFriendsEquip[_idx], so a list of two grows to three after a
    /// call with 0. In PVP, _idx 0 and 1 read FriendInfo1 and FriendInfo2. Any other mode or index
    /// appends a default entry.
    /// </summary>
    void FriendEquipInfo(int _idx)
    {
        InGameFriendData FriendData = new InGameFriendData();

        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // Boss raid copies code and level for each slot, only the code for the pet, and the
            // nickname; no option data is copied.
            FriendData.CharItemInfo.Character.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Character.Code;
            FriendData.CharItemInfo.Character.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Character.Level;
            FriendData.CharItemInfo.Weapon.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Weapon.Code;
            FriendData.CharItemInfo.Weapon.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Weapon.Level;
            FriendData.CharItemInfo.Body.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Body.Code;
            FriendData.CharItemInfo.Body.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Body.Level;
            FriendData.CharItemInfo.Helmet.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Helmet.Code;
            FriendData.CharItemInfo.Helmet.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Helmet.Level;
            FriendData.CharItemInfo.Gloves.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Gloves.Code;
            FriendData.CharItemInfo.Gloves.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Gloves.Level;
            FriendData.CharItemInfo.Shoes.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Shoes.Code;
            FriendData.CharItemInfo.Shoes.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Shoes.Level;
            FriendData.CharItemInfo.Accessory.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Accessory.Code;
            FriendData.CharItemInfo.Accessory.Level = InGameData.listFriendsEquip[_idx].CharItemInfo.Accessory.Level;
            FriendData.CharItemInfo.Pet.Code = InGameData.listFriendsEquip[_idx].CharItemInfo.Pet.Code;
            FriendData.UserNickName = InGameData.listFriendsEquip[_idx].UserNickName;

            DataManager.Instance.SetNudeItemCode_CharacterItemInfo(ref FriendData.CharItemInfo);
        } 
        else if(GlobalVar.IsPVPGameMode())
        {
            if(_idx == 0)
            {
                FriendDataFromWeaponSet(FriendData, PVPGameMode.Instance.FriendInfo1);
            }
            else if(_idx == 1)
            {
                FriendDataFromWeaponSet(FriendData, PVPGameMode.Instance.FriendInfo2);
            }
        }

        // Weapon type comes from the chosen weapon code; with no matching weapon data, WeaponType
        // keeps its default.
        WeaponData_TorraLor wd_ = DataManager.Instance.GetWeaponData_Code(FriendData.CharItemInfo.Weapon.Code);
        if (wd_ != null)
        {
            FriendData.WeaponType = wd_.Type;
        }

        InGameData.listFriendsEquip.Add(FriendData);
    }

    /// <summary>
    /// Appends one rival entry to listPVPEquip, so its position follows call order. In 3vs3, _idx 0
    /// to 2 read EnemyInfo1 to EnemyInfo3. In 1vs1, only _idx 0 reads EnemyInfo1. Any other mode or
    /// index, the friendly PVP mode included, appends a default entry.
    /// </summary>
    void EnemyEquipInfo(int _idx)
    {
        InGameFriendData EnemyData = new InGameFriendData();

        if(GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3)
        {
            if(_idx == 0)
            {
                FriendDataFromWeaponSet(EnemyData, PVPGameMode.Instance.EnemyInfo1);
            }
            else if(_idx == 1)
            {
                FriendDataFromWeaponSet(EnemyData, PVPGameMode.Instance.EnemyInfo2);
            }
            else if (_idx == 2)
            {
                FriendDataFromWeaponSet(EnemyData, PVPGameMode.Instance.EnemyInfo3);
            }
        }
        else if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1)
        {
            if (_idx == 0)
            {
                FriendDataFromWeaponSet(EnemyData, PVPGameMode.Instance.EnemyInfo1);
            }
        }

        WeaponData_TorraLor wd_ = DataManager.Instance.GetWeaponData_Code(EnemyData.CharItemInfo.Weapon.Code);
        if (wd_ != null)
        {
            EnemyData.WeaponType = wd_.Type;
        }

        InGameData.listPVPEquip.Add(EnemyData);
    }

    /// <summary>
    /// Replaces _Cloned with a new instance of the character's base model, strips its BDY, HLM, GLV
    /// and SHD children, dresses it from the four armor codes and stores the weapon data. The
    /// caller's reference is overwritten, and the object it pointed to before is left as it was.
    /// </summary>
    void EquipChange(ref GameObject _Cloned, InGameFriendData _equipData)
    {
        string resname = "";
        eCharacterCode ctype = (eCharacterCode)_equipData.CharItemInfo.Character.Code;

        // Only three character codes map to a resource name; any other code leaves resname as set
        // above.
        switch (ctype)
        {
            case eCharacterCode.E_LUKE:
                resname = "Luke";
                break;
            case eCharacterCode.E_NYEL:
                resname = "Nyel";
                break;
            case eCharacterCode.E_BANGO:
                resname = "Bango";
                break;
        }

        _Cloned = Instantiate(AssetBundleManager.Instance.GetCharModelBase(resname, ctype)) as GameObject;

        GameObject model = _Cloned.GetComponent<PlayerTotalSet>().Model;

        Transform model_part = null;

        Transform head_part = null;

        for (int i = 0; i < model.transform.childCount; ++i)
        {
            model_part = model.transform.GetChild(i);
            // The head bone is kept as the attach point for worn pieces. This name test ignores
            // case, while the part tests below are case-sensitive.
            if (model_part.name.ToLower() == "bip_head")
            {
                head_part = model_part;
                continue;
            }

            if (model_part.name.Contains("BDY"))
            {
                // Destroy is deferred, so removing a child does not shift the indexes or
                // childCount this loop reads.
                Destroy(model_part.gameObject);
                continue;
            }

            if (model_part.name.Contains("HLM"))
            {
                Destroy(model_part.gameObject);
                continue;
            }

            if (model_part.name.Contains("GLV"))
            {
                Destroy(model_part.gameObject);
                continue;
            }

            if (model_part.name.Contains("SHD"))
            {
                Destroy(model_part.gameObject);
                continue;
            }
        }

        // Each slot is dressed with the matching armor data's model when its code is found,
        // otherwise with the character's fallback resource for that slot.
        Dictionary<eArmorType, int> armorCodes = new Dictionary<eArmorType, int>();

        armorCodes.Add(eArmorType.Body, _equipData.CharItemInfo.Body.Code);
        armorCodes.Add(eArmorType.Helmet, _equipData.CharItemInfo.Helmet.Code);
        armorCodes.Add(eArmorType.Gloves, _equipData.CharItemInfo.Gloves.Code);
        armorCodes.Add(eArmorType.Shoes, _equipData.CharItemInfo.Shoes.Code);

        Dictionary<eArmorType, int>.Enumerator Itor = armorCodes.GetEnumerator();

        while (Itor.MoveNext())
        {
            // The armor data lookup is keyed by the slot's item code alone, without the slot type.
            ArmorData_TorraLor armorData = DataManager.Instance.GetArmorData_Code(Itor.Current.Value);

            if (null != armorData)
            {
                PlayerActor.Clothe(head_part, model, armorData.ModelName, ctype);
            }
            else
            {
                string nudefilename = ECharacter.GetArmorResourcesNudeFileName(ctype, Itor.Current.Key);

                // With no default piece this slot is skipped; the remaining slots and the
                // Weapondata assignment below still run.
                if (nudefilename == null)
                    continue;

                PlayerActor.Clothe(head_part, model, nudefilename, ctype);
            }
        }

        // Stored even when some armor slots were skipped.
        Weapondata = DataManager.Instance.GetWeaponData_Code(_equipData.CharItemInfo.Weapon.Code);
    }
}

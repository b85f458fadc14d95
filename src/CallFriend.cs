/*
 * Runs the summon-a-friend feature in story mode: a button that appears when a usable friend entry
 * exists, a friend actor placed beside the player, and a countdown that removes it.
 * OnSummonsFriend positions and shows the actor, first building a clone of the player's own model
 * in quest play. Update counts fRemainTime down and mirrors it into InGameData.fRemainTime.
 * DeleteFriend destroys the actor and hands enemy targeting back to the player.
 */
using UnityEngine;
using Util;
using StaticHolders;

/// <summary> 친구 호출 스킬을 담당하는 클래스 </summary>
public class CallFriend : MonoBehaviour
{
    /// <summary> 친구 호출 버튼 </summary>
    private GameObject btnCallFriend;
    private GameObject root;

    /// <summary> 남은 소환 시간 Label </summary>
    private GameObject RemainTime;

    /// <summary> 남은 소환 시간(심플) </summary>
    private float fRemainTime = 0.0f;
    private PlayerMoveController moveCtrl;

    public GameObject FriendRootPrefab;

    public bool bTest = true;

    /// <summary>
    /// Outside story mode the whole object is disabled. Otherwise the button and its collider start
    /// off and are turned on only if the friend has not been used yet and listFriendsEquip holds an
    /// entry whose FriendUSN is not -1, or is -1 with a nickname containing "[AI]".
    /// </summary>
    void Start()
    {
        if (GlobalVar.GameMode != EGameMode.E_GM_STORY)
        {
            gameObject.SetActive(false);
            return;
        }

        InitObject();
        btnCallFriend.SetActive(false);
        transform.GetComponent<BoxCollider>().enabled = false;

        for (int i = 0; i < InGameData.listFriendsEquip.Count; i++)
        {
            if (InGameData.listFriendsEquip[i].FriendUSN == -1)
            {
                if (InGameData.listFriendsEquip[i].UserNickName.Contains("[AI]"))
                {
                    if (InGameData.bUseFriend == false)
                    {
                        btnCallFriend.SetActive(true);
                        transform.GetComponent<BoxCollider>().enabled = true;
                        break;
                    }
                }
            }
            else
            {
                if (InGameData.bUseFriend == false)
                {
                    btnCallFriend.SetActive(true);
                    transform.GetComponent<BoxCollider>().enabled = true;
                    break;
                }
            }
        }
    }

    private void InitObject()
    {
        if (null == btnCallFriend)
        {
            btnCallFriend = ObjectFunc.FindGameObjectByName(gameObject, "CallFriend");
        }
        if (null == RemainTime)
        {
            RemainTime = ObjectFunc.FindGameObjectByName(gameObject, "RemainTime");
        }
    }

    /// <summary>
    /// An nTime of 20 or more starts a fresh countdown of that many seconds, and anything lower
    /// resumes the value stored in InGameData.fRemainTime, so nTime 30 counts from 30 while nTime 0
    /// continues a saved 12.5. If the stored value is the -999 written by DeleteFriend, the next
    /// Update that is not movement-locked deletes the friend again.
    /// </summary>
    public void OnSummonsFriend(float nTime)
    {
        if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.bStartQuest)
        {
            _CreateModel();
        }

        Transform FriendActor = InGameInitializer.Instance.FindChildByName("Friend Actor", InGameInitializer.Instance.transform);

        if (GlobalVar.GameMode == EGameMode.E_GM_QUEST || GlobalVar.bStartQuest)
        {
            // In quest play the actor built by _CreateModel under this object replaces the one
            // found under InGameInitializer.
            FriendActor = InGameInitializer.Instance.FindChildByName("Friend Actor",transform);
        }

        FriendActor.parent = TransformSlot.Value;
        // Subtracting (1, 0, -1) puts the friend one unit toward -x and one unit toward +z from
        // the player.
        FriendActor.position = InGameInitializer.Instance.PlayerActorInst.transform.position - new Vector3(1, 0, -1);

        GameObject friendActor = FriendActor.gameObject;
        friendActor.SetActive(true);
        // Disabling the collider stops the button from being used again while the friend is out.
        transform.GetComponent<BoxCollider>().enabled = false;

        RemainTime.SetActive(true);

        if(nTime >= 20)
            fRemainTime = nTime;
        else
        {
            fRemainTime = InGameData.fRemainTime;
            RemainTime.GetComponent<UILabel>().text = ((int)fRemainTime).ToString();
        }
    }

    /// <summary>
    /// Builds a friend actor that clones the player. The root comes from Resources, the model from
    /// the asset bundle, and the armour meshes use the player's own equipment codes from
    /// InGameData.CharItemInfo. The capsule collider copies the model's capsule at twice the
    /// radius. It also appends an empty InGameFriendData to listFriendsEquip and registers the
    /// actor as FriendActorInst, which DeleteFriend later destroys.
    /// </summary>
    private void _CreateModel()
    {
        PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
        
        // Clone Actor(Friend_NonAi)
        string friendPath = string.Empty;
        friendPath = "Character/CloneFriendActor";
        
        FriendRootPrefab = Resources.Load("Character/FriendActor") as GameObject;
        root = Instantiate(FriendRootPrefab) as GameObject;
        GameObject prefab = Instantiate(AssetBundleManager.Instance.GetCharacter(friendPath)) as GameObject;
        
        root.transform.parent = transform;
        root.transform.position = player.transform.position - new Vector3(1, 0, -1);
        root.transform.rotation = player.transform.rotation;
        root.GetComponent<Rigidbody>().mass = 1.0f;
        
        prefab.transform.parent = root.transform;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localRotation = Quaternion.identity;
        prefab.transform.localScale = Vector3.one;
        
        InGameInitializer.Instance.InitAromrMeshData(prefab, InGameData.CharItemInfo.Character.Code, InGameData.CharItemInfo.Body.Code,
                                                                InGameData.CharItemInfo.Helmet.Code, InGameData.CharItemInfo.Gloves.Code, InGameData.CharItemInfo.Shoes.Code);
        
        PlayerModelInfo modelInfo = prefab.GetComponent<PlayerTotalSet>().Model.GetComponent<PlayerModelInfo>();
        CapsuleCollider col = root.AddComponent<CapsuleCollider>();
        col.center = modelInfo.CapsuleCenter;
        col.radius = modelInfo.CapsuleRadius * 2.0f;
        col.height = modelInfo.CapsuleHeight;
        modelInfo.RootObject = root.transform;

        FriendActor actor = root.GetComponent<FriendActor>();

        actor.ModelPref = prefab.GetComponent<PlayerTotalSet>().Model;
        prefab.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().friendActor = actor;
        prefab.GetComponent<PlayerTotalSet>().Model.GetComponent<EquipmentInfo>().RootObject = root.transform;

        InGameFriendData inGameFriendData = new InGameFriendData();
        InGameData.listFriendsEquip.Add(inGameFriendData);
        
        InGameInitializer.Instance.FriendActorInst = actor;
    }




    /// <summary> 친구 액터를 더 이상 사용하지 않을 때 호출  </summary>
    public void DeleteFriend()
    {
        btnCallFriend.SetActive(false);
        RemainTime.SetActive(false);

        Destroy(InGameInitializer.Instance.FriendActorInst.gameObject);

        // 친구 액터 사라지면 PlayerActor를 타겟으로 변경 (AI초기화로 인해(AI타겟Lock Delegate등록));
        InGameData.fRemainTime = -999.0f;
        // Zero is the value Update treats as no friend out, so the countdown stops here.
        fRemainTime = 0.0f;
        EnemyManager.Instance.ChangeTargetActor(InGameInitializer.Instance.PlayerActorInst);

    }

    /// <summary>
    /// The countdown pauses while the player's movement is locked and does nothing while
    /// fRemainTime is exactly 0. Each step stores the value in InGameData.fRemainTime and shows its
    /// whole seconds, so 12.7 shows "12"; reaching zero or below calls DeleteFriend.
    /// </summary>
    void Update()
    {
        if (null == InGameInitializer.Instance.PlayerActorInst)
            return;

        if (null == moveCtrl)
        {
            // Cached on the first frame the player exists.
            moveCtrl = InGameInitializer.Instance.PlayerActorInst.MineProperty.moveCtrl;
        }

        if (moveCtrl.IsLockMovement())
        {
            return;
        }

        if (fRemainTime == 0.0f)
            return;

        fRemainTime -= Time.deltaTime;
        InGameData.fRemainTime = fRemainTime;

        RemainTime.GetComponent<UILabel>().text = ((int)fRemainTime).ToString();

        if (fRemainTime <= 0.0f)
            DeleteFriend();
    }
}

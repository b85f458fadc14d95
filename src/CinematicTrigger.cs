/*
 * Plays a scripted cut-scene around the player. Start sorts the authored keyframe arrays by begin
 * frame, waits one frame, then caches the player, its skinned renderers, the "Character"
 * resources, the enemy spawner root and the UI camera. OnEnter, which Start calls itself when
 * PlayAutoOnStart is set, does several things: it locks the frame rate, swaps the player's
 * materials for same-named resource materials, turns off input, movement and the fov limiter,
 * places the player at BeginPoint, and loads the player and camera clips. One frame later the
 * entered flag turns on, Update counts time at 30 frames a second, and at EndFrame OnExit gives
 * back what OnEnter changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class CinematicTrigger : UserTrigger
{
    /// <summary>
    /// Player clips, sorted by BeginFrame in Start and added in OnEnter to the player model's
    /// Animation under each clip's own name.
    /// </summary>
    [HideInInspector]
    public CinematicPlayerSData[] SerializablePlayerData;

    /// <summary>
    /// Camera clips for CamPoint's Animation; each entry also holds ten frame and fov key slots
    /// that FindFovFrame reads.
    /// </summary>
    [HideInInspector]
    public CinematicCameraSData[] SerializableCamData;

    /// <summary>
    /// Actor entries, sorted by ActorBeginFrame, with each entry's Anims also sorted by BeginFrame;
    /// its length sizes actorObjectAnimsIdx.
    /// </summary>
    [HideInInspector]
    public CinematicTriggerSData[] SerializableData;

    [HideInInspector]
    public CinematicTriggerEffectSData[] SerializableEffectData;

    /// <summary>
    /// Unlike the player, camera, actor and effect arrays, the enemy and shake arrays are not
    /// reordered by SortDatas and keep their authored order.
    /// </summary>
    [HideInInspector]
    public CinematicTriggerEnemySpawnData[] SerializableEnemyData;

    [HideInInspector]
    public CinematicTriggerShakeData[] SerializableShakeData;

    [HideInInspector]
    public Transform BeginPoint;

    [HideInInspector]
    public Transform EndPoint;

    [HideInInspector]
    public float EndFrame;

    [HideInInspector]
    public Transform CamPoint;

    [HideInInspector]
    public Quaternion CamOriginRot;

    [HideInInspector]
    public Vector3 CamOriginPos;

    /// <summary>
    /// Written in OnEnter with the player's position right after it is moved to BeginPoint.
    /// </summary>
    [HideInInspector]
    public Vector3 CharOriginPos;

    public bool PlayAutoOnStart;

    /// <summary>
    /// Zero or below leaves Application.targetFrameRate alone; above zero it is applied in OnEnter
    /// and the old rate is put back in OnExit.
    /// </summary>
    public int LockFPS;

    /// <summary>
    /// Written only when LockFPS is above zero, the same condition OnExit checks before restoring
    /// it.
    /// </summary>
    private int oriLockFPS;

    /// <summary>
    /// Turned on one frame after OnEnter by OnEnterOneFrame and off by OnExit; while it is off,
    /// Update and OnExit return at once.
    /// </summary>
    private bool enterd = false;

    /// <summary>
    /// Seconds since the scene was entered; OnExit sets it back to 0.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Start sets both fov frame fields to -1, meaning no key found yet; OnEnter takes startFov
    /// from Camera.main.fov and sets startFovF to 0.
    /// </summary>
    private int startFovFrame;
    private int targetFovFrame;
    private float startFov;
    private float startFovF;

    private int playerAnimIdx = 0;
    private int cameraAnimIdx = 0;
    /// <summary>
    /// Selects which SerializableCamData entry FindFovFrame reads keys from.
    /// </summary>
    private int currCameraAnimIdx = 0;
    /// <summary>
    /// First fov key slot FindFovFrame still looks at; it only moves forward, because FindFovFrame
    /// adds a count that is never negative.
    /// </summary>
    private int cameraFovIdx = 0;
    private int actorObjectIdx = 0;

    private int[] actorObjectAnimsIdx;

    private int effectObjectIdx = 0;
    private int enemyObjectIdx = 0;
    private int shakeObjectIdx = 0;

    private float camOriginFov = 35f;

    private Animation mainCameraAnim;

    private PlayerActor playerActor;

    /// <summary>
    /// Everything loaded from Resources "Character", keyed by object name; objects that are not
    /// materials are stored as null.
    /// </summary>
    private Dictionary<string, Material> materialDict;
    /// <summary>
    /// While the scene runs, holds each swapped renderer's previous material, keyed by the base
    /// material name; OnExit clears it.
    /// </summary>
    private Dictionary<string, Material> materialOrginDict;

    private SkinnedMeshRenderer[] meshRenderers;

    /// <summary>
    /// Taken from the scene at this path if present, otherwise loaded as a resource from the same
    /// path.
    /// </summary>
    private GameObject enemyRoot;

    private Camera uiCamera;

    /// <summary>
    /// Copies each array into a List, sorts it ascending by its begin frame with a comparison
    /// delegate, and writes the result back; List.Sort is not stable, so entries with equal begin
    /// frames have no guaranteed order.
    /// </summary>
    void SortDatas()
    {
        List<CinematicPlayerSData> sortPlayerList = new List<CinematicPlayerSData>(this.SerializablePlayerData);
        sortPlayerList.Sort(delegate(CinematicPlayerSData left, CinematicPlayerSData right)
        {
            return left.BeginFrame.CompareTo(right.BeginFrame);
        });
        this.SerializablePlayerData = sortPlayerList.ToArray();

        List<CinematicCameraSData> sortCamList = new List<CinematicCameraSData>(this.SerializableCamData);
        sortCamList.Sort(delegate(CinematicCameraSData left, CinematicCameraSData right)
        {
            return left.BeginFrame.CompareTo(right.BeginFrame);
        });
        this.SerializableCamData = sortCamList.ToArray();

        List<CinematicTriggerSData> sortList = new List<CinematicTriggerSData>(this.SerializableData);
        sortList.Sort(delegate(CinematicTriggerSData left, CinematicTriggerSData right)
        {
            return left.ActorBeginFrame.CompareTo(right.ActorBeginFrame);
        });
        this.SerializableData = sortList.ToArray();

        // Sorts each actor's clip list by BeginFrame as well, so clips inside one actor are in
        // frame order too.
        for(int index=0;this.SerializableData.Length>index;++index) 
        {  
            List<CinematicTriggerSData.AnimsActor> sortAnimList = new List<CinematicTriggerSData.AnimsActor>(this.SerializableData[index].Anims);
            sortAnimList.Sort(delegate(CinematicTriggerSData.AnimsActor left, CinematicTriggerSData.AnimsActor right)
            {
                return left.BeginFrame.CompareTo(right.BeginFrame);
            });
            this.SerializableData[index].Anims = sortAnimList.ToArray();
        }

        List<CinematicTriggerEffectSData> sortEffectList = new List<CinematicTriggerEffectSData>(this.SerializableEffectData);
        sortEffectList.Sort(delegate(CinematicTriggerEffectSData left, CinematicTriggerEffectSData right)
        {
            return left.BeginFrame.CompareTo(right.BeginFrame);
        });
        this.SerializableEffectData = sortEffectList.ToArray();

        return;
    }

    /// <summary>
    /// Runs as a coroutine: it sorts and resets the indices at once, then waits one frame before
    /// the player and scene lookups.
    /// </summary>
    IEnumerator Start()
    {
        this.SortDatas();

        this.mainCameraAnim = CamPoint.animation;

        playerAnimIdx = 0;
        cameraAnimIdx = 0;
        currCameraAnimIdx = 0;
        actorObjectIdx = 0;
        enemyObjectIdx = 0;

        startFovFrame = -1;
        targetFovFrame = -1;

        actorObjectAnimsIdx = new int[this.SerializableData.Length];

        for (int i = 0; SerializableData.Length > i; ++i)
        {
            actorObjectAnimsIdx[i] = 0;
        }
        effectObjectIdx = 0;

        enterd = false;

        yield return 0;

        playerActor = InGameInitializer.Instance.PlayerActorInst;
        meshRenderers = playerActor.GetComponentsInChildren<SkinnedMeshRenderer>();

        Object[] characterMaterials = Resources.LoadAll("Character");
        this.materialDict = new Dictionary<string, Material>();
        this.materialOrginDict = new Dictionary<string, Material>();

        foreach (Object mat in characterMaterials)
        {
            // Dictionary.Add throws if two "Character" resources share a name; a non-material
            // becomes a null value, which OnEnter skips.
            this.materialDict.Add(mat.name, mat as Material);
        }

        enemyRoot = GameObject.Find("WorldObject/Level/EnemySpawner");
        if (null == enemyRoot)
        {
            enemyRoot = Resources.Load("WorldObject/Level/EnemySpawner") as GameObject;
        }

        uiCamera = GameObject.Find("NGUI/UI Root/Camera").GetComponent<Camera>();

        if (PlayAutoOnStart)
            OnEnter();
        
        yield break;
    }

    public override void OnEnter()
    {
        if(LockFPS>0)
        {
            oriLockFPS = Application.targetFrameRate;

            Application.targetFrameRate = LockFPS;
        }

        // Reading renderer.material gives an instance whose name ends in " (Instance)"; once the
        // suffix is stripped, "Body (Instance)" becomes "Body", the name looked up in
        // materialDict.
        foreach (SkinnedMeshRenderer renderer in meshRenderers)
        {
            string matName = renderer.material.name;
            matName = matName.Replace(" (Instance)", string.Empty);
            
            Material origin;
            bool found = materialDict.TryGetValue(matName, out origin);

            // A name that is missing, or that maps to a non-material resource, leaves origin null,
            // so that renderer keeps its material.
            if (null == origin)
            {
                continue;
            }

            materialOrginDict.Add(matName, renderer.material);

            renderer.material = origin;
        }

        UIJoystickListener joyStick = GameObject.FindObjectOfType<UIJoystickListener>();
        joyStick.Reset();

        InputSensor.Instance.gameObject.SetActive(false);

        playerActor.gameObject.GetComponent<PlayerMoveController>().enabled = false;
        playerActor.gameObject.GetComponent<MovementFree>().enabled = false;

        playerActor.transform.rotation = this.BeginPoint.rotation;
        playerActor.transform.position = this.BeginPoint.position;

        CharOriginPos = playerActor.transform.position;

        for (int i = 0; SerializablePlayerData.Length > i; ++i)
        {
            playerActor.ModelPref.animation.AddClip(SerializablePlayerData[i].Anim, SerializablePlayerData[i].Anim.name);
        }

        // Clears leftover velocity so physics does not carry the player away from BeginPoint.
        playerActor.rigidbody.velocity = Vector3.zero;

        playerActor.IsCinematic = true;
        playerActor.SetCinematicAI(true);

        PlayerMoveController player = GameObject.FindObjectOfType(typeof(PlayerMoveController)) as PlayerMoveController;
        player.enabled = false;

        // If CamPoint's Animation already has clips, it is destroyed and replaced by a fresh one,
        // so that only this scene's camera clips are loaded below.
        if(mainCameraAnim.GetClipCount()>0)
        {
            DestroyImmediate(CamPoint.animation);

            Animation anim = CamPoint.gameObject.AddComponent<Animation>();
            this.mainCameraAnim = CamPoint.animation;
        }

        //Camera Control
        iTween DefaultTween = Camera.mainCamera.GetComponent<iTween>();
        
        // Removes any iTween on the main camera so no leftover tween keeps driving it during the
        // scene.
        if(DefaultTween != null)
        {
            DestroyImmediate(DefaultTween);
        }

        for (int i = 0; SerializableCamData.Length > i; ++i)
        {
            mainCameraAnim.AddClip(SerializableCamData[i].Anim, SerializableCamData[i].Anim.name);
        }

        // Moves the one active audio listener from the player to the main camera; OnExit swaps it
        // back.
        Camera.mainCamera.GetComponent<AudioListener>().enabled = true;
        playerActor.GetComponentInChildren<AudioListener>().enabled = false;

        CameraDistanceFov fovLimit = GameObject.FindObjectOfType(typeof(CameraDistanceFov)) as CameraDistanceFov;

        if (fovLimit != null)
        {
            fovLimit.enabled = false;
        }

        this.startFov = Camera.main.fov;
        this.startFovF = 0f;

        // Sets the entered flag a frame later, so Update does not count the frame of entry.
        StartCoroutine(OnEnterOneFrame());

        return;
    }

    /// <summary>
    /// Returns key slot indices, not frame numbers, or -1 for none; a zero fov marks an empty slot.
    /// The first loop finds the first filled key at or before currFrame and moves cameraFovIdx to
    /// it, or to 10 if none. The second loop finds the first filled key after currFrame. For
    /// example, with Frames {0,30,…}, Fovs {35,40,0,…}, cameraFovIdx 0 and currFrame 10, startFrame
    /// is 0 and targetFrame is 1.
    /// </summary>
    void FindFovFrame(float currFrame, out int startFrame, out int targetFrame)
    {
        int moveIdx = 0;

        startFrame = -1;
        targetFrame = -1;

        for (int index = cameraFovIdx; index < 10; ++index)
        {
            if (SerializableCamData[currCameraAnimIdx].Frames[index] <= currFrame)
            {
                if (SerializableCamData[currCameraAnimIdx].Fovs[index] == 0f)
                {
                    ++moveIdx;
                    continue;
                }

                startFrame = index;
                break;
            }

            ++moveIdx;
        }

        cameraFovIdx += moveIdx;

        for (int index = cameraFovIdx; index < 10; ++index)
        {
            if (SerializableCamData[currCameraAnimIdx].Frames[index] > currFrame)
            {
                if (SerializableCamData[currCameraAnimIdx].Fovs[index] == 0f)
                {
                    continue;
                }

                targetFrame = index;

                break;
            }
        }

        return;
    }


    IEnumerator OnEnterOneFrame()
    {
        yield return 0;

        enterd = true;
    }

    /// <summary>
    /// Counts the cut-scene's time once it has been entered; at EndFrame (frames at 30 a second)
    /// it ends.
    /// </summary>
    void Update()
    {
        if (!enterd)
            return;

        elapsedTime += Time.deltaTime;

        // Frames count at a fixed 30 a second, so EndFrame 90 ends the scene after 3 seconds of
        // entered time.
        if (elapsedTime * 30f >= EndFrame)
            OnExit();
    }

    /// <summary>
    /// Nothing runs while inside the trigger; timing lives in Update.
    /// </summary>
    public override void OnStay()
    {
        return;
    }

    /// <summary>
    /// Ends a cut-scene that has been entered: gives back what OnEnter took (the frame rate, the
    /// materials, input and movement, the player's AI and the audio listener) and leaves the
    /// player at EndPoint. Leaving the trigger afterwards does nothing.
    /// </summary>
    public override void OnExit()
    {
        if (!enterd)
            return;

        enterd = false;
        elapsedTime = 0f;

        if (LockFPS > 0)
            Application.targetFrameRate = oriLockFPS;

        foreach (SkinnedMeshRenderer renderer in meshRenderers)
        {
            Material origin;
            // Reading the swapped-in material again yields an " (Instance)" copy; with the suffix
            // stripped, its name matches the key OnEnter stored. Renderers that were not swapped
            // find no entry and keep their material.
            if (materialOrginDict.TryGetValue(renderer.material.name.Replace(" (Instance)", string.Empty), out origin))
                renderer.material = origin;
        }
        // Emptied so the next OnEnter can add the same keys without Add throwing.
        materialOrginDict.Clear();

        InputSensor.Instance.gameObject.SetActive(true);

        playerActor.gameObject.GetComponent<PlayerMoveController>().enabled = true;
        playerActor.gameObject.GetComponent<MovementFree>().enabled = true;

        playerActor.transform.rotation = this.EndPoint.rotation;
        playerActor.transform.position = this.EndPoint.position;

        playerActor.IsCinematic = false;
        playerActor.SetCinematicAI(false);

        Camera.mainCamera.GetComponent<AudioListener>().enabled = false;
        playerActor.GetComponentInChildren<AudioListener>().enabled = true;

        CameraDistanceFov fovLimit = GameObject.FindObjectOfType(typeof(CameraDistanceFov)) as CameraDistanceFov;

        if (fovLimit != null)
        {
            fovLimit.enabled = true;
        }
    }
}


[System.Serializable]
public class CinematicPlayerSData
{
    //모션 파일
    public AnimationClip Anim;

    public float BeginFrame;
    public float BeginTime;
}


[System.Serializable]
public class CinematicCameraSData
{
    //모션 파일
    public AnimationClip Anim;

    public float BeginFrame;
    public float BeginTime;

    /// <summary>
    /// Parallel ten-slot arrays, allocated by the constructor at the size FindFovFrame's loops
    /// assume.
    /// </summary>
    public float[] Frames;
    public float[] Fovs;
    public float FirstFov;

    public CinematicCameraSData()
    {
        Frames = new float[10];
        Fovs = new float[10];
    }
}

[System.Serializable]
public class CinematicTriggerSData
{
    //액터 오브젝트 프리펩
    public GameObject ActorObject;
    public GameObject InstActorObject;
    public Transform ObjectPoint;

    /// <summary>
    /// Sort key SortDatas uses for actor entries.
    /// </summary>
    public float ActorBeginFrame;
    public float ActorEndFrame;

    [System.Serializable]
    public class AnimsActor
    {
        //모션 파일
        public AnimationClip Anims;

        public float BeginFrame;
        public float BeginTime;
    }

    public AnimsActor[] Anims;
}

[System.Serializable]
public class CinematicTriggerEffectSData
{

    //이펙트 오브젝트 프리펩
    public GameObject EffectObject;
    public Transform ObjectPoint;

    public float BeginFrame;
    public float BeginTime;

    public AudioSource AudSource;

    [System.Serializable]
    public class AudsEffect
    {
        public AudioClip AudClip;
        public float AudVolume;
    }

    public AudsEffect[] EffectAuds;

}

[System.Serializable]
public class CinematicTriggerEnemySpawnData
{
    public GameObject EnemyObject;
    public Transform SpawnPoint;

    public float BeginFrame;
}

[System.Serializable]
public class CinematicTriggerShakeData
{
    public GameObject ShakeObject;

    public enum ShakeOption
    {
        SHAKE_POSITION = 0,
        SHAKE_ROTATION = 1,
        SHAKE_SCALE = 2
    };

    public Vector3 Amount;

    public float BeginFrame;
    public ShakeOption Option;
    public float time = 1f;
}

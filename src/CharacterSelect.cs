/*
 * Runs a three-character selection scene: the camera turns on a turntable with Luke at 0°, Nyel at
 * 120° and Bango at 240° of yaw, and the player can buy, equip or create the character in front.
 * Start swaps in this scene's render and audio setup and attaches the UI.
 * StartCharacterSelectScene must then be called to build the models, either pooled and dressed
 * models in Buying mode or objects already in the scene in any other mode. RotateLeft and
 * RotateRight stop the current animation and sound, hide the UI and tween the camera by 120°; the
 * public ShowSelectedSequence then reads cameraAngle to pick, light and animate a character.
 * Equip, buy and create requests update InGameData or the local user in HttpGameServer callbacks
 * and refresh the UI through CharacterSelected, and Dispose returns pooled models and restores the
 * saved render settings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CharacterSelect : MonoBehaviour
{
    /// <summary>
    /// Used both as the crossfade duration and as the amount taken off clip lengths before
    /// crossfading. At 0, every wait equals the full clip length and every crossfade switches at
    /// once.
    /// </summary>
    static float AnimFadeTime = 0f;

    /// <summary>
    /// Slot parents for the three models. Each model is zeroed into its slot, so the turntable
    /// layout comes entirely from these transforms.
    /// </summary>
    public Transform lukePosition;
    public Transform nyelPosition;
    public Transform bangoPosition;

    /// <summary>
    /// Rotated about Y by its TweenRotation in UpdatePosition. Its target yaw, held in cameraAngle,
    /// decides which character ShowSelectedSequence picks.
    /// </summary>
    public Transform characterCamera;

    public CreateCharacter_UI ui;

    /// <summary>
    /// TurnOffLight switches all three off on every rotation, and ShowSelectedSequence switches
    /// only the chosen one back on.
    /// </summary>
    public GameObject lukeLight;
    public GameObject nyelLight;
    public GameObject bangoLight;

    /// <summary>
    /// PlayVoice picks among these by the equipped weapon type only when, in Buying mode, the
    /// selected character is the equipped one. Otherwise it uses a fixed clip per character: shield
    /// for Luke, dual for Nyel, great for Bango.
    /// </summary>
    public AudioClip lukeShieldSelected;
    public AudioClip lukeGreatSelected;
    public AudioClip nyelDualSelected;
    public AudioClip nyelShieldSelected;
    public AudioClip bangoGreatSelected;
    public AudioClip bangoDualSelected;

    /// <summary>
    /// Looked up once in Start. When present, it hosts the AudioSource and AudioListener and
    /// supplies per-character voice data; StartPlayerVoice does nothing while it is null.
    /// </summary>
    private CharacterVoiceSet voiceSet;

    /// <summary>
    /// Applied to the global RenderSettings in Start; prevRenderSettings keeps the values it
    /// replaced so Dispose can put them back.
    /// </summary>
    public CharacterSelectRenderSettings renderSettings;
    private CharacterSelectRenderSettings prevRenderSettings;

    /// <summary>
    /// Set by StartCharacterSelectScene before anything reads it. Buying mode works through the
    /// *ResInfoFromPool entries, and every other mode uses luke, nyel and bango directly.
    /// </summary>
    private CharacterSelectMode sceneMode;

    /// <summary>
    /// Current model for each character, taken from the pool, the asset bundle or the scene
    /// depending on mode, and replaced on each create call.
    /// </summary>
    private GameObject luke;
    private GameObject nyel;
    private GameObject bango;

    /// <summary>
    /// Target yaw in degrees, always a multiple of 120 inside (-360, 360). UpdatePosition folds
    /// ±360 to 0, so the value is one of -240, -120, 0, 120 or 240.
    /// </summary>
    private float cameraAngle;

    /// <summary>
    /// StopAnimSound reads this before the camera turns, so at that point it still names the
    /// character being rotated away from.
    /// </summary>
    private eCharacterCode selectedCharacter;

    /// <summary>
    /// Either a source added to the camera or the voice set's source. Play for the selected clip
    /// and PlayOneShot for the timed voice both go through it.
    /// </summary>
    private AudioSource audioSource;

    private bool lukeCharacterResPooled = false;
    private bool nyelCharacterResPooled = false;
    private bool bangoCharacterResPooled = false;

    /// <summary>
    /// Non-null only when CreateSelectableCharacterModel got a model from CharRes_Pool_OutGame.
    /// Dispose pushes these back into the pool and nulls them.
    /// </summary>
    private CharResInfo_OutGame lukeResInfoFromPool = null;
    private CharResInfo_OutGame nyelResInfoFromPool = null;
    private CharResInfo_OutGame bangoResInfoFromPool = null;

    /// <summary>
    /// Set by RotateLeft and RotateRight and cleared only by ShowSelectedSequence, so further
    /// rotations and CreateCharacter are ignored in between.
    /// </summary>
    private bool preventDoubleClick = false;

    /// <summary>
    /// Set at the end of StartCharacterSelectScene. ShowSelectedSequence returns early before then,
    /// because no models exist yet.
    /// </summary>
    private bool initialized = false;

    // Use this for initialization
    private void Start()
    {
        // Snapshot of every global RenderSettings value this scene overwrites. The apply block
        // below and the restore block in Dispose copy the same fields, so a field added to one
        // block needs adding to all three.
        prevRenderSettings = new CharacterSelectRenderSettings();
        //RenderSettings текущие значения привязываем к ним. 
        prevRenderSettings.ambientLight = RenderSettings.ambientLight;
        prevRenderSettings.flareFadeSpeed = RenderSettings.flareFadeSpeed;
        prevRenderSettings.flareStrength = RenderSettings.flareStrength;
        prevRenderSettings.fog = RenderSettings.fog;
        prevRenderSettings.fogColor = RenderSettings.fogColor;
        prevRenderSettings.fogDensity = RenderSettings.fogDensity;
        prevRenderSettings.fogEndDistance = RenderSettings.fogEndDistance;
        prevRenderSettings.fogMode = RenderSettings.fogMode;
        prevRenderSettings.fogStartDistance = RenderSettings.fogStartDistance;
        prevRenderSettings.haloStrength = RenderSettings.haloStrength;
        prevRenderSettings.skybox = RenderSettings.skybox;

        // renderSettings is read without a null check, so it has to be assigned before Start runs.
        RenderSettings.ambientLight = renderSettings.ambientLight;
        RenderSettings.flareFadeSpeed = renderSettings.flareFadeSpeed;
        RenderSettings.flareStrength = renderSettings.flareStrength;
        RenderSettings.fog = renderSettings.fog;
        RenderSettings.fogColor = renderSettings.fogColor;
        RenderSettings.fogDensity = renderSettings.fogDensity;
        RenderSettings.fogEndDistance = renderSettings.fogEndDistance;
        RenderSettings.fogMode = renderSettings.fogMode;
        RenderSettings.fogStartDistance = renderSettings.fogStartDistance;
        RenderSettings.haloStrength = renderSettings.haloStrength;
        RenderSettings.skybox = renderSettings.skybox;

        // With a CharacterVoiceSet present, every active AudioListener found is disabled and only
        // the one on the voice set's object is enabled, which leaves a single active listener.
        // Without a voice set, a source is added to the camera and existing listeners are left
        // alone.
        voiceSet = FindObjectOfType(typeof(CharacterVoiceSet)) as CharacterVoiceSet;
        if (null == voiceSet)
        {
            audioSource = characterCamera.gameObject.AddComponent<AudioSource>();
        }
        else
        {
            AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
            foreach (AudioListener al in listeners)
            {
                al.enabled = false;
            }
            // The voice set's own source is reused when it has one, so its settings are kept; a
            // new source is added only when it is missing.
            audioSource = voiceSet.gameObject.GetComponent<AudioSource>();
            if (null == audioSource)
            {
                audioSource = voiceSet.gameObject.AddComponent<AudioSource>();
            }
            AudioListener audioListener = voiceSet.gameObject.GetComponent<AudioListener>();
            if (null == audioListener)
            {
                audioListener = voiceSet.gameObject.AddComponent<AudioListener>();
            }
            audioListener.enabled = true;
        }

        // Both the UI prefab and @UI_Root must already be in the scene, because Find returning
        // null throws here. The prefab is reparented with zero position and unit scale, then given
        // a reference to this component.
        GameObject createCharacterUI = GameObject.Find("CreateCharacter_UI_Prefab");
        createCharacterUI.transform.parent = GameObject.Find("@UI_Root").transform;
        createCharacterUI.transform.localPosition = Vector3.zero;
        createCharacterUI.transform.localScale = Vector3.one;
        ui = createCharacterUI.GetComponent<CreateCharacter_UI>();
        ui.SetAnchor();
        ui.SetCharacterSelectScene(this);
    }

    public void StartCharacterSelectScene(CharacterSelectMode sceneType)
    {
        IIndicator ii = IndicatorManager.StartIndicatorLifeTime(0.25f, string.Empty, false, true);

        characterCamera.localRotation = Quaternion.identity;

        // sceneMode is set before CharacterSelected runs below, because that method branches on
        // it.
        sceneMode = sceneType;

        ui.SetCharacterSelectMode(sceneType);

        float angle = 0f;
        if (sceneType == CharacterSelectMode.Buying)
        {
            // Buying mode builds all three models through the pool path, each one destroying any
            // earlier model in its slot.
            CreateSelectableCharacterModel(eCharacterCode.E_LUKE);
            CreateSelectableCharacterModel(eCharacterCode.E_BANGO);
            CreateSelectableCharacterModel(eCharacterCode.E_NYEL);

            if (InGameData.CharItemInfo.Character.Code == (int)eCharacterCode.E_LUKE)
            {
                angle = 0f;
            }
            else if (InGameData.CharItemInfo.Character.Code == (int)eCharacterCode.E_NYEL)
            {
                angle = 120f;
            }
            else
            {
                angle = 240f;
            }
            // cameraAngle is set before UpdatePosition, so the tween runs from the target to
            // itself and the camera lands there with no visible swing. For example, equipped Nyel
            // gives a 120°→120° tween.
            cameraAngle = angle;
            UpdatePosition(angle);

            CharacterSelected((eCharacterCode)InGameData.CharItemInfo.Character.Code);
        }
        else
        {
            // Any other mode adopts the scene's existing models and always starts on Luke at 0°.
            // cameraAngle is not preset, so the tween runs from its previous value (0 on first
            // use) to 0.
            CreateNewCharacterModel(eCharacterCode.E_LUKE);
            CreateNewCharacterModel(eCharacterCode.E_BANGO);
            CreateNewCharacterModel(eCharacterCode.E_NYEL);

            angle = 0f;
            UpdatePosition(angle);
            CharacterSelected(eCharacterCode.E_LUKE);
        }
        initialized = true;

        GameObject bg = GameObject.Find("StartCharacterSelect");
        // The double negation uses UnityEngine.Object's bool conversion, so a missing object skips
        // the deactivation.
        if (!!bg)
        {
            bg.SetActive(false);
        }
    }

    /// <summary>
    /// Must run after Start, since prevRenderSettings is created there. The UI is destroyed first,
    /// then every model's animation is stopped (StopAnim skips null models), then pooled models are
    /// handed back. Global render settings are restored last.
    /// </summary>
    public void Dispose()
    {
        Destroy(ui.gameObject);

        StopAnim(luke);
        StopAnim(nyel);
        StopAnim(bango);

        if (CharRes_Pool_OutGame.Instance != null)
        {
            // A pooled entry whose model is already gone is neither pushed back nor cleared.
            if (lukeResInfoFromPool != null)
            {
                if (lukeResInfoFromPool.CharModel != null)
                {
                    CharRes_Pool_OutGame.Instance.Push_CharRes(lukeResInfoFromPool.Character_Code, lukeResInfoFromPool);
                    lukeResInfoFromPool = null;
                }
            }
        }

        if (CharRes_Pool_OutGame.Instance != null && nyelResInfoFromPool != null)
        {
            if (nyelResInfoFromPool.CharModel != null)
            {
                CharRes_Pool_OutGame.Instance.Push_CharRes(nyelResInfoFromPool.Character_Code, nyelResInfoFromPool);
                nyelResInfoFromPool = null;
            }
        }

        if (CharRes_Pool_OutGame.Instance != null && bangoResInfoFromPool != null)
        {
            if (bangoResInfoFromPool.CharModel != null)
            {
                CharRes_Pool_OutGame.Instance.Push_CharRes(bangoResInfoFromPool.Character_Code, bangoResInfoFromPool);
                bangoResInfoFromPool = null;
            }
        }

        RenderSettings.ambientLight = prevRenderSettings.ambientLight;
        RenderSettings.flareFadeSpeed = prevRenderSettings.flareFadeSpeed;
        RenderSettings.flareStrength = prevRenderSettings.flareStrength;
        RenderSettings.fog = prevRenderSettings.fog;
        RenderSettings.fogColor = prevRenderSettings.fogColor;
        RenderSettings.fogDensity = prevRenderSettings.fogDensity;
        RenderSettings.fogEndDistance = prevRenderSettings.fogEndDistance;
        RenderSettings.fogMode = prevRenderSettings.fogMode;
        RenderSettings.fogStartDistance = prevRenderSettings.fogStartDistance;
        RenderSettings.haloStrength = prevRenderSettings.haloStrength;
        RenderSettings.skybox = prevRenderSettings.skybox;
    }

    /// <summary>
    /// Records the character and refreshes its description, status and buttons. In Buying mode the
    /// status comes from ownership: not owned gives None, owned and equipped gives Selected, and
    /// owned otherwise gives Have; owning Bango while Luke is equipped, for example, gives Have.
    /// Other modes always pass None with the final flag true.
    /// </summary>
    private void CharacterSelected(eCharacterCode characterCode)
    {
        selectedCharacter = characterCode;

        ui.ShowCharDesc(selectedCharacter);

        if (sceneMode == CharacterSelectMode.Buying)
        {
            PossessType charPossessStatus = PossessType.None;
            if (DummyDataManager.Instance.GameUser.GetCharPossessInfo((int)selectedCharacter))
            {
                if (InGameData.CharItemInfo.Character.Code == (int)selectedCharacter)
                {
                    charPossessStatus = PossessType.Selected;
                }
                else
                {
                    charPossessStatus = PossessType.Have;
                }
            }
            // The flag is true whenever the status' numeric value is non-zero.
            ui.ShowCharStatus(selectedCharacter, (int)charPossessStatus != 0);
            ui.ShowCharStatusBtn(selectedCharacter, charPossessStatus, false);
        }
        else
        {
            ui.ShowCharStatus(selectedCharacter, false);
            ui.ShowCharStatusBtn(selectedCharacter, PossessType.None, true);
        }
    }

    private void TurnOffLight()
    {
        // Called on every rotation, so no light stays on while the camera turns.
        lukeLight.SetActive(false);
        nyelLight.SetActive(false);
        bangoLight.SetActive(false);
    }

    private void UpdatePosition(float angle)
    {
        // Restarts the camera's tween from the old cameraAngle to angle on each call. A result of
        // ±360 is then folded to 0, the same orientation. For example, 240+120 tweens 240→360,
        // cameraAngle becomes 0, and the next left turn tweens 0→120.
        TweenRotation tween = characterCamera.GetComponent<TweenRotation>();
        // from has to be read from cameraAngle before the next line overwrites it.
        tween.from = new Vector3(0f, cameraAngle, 0f);
        cameraAngle = angle;
        tween.to = new Vector3(0f, cameraAngle, 0f);
        tween.ResetToBeginning();
        tween.enabled = true;
        tween.Play(true);

        if (cameraAngle >= 360f || cameraAngle <= -360f)
        {
            cameraAngle = 0f;
        }
    }

    public void ShowSelectedSequence()
    {
        // Picks the character facing the camera, lights it and starts its animation, then clears
        // preventDoubleClick. A negative angle first gets 360 added, so -120 becomes 240 (Bango)
        // and -240 becomes 120 (Nyel). Any angle not within GlobalVar.Epsilon of 0 or 120 falls
        // through to Bango.
        if (!initialized)
            return;

		float angle = (cameraAngle >= 0f) ? (cameraAngle) : (cameraAngle + 360f);

        if (angle.IsRangeOf(0f-GlobalVar.Epsilon, 0f+GlobalVar.Epsilon))
        {
            CharacterSelected(eCharacterCode.E_LUKE);
            lukeLight.SetActive(true);
            if (sceneMode == CharacterSelectMode.Buying)
            {
                // Coroutines are started by name because StopAnimSound stops them with
                // StopCoroutine(string), and Unity only stops coroutines that way if they were
                // started by name. Buying mode passes the pool entry; other modes pass the plain
                // model.
                Coroutine startAnimFromPool = StartCoroutine("PlaySelectedAnimation", lukeResInfoFromPool);
            }
            else
            {
                Coroutine startAnim = StartCoroutine("PlaySelectedAnimation", luke);
            }
        }
        else if (angle.IsRangeOf(120f - GlobalVar.Epsilon, 120f + GlobalVar.Epsilon))
        {
            CharacterSelected(eCharacterCode.E_NYEL);
            nyelLight.SetActive(true);
            if (sceneMode == CharacterSelectMode.Buying)
            {
                Coroutine startAnimFromPool = StartCoroutine("PlaySelectedAnimation", nyelResInfoFromPool);
            }
            else
            {
                Coroutine startAnim = StartCoroutine("PlaySelectedAnimation", nyel);
            }
        }
        else
        {
            CharacterSelected(eCharacterCode.E_BANGO);
            bangoLight.SetActive(true);
            if (sceneMode == CharacterSelectMode.Buying)
            {
                Coroutine startAnimFromPool = StartCoroutine("PlaySelectedAnimation", bangoResInfoFromPool);
            }
            else
            {
                Coroutine startAnim = StartCoroutine("PlaySelectedAnimation", bango);
            }
        }

        preventDoubleClick = false;
    }

    //대기 - > 승리
    IEnumerator PlaySelectedAnimation(GameObject character)
    {        
        // Scene-model variant. It plays the clip named in idleClip and starts both voices, waits
        // that clip's length less AnimFadeTime, then crossfades into clipName. It exits early for
        // a null character or a character without an Animation component.
        if (character == null)
            yield break;

        string clipName = String.Empty;
        string idleClip = String.Empty;

        //루크
        if (selectedCharacter == eCharacterCode.E_LUKE)
        {
            clipName = "MOTN_1000100_01_F_WAIT1_003";
            idleClip = "MOTN_1000100_01_F_FING1_196x";
        }
        //니엘
        else if (selectedCharacter == eCharacterCode.E_NYEL)
        {
            clipName = "MOTN_1000200_01_F_WAIT1_002";
            idleClip = "MOTN_1000200_01_F_FING1_196x";
        }
        //방고
        else
        {
            clipName = "MOTN_1000300_01_F_WAIT1_002";
            idleClip = "MOTN_1000300_01_F_FING1_196x";
        }

        Animation anim = character.GetComponent<Animation>();
        if (anim == null)
            yield break;

        bool play = anim.Play(idleClip);

        PlayVoice();
        // The AnimationState of the clip just started is passed in, so the timed voice follows
        // that clip's playback position.
        Coroutine voice = StartCoroutine("StartPlayerVoice", character.animation[idleClip]);

        // With AnimFadeTime at 0, a 3 s clip waits the full 3 s before the crossfade.
        yield return new WaitForSeconds(anim.GetClip(idleClip).length - AnimFadeTime);

        anim.CrossFade(clipName, AnimFadeTime);
    }

    //대기 - > 승리
    IEnumerator PlaySelectedAnimation(CharResInfo_OutGame charResInfoFromPool)
    {
        // Pool variant. The weapon type defaults by character (Luke ShieldAxe, Bango GreatAxe,
        // otherwise DualSword) and is replaced by the weapon table's type when Weapon_Code > 0.
        // That type indexes PlayerTotalSet.SetDatas: the first win clip plays, then the first
        // basic clip is crossfaded in once the win clip's length has passed.
        if (charResInfoFromPool == null)
            yield break;

        GameObject character = charResInfoFromPool.CharModel;
        if (character == null)
            yield break;

        PlayerTotalSet ptSet = character.GetComponent<PlayerTotalSet>();

        int weaponCode = charResInfoFromPool.Weapon_Code;

        eWeaponType WeaponType = eWeaponType.DualSword;

        //루크의 경우
        if (charResInfoFromPool.Character_Code == (int)eCharacterCode.E_LUKE)
            WeaponType = eWeaponType.ShieldAxe;
        else if (charResInfoFromPool.Character_Code == (int)eCharacterCode.E_BANGO)
            WeaponType = eWeaponType.GreatAxe;

        if (weaponCode > 0)
            WeaponType = DataManager.Instance.GetWeaponData_Code(weaponCode).Type;

        // These clips come from set data, so each is added to the model's Animation under its own
        // name before Play or CrossFade can find it by that name.
        AnimationClip clip = ptSet.SetDatas[(int)WeaponType].WinAnimation.AnimSetData[0].animation[0];
        ptSet.Model.animation.AddClip(clip, clip.name);
        bool play = ptSet.Model.animation.Play(clip.name);

        PlayVoice();
        Coroutine voice = StartCoroutine("StartPlayerVoice", ptSet.Model.animation[clip.name]);

        yield return new WaitForSeconds(clip.length - AnimFadeTime);

        clip = ptSet.SetDatas[(int)WeaponType].BasicAnimation.AnimSetData[0].animation[0];
        ptSet.Model.animation.AddClip(clip, clip.name);
        ptSet.Model.animation.CrossFade(clip.name, AnimFadeTime);
    }

    /// <summary>
    /// Plays one randomly chosen voice from the selected character's voice data once animState.time
    /// reaches startFrame/30 seconds, checking once per frame. For example, startFrame 45 starts
    /// the voice 1.5 s into the clip. It does nothing without a voice set or with effects disabled.
    /// </summary>
    IEnumerator StartPlayerVoice(AnimationState animState)
    {
		if (null != voiceSet && 
		    OptionManager.Instance._isEnabledEffect == true)
        {
            CharacterVoiceData data = null;
            // SoundSet is indexed one below GetCharaterIndex, so an index of 1 reads SoundSet[0].
            int charIndex = ECharacter.GetCharaterIndex(selectedCharacter) - 1;
            data = voiceSet.SoundSet[charIndex];
            if (data != null)
            {
                // The integer Random.Range excludes its upper bound, so dataIndex runs from 0 to
                // Length-1.
                int dataIndex = UnityEngine.Random.Range(0, data.audio.Length);
                bool playStarted = false;
                float startTime = data.startFrame / 30f;
                while (true)
                {
                    if (data.audio.Length > 0 && playStarted == false)
                    {
                        if (animState.time >= startTime)
                        {
                            audioSource.PlayOneShot(data.audio[dataIndex], data.volume);
                            yield break;
                        }
                    }
                    // Resumes next frame. The coroutine ends through the yield break after
                    // playing, or when StopAnimSound stops it by name.
                    yield return 0;
                }
            }
        }
    }

    public void RotateLeft()
    {
        // Turns the turntable one step of +120°. Presses are ignored until ShowSelectedSequence
        // clears the flag. The current character's sound and animation are stopped first, while
        // selectedCharacter still names it, and every light is switched off.
        if (preventDoubleClick)
            return;

        preventDoubleClick = true;

        StopAnimSound();

        ui.HidewCharStatus();
        // The rotation is deferred to the callback, so cameraAngle is read when HideCharDesc
        // invokes it rather than at the click.
        ui.HideCharDesc(() =>
        {
            UpdatePosition(cameraAngle + 120f);
        });
        TurnOffLight();
    }

    public void RotateRight()
    {
        // Mirrors RotateLeft with a -120° step. From 0 it tweens to -120, which
        // ShowSelectedSequence treats as 240 (Bango).
        if (preventDoubleClick)
            return;

        preventDoubleClick = true;

        StopAnimSound();

        ui.HidewCharStatus();
        ui.HideCharDesc(() =>
        {
            UpdatePosition(cameraAngle - 120f);
        });
        TurnOffLight();
    }

    private void PlayVoice()
    {
        // Sets audioSource.clip for the selected character and plays it only when effects are
        // enabled. A weapon type missing from that character's switch leaves the previous clip in
        // place; this includes MAX_, which SendCharacterEquip sets when no weapon is equipped.
        if (selectedCharacter == eCharacterCode.E_LUKE)
        {
            if (sceneMode == CharacterSelectMode.Buying &&
                (int)selectedCharacter == InGameData.CharItemInfo.Character.Code)
            {
                switch (InGameData.WeaponType)
                {
                    case eWeaponType.GreatSword:
                    case eWeaponType.GreatAxe:
                        audioSource.clip = lukeGreatSelected;
                        break;
                    case eWeaponType.ShieldSword:
                    case eWeaponType.ShieldAxe:
                        audioSource.clip = lukeShieldSelected;
                        break;
                }
            }
            else
            {
                audioSource.clip = lukeShieldSelected;
            }
        }
        else if (selectedCharacter == eCharacterCode.E_NYEL)
        {
            if (sceneMode == CharacterSelectMode.Buying &&
                (int)selectedCharacter == InGameData.CharItemInfo.Character.Code)
            {
                switch (InGameData.WeaponType)
                {
                    case eWeaponType.DualSword:
                    case eWeaponType.DualAxe:
                    case eWeaponType.DualKatar:
                        audioSource.clip = nyelDualSelected;
                        break;
                    case eWeaponType.ShieldSword:
                    case eWeaponType.ShieldAxe:
                        audioSource.clip = nyelShieldSelected;
                        break;
                }
            }
            else
            {
                audioSource.clip = nyelDualSelected;
            }
        }
        else
        {
            if (sceneMode == CharacterSelectMode.Buying &&
                (int)selectedCharacter == InGameData.CharItemInfo.Character.Code)
            {
                switch (InGameData.WeaponType)
                {
                    case eWeaponType.GreatSword:
                    case eWeaponType.GreatAxe:
                        audioSource.clip = bangoGreatSelected;
                        break;
                    case eWeaponType.DualSword:
                    case eWeaponType.DualAxe:
                        audioSource.clip = bangoDualSelected;
                        break;
                }
            }
            else
            {
                audioSource.clip = bangoGreatSelected;
            }
        }

		if (OptionManager.Instance._isEnabledEffect == true)
        {
            audioSource.Play();
        }
    }

    private void StopAnimSound()
    {
        // Silences the source and stops both name-started coroutines, then crossfades the selected
        // model back over 0.3 s.
        if (audioSource.isPlaying == true)
        {
            audioSource.Stop();
        }

        StopCoroutine("PlaySelectedAnimation");
        StopCoroutine("StartPlayerVoice");

        if (sceneMode == CharacterSelectMode.Buying)
        {
            // Buying mode repeats PlaySelectedAnimation's weapon-type choice and crossfades to the
            // first basic clip. It returns early when the pool entry or its model is missing,
            // which is the case for models built from the asset bundle.
            CharResInfo_OutGame _charResInfoFromPool;

            if (selectedCharacter == eCharacterCode.E_LUKE)
            {
                _charResInfoFromPool = lukeResInfoFromPool;
            }
            else if (selectedCharacter == eCharacterCode.E_NYEL)
            {
                _charResInfoFromPool = nyelResInfoFromPool;
            }
            else
            {
                _charResInfoFromPool = bangoResInfoFromPool;
            }

            if (_charResInfoFromPool == null)
                return;

            GameObject model = _charResInfoFromPool.CharModel;
            if (model == null)
                return;

            PlayerTotalSet ps = model.GetComponent<PlayerTotalSet>();

            int weaponCode = _charResInfoFromPool.Weapon_Code;

            eWeaponType weaponType = eWeaponType.DualSword;
            //루크의 경우
            if (selectedCharacter == eCharacterCode.E_LUKE)
                weaponType = eWeaponType.ShieldAxe;
            else if (selectedCharacter == eCharacterCode.E_BANGO)
                weaponType = eWeaponType.GreatAxe;

            if (weaponCode > 0)
                weaponType = DataManager.Instance.GetWeaponData_Code(weaponCode).Type;

            AnimationClip clip = ps.SetDatas[(int)weaponType].BasicAnimation.AnimSetData[0].animation[0];
            ps.Model.animation.AddClip(clip, clip.name);
            ps.Model.animation.CrossFade(clip.name, 0.3f);
        }
        else
        {
            // Other modes crossfade the scene model back to the same clip name
            // CreateNewCharacterModel started it on.
            GameObject gameObject;
            string animName = string.Empty;

            if (selectedCharacter == eCharacterCode.E_LUKE)
            {
                gameObject = luke;
                animName = "MOTN_1000100_01_F_WAIT1_003";
            }
            else if (selectedCharacter == eCharacterCode.E_NYEL)
            {
                gameObject = nyel;
                animName = "MOTN_1000200_01_F_WAIT1_002";
            }
            else
            {
                gameObject = bango;
                animName = "MOTN_1000300_01_F_WAIT1_002";
            }

            Animation anim = gameObject.GetComponent<Animation>();
            if (anim == null)
                return;

            anim.CrossFade(animName, 0.3f);
        }
    }

    private void SendCharacterEquip(int code)
    {
        //순간적으로 이전값을 Inventory에서 넣어줌.
        //아이템이 없는 경우 0으로 만듬.
        var _tmpobj = UIManager.Instance.Inventory.obj;
        // The current equipped code is stored on the Inventory before the request is sent, so it
        // is written even if the request then fails.
        if (null != _tmpobj )
        {
            Inventory _inventory = _tmpobj.GetComponent<Inventory>();
            if( null != _inventory ) 
                _inventory.preEquipedCharacterCode =
                InGameData.CharItemInfo.Character.Code;
        }
        
        // A null response returns without touching InGameData. Otherwise the equipped character
        // and every gear slot are rebuilt from the user's current character, and the top bar and
        // this scene's UI are refreshed.
        HttpGameServer.RequestEquipCharacter(code, (res) =>
        {
            if (res == null)
            {
                return;
            }

            // update local environment
            InGameData.CharItemInfo.Character.Code = code;
            InGameData.CurrentCharacterCSN = InGameData.CharItemInfo.Character.Code;

            CItem character = null;
            CCharacter curCharacter = DummyDataManager.Instance.GetMyCurrentCharater();


            InGameData.mainCharacterCode = curCharacter.ItemCode;
            InGameData.mainCharacterLev = curCharacter.ItemLevel;

            curCharacter.m_byEquip = 1;

            InGameData.CharItemInfo.Character.Level = curCharacter.ItemLevel;
            InGameData.CharItemInfo.Character.Exp = curCharacter.ItemExp;

            UITopBar.Instance.UpdateCharacterInfo();

            // Each slot follows the same rule: an ISN above 0 is looked up in the matching
            // inventory and its code, level and options are copied, while 0 or less clears the
            // code and level. A missing weapon also sets WeaponType to MAX_.
            if (0 < curCharacter.m_nWeaponISN)
            {
                character = DummyDataManager.Instance.GameUser.GetWeaponInven[curCharacter.m_nWeaponISN];
                InGameData.CharItemInfo.Weapon.Code = character.ItemCode;
                InGameData.CharItemInfo.Weapon.Level = character.ItemLevel;
                InGameData.CharItemInfo.Weapon.OptionDataArray = character.OptionDataArray;
                InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code(character.ItemCode).Type;
            }
            else
            {
                InGameData.CharItemInfo.Weapon.Code = 0;
                InGameData.CharItemInfo.Weapon.Level = 0;
                InGameData.WeaponType = eWeaponType.MAX_;
            }

            if (0 < curCharacter.m_nBodyISN)
            {
                character = DummyDataManager.Instance.GameUser.GetArmorInven[curCharacter.m_nBodyISN];
                InGameData.CharItemInfo.Body.Code = character.ItemCode;
                InGameData.CharItemInfo.Body.Level = character.ItemLevel;
                InGameData.CharItemInfo.Body.OptionDataArray = character.OptionDataArray;
            }
            else
            {
                InGameData.CharItemInfo.Body.Code = 0;
                InGameData.CharItemInfo.Body.Level = 0;
            }

            if (0 < curCharacter.m_nHelmetISN)
            {
                character = DummyDataManager.Instance.GameUser.GetArmorInven[curCharacter.m_nHelmetISN];
                InGameData.CharItemInfo.Helmet.Code = character.ItemCode;
                InGameData.CharItemInfo.Helmet.Level = character.ItemLevel;
                InGameData.CharItemInfo.Helmet.OptionDataArray = character.OptionDataArray;
            }
            else
            {
                InGameData.CharItemInfo.Helmet.Code = 0;
                InGameData.CharItemInfo.Helmet.Level = 0;
            }

            if (0 < curCharacter.m_nGlovesISN)
            {
                character = DummyDataManager.Instance.GameUser.GetArmorInven[curCharacter.m_nGlovesISN];
                InGameData.CharItemInfo.Gloves.Code = character.ItemCode;
                InGameData.CharItemInfo.Gloves.Level = character.ItemLevel;
                InGameData.CharItemInfo.Gloves.OptionDataArray = character.OptionDataArray;
            }
            else
            {
                InGameData.CharItemInfo.Gloves.Code = 0;
                InGameData.CharItemInfo.Gloves.Level = 0;
            }

            if (0 < curCharacter.m_nShoesISN)
            {
                character = DummyDataManager.Instance.GameUser.GetArmorInven[curCharacter.m_nShoesISN];
                InGameData.CharItemInfo.Shoes.Code = character.ItemCode;
                InGameData.CharItemInfo.Shoes.Level = character.ItemLevel;
                InGameData.CharItemInfo.Shoes.OptionDataArray = character.OptionDataArray;
            }
            else
            {
                InGameData.CharItemInfo.Shoes.Code = 0;
                InGameData.CharItemInfo.Shoes.Level = 0;
            }

            if (0 < curCharacter.m_nAccessoryISN)
            {
                character = DummyDataManager.Instance.GameUser.GetAccessoryInven[curCharacter.m_nAccessoryISN];
                InGameData.CharItemInfo.Accessory.Code = character.ItemCode;
                InGameData.CharItemInfo.Accessory.Level = character.ItemLevel;
                InGameData.CharItemInfo.Accessory.OptionDataArray = character.OptionDataArray;
            }
            else
            {
                InGameData.CharItemInfo.Accessory.Code = 0;
                InGameData.CharItemInfo.Accessory.Level = 0;
            }

            // update environment
            if (null != UIManager.Instance.Top.obj)
            {
                UITopBar.Instance.setCurrentCharacterStamina();
            }

            // Re-run so the Buying-mode status is recomputed against the newly equipped code.
            CharacterSelected(selectedCharacter);
            GameClient.Instance._isSlectCharacter = false;
        });
    }

    // Buying function

    public void BuyCharacter()
    {
        // Uses the selected character's level-1 data for price and item code. Without enough gold,
        // only a message is shown, and its confirm action starts DataManager's coStoreGold
        // coroutine.
        CharacterData_TorraLor characterData = DataManager.Instance.GetCharacterData((int)selectedCharacter, 1);

        string msg = string.Empty;
        if (!UIShopManager.Instance.IsEnoughGold(characterData.Price))
        {
            string notEnoughGold = string.Format(LoginStringTable.Get("11001"), LoginStringTable.Get("114105"));//"{0}가 부족합니다."
            MessageBox.Show(null, notEnoughGold, true, () =>
            {
                IIndicator ii = IndicatorManager.StartIndicatorLifeTime(0.01f, string.Empty, false, true);
                Coroutine exchange = StartCoroutine(DataManager.Instance.coStoreGold());
            }, MessageBox.PopupDepth.RefPrefab);
            return;
        }
        //말줄임 처리
        msg = string.Format(StringTable.Get("117028"), characterData.Name, StringTable.Get("117029"));

        // Nothing is sent until the dialog is confirmed. On a non-null response, the character is
        // added to the local user, the price is taken off local gold, the gold label is updated
        // and the status is recomputed.
        MessageBox.Show(null, msg, true, () =>
        {
            HttpGameServer.RequestShopBuy(characterData.ItemCode, (res) =>
            {
                if (res == null)
                {
                    return;
                }

                DummyDataManager.Instance.GameUser.AddCharacter(res.giveItemCode, new CCharacter(res.giveISN, res.giveItemCode, res.level));
                DummyDataManager.Instance.GameUser.m_nGold -= characterData.Price;
                UITopBar.Instance.UpdateGoldLabel(DummyDataManager.Instance.GameUser.m_nGold);
                CharacterSelected(selectedCharacter);
            }, false);
        }, () => 
        {
            //dummy 취소 버튼을 누를경우. 팝업만 닫음.
        }, MessageBox.PopupDepth.RefPrefab);
    }

    public void SelectCharacter()
    {
        // Equips whichever character is currently selected; the local state changes only when the
        // server answers.
        SendCharacterEquip((int)selectedCharacter);
    }

    public void CreateCharacter()
    {
        // Ignored while a rotation is in progress. A selectedCharacter outside the three cases
        // leaves code at -1 and sends nothing.
        if (preventDoubleClick == true)
            return;

        int code = -1; // wrong data.
        switch (selectedCharacter)
        {
            case eCharacterCode.E_LUKE:
                code = 0; // character db's field index
                break;
            case eCharacterCode.E_NYEL:
                code = 1; // character db's field index
                break;
            case eCharacterCode.E_BANGO:
                code = 2; // character db's field index
                break;
        }
        if(code == -1) return;
        HttpGameServer.RequestMakeCharacter(code, (res) =>
        {
            if (res == null)
            {
                return;
            }
            // Only Android and iPhone are told apart; every other platform, the editor included,
            // reports "winphone".
            string deviceOS;
            if (Application.platform == RuntimePlatform.Android)
            {
                deviceOS = "aos";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                deviceOS = "ios";
            }
            else
            {
                deviceOS = "winphone";
            }

            // Only after the second request succeeds is the character recorded in InGameData, the
            // scene left through GoOutGame and the UI destroyed.
            HttpGameServer.RequestPlayerLoginAll(GameClient.Instance.CertValue, deviceOS, (res2) =>
            {
                if (res2 == null)
                {
                    return;
                }

                InGameData.CharItemInfo.Character.Code = (int)selectedCharacter;
                InGameData.CurrentCharacterCSN = InGameData.CharItemInfo.Character.Code;

                GameClient.Instance.GoOutGame();
                Destroy(ui.gameObject);

                DummyDataManager.Instance.setSnsConncetion();
            });
        });
    }


    //캐릭터를 선택하기 위한 캐릭터 생성
    private void CreateSelectableCharacterModel(eCharacterCode charCode)
    {
        // Builds one Buying-mode model. The slot's old model is destroyed, then the pool is asked
        // for a model dressed with the user's equipped items; a pooled model starts its idle clip,
        // otherwise a base model is instantiated from the asset bundle. The result is stored,
        // renamed, stripped of its six attachment nodes and placed in its slot at the slot's
        // scale.
        StringBuilder modelAssetFileFullName = new StringBuilder();

        Vector3 charScale = Vector3.one;

        GameObject characterModel = null;
        Transform modelParent = null;

        // 1. 풀에서 캐릭터를 가져오는 로직을 처리한다.
        CharResInfo_OutGame localCharResInfo = null;
        bool successChangeCharModel = false;

        switch (charCode)
        {
            case eCharacterCode.E_LUKE:
                modelAssetFileFullName.Append(UISelectCharacterManager.LukeFileName);
                charScale = new Vector3(1f, 1f, 1f);
                characterModel = luke;
                modelParent = lukePosition;
                break;
            case eCharacterCode.E_NYEL:
                modelAssetFileFullName.Append(UISelectCharacterManager.NyelFileName);
                charScale = new Vector3(0.98f, 0.98f, 0.98f);
                characterModel = nyel;
                modelParent = nyelPosition;
                break;
            case eCharacterCode.E_BANGO:
                modelAssetFileFullName.Append(UISelectCharacterManager.BangoFileName);
                charScale = new Vector3(0.93f, 0.93f, 0.93f);
                characterModel = bango;
                modelParent = bangoPosition;
                break;
        }

        // DestroyImmediate removes the old model within this call rather than at the end of the
        // frame.
        if (characterModel != null)
            DestroyImmediate(characterModel);

        successChangeCharModel = false;
        localCharResInfo = null;

        if (CharRes_Pool_OutGame.Instance == null)
        {
            // gameobject prefab
            UnityEngine.Object bundleObject = AssetBundleManager.Instance.GetUI(UISelectCharacterManager.AssetFileName);
        }

        // 2-4. CharRes Pool 사용.
        if (CharRes_Pool_OutGame.Instance != null)
        {
            // GetCharResInfo fills this entry through ref with the items equipped on the
            // character, and Pull_CharRes returns a pooled entry or null.
            CharResInfo_OutGame tempCharResInfo = new CharResInfo_OutGame();
            tempCharResInfo.Character_Code = (int)charCode;
            CharResInfo_OutGame objCharResInfo = tempCharResInfo;

            // 3-1. Inventory에서 장착된 아이템들을 설정해주고
            DummyDataManager.Instance.GameUser.GetCharResInfo(ref objCharResInfo);

            // 4. CharacterPool에서 꺼내온다.
            CharResInfo_OutGame objCharResPoolInfo = CharRes_Pool_OutGame.Instance.Pull_CharRes(objCharResInfo);
            if (objCharResPoolInfo != null)
            {
                if (objCharResPoolInfo.CharModel != null)
                {
                    successChangeCharModel = true;
                    characterModel = objCharResPoolInfo.CharModel;
                    localCharResInfo = objCharResPoolInfo;

                    PlayAnim(characterModel, PlayerBasicAnimationSetData.Type.Idle, localCharResInfo);
                }
            }
        }// if (CharRes_Pool_OutGame.Instance != null)

        // 5. CharacterPool에서 꺼내오지 못했다면 이전 로직을 사용한다.
        if (successChangeCharModel == false)
        {
            characterModel = (Instantiate(AssetBundleManager.Instance.GetCharModelBase(modelAssetFileFullName.ToString(), charCode)) as GameObject);
        }

        // For an asset-bundle model, localCharResInfo is still null, so the pool field is null and
        // the Buying-mode coroutines, StopAnimSound and Dispose all skip that character.
        switch (charCode)
        {
            case eCharacterCode.E_LUKE:
                lukeResInfoFromPool = localCharResInfo;
                lukeCharacterResPooled = successChangeCharModel;
                luke = characterModel;
                break;
            case eCharacterCode.E_NYEL:
                nyelResInfoFromPool = localCharResInfo;
                nyelCharacterResPooled = successChangeCharModel;
                nyel = characterModel;
                break;
            case eCharacterCode.E_BANGO:
                bangoResInfoFromPool = localCharResInfo;
                bangoCharacterResPooled = successChangeCharModel;
                bango = characterModel;
                break;
        }

        string modelName = ECharacter.GetCharaterFullName(charCode);
        if (modelName != null)
        {
            characterModel.name = string.Format("#Main[{0}]", modelName);
        }

        // Each node is looked up on the model itself and must exist, because a null Find result
        // throws on .gameObject.
        characterModel.transform.Find("con_Head_unequip").gameObject.SetActive(false);
        characterModel.transform.Find("con_Head_equip").gameObject.SetActive(false);
        characterModel.transform.Find("con_Weapon_equip_L").gameObject.SetActive(false);
        characterModel.transform.Find("con_Weapon_unequip_L").gameObject.SetActive(false);
        characterModel.transform.Find("con_Weapon_equip_R").gameObject.SetActive(false);
        characterModel.transform.Find("con_Weapon_unequip_R").gameObject.SetActive(false);

        characterModel.transform.parent = modelParent;
        characterModel.transform.localPosition = Vector3.zero;
        characterModel.transform.localRotation = new Quaternion(0.0f, 180f, 0.0f, 0);
        characterModel.transform.localScale = charScale;
    }

    //기존 캐릭터를 선택하기 위한 캐릭터 생성
    private void CreateNewCharacterModel(eCharacterCode charCode)
    {
        // Used outside Buying mode. It adopts models already in the scene, found by an object name
        // equal to the file name, starts each on its own wait clip, and moves it onto its slot at
        // the slot's scale; no pool entry is involved.
        GameObject characterModel = null;
        Transform modelParent = null;

        Vector3 charScale = Vector3.one;
        switch (charCode)
        {
            case eCharacterCode.E_LUKE:
                characterModel = GameObject.Find(UISelectCharacterManager.LukeFileName);
                characterModel.GetComponent<Animation>().Play("MOTN_1000100_01_F_WAIT1_003");
                charScale = new Vector3(1f, 1f, 1f);
                modelParent = lukePosition;
                luke = characterModel;
                break;
            case eCharacterCode.E_NYEL:
                characterModel = GameObject.Find(UISelectCharacterManager.NyelFileName);
                characterModel.GetComponent<Animation>().Play("MOTN_1000200_01_F_WAIT1_002");
                charScale = new Vector3(0.98f, 0.98f, 0.98f);
                modelParent = nyelPosition;
                nyel = characterModel;
                break;
            case eCharacterCode.E_BANGO:
                characterModel = GameObject.Find(UISelectCharacterManager.BangoFileName);
                characterModel.GetComponent<Animation>().Play("MOTN_1000300_01_F_WAIT1_002");
                charScale = new Vector3(0.93f, 0.93f, 0.93f);
                modelParent = bangoPosition;
                bango = characterModel;
                break;
        }

        characterModel.transform.parent = modelParent;
        characterModel.transform.localPosition = Vector3.zero;
        characterModel.transform.localRotation = new Quaternion(0.0f, 180.0f, 0.0f, 0);
        characterModel.transform.localScale = charScale;
    }

    private void PlayAnim(GameObject model, PlayerBasicAnimationSetData.Type _animType, CharResInfo_OutGame charResInfoFromPool)
    {
        // Plays one clip from the basic set, indexed by _animType, for a weapon type chosen as in
        // PlaySelectedAnimation. Here Character_Code is compared against numeric literals rather
        // than eCharacterCode values.
        GameObject gameObject = model;
        PlayerTotalSet ptSet = gameObject.GetComponent<PlayerTotalSet>();

        int weaponCode = charResInfoFromPool.Weapon_Code;

        eWeaponType WeaponType = eWeaponType.DualSword;

        //루크의 경우
        if (charResInfoFromPool.Character_Code == 1000100)
            WeaponType = eWeaponType.ShieldAxe;
        else if (charResInfoFromPool.Character_Code == 1000300)
            WeaponType = eWeaponType.GreatAxe;

        if (weaponCode > 0)
            WeaponType = DataManager.Instance.GetWeaponData_Code(weaponCode).Type;

        AnimationClip clip = ptSet.SetDatas[(int)WeaponType].BasicAnimation.AnimSetData[(int)_animType].animation[0];
        ptSet.Model.animation.AddClip(clip, clip.name);
        bool play = ptSet.Model.animation.Play(clip.name);
    }

    private void StopAnim(GameObject model)
    {
        // Stops every clip on the PlayerTotalSet's model, and does nothing for a null model.
        if (model == null)
        {
            return;
        }

        PlayerTotalSet ptSet = model.GetComponent<PlayerTotalSet>();
        ptSet.Model.animation.Stop();
    }
}

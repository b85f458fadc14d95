/*
 * Keeps two tables of bundle entries keyed by bundle name: one read from the list built into the
 * client, and one for the patch list, which is a JSON copy of the built-in list until a downloaded
 * list replaces it. The patch coroutine runs the server list, patch list and file downloaders in
 * turn, then reads the downloaded list. For each entry it fetches the compressed bundle only when
 * the patch version is above the build's, and writes it under persistentDataPath. Load and unload
 * coroutines for each game mode build bundle names from a root, a category and enum codes, and run
 * LoadBundleProc or UnloadBundleProc one after another. Getters look for a loaded bundle by name
 * in the patch table, then the built-in table, then BundleInfos, and fall back to Resources.Load.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The state of AssetBundleManager (patch progress, the bundle tables), the patch itself, the
/// bundle sets of the game modes and the prefab getters.
/// Bundles are named by their category under /Resources (e.g. /Resources/Armor/E_LUKE); a getter
/// looks for the asset in the loaded bundles and falls back to Resources when no loaded bundle
/// has it.
/// </summary>
public partial class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// The CDN's server list: where the patch files are.
    /// </summary>
    public class ServerList
    {
        public string PatchServerURL = string.Empty;
    }

    /// <summary>
    /// The member names go into both the basic ability bundle name and the asset name. Dash gives
    /// "/Resources/BasicAbility/{hero}_{family}_Dash", so renaming a member changes which bundle
    /// and asset are looked up.
    /// </summary>
    public enum BasicAbility
    {
        BasicAnim,
        Dash,
        Combo,
    }

    private const string AssetBundleExt = ".unity3d";
    /// <summary>
    /// Appended both to the download address and to the local path of a downloaded bundle, so the
    /// fetched file and the written file share the same name.
    /// </summary>
    private const string CompressionExt = ".lzma";
    /// <summary>
    /// Read from dataPath/Raw when Awake runs.
    /// </summary>
    private const string BuildInnerPatchInfoFileName = "PatchInfo.json";

    private const string CATEGORY_SKILL_ICON_KEY = "SkillIcon";
    private const string CATEGORY_HOME_KEY = "Home";
    private const string CATEGORY_BTN_KEY = "Btn";

    /// <summary>
    /// Every bundle name starts with this root, leading slash included. MakeFilePath trims that
    /// slash before joining, so "/Resources/Pet" with CompressionExt becomes persistentDataPath +
    /// "/Resources/Pet.lzma".
    /// </summary>
    private const string BUNDLE_ROOT = "/Resources/";

    private static AssetBundleManager _instance;
    /// <summary>
    /// An existing manager in the scene is found first. A new object carrying a manager is made
    /// only when none is found; AddComponent runs its Awake, which keeps that object across scene
    /// loads.
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
                if (_instance == null)
                {
                    GameObject obj = new GameObject("AssetBundleManager");
                    _instance = obj.AddComponent<AssetBundleManager>();
                }
            }
            return _instance;
        }
    }

    #region State

    /// <summary>
    /// Base address that each bundle name and CompressionExt are appended to in the download loop.
    /// When it is empty, FileDownloader is not started.
    /// </summary>
    public string DownloadURL = string.Empty;
    public string ServerlistDownloadURL = string.Empty;
    /// <summary>
    /// Holds the request in flight during the bundle downloads; set back to null once the loop has
    /// gone through every entry.
    /// </summary>
    public WWW DownloadWWW = null;
    public ServerList MyServerList = null;

    public bool Done = false;
    public bool downloadCompleted = false;
    /// <summary>
    /// Starts true, while downloadCompleted and patchInfoCompleted start false. Patch and
    /// PatchProc_New reset the download flags before work begins.
    /// </summary>
    public bool decompressingCompleted = true;
    /// <summary>
    /// Set after the downloaded patch list, when there is one, has been read, and before any bundle
    /// download starts.
    /// </summary>
    public bool patchInfoCompleted = false;

    /// <summary>
    /// Progress shown during the patch: the current bundle name, an "i / count" string and a
    /// fraction from 0 to 1.
    /// </summary>
    public string StateMessage = string.Empty;
    public string StateFileCountStr = string.Empty;
    public float statePercent = 0f;
    public string DownloadBundleState = string.Empty;
    public string CurrentDownloadBundleName = string.Empty;

    public PatchInfo.BaseInfo BaseInfo = null;
    /// <summary>
    /// The table checked last by GetLoadedAssetBundle. UnloadAllAssetBundles_New unloads its
    /// entries through UnloadBundleProc_Legacy.
    /// </summary>
    public Dictionary<string, PatchInfo.BundleInfo> BundleInfos = new Dictionary<string, PatchInfo.BundleInfo>();

    /// <summary>
    /// patchInfo is the list in force and buildInnerPatchInfo the one built into the client. Each
    /// has a name-keyed table made by MakeTable, which must be rebuilt whenever its list is
    /// replaced, or lookups by name see stale entries.
    /// </summary>
    private PatchInfo patchInfo = new PatchInfo();
    private PatchInfo buildInnerPatchInfo = new PatchInfo();
    private Dictionary<string, PatchInfo.AssetBundlePatchInfo> assetBundleInfos = new Dictionary<string, PatchInfo.AssetBundlePatchInfo>();
    private Dictionary<string, PatchInfo.AssetBundlePatchInfo> buildInnerAssetBundleInfos = new Dictionary<string, PatchInfo.AssetBundlePatchInfo>();

    private Decompressor decompressor = null;

    /// <summary>
    /// Names of the enemy bundles loaded last, kept so UnLoadEnemyBundlesProc and the enemy getters
    /// reach the same bundles. They are empty before any load and again after an unload.
    /// </summary>
    private string currentEnemyBasicBundleName = string.Empty;
    private string currentEnemyChapterBundleName = string.Empty;

    #endregion

    /// <summary>
    /// Only the first manager becomes the instance, but every manager object is kept across scene
    /// loads. The built-in list is read here, so both tables exist before any patch or getter runs.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;

        DontDestroyOnLoad(gameObject);
        LoadBuildInnerPatchInfo();
    }

    /// <summary>
    /// The bundle list built into the client (dataPath/Raw/PatchInfo.json). Until a patch brings
    /// its own list, the patch's table holds the same entries.
    /// </summary>
    void LoadBuildInnerPatchInfo()
    {
        // When the file is missing or does not parse, the empty PatchInfo from the field
        // initialiser stays and its table is empty.
        string path = Path.Combine(Path.Combine(Application.dataPath, "Raw"), BuildInnerPatchInfoFileName);
        if (File.Exists(path))
        {
            PatchInfo info = JsonParse.Deserialize<PatchInfo>(File.ReadAllText(path));
            if (info != null)
                buildInnerPatchInfo = info;
        }

        buildInnerAssetBundleInfos = MakeTable(buildInnerPatchInfo);
        // Skipped when the patch list already has entries, so a patch list set before this runs is
        // not overwritten by the built-in one.
        if (patchInfo.assetBundleInfos.Count == 0)
        {
            // Round-tripping through JSON gives separate entry objects. Flags later set on patch
            // entries, such as downloaded or loaded, therefore do not change the built-in entries.
            patchInfo = JsonParse.Deserialize<PatchInfo>(JsonParse.Serialize(buildInnerPatchInfo));
            assetBundleInfos = MakeTable(patchInfo);
        }
    }

    /// <summary>
    /// Later entries with the same bundle name replace earlier ones, so a name listed twice leaves
    /// only its last entry in the table.
    /// </summary>
    static Dictionary<string, PatchInfo.AssetBundlePatchInfo> MakeTable(PatchInfo info)
    {
        Dictionary<string, PatchInfo.AssetBundlePatchInfo> table = new Dictionary<string, PatchInfo.AssetBundlePatchInfo>();
        foreach (PatchInfo.AssetBundlePatchInfo entry in info.assetBundleInfos)
        {
            table[entry.assetBundleName] = entry;
        }
        return table;
    }

    /// <summary>
    /// Path of a bundle's file (unpacked or compressed) under persistentDataPath.
    /// </summary>
    string MakeFilePath(string assetBundleName, string ext)
    {
        return Application.persistentDataPath + "/" + assetBundleName.TrimStart('/') + ext;
    }

    /// <summary>
    /// True when both the patch and the build know the bundle.
    /// </summary>
    bool VerifyAssetBundleInfo(string assetBundleName)
    {
        return assetBundleInfos.ContainsKey(assetBundleName) && buildInnerAssetBundleInfos.ContainsKey(assetBundleName);
    }

    #region Patch

    /// <summary>
    /// Starts the patch: download (PatchProc_New) and unpacking (DecompressProc) run side by side;
    /// downloadCompleted and decompressingCompleted tell when each is over.
    /// </summary>
    public void Patch()
    {
        // Cleared here, before the coroutine starts, so a caller polling downloadCompleted right
        // after Patch does not see the previous patch's true.
        downloadCompleted = false;
        StartCoroutine(PatchStarter());
    }

    IEnumerator PatchProc_New()
    {
        downloadCompleted = false;
        patchInfoCompleted = false;

        yield return StartCoroutine(ServerListDownloader());
        yield return StartCoroutine(PatchInfoDownloader());
        // Like the two downloaders before it, the file list has nothing to fetch with no patch address.
        if (!string.IsNullOrEmpty(DownloadURL))
            yield return StartCoroutine(FileDownloader());

        // Path of the downloaded patch list under persistentDataPath, built from two lookup
        // strings used as a name and an extension. When that file is missing or unreadable, the
        // current list and table stay in force.
        string patchInfoPath = MakeFilePath(StaticHolders.StringLookup.GetString2(186718), StaticHolders.StringLookup.GetString2(214386));
        if (File.Exists(patchInfoPath))
        {
            PatchInfo downloaded = JsonParse.Deserialize<PatchInfo>(File.ReadAllText(patchInfoPath));
            if (downloaded != null)
            {
                patchInfo = downloaded;
                // The table is rebuilt so later lookups by name see the downloaded entries and not
                // the copied built-in ones.
                assetBundleInfos = MakeTable(patchInfo);
            }
        }
        patchInfoCompleted = true;

        // Only the bundles whose patch version is above the build's are downloaded; the others
        // are taken from the build.
        int count = patchInfo.assetBundleInfos.Count;
        for (int i = 0; i < count; i++)
        {
            PatchInfo.AssetBundlePatchInfo info = patchInfo.assetBundleInfos[i];
            // At i = 2 of 10 the screen shows "3 / 10" and 0.2. The fraction counts the entries
            // already passed, so it reaches 1 only after the loop.
            StateFileCountStr = string.Format("{0} / {1}", i + 1, count);
            StateMessage = info.assetBundleName;
            statePercent = (float)i / count;

            PatchInfo.AssetBundlePatchInfo innerInfo;
            // Versions are compared as integers after Convert.ToInt32. With build 3 and patch 3
            // the built-in bundle is kept; with build 3 and patch 4 it is downloaded. A bundle
            // that the build does not list is always downloaded.
            if (buildInnerAssetBundleInfos.TryGetValue(info.assetBundleName, out innerInfo)
                && Convert.ToInt32(innerInfo.version) >= Convert.ToInt32(info.version))
            {
                // The flag is set on the build's entry, not on the patch list's entry of the same
                // name.
                innerInfo.downloaded = true;
                continue;
            }

            // The bundle name keeps its leading slash here, so DownloadURL is joined to it
            // directly: DownloadURL + "/Resources/Pet.lzma".
            DownloadWWW = new WWW(DownloadURL + info.assetBundleName + CompressionExt);
            yield return DownloadWWW;

            if (DownloadWWW.error != null)
            {
                // The error goes to ServerConnetCheck with a handler that clears the cache and
                // restarts the app. The patch then stops, so downloadCompleted stays false and the
                // remaining entries are not fetched.
                ServerConnetCheck.ConnetError(DownloadWWW.error, () => { bool isSuccess = Caching.CleanCache(); IxvaVelDraveLioHandler.Instance.Restart_App(); });
                yield break;
            }

            string compressionFileName = MakeFilePath(info.assetBundleName, CompressionExt);
            // Bundle names hold folders, such as Resources/Enemy/..., which must exist before the
            // file can be written.
            Directory.CreateDirectory(Path.GetDirectoryName(compressionFileName));
            File.WriteAllBytes(compressionFileName, DownloadWWW.bytes);
            info.downloaded = true;
        }

        DownloadWWW = null;
        statePercent = 1f;
        // Set only after every entry was either taken from the build or written to disk.
        downloadCompleted = true;
    }

    IEnumerator DecompressProc()
    {
        yield return StartCoroutine(PatchCompletionWatcher());
    }

    /// <summary>
    /// Checks the downloaded file's hash, unpacks it and opens the bundle, as DownloadFileProc
    /// does.
    /// </summary>
    IEnumerator DecompressAndCreateAssetBundle(string assetBundleName, Action inComplete)
    {
        return DownloadFileProc(assetBundleName, inComplete);
    }

    #endregion

    #region Unload

    public IEnumerator UnloadAllAssetBundles()
    {
        yield return StartCoroutine(UnloadAllAssetBundles_New(null));
    }

    /// <summary>
    /// Unloads every bundle of both tables, with the objects taken from them.
    /// </summary>
    public IEnumerator UnloadAllAssetBundles_New(Action inComplete)
    {
        // Keys are copied into a new list first, because changing a dictionary during a foreach
        // over it throws, and unload coroutines run between the loop's steps. Only the patch table
        // and BundleInfos are walked here.
        foreach (string name in new List<string>(assetBundleInfos.Keys))
        {
            yield return StartCoroutine(UnloadBundleProc(name, true));
        }

        foreach (string name in new List<string>(BundleInfos.Keys))
        {
            yield return StartCoroutine(UnloadBundleProc_Legacy(name, true));
        }

        if (inComplete != null)
            inComplete();
    }

    /// <summary>
    /// Unloads a bundle loaded by LoadBundleProc_New (the cache-loaded table).
    /// </summary>
    IEnumerator UnloadBundleProc_New(string name, Boolean _unLoadAllLoadedObjects)
    {
        return UnloadBundleProc_Legacy(name, _unLoadAllLoadedObjects);
    }

    #endregion

    #region Bundle names

    /// <summary>
    /// Enum names form the paths: E_LUKE gives "/Resources/Armor/E_LUKE". Renaming an enum member
    /// changes which bundle is looked up.
    /// </summary>
    string GetArmorBundleName(eCharacterCode _charCode)
    {
        return BUNDLE_ROOT + "Armor/" + _charCode;
    }

    string GetWeaponBundleName(eWeaponType _weaponType)
    {
        return BUNDLE_ROOT + "Weapon/" + _weaponType;
    }

    string GetCharModelBaseBundleName(eCharacterCode _charCode)
    {
        return BUNDLE_ROOT + "CharModelBase/" + _charCode;
    }

    string GetBasicAbilityBundleName(eCharacterCode _charCode, eRootWeaponType _rootWeaponType, BasicAbility _ability)
    {
        // Hero H, family F and Dash give "/Resources/BasicAbility/H_F_Dash". GetBasicAbility uses
        // the same "H_F_Dash" as the asset name inside it.
        return BUNDLE_ROOT + "BasicAbility/" + _charCode + "_" + _rootWeaponType + "_" + _ability;
    }

    string GetSkillBundleName(eCharacterCode _charCode, eRootWeaponType _rootWeaponType)
    {
        return BUNDLE_ROOT + "Skill/" + _charCode + "_" + _rootWeaponType;
    }

    string GetQuestAnimationBundleName(eCharacterCode _charCode, eWeaponType _weaponType)
    {
        return BUNDLE_ROOT + "QuestAnimation/" + _charCode + "_" + _weaponType;
    }

    #endregion

    #region Bundle sets

    IEnumerator LoadCharModelBaseBundleProc(eCharacterCode _charCode)
    {
        yield return StartCoroutine(LoadBundleProc(GetCharModelBaseBundleName(_charCode), null, false));
    }

    IEnumerator UnLoadCharModelBaseBundleProc(eCharacterCode _charCode, bool _unLoadAllLoadedObjects)
    {
        yield return StartCoroutine(UnloadBundleProc(GetCharModelBaseBundleName(_charCode), _unLoadAllLoadedObjects));
    }

    public IEnumerator LoadBasicAbilityBundleProc(eCharacterCode _charCode, eRootWeaponType _rootWeaponType, BasicAbility _ability, Action inComplete = null, bool UseLocalWWW = false)
    {
        yield return StartCoroutine(LoadBundleProc(GetBasicAbilityBundleName(_charCode, _rootWeaponType, _ability), inComplete, UseLocalWWW));
    }

    IEnumerator UnLoadBasicAbilityBundleProc(eCharacterCode _charCode, eRootWeaponType _rootWeaponType, BasicAbility _ability, bool _unLoadAllLoadedObjects)
    {
        yield return StartCoroutine(UnloadBundleProc(GetBasicAbilityBundleName(_charCode, _rootWeaponType, _ability), _unLoadAllLoadedObjects));
    }

    IEnumerator LoadSkillBundleProc(eCharacterCode _charCode, eRootWeaponType _rootWeaponType)
    {
        yield return StartCoroutine(LoadBundleProc(GetSkillBundleName(_charCode, _rootWeaponType), null, false));
    }

    IEnumerator UnLoadSkillBundleProc(eCharacterCode _charCode, eRootWeaponType _rootWeaponType, bool _unLoadAllLoadedObjects)
    {
        yield return StartCoroutine(UnloadBundleProc(GetSkillBundleName(_charCode, _rootWeaponType), _unLoadAllLoadedObjects));
    }

    IEnumerator LoadPassiveBundleProc()
    {
        // Passive and Pet are single bundles, not split by hero.
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "Passive", null, false));
    }

    IEnumerator UnLoadPassiveBundleProc(bool _unLoadAllLoadedObjects)
    {
        yield return StartCoroutine(UnloadBundleProc(BUNDLE_ROOT + "Passive", _unLoadAllLoadedObjects));
    }

    IEnumerator LoadPetBundleProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "Pet", null, false));
    }

    IEnumerator UnLoadPetBundleProc(bool _unLoadAllLoadedObjects)
    {
        yield return StartCoroutine(UnloadBundleProc(BUNDLE_ROOT + "Pet", _unLoadAllLoadedObjects));
    }

    public IEnumerator LoadQuestAnimationBundleProc(eCharacterCode _charCode, eWeaponType _weaponType, Action inComplete = null)
    {
        yield return StartCoroutine(LoadBundleProc(GetQuestAnimationBundleName(_charCode, _weaponType), inComplete, false));
    }

    /// <summary>
    /// The chapter of the adventure being entered.
    /// </summary>
    int calculateCurrentLoadChapter()
    {
        return InGameData.currentChapter;
    }

    /// <summary>
    /// The chapter of the quest being entered.
    /// </summary>
    int currentQuestLoadChapter()
    {
        return InGameData.currentChapter;
    }

    /// <summary>
    /// The enemies of a mode's chapter, and the enemies every chapter shares.
    /// </summary>
    IEnumerator LoadEnemyBundlesProcByChapter(EGameMode inGameMode, int chapter)
    {
        // The names are stored before loading, so UnLoadEnemyBundlesProc frees these same bundles.
        // Mode E_GM_BOSSRAID with chapter 3 gives "/Resources/Enemy/E_GM_BOSSRAID_3".
        currentEnemyBasicBundleName = BUNDLE_ROOT + "Enemy/Basic";
        currentEnemyChapterBundleName = BUNDLE_ROOT + "Enemy/" + inGameMode + "_" + chapter;

        yield return StartCoroutine(LoadBundleProc(currentEnemyBasicBundleName, null, false));
        yield return StartCoroutine(LoadBundleProc(currentEnemyChapterBundleName, null, false));
    }

    IEnumerator UnLoadEnemyBundlesProc()
    {
        // Unloaded in the reverse of the load order, with false passed for
        // _unLoadAllLoadedObjects. The names are cleared afterwards, so the enemy getters return
        // null.
        yield return StartCoroutine(UnloadBundleProc(currentEnemyChapterBundleName, false));
        yield return StartCoroutine(UnloadBundleProc(currentEnemyBasicBundleName, false));
        currentEnemyChapterBundleName = string.Empty;
        currentEnemyBasicBundleName = string.Empty;
    }

    AssetBundle GetCurrentLoadEnemyBasicAssetBundle()
    {
        // Returns null while no enemy bundle name is set, because GetLoadedAssetBundle rejects an
        // empty name.
        return GetLoadedAssetBundle(currentEnemyBasicBundleName);
    }

    AssetBundle GetCurrentLoadEnemyChapterAssetBundle()
    {
        return GetLoadedAssetBundle(currentEnemyChapterBundleName);
    }

    IEnumerator LoadEnemyBasicAudioBundlesProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "Enemy/BasicAudio", null, false));
    }

    IEnumerator LoadUIQuestBundlesProc()
    {
        yield return StartCoroutine(LoadUiBundleSequence());
    }

    IEnumerator LoadPartialActBundlesProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "PartialAct", null, false));
    }

    IEnumerator LoadNpcImgBundlesProc()
    {
        yield return StartCoroutine(LoadNpcBundleSequence());
    }

    public IEnumerator LoadBGMBundlesProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "BGM", null, false));
    }

    /// <summary>
    /// The out-game look of every hero: base model and armor, and every weapon.
    /// </summary>
    public IEnumerator LoadOutGame_AllForChar_BundlesProc()
    {
        // A null hero set skips the heroes, but weapons are still loaded for every eWeaponType
        // below MAX_.
        if (ECharacter.CharCode_Set != null)
        {
            for (int i = 0; i < ECharacter.CharCode_Set.Length; i++)
            {
                yield return StartCoroutine(LoadCharModelBaseBundleProc(ECharacter.CharCode_Set[i]));
                yield return StartCoroutine(LoadArmorBundleProc(ECharacter.CharCode_Set[i]));
            }
        }
        yield return StartCoroutine(LoadWeaponBundleList(AllWeaponTypes()));
    }

    /// <summary>
    /// Unloads the out-game bundles of every hero and weapon.
    /// </summary>
    public IEnumerator UnLoadOutGame_AllForChar_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        if (ECharacter.CharCode_Set != null)
        {
            for (int i = 0; i < ECharacter.CharCode_Set.Length; i++)
            {
                yield return StartCoroutine(UnLoadCharModelBaseBundleProc(ECharacter.CharCode_Set[i], _unLoadAllLoadedObjects));
            }
        }
        // Armor for all heroes goes in one call, while base models are unloaded hero by hero.
        yield return StartCoroutine(UnLoadAllArmorBundle(_unLoadAllLoadedObjects));
        yield return StartCoroutine(UnLoadWeaponBundleList(AllWeaponTypes(), _unLoadAllLoadedObjects));
    }

    /// <summary>
    /// Unloads the out-game bundles except those of the hero and weapon going into the game.
    /// </summary>
    public IEnumerator UnLoadOutGame_AllForChar_BundlesProc(eCharacterCode _charCode, eWeaponType _weaponType, bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoadOutGame_AllForChar_BundlesProc(new eCharacterCode[] { _charCode }, new eWeaponType[] { _weaponType }, _unLoadAllLoadedObjects));
    }

    /// <summary>
    /// Unloads the out-game bundles except those of the two heroes and weapons of a match.
    /// </summary>
    public IEnumerator UnLoadOutGame_AllForChar_BundlesProc(eCharacterCode _charCode, eWeaponType _weaponType, eCharacterCode _charCode2, eWeaponType _weaponType2, bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoadOutGame_AllForChar_BundlesProc(new eCharacterCode[] { _charCode, _charCode2 }, new eWeaponType[] { _weaponType, _weaponType2 }, _unLoadAllLoadedObjects));
    }

    IEnumerator UnLoadOutGame_AllForChar_BundlesProc(eCharacterCode[] _keepCharCodes, eWeaponType[] _keepWeaponTypes, bool _unLoadAllLoadedObjects)
    {
        if (ECharacter.CharCode_Set != null)
        {
            for (int i = 0; i < ECharacter.CharCode_Set.Length; i++)
            {
                eCharacterCode charCode = ECharacter.CharCode_Set[i];
                // Keeping hero A and weapon type 2 unloads every other hero's base model and
                // armor, and weapon types 0, 1, 3 and so on up to MAX_ - 1.
                if (Array.IndexOf(_keepCharCodes, charCode) >= 0)
                    continue;

                yield return StartCoroutine(UnLoadCharModelBaseBundleProc(charCode, _unLoadAllLoadedObjects));
                yield return StartCoroutine(UnLoadArmorBundleProc(charCode, _unLoadAllLoadedObjects));
            }
        }

        List<eWeaponType> weaponTypes = AllWeaponTypes();
        weaponTypes.RemoveAll(weaponType => Array.IndexOf(_keepWeaponTypes, weaponType) >= 0);
        yield return StartCoroutine(UnLoadWeaponBundleList(weaponTypes, _unLoadAllLoadedObjects));
    }

    /// <summary>
    /// Like UnLoadOutGame_AllForChar_BundlesProc, but the heroes' base models stay.
    /// </summary>
    public IEnumerator UnLoadOutGame_AllForChar_BundlesProc_except_modelbase(bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoadAllArmorBundle(_unLoadAllLoadedObjects));
        yield return StartCoroutine(UnLoadWeaponBundleList(AllWeaponTypes(), _unLoadAllLoadedObjects));
    }

    public IEnumerator LoadOutGame_ResTutorial_BundlesProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "OutGameTutorial", null, false));
    }

    public IEnumerator UnLoadOutGame_ResTutorial_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnloadBundleProc(BUNDLE_ROOT + "OutGameTutorial", _unLoadAllLoadedObjects));
    }

    public IEnumerator LoadUIOutGameBundlesProc()
    {
        yield return StartCoroutine(LoadUiBundleSequence());
    }

    public IEnumerator LoadCharacterSelectScene_BundleProc()
    {
        // The scene's own bundle first, then every hero's base model, armor and every weapon.
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "CharacterSelect", null, false));
        yield return StartCoroutine(LoadOutGame_AllForChar_BundlesProc());
    }

    public IEnumerator UnLoadCharacterSelectScene_BundleProc()
    {
        yield return StartCoroutine(UnloadBundleProc(BUNDLE_ROOT + "CharacterSelect", false));
    }

    /// <summary>
    /// What the out-game needs after the login: the UI and every hero's look.
    /// </summary>
    public IEnumerator LoadBasicGameSceneBundleProc()
    {
        yield return StartCoroutine(LoadUIOutGameBundlesProc());
        yield return StartCoroutine(LoadOutGame_AllForChar_BundlesProc());
    }

    public IEnumerator LoadPartialInGameBundlesProc()
    {
        yield return StartCoroutine(LoadCharBundlesProc());
        yield return StartCoroutine(LoadPartialActBundlesProc());
    }

    /// <summary>
    /// A quest: the player's hero and weapon, the quest's enemies, UI and NPC pictures.
    /// </summary>
    public IEnumerator Load_Quest_BundlesProc(eCharacterCode _charCode, eWeaponType _weaponType)
    {
        yield return StartCoroutine(LoadCharModelBundleProc(_charCode, _weaponType));
        yield return StartCoroutine(LoadQuestBundleProc());
    }

    public IEnumerator UnLoad_Quest_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoadEnemyBundlesProc());
        yield return StartCoroutine(UnloadCharBundlesProc());
        yield return StartCoroutine(UnloadUiBundleSequence());
        yield return StartCoroutine(UnloadNpcBundleSequence());
        // The hero and weapon are read from InGameData at unload time, so they must still hold the
        // quest's hero and weapon when this runs.
        yield return StartCoroutine(UnLoadCharModelBundleProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, (eWeaponType)GetCurrentWeaponType(), true, _unLoadAllLoadedObjects));
    }

    public IEnumerator UnLoadStoryMode_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoadEnemyBundlesProc());
        yield return StartCoroutine(UnloadCharBundlesProc());
        yield return StartCoroutine(UnLoadCharModelBundleProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, (eWeaponType)GetCurrentWeaponType(), true, _unLoadAllLoadedObjects));
    }

    /// <summary>
    /// A boss raid: the player's hero and weapon, every helper's, and the raid's enemies.
    /// </summary>
    public IEnumerator Load_BossRaid_BundlesProc(eCharacterCode _charCode, eWeaponType _weaponType, List<Util.Pair<eCharacterCode, eWeaponType>> _friends)
    {
        yield return StartCoroutine(LoadCharModelBundleProc(_charCode, _weaponType));
        // _friends must not be null, since a foreach over null throws. Each helper's hero and
        // weapon are loaded in list order.
        foreach (Util.Pair<eCharacterCode, eWeaponType> friend in _friends)
        {
            yield return StartCoroutine(LoadCharModelBundleProc(friend._first, friend._second));
        }
        yield return StartCoroutine(LoadInGameBundleProc(EGameMode.E_GM_BOSSRAID));
    }

    public IEnumerator UnLoad_BossRaid_BundlesProc()
    {
        yield return StartCoroutine(UnLoadEnemyBundlesProc());
        yield return StartCoroutine(UnloadCharBundlesProc());
    }

    /// <summary>
    /// A 1vs1 match: both heroes and weapons.
    /// </summary>
    public IEnumerator Load_PvP_1vs1_BundlesProc(eCharacterCode _charCode, eWeaponType _weaponType, eCharacterCode _enemyCharCode, eWeaponType _enemyWeaponType)
    {
        yield return StartCoroutine(LoadCharModelBundleProc(_charCode, _weaponType));
        yield return StartCoroutine(LoadCharModelBundleProc(_enemyCharCode, _enemyWeaponType));
        yield return StartCoroutine(LoadPartialActBundlesProc());
    }

    public IEnumerator UnLoad_PvP_1vs1_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        PVPGameMode pvp = GameClient.Instance.pvpGameModeInfo;
        // Without the match info nothing is unloaded. Each side's weapon code is turned into a
        // weapon type through the weapon table.
        if (pvp != null && pvp.MyInfo != null && pvp.EnemyInfo1 != null)
        {
            yield return StartCoroutine(UnLoadCharModelBundleProc((eCharacterCode)pvp.MyInfo.cI, WeaponTypeOf(pvp.MyInfo.wI), true, _unLoadAllLoadedObjects));
            yield return StartCoroutine(UnLoadCharModelBundleProc((eCharacterCode)pvp.EnemyInfo1.cI, WeaponTypeOf(pvp.EnemyInfo1.wI), true, _unLoadAllLoadedObjects));
        }
    }

    /// <summary>
    /// The guild war: the war's own bundle, the enemies and every hero's look.
    /// </summary>
    public IEnumerator Load_GuildWarScene_BundlesProc()
    {
        yield return StartCoroutine(LoadBundleProc(BUNDLE_ROOT + "GuildWar", null, false));
        yield return StartCoroutine(LoadInGameBundleProc(EGameMode.E_GM_GUILD_WAR));
        yield return StartCoroutine(LoadOutGame_AllForChar_BundlesProc());
    }

    public IEnumerator UnLoad_GuildWarScene_BundlesProc()
    {
        yield return StartCoroutine(UnloadBundleProc(BUNDLE_ROOT + "GuildWar", false));
        yield return StartCoroutine(UnLoadEnemyBundlesProc());
    }

    public IEnumerator UnLoad_GuildWar_ForChar_BundlesProc(bool _unLoadAllLoadedObjects = false)
    {
        yield return StartCoroutine(UnLoad_GuildWarScene_BundlesProc());
        yield return StartCoroutine(UnLoadOutGame_AllForChar_BundlesProc(_unLoadAllLoadedObjects));
    }

    /// <summary>
    /// Every value from 0 up to but not including MAX_: MAX_ = 4 gives 0, 1, 2, 3. The enum's
    /// values are taken as contiguous from 0.
    /// </summary>
    static List<eWeaponType> AllWeaponTypes()
    {
        List<eWeaponType> weaponTypes = new List<eWeaponType>();
        for (int i = 0; i < (int)eWeaponType.MAX_; i++)
        {
            weaponTypes.Add((eWeaponType)i);
        }
        return weaponTypes;
    }

    static int GetCurrentWeaponType()
    {
        return (int)WeaponTypeOf(InGameData.CharItemInfo.Weapon.Code);
    }

    static eWeaponType WeaponTypeOf(int weaponCode)
    {
        WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(weaponCode);
        return weaponData.Type;
    }

    #endregion

    #region Getters

    /// <summary>
    /// The bundle of that name when it is loaded (from either table).
    /// </summary>
    AssetBundle GetLoadedAssetBundle(string assetBundleName)
    {
        // A null or empty name gives null, which covers the enemy names after an unload.
        if (string.IsNullOrEmpty(assetBundleName))
            return null;

        PatchInfo.AssetBundlePatchInfo info;
        // Lookup order is the patch table, then the built-in table, then BundleInfos. An entry
        // counts only when it is marked loaded and holds a bundle.
        if (assetBundleInfos.TryGetValue(assetBundleName, out info) && info.isLoaded && info.assetBundle != null)
            return info.assetBundle;
        if (buildInnerAssetBundleInfos.TryGetValue(assetBundleName, out info) && info.isLoaded && info.assetBundle != null)
            return info.assetBundle;

        PatchInfo.BundleInfo bundleInfo;
        if (BundleInfos.TryGetValue(assetBundleName, out bundleInfo) && bundleInfo.IsLoaded && bundleInfo.AssetBundle != null)
            return bundleInfo.AssetBundle;

        return null;
    }

    /// <summary>
    /// The asset from the named bundle when it is loaded and has it, else from Resources.
    /// </summary>
    UnityEngine.Object LoadAsset(string assetBundleName, string name, Type type)
    {
        AssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        // Contains is checked before Load, so a loaded bundle without the asset falls through to
        // Resources. The same name is used there, so an asset must have the same name in both
        // places.
        if (bundle != null && bundle.Contains(name))
            return bundle.Load(name, type);

        return Resources.Load(name, type);
    }

    public UnityEngine.Object GetUtility(string name)
    {
        return LoadAsset(BUNDLE_ROOT + "Utility", name, typeof(GameObject));
    }

    public UnityEngine.Object GetUI(string name, Type type = null)
    {
        // A null type means GameObject.
        return LoadAsset(BUNDLE_ROOT + "UI", name, type ?? typeof(GameObject));
    }

    /// <summary>
    /// A UI prefab from the UI bundle of that number.
    /// </summary>
    public UnityEngine.Object GetUI(string path, int bundle, Type type)
    {
        // Bundle 2 gives "/Resources/UI2".
        return LoadAsset(BUNDLE_ROOT + "UI" + bundle, path, type ?? typeof(GameObject));
    }

    public UnityEngine.Object GetCharModelBase(string name, eCharacterCode _charCode)
    {
        return LoadAsset(GetCharModelBaseBundleName(_charCode), name, typeof(GameObject));
    }

    /// <summary>
    /// The basic animation, dash or combo set of a hero and weapon family.
    /// </summary>
    public UnityEngine.Object GetBasicAbility(eCharacterCode _charCode, eRootWeaponType _rootWeaponType, BasicAbility _ability)
    {
        return LoadAsset(GetBasicAbilityBundleName(_charCode, _rootWeaponType, _ability), _charCode + "_" + _rootWeaponType + "_" + _ability, typeof(GameObject));
    }

    public UnityEngine.Object GetCharacter(string name)
    {
        return LoadAsset(BUNDLE_ROOT + "Character", name, typeof(GameObject));
    }

    public void GetCharacterAsync(string name, int _charCode, Action<GameObject> inComplete)
    {
        // Calls inComplete at once, on the same frame, with the base model. The value is null when
        // neither the bundle nor Resources has the name, or when the asset is not a GameObject.
        inComplete(GetCharModelBase(name, (eCharacterCode)_charCode) as GameObject);
    }

    public UnityEngine.Object GetArmor_Ver2(string name, eCharacterCode _charCode)
    {
        return LoadAsset(GetArmorBundleName(_charCode), name, typeof(GameObject));
    }

    public UnityEngine.Object GetPet(string name)
    {
        return LoadAsset(BUNDLE_ROOT + "Pet", name, typeof(GameObject));
    }

    public UnityEngine.Object GetSkill(string name, eCharacterCode _charCode, eRootWeaponType _rootWeaponType)
    {
        return LoadAsset(GetSkillBundleName(_charCode, _rootWeaponType), name, typeof(GameObject));
    }

    public UnityEngine.Object GetSkillInfo(string name, eCharacterCode _charCode, eRootWeaponType _rootWeaponType)
    {
        // Skill info and skill effects come from the same hero and family skill bundle as the
        // skills themselves.
        return GetSkill(name, _charCode, _rootWeaponType);
    }

    public UnityEngine.Object GetSkillEffect(string name, eCharacterCode _charCode, eRootWeaponType _rootWeaponType)
    {
        return GetSkill(name, _charCode, _rootWeaponType);
    }

    public GameObject GetInGameEffect(string name)
    {
        return LoadAsset(BUNDLE_ROOT + "InGameEffect", name, typeof(GameObject)) as GameObject;
    }

    public Material GetInGameMaterial(string name)
    {
        return LoadAsset(BUNDLE_ROOT + "InGameMaterial", name, typeof(Material)) as Material;
    }

    /// <summary>
    /// The quest animation set of a hero and weapon.
    /// </summary>
    public UnityEngine.Object GetQuestAnimation(eCharacterCode _charCode, eWeaponType _weaponType)
    {
        return LoadAsset(GetQuestAnimationBundleName(_charCode, _weaponType), _charCode + "_" + _weaponType, typeof(GameObject));
    }

    /// <summary>
    /// An enemy prefab from the current enemy bundles, else from Resources as LoadAsset does
    /// (EnemyPrefabLoader, which cuts the zone's path to the prefab's name first).
    /// </summary>
    public IEnumerator GetEnemyAsync(string name, Action<GameObject> inComplete)
    {
        return EnemyPrefabLoader(name, inComplete);
    }

    #endregion
}

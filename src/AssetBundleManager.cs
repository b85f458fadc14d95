/*
 * Loads and unloads asset bundles as coroutines on this MonoBehaviour, keeping their state in two
 * kinds of records. The BundleInfo records in BundleInfos are filled from a cache-or-download
 * request. The AssetBundlePatchInfo records are filled from files on disk, which DownloadFileProc
 * first checks by MD5 and LZMA-decompresses. For those records, every step picks between the
 * built-in table and the downloaded table by comparing numeric version strings. Each step records
 * isLoaded/IsLoaded on the chosen record and calls its completion callback. Batch methods start
 * their per-bundle steps one after another, so each finishes before the next begins.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 에셋번들 로더 매니져
/// 번들의 로딩, 해제 등의 기능을 담당하고있다.
/// </summary>
public partial class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// 모든 에셋 번들 해제
    /// </summary>
    public IEnumerator UnloadAllAssetBundlesProc(Action inComplete = null)
    {
        yield return StartCoroutine(UnloadAllAssetBundles_New(inComplete));
    }

    /// <summary>
    /// 캐릭터 번들 언로드
    /// </summary>
    public IEnumerator UnloadCharBundlesManage_New(Action inComplete = null)
    {
        if (BaseInfo != null && BaseInfo.BundleInfos != null)
        {
            // Bundles are unloaded one at a time, passing false so objects already taken from each
            // bundle stay alive; null entries are skipped and the callback runs once after the
            // loop.
            for (int ix = 0; ix < BaseInfo.BundleInfos.Count; ix++)
            {
                PatchInfo.BundleInfo info = BaseInfo.BundleInfos[ix];

                if (info == null)
                    continue;

                yield return StartCoroutine(UnloadBundleProc_Legacy(info.Name, false));
            }
        }

        if (inComplete != null)
            inComplete();
    }

    /// <summary>
    /// 번들의 버전을 확인해 해당 번들을 언로드 시킨다.
    /// </summary>
    public IEnumerator UnloadPartialActBundlesManage_New(Action inComplete = null)
    {
        if (patchInfo != null && patchInfo.assetBundleInfos != null)
        {
            for (int ix = 0; ix < patchInfo.assetBundleInfos.Count; ix++)
            {
                int value1 = Convert.ToInt32(buildInnerPatchInfo.assetBundleInfos[ix].version);
                int value2 = Convert.ToInt32(patchInfo.assetBundleInfos[ix].version);

                PatchInfo.AssetBundlePatchInfo assetBundleInfo = null;

                // The higher version wins and a tie goes to the built-in entry: built-in "3"
                // against downloaded "5" picks the downloaded entry, while "5" against "5" picks
                // the built-in one.
                if (value1 < value2)
                {
                    assetBundleInfo = patchInfo.assetBundleInfos[ix];
                }
                else if (value1 >= value2)
                {
                    assetBundleInfo = buildInnerPatchInfo.assetBundleInfos[ix];
                }

                if (assetBundleInfo == null)
                    continue;

                yield return StartCoroutine(UnloadBundleProc(assetBundleInfo.assetBundleName, false));
            }
        }

        if (inComplete != null)
            inComplete();
    }

    // 번들을 로드한다.
    public IEnumerator LoadBundleProcASYNC(string assetBundleName, Action inComplete = null)
    {
        yield return StartCoroutine(LoadBundleProc_New(assetBundleName, inComplete));
    }

    /// <summary>
    /// 해당 이름의 번들이 없다면 로드해서 로드된 번들 리스트에 추가 시킨다.
    /// </summary>
    public IEnumerator LoadBundleProc_New(string name, Action inComplete = null, bool UseLocalWWW = false)
    {
        // Unknown names exit without calling inComplete, so callers waiting on the callback are
        // not notified.
        if (BundleInfos.ContainsKey(name) == false)
        {
            yield break;
        }

        PatchInfo.BundleInfo bundleInfo = BundleInfos[name];
        if (bundleInfo == null)
            yield break;

        // An already loaded record completes at once without touching the cache.
        if (bundleInfo.IsLoaded == true)
        {
            if (inComplete != null)
                inComplete();

            yield break;
        }

        // LoadFromCacheOrDownload needs the cache system to be ready, so the coroutine polls it
        // each frame first.
        while (Caching.ready == false)
            yield return null;

        WWW sample = WWW.LoadFromCacheOrDownload(DownloadURL + bundleInfo.Name + AssetBundleExt, bundleInfo.Version);

        // Only non-local requests are published through the shared DownloadWWW field, and each
        // such call replaces the previous one.
        if (UseLocalWWW == false)
            DownloadWWW = sample;

        yield return sample;

        if (sample.error != null)
        {
            // A 404 marks the record as loaded with no AssetBundle, so later calls complete
            // immediately instead of retrying. Any other error leaves IsLoaded false so a later
            // call can retry, and no error path calls inComplete.
            if (sample.error.Contains("404"))
            {
                bundleInfo.IsLoaded = true;
            }
            yield break;
        }

        if (sample.assetBundle == null)
        {
            yield break;
        }

        // The result is accepted only when the request's URL contains the requested name.
        if (sample.url.Contains(name) == false)
        {
            yield break;
        }

        bundleInfo.IsLoaded = true;
        bundleInfo.AssetBundle = sample.assetBundle;

        if (inComplete != null)
            inComplete();
    }

    /// <summary>
    /// 패치 인포 테이블의 버전을 비교해 번들을 로드
    /// </summary>
    public IEnumerator LoadBundleProc(string assetBundleName, Action inComplete = null, bool CheckPatchInfo = true)
    {
        if (assetBundleInfos.ContainsKey(assetBundleName) == false)
        {
            yield break;
        }

        int value1 = buildInnerAssetBundleInfos.ContainsKey(assetBundleName) ? Convert.ToInt32(buildInnerAssetBundleInfos[assetBundleName].version) : -1;
        int value2 = Convert.ToInt32(assetBundleInfos[assetBundleName].version);

        PatchInfo.AssetBundlePatchInfo assetBundleInfo = null;

        // Same rule as above. A name missing from buildInnerAssetBundleInfos counts as version -1,
        // so the downloaded table's entry is used; a non-numeric version throws FormatException.
        if (value1 < value2)
        {
            assetBundleInfo = assetBundleInfos[assetBundleName];
        }
        else if (value1 >= value2)
        {
            assetBundleInfo = buildInnerAssetBundleInfos[assetBundleName];
        }

        if (assetBundleInfo == null)
            yield break;

        // A record already marked loaded completes without reading the file again.
        if (assetBundleInfo.isLoaded == true)
        {
            if (inComplete != null)
                inComplete();

            yield break;
        }

        // An AssetBundle already held on the record is reused and only the flag is set. Otherwise
        // the bundle is read synchronously from the decompressed path that DownloadFileProc
        // writes.
        if (assetBundleInfo.assetBundle == null)
        {
            string bundlePath = MakeFilePath(assetBundleName, AssetBundleExt);
            AssetBundle assetBundle = AssetBundle.CreateFromFile(bundlePath);

            if (assetBundle == null)
                yield break;

            assetBundleInfo.assetBundle = assetBundle;
        }

        assetBundleInfo.isLoaded = true;

        // The callback fires before the final one-frame yield, so it runs within the same frame as
        // the load.
        if (inComplete != null)
            inComplete();

        yield return null;
    }

    /// <summary>
    /// 해쉬값으로 번들을 검증하고 압축을 해제한다.
    /// </summary>
    public IEnumerator DownloadFileProc(string assetBundleName, Action inComplete = null)
    {
        // When VerifyAssetBundleInfo returns false, nothing happens and inComplete is never
        // called.
        if (VerifyAssetBundleInfo(assetBundleName) == true)
        {
            int value1 = Convert.ToInt32(buildInnerAssetBundleInfos[assetBundleName].version);
            int value2 = Convert.ToInt32(assetBundleInfos[assetBundleName].version);

            PatchInfo.AssetBundlePatchInfo assetBundleInfo = null;

            if (value1 < value2)
            {
                assetBundleInfo = assetBundleInfos[assetBundleName];
            }
            else if (value1 >= value2)
            {
                assetBundleInfo = buildInnerAssetBundleInfos[assetBundleName];
            }
            // Decompress
            string fileName = MakeFilePath(assetBundleName, AssetBundleExt);
            string compressionFileName = MakeFilePath(assetBundleName, CompressionExt);

            FileInfo decompressAssetBundle = new FileInfo(fileName);

            // Decompression is redone when the decompressed file is missing or smaller than the
            // recorded fileSize, or when the version stored in PlayerPrefs under the bundle's name
            // is below the chosen entry's version. A missing PlayerPrefs key counts as 0.
            if ((decompressAssetBundle.Exists == false || (ulong)decompressAssetBundle.Length < assetBundleInfo.fileSize) ||
                PlayerPrefs.GetInt(assetBundleInfo.assetBundleName, 0) < int.Parse(assetBundleInfo.version))
            {
                // The coroutine polls every two seconds until another step sets downloaded, and
                // keeps waiting for as long as the flag stays false.
                while (assetBundleInfo.downloaded == false)
                    yield return new WaitForSeconds(2f);

                // The compressed file must match the recorded MD5 hash before it is decompressed;
                // after decompression the compressed copy is removed.
                if (MD5Hash.GetMD5HashFromFile(compressionFileName) == assetBundleInfo.hash)
                {
                    if (decompressor == null)
                        decompressor = ComponentFinder.Find<Decompressor>();

                    yield return StartCoroutine(decompressor.DecompressFileLZMA(compressionFileName, fileName));
                    File.Delete(compressionFileName);
                }
                else
                {
                    // On a hash mismatch the record is still marked completed, but nothing is
                    // decompressed or loaded and inComplete is not called.
                    assetBundleInfo.completed = true;
                    yield break;
                }
            }
            assetBundleInfo.completed = true;

            GC.Collect();

            // Only bundles whose names contain one of these three category keys are loaded right
            // away, and they receive inComplete. Other bundles finish without calling it.
            if (assetBundleInfo.assetBundleName.Contains(CATEGORY_SKILL_ICON_KEY) == true
                || assetBundleInfo.assetBundleName.Contains(CATEGORY_HOME_KEY) == true
                || assetBundleInfo.assetBundleName.Contains(CATEGORY_BTN_KEY) == true)
            {
                yield return StartCoroutine(LoadBundleProc(assetBundleName, inComplete, false));
                yield break;
            }
        }
    }

    public IEnumerator UnloadBundleManageASYNC(string name, Boolean _unLoadAllLoadedObjects = true)
    {
        yield return StartCoroutine(UnloadBundleProc_New(name, _unLoadAllLoadedObjects));
    }

    /// <summary>
    /// 해당 이름의 번들을 언로드하고 정보를 수정시킨다.
    /// </summary>
    public IEnumerator UnloadBundleProc_Legacy(string name, Boolean _unLoadAllLoadedObjects = true)
    {
        if (BundleInfos.ContainsKey(name))
        {
            PatchInfo.BundleInfo bundleInfo = BundleInfos[name];

            if (bundleInfo != null)
            {
                // Only a loaded record that holds an AssetBundle is unloaded. The AssetBundle
                // reference stays on the record, and unused assets are then released with a wait
                // until that finishes.
                if (bundleInfo.IsLoaded == true)
                {
                    if (bundleInfo.AssetBundle != null)
                    {
                        bundleInfo.AssetBundle.Unload(_unLoadAllLoadedObjects);
                        bundleInfo.IsLoaded = false;
                        yield return Resources.UnloadUnusedAssets();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 해당 이름의 번들을 언로드하고 정보를 수정시킨다.
    /// </summary>
    public IEnumerator UnloadBundleProc(string name, Boolean _unLoadAllLoadedObjects = true)
    {
        if (assetBundleInfos.ContainsKey(name))
        {
            // The record is chosen by the same version rule as LoadBundleProc, with a name absent
            // from the built-in table counting as -1.
            int value1 = buildInnerAssetBundleInfos.ContainsKey(name) ? Convert.ToInt32(buildInnerAssetBundleInfos[name].version) : -1;
            int value2 = Convert.ToInt32(assetBundleInfos[name].version);

            PatchInfo.AssetBundlePatchInfo assetBundleInfo = null;

            if (value1 < value2)
            {
                assetBundleInfo = assetBundleInfos[name];
            }
            else if (value1 >= value2)
            {
                assetBundleInfo = buildInnerAssetBundleInfos[name];
            }

            if (assetBundleInfo == null)
                yield break;

            if (assetBundleInfo.isLoaded == true)
            {
                if (assetBundleInfo.assetBundle != null)
                {
                    // Unlike the legacy path, this one does not wait for
                    // Resources.UnloadUnusedAssets.
                    assetBundleInfo.assetBundle.Unload(_unLoadAllLoadedObjects);
                    assetBundleInfo.isLoaded = false;
                }
            }
        }
    }

    public IEnumerator LoadCharCommonBundlesProc()
    {
        yield return StartCoroutine(LoadCharBundlesProc());
        // The character bundles finish loading before the bundle whose name comes from the string
        // lookup is loaded.
        yield return StartCoroutine(LoadBundleProc(StaticHolders.StringLookup.GetString2(78584), null, false));
    }

    public IEnumerator EmptyProc()
    {
        yield break;
    }

    public IEnumerator LoadAllBundlesProc()
    {
        // Character, partial-act and enemy basic audio bundles load in this order, each group
        // finishing before the next starts.
        yield return StartCoroutine(LoadCharBundlesProc());
        yield return StartCoroutine(LoadPartialActBundlesProc());
        yield return StartCoroutine(LoadEnemyBasicAudioBundlesProc());
    }
}

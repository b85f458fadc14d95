using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The patch's list of asset bundles (read from the CDN's patch info file, or built into the
/// client): each entry's version, size and hash, and its state while it is downloaded, unpacked
/// and loaded.
/// </summary>
public class PatchInfo
{
    public List<AssetBundlePatchInfo> assetBundleInfos = new List<AssetBundlePatchInfo>();

    /// <summary>
    /// The base info of the CDN: the game server's address, the trace switch and the bundles
    /// loaded by name and version.
    /// </summary>
    public class BaseInfo
    {
        public string ServerIP = string.Empty;
        public bool bIxvaVelTraceToggle = false;
        public List<BundleInfo> BundleInfos = new List<BundleInfo>();
    }

    /// <summary>
    /// A bundle loaded through the download cache; Version is the cache key.
    /// </summary>
    public class BundleInfo
    {
        public string Name;
        public int Version;
        public bool IsLoaded;
        public AssetBundle AssetBundle;
    }

    /// <summary>
    /// A bundle stored as a compressed file: version (a number as text), size of the unpacked
    /// file, MD5 hash of the compressed file, and its progress.
    /// </summary>
    public class AssetBundlePatchInfo
    {
        public string assetBundleName;
        public string version = "0";
        public ulong fileSize;
        public string hash;
        public bool downloaded;
        public bool completed;
        public bool isLoaded;
        public AssetBundle assetBundle;
    }
}

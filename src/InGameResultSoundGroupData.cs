/*
 * Serializable group of result sound entries, plus an enum whose _MAX equals 3, the count of kinds
 * before it.
 */
using UnityEngine;

[System.Serializable]
public class InGameResultSoundGroupData
{
    public enum Type
    {
        Victory = 0,
        Defeat,
        Revive,
        _MAX,
    }

    [HideInInspector]
    public InGameResultSoundData[] GroupData;
}

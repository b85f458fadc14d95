/*
 * Exposes the scene's GameEnvironment through a static set in Awake, and fetches the PVPConfig
 * component on the same object on first use and caches it.
 */
using UnityEngine;


public class GameEnvironment : MonoBehaviour {
    public static GameEnvironment Instance;

    PVPConfig pvpConfig;
    public int achievementListResponsePageSize = 300;

    void Awake() {
        Instance = this;
    }
    public PVPConfig PVPConfig {
        get {
            if (pvpConfig == null) {
                pvpConfig = transform.GetComponent<PVPConfig>();
            }
            return pvpConfig;
        }
    }
}

/*
 * Caches per-level remote values in CustomPlayerPrefs so that later reads do not depend on
 * RemoteSettings. A static constructor builds a persistent host object and subscribes to
 * RemoteSettings.Updated. Each update copies the ad chances for all three game modes into prefs
 * under CACHE_PRE keys, and the getters read only those cached copies. Map data uses the same key
 * scheme but is copied only when initMapData is called.
 */
using UnityEngine;

public class RemoteConfig : MonoBehaviour {

    public static RemoteConfig instance;
    public const string CACHE_PRE = "remoteconfig_cache_";

    /// <summary>
    /// Runs on first use of the type, such as reading instance. Reading the const CACHE_PRE alone
    /// does not trigger it, because constants are inlined.
    /// </summary>
    static RemoteConfig() {
        GameObject parentGO = new GameObject("RemoteConfig");
        instance = parentGO.AddComponent<RemoteConfig>();
        DontDestroyOnLoad(parentGO);
        instance.init();
    }

    public void init() {
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void HandleRemoteUpdate() {
        Log.i(RemoteSettings.GetString("RSTest", "Fail"));
        initLevelAdsSetting(Map.GameMode.easy, GameDataManager.LEVELS_PER_MODE);
        initLevelAdsSetting(Map.GameMode.common, GameDataManager.LEVELS_PER_MODE);
        initLevelAdsSetting(Map.GameMode.hard, GameDataManager.LEVELS_PER_MODE);
    }


    public void initLevelAdsSetting(Map.GameMode mode, int levels) {
        for (int i = 1; i <= levels; i++) {
            string levelAdsKey = "AdsLevel" + getLevelKey(mode, i);
            // A remote value of 100, or no value at all, deletes the cache entry, so
            // getLevelAdsChance then returns -1. For example, hard level 4 with a remote value of
            // 40 stores 40 under CACHE_PRE + "AdsLevelM3L4".
            int chance = RemoteSettings.GetInt(levelAdsKey, 100);
            if (chance == 100) {
                CustomPlayerPrefs.DeleteKey(CACHE_PRE + levelAdsKey);
            } else {
                CustomPlayerPrefs.SetInt(CACHE_PRE + levelAdsKey, chance);
            }
        }
    }

    public void initMapData(Map.GameMode mode, int levels) {
        for (int i = 1; i <= levels; i++) {
            // "MapDataV" + 1 concatenates to "MapDataV1". The string "nothing" marks an absent
            // remote value and clears the cache entry.
            string key = "MapDataV" + 1 + getLevelKey(mode, i);
            string mapData = RemoteSettings.GetString(key, "nothing");
            if (!mapData.Equals("nothing")) {
                CustomPlayerPrefs.SetString(CACHE_PRE + key, mapData);
            } else {
                CustomPlayerPrefs.DeleteKey(CACHE_PRE + key);
            }
        }
    }

    public int getLevelAdsChance(Map.GameMode mode, int level) {
        string key = CACHE_PRE + "AdsLevel" + getLevelKey(mode, level);
        return CustomPlayerPrefs.GetInt(key, -1);
    }

    public string getMapData(Map.GameMode mode, int level) {
        string key = "MapDataV" + 1 + getLevelKey(mode, level);
        // Returns null when nothing is cached for this level.
        return CustomPlayerPrefs.GetString(CACHE_PRE + key, null);
    }

    /// <summary>
    /// Builds "M", a mode digit (easy 1, common 2, hard 3), "L" and the level. For example, common
    /// level 12 gives "M2L12"; any other mode adds no digit.
    /// </summary>
    public string getLevelKey(Map.GameMode mode, int level) {
        string key = "M";
        switch (mode) {
            case Map.GameMode.easy:
                key += 1;
                break;
            case Map.GameMode.common:
                key += 2;
                break;
            case Map.GameMode.hard:
                key += 3;
                break;
            default:
                break;
        }
        key += "L";
        key += level;
        return key;
    }
}

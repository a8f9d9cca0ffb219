/*
 * Stores player progress and purchases in CustomPlayerPrefs under string keys. This covers
 * finished levels, hint and back counts, unlock flags, achievement counters, cached store prices,
 * the daily count of hints earned from ads, and whether the game was shared. Per-level keys come
 * from levelKey, so easy level 3 is marked finished under "level_finish_easy-3". Flags are written
 * as 1 and read as true only when they equal 1, and counts default to 0. Nothing is held in
 * memory, so each call reads or writes the stored value.
 */
using System;

public class GameDataManager {
    public static GameDataManager instance = new GameDataManager();
    /// <summary>
    /// Progress checks scan levels 1 to this number in each mode; higher levels are never looked
    /// at.
    /// </summary>
    public const int LEVELS_PER_MODE = 20;
    private static readonly string[] IAP_IDS = {"net.zenreza.paperlotus.googleplay.sixhints", "net.zenreza.paperlotus.googleplay.twentyhints",
        "net.zenreza.paperlotus.googleplay.back", "net.zenreza.paperlotus.googleplay.presentb"};
    private static readonly string[] IAP_DEFAULT_PRICES = {"$0.99", "$2.99", "$1.99", "$3.99"};

    private string levelKey(Map.GameMode mode, int level) {
        return mode + "-" + level;
    }

    public void finishLevel(Map.GameMode mode, int level) {
        CustomPlayerPrefs.SetInt("level_finish_" + levelKey(mode, level), 1);
    }

    public bool isLevelFinish(Map.GameMode mode, int level) {
        return CustomPlayerPrefs.GetInt("level_finish_" + levelKey(mode, level), 0) == 1;
    }

    // 0 when every level of the mode is finished
    private int firstUnfinishedLevel(Map.GameMode mode) {
        // Returns the lowest unfinished level, so with levels 1, 2 and 4 finished it gives 3.
        for (int i = 1; i <= LEVELS_PER_MODE; i++) {
            if (!isLevelFinish(mode, i)) {
                return i;
            }
        }
        return 0;
    }

    public bool isNextLevel(Map.GameMode mode, int level) {
        // Level 0 is rejected because firstUnfinishedLevel also returns 0 for a mode that is
        // complete.
        return level > 0 && firstUnfinishedLevel(mode) == level;
    }

    public bool isGameModeFinish(Map.GameMode mode) {
        return firstUnfinishedLevel(mode) == 0;
    }

    public bool isAllLevelFinish() {
        return isGameModeFinish(Map.GameMode.easy) && isGameModeFinish(Map.GameMode.common) && isGameModeFinish(Map.GameMode.hard);
    }

    public int getHintCount() {
        return CustomPlayerPrefs.GetInt("hint_count", 0);
    }

    public void addHint(int count) {
        // The stored count is read and then written back with the sum, so a negative count lowers
        // it.
        CustomPlayerPrefs.SetInt("hint_count", getHintCount() + count);
    }

    public int getLevelValidHintCount(Map.GameMode mode, int level) {
        return CustomPlayerPrefs.GetInt("level_hint_" + levelKey(mode, level), 0);
    }

    public void useHint(Map.GameMode mode, int level) {
        // Counts hints used on one level, one per call, separately from the shared hint_count.
        CustomPlayerPrefs.SetInt("level_hint_" + levelKey(mode, level), getLevelValidHintCount(mode, level) + 1);
    }

    public bool isInfHintValid() {
        return CustomPlayerPrefs.GetInt("inf_hint", 0) == 1;
    }

    public void enableInfHint() {
        CustomPlayerPrefs.SetInt("inf_hint", 1);
    }

    public int getBackCount() {
        return CustomPlayerPrefs.GetInt("back_count", 0);
    }

    public void addBack(int count) {
        CustomPlayerPrefs.SetInt("back_count", getBackCount() + count);
    }

    public bool isGameBackValid() {
        return CustomPlayerPrefs.GetInt("game_back", 0) == 1;
    }

    public void enableGameBack() {
        CustomPlayerPrefs.SetInt("game_back", 1);
    }

    public bool isAchFinish(string achId) {
        return CustomPlayerPrefs.GetInt("ach_" + achId, 0) == 1;
    }

    public void finishAch(string achId) {
        CustomPlayerPrefs.SetInt("ach_" + achId, 1);
    }

    public int getAchFlowerDisCount() {
        return CustomPlayerPrefs.GetInt("ach_flower_dis_count", 0);
    }

    public void setAchFlowerDisCount(int count) {
        CustomPlayerPrefs.SetInt("ach_flower_dis_count", count);
    }

    public int getAchFlowerLayerDisCount() {
        return CustomPlayerPrefs.GetInt("ach_flower_layer_dis_count", 0);
    }

    public void setAchFlowerLayerDisCount(int count) {
        CustomPlayerPrefs.SetInt("ach_flower_layer_dis_count", count);
    }

    public int getAchWiserCaseCount() {
        return CustomPlayerPrefs.GetInt("ach_wiser_case_count", 0);
    }

    public void setAchWiserCaseCount(int count) {
        CustomPlayerPrefs.SetInt("ach_wiser_case_count", count);
    }

    public string getIAPPrice(string iapId) {
        int i = Array.IndexOf(IAP_IDS, iapId);
        // A stored price wins. Otherwise the default at the same index is returned, and an id not
        // in IAP_IDS gives an empty string.
        return CustomPlayerPrefs.GetString("iap_price_" + iapId, i < 0 ? "" : IAP_DEFAULT_PRICES[i]);
    }

    public void initIAPPrice() {
        for (int i = 0; i < IAP_IDS.Length; i++) {
            // Only missing or empty prices are filled, so a stored price is kept.
            if (CustomPlayerPrefs.GetString("iap_price_" + IAP_IDS[i], "") == "") {
                CustomPlayerPrefs.SetString("iap_price_" + IAP_IDS[i], IAP_DEFAULT_PRICES[i]);
            }
        }
    }

    public void updateIAPPrice() {
    }

    private string todayAdsKey() {
        // The key carries the local date as eight digits (year, month, day), so the count starts
        // again from 0 on each new day.
        return "ads_free_hint_" + DateTime.Now.ToString("yyyyMMdd");
    }

    public bool canWatchAdsForFreeHint() {
        // The count is compared with the daily limit set in AdsHelper.
        return CustomPlayerPrefs.GetInt(todayAdsKey(), 0) < AdsHelper.WatchAdsForFreeHintCountPerDay;
    }

    public void addWatchAdsForFreeHintCount(int count) {
        CustomPlayerPrefs.SetInt(todayAdsKey(), CustomPlayerPrefs.GetInt(todayAdsKey(), 0) + count);
    }

    public bool needShowShareButton() {
        // The share button shows until finishGameShare stores 1.
        return CustomPlayerPrefs.GetInt("game_share", 0) == 0;
    }

    public void finishGameShare() {
        CustomPlayerPrefs.SetInt("game_share", 1);
    }
}

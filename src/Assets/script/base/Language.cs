/*
 * Holds every UI string as a static field and fills all of them for one language. The static
 * constructor loads the system language the first time the class is used. load picks simplified or
 * traditional Chinese for those two languages and English for any other. Calling load or a table
 * method later overwrites the fields in place, so strings read earlier keep the old language.
 */
using UnityEngine;

public class Language {
    /// <summary>
    /// The static constructor runs before any of these fields is first read, so callers never see
    /// them unset.
    /// </summary>
    public static string about_us, begin_restore, buy_fail, buy_success, buying, designer, game_designer, maker, producer, programmer;
    public static string game_dialog_ads_video, game_dialog_no_ads_video, game_dialog_no_operation;
    public static string game_guide_level_1, game_guide_level_2, game_guide_level_3_1, game_guide_level_3_2, game_guide_level_3_3, game_guide_level_3_4;
    public static string game_mode1, game_mode2, game_mode3, no_ads, no_ads_count, ok, skip, present, store, setting, thanks;
    public static string restore, restore_success, share_to_get_hint, store_buy_tips_1, store_buy_tips_2, store_get_backs, store_get_tips, store_remain, store_tips_remain;
    public static string turn_off_the_music, turn_off_the_sound, turn_on_the_music, turn_on_the_sound, unlimited_backs, unlimited_tips, unlimited_tips_unlimited_backs;

    static Language() {
        // LanguageSupport chooses the language; this class only maps the result to a table.
        load(LanguageSupport.getSystemLanguage());
    }

    public static void load(SystemLanguage language) {
        // Only SystemLanguage.Chinese selects the simplified table and only ChineseTraditional
        // selects the traditional one; any other value, ChineseSimplified included, falls back to
        // English.
        if (language == SystemLanguage.Chinese) {
            chinese();
        } else if (language == SystemLanguage.ChineseTraditional) {
            traditionalChinese();
        } else {
            english();
        }
    }

    /// <summary>
    /// Each table method assigns every field, so switching tables leaves no text from the previous
    /// language; a new field must be set in all three.
    /// </summary>
    public static void english() {
        about_us = "About Us";
        begin_restore = "Restoring purchases...";
        buy_fail = "Purchase failed";
        buy_success = "Purchase successful";
        buying = "Purchasing...";
        designer = "Art";
        game_designer = "Game Design";
        maker = "Made by";
        producer = "Producer";
        programmer = "Programming";
        // Reward counts appear only in the text; this class grants nothing.
        game_dialog_ads_video = "Watch a video for 3 backs";
        game_dialog_no_ads_video = "No video available now";
        game_dialog_no_operation = "Nothing to undo";
        // Guide texts are keyed by level, and level 3 is split into four parts numbered 1 to 4.
        game_guide_level_1 = "Drag a lotus from the tray onto the pond";
        game_guide_level_2 = "Three lotuses of one colour in a row bloom away";
        game_guide_level_3_1 = "A lotus can have up to three rings";
        game_guide_level_3_2 = "Only the outer ring blooms";
        game_guide_level_3_3 = "Then the ring inside shows";
        game_guide_level_3_4 = "Clear the pond to win";
        game_mode1 = "Easy";
        game_mode2 = "Normal";
        game_mode3 = "Hard";
        // Has the same text as game_dialog_no_ads_video but is a separate key, so the two can
        // differ per language.
        no_ads = "No video available now";
        no_ads_count = "No more free hints today";
        ok = "OK";
        skip = "Skip";
        present = "Gifts";
        store = "Store";
        setting = "Settings";
        thanks = "Thanks for sharing!";
        restore = "Restore";
        restore_success = "Purchases restored";
        share_to_get_hint = "Share for 3 hints";
        store_buy_tips_1 = "6 hints";
        store_buy_tips_2 = "20 hints";
        store_get_backs = "Watch a video for 2 backs";
        store_get_tips = "Watch a video for 1 hint";
        // Format string with two slots: {0} takes the backs left and {1} the hints left.
        store_remain = "Backs left: {0}  Hints left: {1}";
        // One slot: {0} takes the hints left.
        store_tips_remain = "Hints left: {0}";
        turn_off_the_music = "Turn off the music";
        turn_off_the_sound = "Turn off the sound";
        turn_on_the_music = "Turn on the music";
        turn_on_the_sound = "Turn on the sound";
        unlimited_backs = "Unlimited backs";
        unlimited_tips = "Unlimited hints";
        unlimited_tips_unlimited_backs = "Unlimited hints + unlimited backs";
    }

    /// <summary>
    /// Simplified Chinese table, with the same keys in the same order as english.
    /// </summary>
    public static void chinese() {
        about_us = "关于我们";
        begin_restore = "正在恢复购买...";
        buy_fail = "购买失败";
        buy_success = "购买成功";
        buying = "正在购买...";
        designer = "美术";
        game_designer = "策划";
        maker = "出品";
        producer = "制作人";
        programmer = "程序";
        game_dialog_ads_video = "观看视频获得3次回退";
        game_dialog_no_ads_video = "暂时没有可观看的视频";
        game_dialog_no_operation = "还没有可以回退的操作";
        game_guide_level_1 = "把下方的莲花拖到池塘里";
        game_guide_level_2 = "同色莲花三朵连成一线就会绽放消失";
        game_guide_level_3_1 = "一朵莲花最多有三层花瓣";
        game_guide_level_3_2 = "只有最外层的花瓣会绽放";
        game_guide_level_3_3 = "然后露出里面的一层";
        game_guide_level_3_4 = "清空池塘即可过关";
        game_mode1 = "简单";
        game_mode2 = "普通";
        game_mode3 = "困难";
        no_ads = "暂时没有可观看的视频";
        no_ads_count = "今天的免费提示已用完";
        ok = "好的";
        skip = "跳过";
        present = "礼包";
        store = "商店";
        setting = "设置";
        thanks = "感谢分享！";
        restore = "恢复购买";
        restore_success = "恢复购买成功";
        share_to_get_hint = "分享获得3个提示";
        store_buy_tips_1 = "6个提示";
        store_buy_tips_2 = "20个提示";
        store_get_backs = "观看视频获得2次回退";
        store_get_tips = "观看视频获得1个提示";
        // Keeps the English slot order, backs in {0} and hints in {1}, so callers pass arguments
        // the same way for every language.
        store_remain = "剩余{0}次回退，{1}个提示";
        store_tips_remain = "剩余{0}个提示";
        turn_off_the_music = "关闭音乐";
        turn_off_the_sound = "关闭音效";
        turn_on_the_music = "打开音乐";
        turn_on_the_sound = "打开音效";
        unlimited_backs = "无限回退";
        unlimited_tips = "无限提示";
        unlimited_tips_unlimited_backs = "无限提示+无限回退";
    }

    /// <summary>
    /// Traditional Chinese table, with the same keys as the other two and the same reward counts in
    /// each text.
    /// </summary>
    public static void traditionalChinese() {
        about_us = "關於我們";
        begin_restore = "正在恢復購買...";
        buy_fail = "購買失敗";
        buy_success = "購買成功";
        buying = "正在購買...";
        designer = "美術";
        game_designer = "企劃";
        maker = "出品";
        producer = "製作人";
        programmer = "程式";
        game_dialog_ads_video = "觀看影片獲得3次回退";
        game_dialog_no_ads_video = "暫時沒有可觀看的影片";
        game_dialog_no_operation = "還沒有可以回退的操作";
        game_guide_level_1 = "把下方的蓮花拖到池塘裡";
        game_guide_level_2 = "同色蓮花三朵連成一線就會綻放消失";
        game_guide_level_3_1 = "一朵蓮花最多有三層花瓣";
        game_guide_level_3_2 = "只有最外層的花瓣會綻放";
        game_guide_level_3_3 = "然後露出裡面的一層";
        game_guide_level_3_4 = "清空池塘即可過關";
        game_mode1 = "簡單";
        game_mode2 = "普通";
        game_mode3 = "困難";
        no_ads = "暫時沒有可觀看的影片";
        no_ads_count = "今天的免費提示已用完";
        ok = "好的";
        skip = "跳過";
        present = "禮包";
        store = "商店";
        setting = "設定";
        thanks = "感謝分享！";
        restore = "恢復購買";
        restore_success = "恢復購買成功";
        share_to_get_hint = "分享獲得3個提示";
        store_buy_tips_1 = "6個提示";
        store_buy_tips_2 = "20個提示";
        store_get_backs = "觀看影片獲得2次回退";
        store_get_tips = "觀看影片獲得1個提示";
        // Same slot order as the other tables.
        store_remain = "剩餘{0}次回退，{1}個提示";
        store_tips_remain = "剩餘{0}個提示";
        turn_off_the_music = "關閉音樂";
        turn_off_the_sound = "關閉音效";
        turn_on_the_music = "打開音樂";
        turn_on_the_sound = "打開音效";
        unlimited_backs = "無限回退";
        unlimited_tips = "無限提示";
        unlimited_tips_unlimited_backs = "無限提示+無限回退";
    }
}

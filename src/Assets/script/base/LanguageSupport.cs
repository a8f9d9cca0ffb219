/*
 * Chooses the text language. A language saved through setSystemLanguage wins; otherwise the device
 * language is reduced to Chinese, ChineseTraditional or English. changeLanguage loads the result
 * and asks every active MultipleLanguageUI behaviour to refresh its text.
 */
using UnityEngine;

public class LanguageSupport {
    public static LanguageSupport instance = new LanguageSupport();
    private const string KEY_LANGUAGE = "language";

    public static void setSystemLanguage(string language) {
        CustomPlayerPrefs.SetString(KEY_LANGUAGE, language);
    }

    public static SystemLanguage getSystemLanguage() {
        // Only "chinese", "traditional_chinese" and "english" are recognised; any other saved
        // string, or none, falls through to the device language.
        switch (CustomPlayerPrefs.GetString(KEY_LANGUAGE, "")) {
            case "chinese":
                return SystemLanguage.Chinese;
            case "traditional_chinese":
                return SystemLanguage.ChineseTraditional;
            case "english":
                return SystemLanguage.English;
        }
        SystemLanguage system = Application.systemLanguage;
        if (system == SystemLanguage.Chinese || system == SystemLanguage.ChineseTraditional) {
            return system;
        }
        // Simplified Chinese maps to Chinese, and every non-Chinese language falls back to
        // English.
        if (system == SystemLanguage.ChineseSimplified) {
            return SystemLanguage.Chinese;
        }
        return SystemLanguage.English;
    }

    public void changeLanguage() {
        Language.load(getSystemLanguage());
        // FindObjectsOfType returns only active objects, so inactive UI keeps its old text until
        // it is refreshed.
        foreach (MonoBehaviour ui in Object.FindObjectsOfType<MonoBehaviour>()) {
            if (ui is MultipleLanguageUI) {
                ((MultipleLanguageUI)ui).changeLanguage();
            }
        }
    }
}

/*
 * Holds build-wide flags, some as obscured booleans, plus music and sound switches stored as 1 or
 * 0 in CustomPlayerPrefs, both defaulting to on.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class GameConfig {
    public enum AndroidReleasePlatform { Chinese, GooglePlay, Official }

    public static AndroidReleasePlatform androidReleasePlatform = AndroidReleasePlatform.GooglePlay;
    public static bool demo = false;
    public static ObscuredBool HintCheat = false;
    public static ObscuredBool AdsCheat = false;
    public static ObscuredBool IAPCheat = false;
    public static ObscuredBool TheaterAniCheat = false;

    private const string KEY_MUSIC = "config_music";
    private const string KEY_SOUND = "config_sound";

    /// <summary>
    /// A missing key reads as 1, so music counts as on until it is turned off.
    /// </summary>
    public static bool isMusciValid {
        get { return CustomPlayerPrefs.GetInt(KEY_MUSIC, 1) == 1; }
    }

    public static bool isSoundValid {
        get { return CustomPlayerPrefs.GetInt(KEY_SOUND, 1) == 1; }
    }

    /// <summary>
    /// Writes each switch back as it was read, so a missing key gets saved with its default of 1.
    /// </summary>
    public static void initConfig() {
        setMusicStatus(isMusciValid);
        setSoundStatus(isSoundValid);
    }

    public static void setMusicStatus(bool valid) {
        CustomPlayerPrefs.SetInt(KEY_MUSIC, valid ? 1 : 0);
    }

    public static void setSoundStatus(bool valid) {
        CustomPlayerPrefs.SetInt(KEY_SOUND, valid ? 1 : 0);
    }
}

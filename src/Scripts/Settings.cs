/*
 * Drives the settings panel. show refreshes the music and sound toggles and the localized labels
 * before fading in settingEles; hide either steps back from the about sub-panel to the entry list
 * or fades out the whole panel. A toggle click writes the new state to GameConfig, has GlobalAudio
 * apply it, then redraws the toggle. changeLanguage(string) switches the Language tables and
 * stores the choice, and the parameterless changeLanguage re-applies all texts for the
 * MultipleLanguageUI interface.
 */
using zenreza.MiraVex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Settings: MonoBehaviour, MultipleLanguageUI {
    public List<FadeAni> settingEles;
    public List<FadeAni> enterEles;
    public List<FadeAni> aboutEles;

    public Image soundIcon;
    public Text soundText;
    public Sprite soundOnIcon;
    public Sprite soundOffIcon;

    public Image musicIcon;
    public Text musicText;
    public Sprite musicOnIcon;
    public Sprite musicOffIcon;

    public Text about;
    public Text aboutTitle;
    public Text maker;
    public Text art;
    public Text map;
    public Text cehua;
    public Text program;

    public Text settingTitle;
	public GameObject languageItem;
    void Start() {
        
    }

    public void show() {
        this.gameObject.SetActive(true);
        refreshMusicItem();
        refreshSoundItem();
        initLanguage();
        foreach (var item in settingEles) {
            item.gameObject.SetActive(true);
            item.fadein();
        }

		// On the Chinese Android release the language entry is hidden, so the language cannot be
		// changed from this panel there.
		if(GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.Chinese){
			languageItem.SetActive(false);
		}else{
			
		}
    }

    /// <summary>
    /// Each credit line is a localized role label followed by a fixed name. about and aboutTitle
    /// share the same string.
    /// </summary>
    public void initLanguage() {
        settingTitle.text = Language.setting;
        aboutTitle.text = Language.about_us;
        about.text = Language.about_us;
        maker.text = Language.maker + " : MiraVex";
        art.text = Language.designer + " : Alex Rowan";
        map.text = Language.producer + " : Mira Holt";
        cehua.text = Language.game_designer + " : Dana Frost";
        program.text = Language.programmer + " : Evan Lake";
    }

    public void showAbout() {
        foreach (var item in enterEles) {
            item.fadeout();
        }

        foreach (var item in aboutEles) {
            item.gameObject.SetActive(true);
            item.fadein();
        }
    }

    /// <summary>
    /// If any about element is still active, the first one found switches back to the entry list
    /// and returns early. So one hide call closes only the sub-panel, and a second call closes the
    /// whole panel.
    /// </summary>
    public void hide() {
        foreach (var item in aboutEles) {
            if (item.gameObject.active) {
                foreach (var item2 in aboutEles) {
                    item2.fadeout();
                }

                foreach (var item2 in enterEles) {
                    item2.gameObject.SetActive(true);
                    item2.fadein();
                }

                return;
            }
        }

        foreach (var item in settingEles) {
            item.fadeout();
        }
    }

    public void onMusicConfigClick() {
        // The state is flipped first so that GlobalAudio and refreshMusicItem both read the new
        // value.
        GameConfig.setMusicStatus(!GameConfig.isMusciValid);
        GlobalAudio.instance.updatePlayerStatus();
        refreshMusicItem();
    }

    public void refreshMusicItem() {
        // The label offers the opposite action: when music is on, it offers to turn it off.
        if (GameConfig.isMusciValid) {
            musicIcon.sprite = musicOnIcon;
            musicText.text = Language.turn_off_the_music;
        } else {
            musicIcon.sprite = musicOffIcon;
            musicText.text = Language.turn_on_the_music;
        }
    }

    public void onSoundConfigClick() {
        GameConfig.setSoundStatus(!GameConfig.isSoundValid);
        GlobalAudio.instance.updatePlayerStatus();
        refreshSoundItem();
    }

    public void refreshSoundItem() {
        if (GameConfig.isSoundValid) {
            soundIcon.sprite = soundOnIcon;
            soundText.text = Language.turn_off_the_sound;
        } else {
            soundIcon.sprite = soundOffIcon;
            soundText.text = Language.turn_on_the_sound;
        }
    }

    /// <summary>
    /// Any value other than the two Chinese names, including null, falls back to English.
    /// </summary>
    public void changeLanguage(string l) {
        switch (l) {
            case "chinese":
                Language.chinese();
                LanguageSupport.setSystemLanguage("chinese");
                break;
            case "traditional_chinese":
                Language.traditionalChinese();
                LanguageSupport.setSystemLanguage("traditional_chinese");
                break;
            default:
                Language.english();
                LanguageSupport.setSystemLanguage("english");
                break;
        }

        LanguageSupport.instance.changeLanguage();
    }

    public void changeLanguage() {
        initLanguage();
        refreshMusicItem();
        refreshSoundItem();
    }
}

// The settings panel of the scenes: music, sound, language, about.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	public static Settings settings(Transform canvas) {
		Settings s = Build.add<Settings>(Build.obj("Settings", canvas));
		// Index 0 is the background and index 1 the panel. All pages hang under the panel.
		s.settingEles = new List<FadeAni> { Build.fade("SettingsBg", s.transform), Build.fade("SettingsPanel", s.transform) };
		Transform panel = s.settingEles[1].transform;
		s.settingTitle = Build.text("SettingTitle", panel);
		FadeAni enter = Build.fade("SettingsEnter", panel);
		// fade creates objects inactive, so the enter page is turned on here and opens first. The
		// about page below stays inactive.
		enter.gameObject.SetActive(true);
		s.enterEles = new List<FadeAni> { enter };
		Transform music = Build.obj("MusicItem", enter.transform).transform;
		s.musicIcon = Build.image("MusicIcon", music);
		s.musicText = Build.text("MusicText", music);
		// The on and off sprites are separate assets from the icon images. The icons' sprites can
		// be swapped between them.
		s.musicOnIcon = Build.sprite("music_on");
		s.musicOffIcon = Build.sprite("music_off");
		Transform sound = Build.obj("SoundItem", enter.transform).transform;
		s.soundIcon = Build.image("SoundIcon", sound);
		s.soundText = Build.text("SoundText", sound);
		s.soundOnIcon = Build.sprite("sound_on");
		s.soundOffIcon = Build.sprite("sound_off");
		// The language item holds three texts with fixed labels, one per language.
		s.languageItem = Build.obj("LanguageItem", enter.transform);
		Build.text("chinese", s.languageItem.transform, "简体中文");
		Build.text("traditional_chinese", s.languageItem.transform, "繁體中文");
		Build.text("english", s.languageItem.transform, "English");
		s.about = Build.text("AboutBtn", enter.transform);
		FadeAni about = Build.fade("SettingsAbout", panel);
		s.aboutEles = new List<FadeAni> { about };
		s.aboutTitle = Build.text("AboutTitle", about.transform);
		s.maker = Build.text("Maker", about.transform);
		s.art = Build.text("Art", about.transform);
		s.map = Build.text("Map", about.transform);
		s.cehua = Build.text("Cehua", about.transform);
		s.program = Build.text("Program", about.transform);
		return s;
	}
}

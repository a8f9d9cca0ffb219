/*
 * Builds the main menu scene. It creates a canvas and a MainUIController, then gives the
 * controller its audio, settings panel, store, fading logo and background, the four menu buttons,
 * an inactive input object and the fish group.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MainSceneBuilder {
	public static void build() {
		Prefabs.loading();
		Transform ui = Build.canvas("Canvas").transform;
		MainUIController m = Build.add<MainUIController>(Build.obj("MainUIController"));
		m.globalAudio = Prefabs.globalAudio();
		Settings settings = Prefabs.settings(ui);
		m.settingsObj = settings.gameObject;
		m.settingsFadeElement = settings.settingEles;
		m.shopObj = Prefabs.store(ui).gameObject;
		m.gdzj = Build.fade("Gdzj", ui);
		m.logoAni = Build.fade("Logo", ui);
		m.WaterRipples = Build.obj("WaterRipples", null, false);
		m.UIBg = Build.fade("UIBg", ui);
		m.btns = new List<FadeAni> { Build.fade("BeginBtn", ui), Build.fade("SettingBtn", ui), Build.fade("ShopBtn", ui), Build.fade("AchievementBtn", ui) };
		m.beginInput = Build.obj("BeginInput", ui, false);
		// The fish group has no parent and starts inactive.
		m.fishs = Prefabs.fishes(null).gameObject;
		m.fishs.SetActive(false);
	}
}

/*
 * Builds the settings scene, creating a GlobalAudio object only when none exists, then a
 * controller under a canvas.
 */
using UnityEngine;

public static class SettingSceneBuilder {
	public static void build() {
		if (GlobalAudio.instance == null) {
			Object.Instantiate(Prefabs.globalAudio()).name = "GlobalAudio";
		}
		Build.add<SettingUIController>(Build.obj("SettingUIController", Build.canvas("Canvas").transform));
	}
}

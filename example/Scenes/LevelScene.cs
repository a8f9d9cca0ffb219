/*
 * Builds the mode picker: a LevelUIController with 20 levels per mode, and a centered scroll view
 * whose three mode labels sit 720 canvas units apart.
 */
using UnityEngine;

public static class LevelSceneBuilder {
	public static void build() {
		Transform ui = Build.canvas("Canvas").transform;
		LevelUIController l = Build.add<LevelUIController>(Build.obj("LevelUIController"));
		l.easyLevelCount = l.commonLevelCount = l.hardLevelCount = 20;
		l.centerScrollView = Build.add<OnCenterScrollView>(Build.obj("ModeScrollView", ui));
		l.centerScrollView.content = Build.obj("ModeContent", l.centerScrollView.transform).transform;
		// Label i sits at 720 × i. Shifting the content by -1440 (2 × 720) puts the Hard label, i
		// = 2, at the scroll view's center.
		l.centerScrollView.content.localPosition = new Vector3(-1440, 0, 0);
		string[] modes = { "Easy", "Common", "Hard" };
		for (int i = 0; i < 3; i++) {
			Build.text(modes[i] + "Mode", l.centerScrollView.content, LevelDegree.toLevelName((Map.GameMode)i)).transform.localPosition = new Vector3(720 * i, 0, 0);
		}
	}
}

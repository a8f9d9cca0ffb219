/*
 * Builds the levels map: one camera with ScrollCamera and Camera, and a NewLevelUIController wired
 * to audio, fish, weather, theater, settings, store and buttons. It adds three LevelDegree pages,
 * each with 20 level spots and a camera center, and a VerseUI with three verse pages. The Level
 * and effect objects are inactive templates used as prefabs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static class LevelsSceneBuilder {
	public static void build() {
		Prefabs.loading();
		GameObject cam = Build.obj("Main Camera");
		cam.tag = "MainCamera";
		ScrollCamera scroll = Build.add<ScrollCamera>(cam);
		Transform ui = Build.canvas("Canvas").transform;
		NewLevelUIController c = Build.add<NewLevelUIController>(Build.obj("NewLevelUIController"));
		c.mainCamera = Build.add<Camera>(cam);
		c.scrollCamera = scroll;
		// The GlobalAudio prefab is referenced here, not instantiated. It stays under its inactive
		// template.
		c.globalAudio = Prefabs.globalAudio();
		c.fishController = Prefabs.fishes(null);
		// Index 0 is BigFish and index 1 is SmallFish. After the list is cleared, the controller
		// holds no fish, but both objects stay in the scene.
		c.bigFish = c.fishController.fishes[0].gameObject;
		c.smallFish = c.fishController.fishes[1].gameObject;
		c.fishController.fishes.Clear();
		c.WaterRipples = Build.obj("WaterRipples", null, false);
		c.weatherController = Prefabs.weather(null);
		c.theater = Prefabs.theater(ui);
		c.settings = Prefabs.settings(ui);
		c.store = Prefabs.store(ui);
		c.settingBtn = Build.fade("SettingBtn", ui).gameObject;
		c.shopBtn = Build.fade("ShopBtn", ui).gameObject;
		c.gamecenterBtn = Build.fade("GamecenterBtn", ui).gameObject;
		c.paperBoatBtn = Build.fade("PaperBoatBtn", ui).gameObject;
		c.buttonGift = Build.sprite("button_gift");
		c.gpAch = Build.sprite("gp_ach");
		c.logoAniCn = Build.fade("LogoCn", ui).gameObject;
		c.logoAniEn = Build.fade("LogoEn", ui).gameObject;
		c.logoAniCnT = Build.fade("LogoCnT", ui).gameObject;
		c.logoAniCnZL = Build.fade("LogoCnZL", ui).gameObject;
		c.tapToStartEles = new List<FadeAni> { Build.fade("TapToStart", ui), Build.fade("TapToStartHand", ui) };
		c.gesture = gesture("Gesture", ui);
		c.askQuitDialogEles = new List<FadeAni> { Build.fade("QuitDialogBg", ui), Build.fade("QuitDialog", ui), Build.fade("QuitYes", ui), Build.fade("QuitNo", ui) };

		// The level template starts inactive, with an index text and three hidden status images.
		GameObject level = Build.obj("Level", null, false);
		Build.add<Level>(level);
		Build.text("LevelIndex", level.transform);
		foreach (string s in new[] { "NextStatus", "UnlockStatus", "LockStatus" }) {
			Build.image(s, level.transform, false);
		}
		GameObject effect = Build.image("SelectLevelEffect", null, false).gameObject;
		c.levelDegrees = new List<LevelDegree>();
		c.levelsFishPositions = new List<Transform>();
		scroll.centerPosition = new List<Transform>();
		string[] names = { "Easy", "Common", "Hard" };
		for (int i = 0; i < 3; i++) {
			LevelDegree d = Build.add<LevelDegree>(Build.obj(names[i] + "Degree"));
			// Pages sit at x = 0, 8 and 16, one canvas width (8 world units) apart, so each page
			// fills one screen.
			d.transform.position = new Vector3(8 * i, 0, 0);
			d.mode = (Map.GameMode)i;
			d.levelPref = level;
			d.selectLevelEffectPref = effect;
			d.levelsCount = 20;
			// The camera center and the fish position both sit at the page origin.
			scroll.centerPosition.Add(Build.obj("Center", d.transform).transform);
			c.levelsFishPositions.Add(Build.obj("FishPosition", d.transform).transform);
			d.levelPositions = Build.obj("LevelPositions", d.transform);
			for (int j = 0; j < 20; j++) {
				// j % 5 - 2 gives columns -2 to 2, and -1 - j / 5 gives rows -1 to -4. For
				// example, j = 7 gives P8 at (0, -2).
				Build.obj("P" + (j + 1), d.levelPositions.transform).transform.localPosition = new Vector3(j % 5 - 2, -1 - j / 5, 0);
			}
			d.icon = Build.image(names[i] + "Icon", d.transform).gameObject;
			d.icon.transform.localPosition = new Vector3(0, 2, 0);
			d.lockIcon = Build.image("LockIcon", d.icon.transform, false).gameObject;
			c.levelDegrees.Add(d);
		}

		VerseUI v = Build.add<VerseUI>(Build.obj("VerseUI", ui));
		v.verseUIEles = new List<FadeAni> { Build.fade("VerseBg", v.transform), Build.fade("VerseCloseBtn", v.transform) };
		v.scrollView = Build.add<OnCenterScrollView>(Build.obj("VerseScrollView", v.verseUIEles[0].transform));
		// Scrolling the verse view calls the VerseUI's own handler.
		v.scrollView.onValueChanged = v.onScrollVerseUIMove;
		v.scrollView.content = Build.obj("VerseContent", v.scrollView.transform).transform;
		GameObject[] boxes = new GameObject[3], btns = new GameObject[3], explains = new GameObject[3];
		List<FadeAni>[] words = new List<FadeAni>[3];
		for (int i = 0; i < 3; i++) {
			Transform page = Build.obj("VersePage" + (i + 1), v.scrollView.content).transform;
			// Verse pages sit 720 canvas units apart, one screen width each.
			page.localPosition = new Vector3(720 * i, 0, 0);
			boxes[i] = Build.obj("VerseWordsBox" + (i + 1), page);
			words[i] = Prefabs.verseWords("Verse" + (i + 1) + "_", boxes[i].transform);
			btns[i] = Build.image("VersePlayBtn" + (i + 1), page, false).gameObject;
			explains[i] = Build.image("VersePlayExplain" + (i + 1), page, false).gameObject;
		}
		v.verseWords1 = words[0];
		v.verseWords2 = words[1];
		v.verseWords3 = words[2];
		v.verseWordsBox1 = boxes[0];
		v.verseWordsBox2 = boxes[1];
		v.verseWordsBox3 = boxes[2];
		v.verseWordsBoxPlayBtn1 = btns[0];
		v.verseWordsBoxPlayBtn2 = btns[1];
		v.verseWordsBoxPlayBtn3 = btns[2];
		v.verseWordsBoxPlayExplain1 = explains[0];
		v.verseWordsBoxPlayExplain2 = explains[1];
		v.verseWordsBoxPlayExplain3 = explains[2];
		v.theater = c.theater;
		v.scrollCamera = scroll;
		v.gesture = gesture("VerseGesture", v.transform);
	}

	static GameObject gesture(string name, Transform parent) {
		FadeAni g = Build.fade(name, parent);
		Build.add<SkeletonGraphic>(g.gameObject);
		return g.gameObject;
	}
}

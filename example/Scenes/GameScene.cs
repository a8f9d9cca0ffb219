// The "game" scene: pond (Board) and tray (Selector) at world (x, -y) and (x, -5 - y) for grid (x, y),
// the game's controllers, its UI with the dialogs, the guide, the paper boat, store, theater, weather and fish.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameSceneBuilder {
	/// <summary>
	/// Creates Loading once and GlobalAudio only when none exists. It places the tray at y = -5
	/// with 2 rows of 5, and builds the controllers and UI. One ripple prefab is shared by
	/// GameContrlloer, the fish and FlowersBeautifulDisplay.
	/// </summary>
	public static void build() {
		Prefabs.loading();
		if (GlobalAudio.instance == null) {
			// The copy lands at the scene root, outside the inactive template, so it can be
			// active. Renaming it drops the "(Clone)" suffix so it keeps the plain name.
			Object.Instantiate(Prefabs.globalAudio(), Vector3.zero, Quaternion.identity).name = "GlobalAudio";
		}
		GameObject cam = Build.obj("Main Camera");
		cam.tag = "MainCamera";
		Build.add<Camera>(cam);
		Prefabs.flowerRes(null);
		GameObject ripple = Prefabs.waterRipple();

		Board board = Build.add<Board>(Build.obj("Board"));
		board.drawGridBg = false;
		Selector selector = Build.add<Selector>(Build.obj("Selector"));
		selector.transform.position = new Vector3(0, -5, 0);
		selector.rowCount = 2;
		selector.colCount = 5;

		Transform ui = Build.canvas("Canvas").transform;
		GameContrlloer gc = Build.add<GameContrlloer>(Build.obj("GameContrlloer"));
		gc.waterRipplePrefs = ripple;
		gc.weatherController = Prefabs.weather(null);
		gc.fishController = Prefabs.fishes(null);
		gc.guide = guide();
		HintHelper hint = Build.add<HintHelper>(Build.obj("HintHelper"));
		// The hint prefab hangs under an inactive template, so the prefab itself never shows or
		// runs.
		hint.hintPrefs = Build.obj("Hint", Build.obj("HintTemplate", null, false).transform);
		Build.add<FlowersBeautifulDisplay>(Build.obj("FlowersBeautifulDisplay")).waterRipplePrefs = ripple;

		GameAudioManager audio = Build.add<GameAudioManager>(Build.obj("GameAudioManager"));
		audio.soundPlayer = Build.audio("SoundPlayer", audio.transform);
		audio.soundOnSelectItem = Build.clip("soundOnSelectItem");
		audio.soundOnHint = Build.clip("soundOnHint");
		audio.soundOnDisappear = Build.clip("soundOnDisappear");
		audio.soundOnWin = Build.clip("soundOnWin");
		audio.soundOnFail = Build.clip("soundOnFail");
		audio.soundOnAppear = Build.clip("soundOnAppear");
		audio.zhengSounds = new List<AudioClip> { Build.clip("zheng1"), Build.clip("zheng2"), Build.clip("zheng3") };

		gameUI(ui);
		paperBoat(ui);
	}

	/// <summary>
	/// Names ending in "Text" become text fades and the rest become image fades. For example,
	/// "FailText" gets a Text and "FailDialog" an Image. The list keeps the order of names, so
	/// callers can index it by position.
	/// </summary>
	static List<FadeAni> fades(Transform parent, params string[] names) {
		List<FadeAni> list = new List<FadeAni>();
		foreach (string name in names) {
			list.Add(Build.fade(name, parent, name.EndsWith("Text")));
		}
		return list;
	}

	static void gameUI(Transform ui) {
		GameUIController c = Build.add<GameUIController>(Build.obj("GameUI", ui));
		Transform t = c.transform;
		c.canvas = ui.GetComponent<Canvas>();
		c.btnReturnToEditor = Build.obj("BtnReturnToEditor", t);
		c.btnMainScene = Build.obj("BtnMainScene", t);
		c.menu = Build.obj("Menu", t);
		c.btnReplay = Build.obj("BtnReplay", c.menu.transform);
		c.btnGotoLevels = Build.obj("BtnGotoLevels", c.menu.transform);
		c.btnRecordRedPoint = Build.image("RecordRedPoint", t).gameObject;
		c.levelTitle = Build.text("LevelTitle", t);
		c.userWrongStepDialog = Build.image("UserWrongStepDialog", t, false).gameObject;
		c.buyHintDialog = Build.image("BuyHintDialog", t, false).gameObject;
		c.perfectUI = Build.image("PerfectUI", t, false).gameObject;
		Build.animator(c.perfectUI, Build.anim("show", 1f));
		c.blackDialogBg = Build.fade("BlackDialogBg", t);
		c.failUIEle = fades(t, "FailDialog", "FailText", "FailReplayBtn", "FailBackBtn");
		c.backDialogUIEle = fades(t, "BackDialog", "BackVideoBtn", "BackCloseBtn");
		// Index 1 is BackVideoBtn, so the dialog text lives under that button. Index 0 of the next
		// list is the BackNewDialog panel itself.
		c.textInBackDialog = Build.text("BackDialogText", c.backDialogUIEle[1].transform);
		c.backNewDialogUIEle = fades(t, "BackNewDialog", "BackNewUseBtn", "BackNewShopBtn");
		c.backInfoInBackNewDialog = Build.text("BackNewDialogText", c.backNewDialogUIEle[0].transform);
		c.toastUIEle = fades(t, "ToastBg", "ToastText");
		// Index 1 is ToastText, a text fade.
		c.toastObj = c.toastUIEle[1].gameObject;
		c.askQuiteEle = fades(t, "AskQuitDialog", "AskQuitYesBtn", "AskQuitNoBtn");
		c.askReplayEle = fades(t, "AskReplayDialog", "AskReplayYesBtn", "AskReplayNoBtn");
		c.askMenuEle = fades(t, "MenuDialog", "MenuReplayBtn", "MenuLevelsBtn", "MenuSoundBtn", "MenuMusicBtn");
		// Index 3 is MenuSoundBtn and index 4 is MenuMusicBtn. Each off icon hides inside its own
		// button.
		c.soundOffIcon = Build.image("SoundOffIcon", c.askMenuEle[3].transform, false);
		c.musicOffIcon = Build.image("MusicOffIcon", c.askMenuEle[4].transform, false);
		c.askNewWordEles = fades(t, "AskNewWordDialog", "AskNewWordText", "AskNewWordAdsBtn", "AskNewWordCancelBtn");
		c.shopObj = Prefabs.store(ui).gameObject;

		// The buttons are created as children of the background. Inserting the background at 0
		// then gives [HintDialog, HintUseBtn, HintAdsBtn, HintCloseBtn], so index 1's Image is the
		// use button and index 2 carries the ads info.
		FadeAni bg = Build.fade("HintDialog", ui);
		HintDialogUI h = Build.add<HintDialogUI>(bg.gameObject);
		c.hintDialogUI = h;
		h.hintDialogEle = fades(h.transform, "HintUseBtn", "HintAdsBtn", "HintCloseBtn");
		h.hintDialogEle.Insert(0, bg);
		h.gameHintRest = Build.text("HintRest", h.hintDialogEle[0].transform);
		h.adsInfo = Build.text("HintAdsInfo", h.hintDialogEle[2].transform);
		h.useBtnBg = h.hintDialogEle[1].GetComponent<Image>();
		h.useBtnBgValid = Build.sprite("hint_use_valid");
		h.useBtnBgInvalid = Build.sprite("hint_use_invalid");
		// Three HintItems, steps 1 to 3, sit under the dialog background. Each points back to the
		// dialog and shows its step number.
		for (int i = 1; i <= 3; i++) {
			HintItem item = Build.add<HintItem>(Build.obj("HintItem" + i, h.hintDialogEle[0].transform));
			item.hintDialog = h.gameObject;
			item.step = i;
			Build.text("StepIndex", item.transform, i.ToString());
		}
	}

	/// <summary>
	/// Makes an inactive LineRenderer object whose LineAni holds one image fade named after it plus
	/// "Line".
	/// </summary>
	static LineRenderer lines(string name, Transform parent) {
		LineRenderer l = Build.add<LineRenderer>(Build.obj(name, parent, false));
		Build.add<LineAni>(l.gameObject).lines = fades(l.transform, name + "Line");
		return l;
	}

	/// <summary>
	/// Every guide step pairs a lines object with a fades list. Element 0 is a text fade, since its
	/// name ends in "Text", so GetComponent&lt;Text&gt; finds it. Element 1 is a hand, or the OK
	/// button in step 3_4. Level 3 has four steps plus a shade image.
	/// </summary>
	static Guide guide() {
		Guide g = Build.add<Guide>(Build.obj("Guide"));
		Transform t = g.transform;
		g.level1Lines = lines("Level1Lines", t);
		g.level1FadeAniEles = fades(t, "GuideLevel1Text", "GuideLevel1Hand");
		g.guide_level1 = g.level1FadeAniEles[0].GetComponent<Text>();
		g.level2Lines = lines("Level2Lines", t);
		g.level2FadeAniEles = fades(t, "GuideLevel2Text", "GuideLevel2Hand");
		g.guide_level2 = g.level2FadeAniEles[0].GetComponent<Text>();
		g.level3shades = Build.image("Level3Shades", t, false).gameObject;
		g.level3Lines1 = lines("Level3Lines1", t);
		g.level3FadeAniEles = fades(t, "GuideLevel3_1Text", "GuideLevel3_1Hand");
		g.guide_level3_1 = g.level3FadeAniEles[0].GetComponent<Text>();
		g.level3Lines2 = lines("Level3Lines2", t);
		g.level3FadeAniEles2 = fades(t, "GuideLevel3_2Text", "GuideLevel3_2Hand");
		g.guide_level3_2 = g.level3FadeAniEles2[0].GetComponent<Text>();
		g.level3Lines3 = lines("Level3Lines3", t);
		g.level3FadeAniEles3 = fades(t, "GuideLevel3_3Text", "GuideLevel3_3Hand");
		g.guide_level3_3 = g.level3FadeAniEles3[0].GetComponent<Text>();
		g.level3Lines4 = lines("Level3Lines4", t);
		g.level3FadeAniEles4 = fades(t, "GuideLevel3_4Text", "GuideLevel3_4OkBtn");
		g.guide_level3_4 = g.level3FadeAniEles4[0].GetComponent<Text>();
		g.guide_level3_4_btntext = Build.text("GuideLevel3_4OkBtnText", g.level3FadeAniEles4[1].transform);
		return g;
	}

	static List<GameObject> words(string prefix, Transform parent) {
		// Each list holds 14 word objects, taken from the verse fades.
		return Prefabs.verseWords(prefix, parent).ConvertAll(w => w.gameObject);
	}

	/// <summary>
	/// The boat starts inactive and tagged, with a 1 by 0.6 box collider. Its two types move in
	/// mirrored directions, (1, 0.3) and (-1, 0.3). Its bounds are x 6 to 10 and y -6 to 0, in
	/// world units.
	/// </summary>
	static void paperBoat(Transform ui) {
		PaperBoatController p = Build.add<PaperBoatController>(Build.obj("PaperBoatController"));
		p.paperBoat = Build.obj("PaperBoat", null, false);
		p.paperBoat.tag = "PaperBoat";
		Build.box(p.paperBoat, 1, 0.6f);
		p.boatTypes = new List<GameObject> { Build.image("BoatType1", p.paperBoat.transform, false).gameObject,
			Build.image("BoatType2", p.paperBoat.transform, false).gameObject };
		p.boatDirections = new List<Vector2> { new Vector2(1, 0.3f), new Vector2(-1, 0.3f) };
		p.minX = 6;
		p.maxX = 10;
		p.minY = -6;
		p.maxY = 0;
		p.theater = Prefabs.theater(ui);
		p.paperBoatIcon = Build.image("PaperBoatIcon", ui).gameObject;
		p.wordBg = Build.fade("WordBg", ui).GetComponent<Image>();
		p.verseBg = Build.fade("VerseBg", ui).GetComponent<Image>();
		Transform verse = Build.obj("Verse", ui).transform;
		p.verseWord1 = words("Verse1_", verse);
		p.verseWord2 = words("Verse2_", verse);
		p.verseWord3 = words("Verse3_", verse);
		Transform boatWords = Build.obj("BoatWords", ui).transform;
		p.paperBoatVerseWord1 = words("BoatWord1_", boatWords);
		p.paperBoatVerseWord2 = words("BoatWord2_", boatWords);
		p.paperBoatVerseWord3 = words("BoatWord3_", boatWords);
		p.guideEles = fades(ui, "BoatGuideText", "BoatGuideHand");
	}
}

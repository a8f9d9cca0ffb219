/*
 * Walks through the app's scenes (theater, levels map, main menu, mode, settings and game pages)
 * and the collection and remote-setting rules behind them. finish marks levels done so that modes
 * and levels unlock. takeAll collects paper-boat words, leaving keep of them uncollected.
 * brightestLight samples light intensity frame by frame. game loads the game scene with a shipped
 * map. The waits in each run line are sized to animation lengths, so the asserted state depends on
 * them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zenreza.MiraVex;
using C = Theater.TheaterType;

// The screens and the way between them, run as the example builds them.
public class ScreenTests : GameTest {
	static void run(params string[] lines) {
		foreach (string l in lines) {
			Game.command(l);
		}
	}

	/// <summary>
	/// Finds the object by name or path and takes its component; a missing object throws instead of
	/// returning null.
	/// </summary>
	static T comp<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static string scene => Application.loadedLevelName;
	static float alpha(Component c) => c.GetComponent<Graphic>().color.a;

	/// <summary>
	/// Marks levels 1 to count finished; a count of 0 does nothing.
	/// </summary>
	static void finish(Map.GameMode mode, int count) {
		for (int i = 1; i <= count; i++) {
			GameDataManager.instance.finishLevel(mode, i);
		}
	}

	/// <summary>
	/// The uncollected words are taken in list order except the last keep of them, each credited to
	/// hard level 20. With keep 1, exactly one word stays uncollected.
	/// </summary>
	static void takeAll(C type, int keep = 0) {
		var list = TheaterDataManager.instance.getNonFinishCollectList(type);
		foreach (int i in list.Take(list.Count - keep)) {
			TheaterDataManager.instance.takePaperBoat(Map.GameMode.hard, 20, type, i);
		}
	}

	// the brightest the weather's light gets over the next frames: above 1 only in a thunder flash
	static float brightestLight(WeatherController w, int frames) {
		// Starting at 0 makes the result the maximum intensity seen over the frames.
		float light = 0;
		for (int i = 0; i < frames; i++) {
			Host.runFrames(1);
			light = Math.Max(light, w.light.intensity);
		}
		return light;
	}

	static void game(Map.GameMode mode, int level) {
		GameData.instance.mode = mode;
		GameData.instance.level = level;
		GameData.instance.mapData = FileHelper.readMap(mode, level);
		Host.loadScene("game");
		run("wait 1");
	}

	[Fact]
	public void introTheaterPlaysItsClipsThenLoadingOpensLevels() {
		Host.loadScene("theater");
		run("wait 1");
		Theater t = comp<Theater>("Theater");
		// All five clips start active. Each next hides one, and after 20.1 more seconds the index
		// reaches 5 and loading shows. The scene is still theater at that point and switches to
		// levels 1.5 seconds later.
		GameObject[] clips = { t.playEnterTheaterClip1, t.playEnterTheaterClip2, t.playEnterTheaterClip3, t.playEnterTheaterClip4, t.playEnterTheaterClip5 };
		Assert.All(clips, c => Assert.True(c.activeSelf));
		Assert.Equal(Language.skip, t.skipBtn.GetComponent<Text>().text);
		run("press Theater next", "wait 1");
		Assert.False(clips[0].activeSelf);
		Assert.Equal(1, t.theaterIndex);
		run("wait 20.1");
		Assert.Equal(5, t.theaterIndex);
		Assert.True(Loading.instance.loadingUI.gameObject.activeSelf);
		Assert.Equal("theater", scene);
		run("wait 1.5");
		Assert.Equal("levels", scene);
		Assert.False(Loading.instance.loadingUI.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(WeatherController.WeatherType.RainM)]
	[InlineData(WeatherController.WeatherType.Fog)]
	[InlineData(WeatherController.WeatherType.Sun)]
	public void levelsMapFishLogoTapWeatherGestureScrollAndQuit(WeatherController.WeatherType weather) {
		Host.loadScene("levels");
		run("wait 5.5");
		NewLevelUIController c = NewLevelUIController.instance;
		Assert.Equal(0f, c.bigFish.transform.position.y);
		Assert.True(c.logoAniEn.activeSelf && c.WaterRipples.activeSelf && c.tapToStartEles[0].objVisiable);
		// The weather is set before the tap that starts the map. Over 600 frames, only RainM shows
		// rain, a light above 1 and the rain sound clip, while Fog only shows its fog object.
		WeatherController.setWether(weather);
		run("down 0 0", "up 0 0");
		Assert.False(c.tapToStartEles[0].objVisiable);
		WeatherController w = c.weatherController;
		float light = brightestLight(w, 600);
		Assert.Equal(weather == WeatherController.WeatherType.RainM, w.rainM.activeSelf && light > 1);
		Assert.Equal(weather == WeatherController.WeatherType.Fog, w.fog.activeSelf);
		Assert.Equal(weather == WeatherController.WeatherType.RainM ? GlobalAudio.instance.rainSoundM : null, GlobalAudio.instance.weatherSoundPlayer.clip);
		Assert.True(c.gesture.activeSelf);
		// A six-unit left drag moves the camera to x 8 and hides the gesture hint. Escape then
		// opens the quit dialog, and quitGame asks the host to quit.
		run("down 2 0", "move 0 0", "move -2 0", "move -4 0", "up -4 0", "wait 1");
		Assert.Equal(8f, c.mainCamera.transform.position.x);
		Assert.False(c.gesture.activeSelf);
		run("key Escape", "wait 1");
		Assert.True(c.askQuitDialogEles[1].objVisiable);
		run("press NewLevelUIController quitGame");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void eachWeatherClearsTheOneBeforeAndItsThunder() {
		Host.loadScene("levels");
		run("wait 5.5");
		WeatherController w = NewLevelUIController.instance.weatherController;
		// Each new weather turns off the previous one. RainS replaces RainL, and Fog stops the
		// rain with no light above 1 over 1200 frames. Sun clears the fog and settles the light at
		// 0.8 within three decimals.
		WeatherController.setWether(WeatherController.WeatherType.RainL);
		run("down 0 0", "up 0 0", "wait 0.5");
		WeatherController.setWether(WeatherController.WeatherType.RainS);
		run("press Weather weather", "wait 0.5");
		Assert.True(w.rainS.activeSelf && !w.rainL.activeSelf && w.raining);
		WeatherController.setWether(WeatherController.WeatherType.Fog);
		run("press Weather weather");
		Assert.True(w.fog.activeSelf && !w.rainS.activeSelf && !w.raining);
		Assert.True(brightestLight(w, 1200) < 1);
		WeatherController.setWether(WeatherController.WeatherType.Sun);
		run("press Weather weather", "wait 1.5");
		Assert.False(w.fog.activeSelf);
		Assert.Equal(0.8f, w.light.intensity, 3);
	}

	[Fact]
	public void aModeOpensItsLevelsAndALevelOpensTheGame() {
		// With easy done and common 1 to 2 done, no hard-1 appears and easy-20 shows its unlock
		// status. In common, the easy levels are scaled to zero and common-3 is the playable next
		// level with the selection effect. common-4 cannot be played, so pressing it stays on
		// levels.
		finish(Map.GameMode.easy, 20);
		finish(Map.GameMode.common, 2);
		Host.loadScene("levels");
		run("wait 5.5", "down 0 0", "up 0 0", "wait 2.5", "press HardDegree onModeSelect", "wait 3");
		Assert.Null(GameObject.Find("hard-1"));
		run("press EasyDegree onModeSelect", "wait 3.5");
		Assert.True(GameObject.Find("easy-20").transform.Find("UnlockStatus").gameObject.activeSelf);
		run("press CommonDegree onModeSelect", "wait 3.5");
		Assert.Equal(Vector3.zero, GameObject.Find("easy-1").transform.localScale);
		Assert.Equal(8f, Camera.main.transform.position.x);
		Level next = comp<Level>("common-3");
		Assert.True(next.canPlay && next.transform.Find("NextStatus").gameObject.activeSelf);
		Assert.Equal("SelectLevelEffect(Clone)", GameObject.Find("CommonDegree/LevelPositions/P3").transform.GetChild(0).name);
		Assert.False(comp<Level>("common-4").canPlay);
		run("press common-4 play", "wait 1");
		Assert.Equal("levels", scene);
		run("press common-3 play", "wait 1.5");
		Assert.Equal("game", scene);
		Assert.Equal(FileHelper.readMap(Map.GameMode.common, 3), GameData.instance.mapData);
		Assert.NotNull(GameContrlloer.instance);
	}

	[Fact]
	public void fromTheGameReplayNextLevelAndBackToLevelsBehindLoading() {
		game(Map.GameMode.easy, 2);
		GameContrlloer first = GameContrlloer.instance;
		// Replay shows loading after 0.3 seconds. After that the old controller reads as destroyed
		// and a new one exists.
		run("press GameUI replay", "wait 0.3");
		Assert.True(Loading.instance.loadingUI.gameObject.activeSelf);
		run("wait 1");
		Assert.True(first == null && GameContrlloer.instance != null);
		Assert.False(Loading.instance.loadingUI.gameObject.activeSelf);
		// The drag from (0, -5) to (2, 0) is what finishes easy-2 in this test, and 5 seconds
		// later level 3 is loaded.
		run("wait 3", "down 0 -5", "move 2 0", "up 2 0", "wait 5");
		Assert.Equal(3, GameData.instance.level);
		Assert.True(GameDataManager.instance.isLevelFinish(Map.GameMode.easy, 2));
		run("press GameUI gotoSeclevel", "wait 1.2");
		Assert.Equal("levels", scene);
	}

	[Fact]
	public void paperBoatDriftsAndItsLastNewWordFinishesTheCollection() {
		// All 60 levels are finished and all of collection 1's words but one are taken, so the
		// boat's word is that remaining index.
		finish(Map.GameMode.easy, 20);
		finish(Map.GameMode.common, 20);
		finish(Map.GameMode.hard, 20);
		takeAll(C.CollectionTheater1, 1);
		int last = TheaterDataManager.instance.getNonFinishCollectList(C.CollectionTheater1)[0];
		game(Map.GameMode.easy, 5);
		PaperBoatController pb = UnityEngine.Object.FindObjectOfType<PaperBoatController>();
		Vector3 p = pb.paperBoat.transform.position;
		run("wait 1");
		// p is read as the expected value before being assigned the new position. The check
		// compares old with new, and p then holds the spot to tap.
		Assert.NotEqual(p, p = pb.paperBoat.transform.position);
		run($"down {p.x} {p.y}", $"up {p.x} {p.y}");
		// Tapping the boat shows the last word. The verse background follows after 1.5 seconds,
		// the collection counts as finished after 2.5 more, and its theater clip plays and the
		// achievement is reported after 3.5 more.
		Assert.True(pb.paperBoatVerseWord1[last].activeSelf);
		run("wait 1.5");
		Assert.True(pb.verseBg.IsActive());
		run("wait 2.5");
		Assert.True(TheaterDataManager.instance.isCollectionFinish(C.CollectionTheater1));
		run("wait 3.5");
		Assert.True(pb.theater.playCollectionTheater1Clip1.activeSelf);
		Assert.Contains("ACHIEVEMENT_ID_PAPER_BOAT_1", PlatformInterfaces.instance.achievements);
	}

	[Fact]
	public void anEmptyPaperOffersAnAdAndStillGivesANewWord() {
		// A filled ad and a fixed random seed make easy-6's paper empty. After the ad the word is
		// new, and it is in the finished list 4 seconds later.
		MoPubAdsManager.instance.testAdFilled = true;
		UnityEngine.Random.InitState(3);
		game(Map.GameMode.easy, 6);
		PaperBoatController pb = UnityEngine.Object.FindObjectOfType<PaperBoatController>();
		Assert.True(pb.isThisLevelTheaterWordEmpty);
		Vector3 p = pb.paperBoat.transform.position;
		run($"down {p.x} {p.y}", $"up {p.x} {p.y}", "wait 1.2");
		Assert.True(GameUIController.instance.askNewWordEles[0].objVisiable);
		run("press PaperBoatController adsForNewWord");
		Assert.True(pb.isThisLevelTheaterWordNew);
		run("wait 4");
		Assert.Contains(pb.thisLevelTheaterWordIndex, TheaterDataManager.instance.getFinishCollectList(C.CollectionTheater1));
	}

	[Fact]
	public void versePageShowsCollectedAndMissingWordsAndPlaysFinishedCollections() {
		// Collection 2 is taken completely. In collection 1, word 0 is collected (alpha 1) and
		// word 1 is not (alpha 0.2), and only collection 2 shows a play button.
		takeAll(C.CollectionTheater2);
		NewLevelUIController.isFirstEnter = false;
		Host.loadScene("levels");
		run("wait 1", "press VerseUI setUIVisiable True", "wait 1");
		VerseUI v = comp<VerseUI>("VerseUI");
		Assert.Equal(1f, alpha(v.verseWords1[0]));
		Assert.Equal(0.2f, alpha(v.verseWords1[1]), 3);
		Assert.True(v.verseWordsBoxPlayBtn2.activeSelf);
		Assert.False(v.verseWordsBoxPlayBtn1.activeSelf);
		run("press VerseUI playCollectionTheater2OnLevels", "wait 1");
		Assert.True(v.theater.playCollectionTheater2Clip1.activeSelf);
		Assert.True(v.theater.playCollectionTheater2VerseWords[0].objVisiable);
	}

	[Fact]
	public void versePageIsPagedByADragAndSnapsToTheNearestPage() {
		NewLevelUIController.isFirstEnter = false;
		Host.loadScene("levels");
		run("wait 1", "press VerseUI setUIVisiable True", "wait 1.5");
		VerseUI v = comp<VerseUI>("VerseUI");
		Assert.True(v.gesture.activeSelf);
		// Each left swipe moves one page and the first one hides the gesture hint. A 0.1-unit drag
		// and a 3-unit drag back both snap to page 2, and an eight-unit right drag returns to page
		// 1.
		string[] left = { "down 2 0", "move 0 0", "move -3 0", "move -6 0", "up -6 0", "wait 1" };
		run(left);
		Assert.Equal(1, v.scrollView.centerIndex);
		Assert.Equal(0, v.verseWordsBox2.transform.position.x, 3);
		Assert.False(v.gesture.activeSelf);
		run(left);
		run("down 0 0", "move -0.1 0", "up -0.1 0", "wait 1", "down 0 0", "move 3 0", "up 3 0", "wait 1");
		Assert.Equal(2, v.scrollView.centerIndex);
		Assert.Equal(0, v.verseWordsBox3.transform.position.x, 3);
		run("down -6 0", "move 2 0", "up 2 0", "wait 1");
		Assert.Equal(1, v.scrollView.centerIndex);
		Assert.Equal(0, Camera.main.transform.position.x);
		// Hiding the page removes the VerseScrollView object from the scene.
		run("press VerseUI setUIVisiable False", "wait 1");
		Assert.Null(GameObject.Find("VerseScrollView"));
	}

	[Fact]
	public void mainMenuIntroSettingsShopAchievementsAndBegin() {
		Host.loadScene("main");
		// Eleven seconds in, the buttons, begin input and fish are visible. Settings and shop then
		// open their dialogs, and the shop shows its first price.
		run("wait 11");
		MainUIController m = comp<MainUIController>("MainUIController");
		Assert.True(m.btns.All(b => b.objVisiable) && m.beginInput.activeSelf && m.fishs.activeSelf);
		run("press MainUIController setting", "wait 1");
		Assert.True(m.settingsObj.GetComponent<Settings>().settingEles[0].objVisiable);
		run("press MainUIController shop", "wait 1");
		Assert.True(m.shopObj.GetComponent<Store>().storeEles[0].objVisiable);
		Assert.Equal("$0.99", comp<Text>("Price1").text);
		PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_PAPER_BOAT_2");
		// Console.Out is captured around readAchievements so the reported achievement can be found
		// in the printed text.
		TextWriter stdout = Console.Out, o = new StringWriter();
		Console.SetOut(o);
		run("press MainUIController readAchievements");
		Console.SetOut(stdout);
		Assert.Contains("ACHIEVEMENT_ID_PAPER_BOAT_2", o.ToString());
		run("press MainUIController begin", "wait 1.2");
		Assert.Equal("levels", scene);
	}

	[Fact]
	public void modePageOpensSecLevelWithItsCountAndGoesBack() {
		Host.loadScene("level");
		run("wait 0.1");
		// The mode scroll starts at x 0. playLevelMode 3 opens sec_level for hard with 20 levels,
		// and backToMainMenu returns to main.
		Assert.Equal(0f, comp<OnCenterScrollView>("ModeScrollView").content.localPosition.x);
		run("press LevelUIController playLevelMode 3");
		Assert.Equal("sec_level", scene);
		Assert.Equal(Map.GameMode.hard, SecLevelsData.mode);
		Assert.Equal(20, SecLevelsData.levelsCount);
		Host.loadScene("level");
		run("press LevelUIController backToMainMenu");
		Assert.Equal("main", scene);
	}

	[Fact]
	public void settingsPageSwitchesMusicAndSound() {
		Host.loadScene("setting");
		run("wait 0.1");
		// Both toggles flip their flags, and 2.5 seconds later each player's volume is 0 if that
		// flag was on and 1 if it was off.
		bool music = GameConfig.isMusciValid, sound = GameConfig.isSoundValid;
		run("press SettingUIController onMusicConfigClick", "press SettingUIController onSoundConfigClick", "wait 2.5");
		Assert.Equal(!music, GameConfig.isMusciValid);
		Assert.Equal(!sound, GameConfig.isSoundValid);
		Assert.Equal(music ? 0 : 1, GlobalAudio.instance.gameMusicPlayer.volume);
		Assert.Equal(sound ? 0 : 1, GlobalAudio.instance.soundPlayer.volume);
	}

	[Fact]
	public void remoteSettingsArriveOnceAStartAndCachePerLevelAdChances() {
		string file = Path.Combine(Application.persistentDataPath, "RemoteSettings.txt");
		// The settings file is written before the levels scene loads. AdsLevelM2L7 is then read
		// back as common level 7's chance and MapDataV1M1L2 as easy level 2's map, while keys that
		// are absent give -1 or null.
		File.WriteAllText(file, "AdsLevelM2L7=30\nMapDataV1M1L2=remote-map\n");
		Host.loadScene("levels");
		run("wait 0.1");
		RemoteConfig.instance.initMapData(Map.GameMode.easy, 2);
		Assert.Equal("remote-map", RemoteConfig.instance.getMapData(Map.GameMode.easy, 2));
		Assert.Null(RemoteConfig.instance.getMapData(Map.GameMode.easy, 1));
		Assert.Equal(30, RemoteConfig.instance.getLevelAdsChance(Map.GameMode.common, 7));
		Assert.Equal(-1, RemoteConfig.instance.getLevelAdsChance(Map.GameMode.easy, 7));
		// The file rewritten during the same run does not change the cached 30. After restart the
		// chance reads -1.
		File.WriteAllText(file, "AdsLevelM2L7=100\n");
		run("wait 0.1");
		Assert.Equal(30, RemoteConfig.instance.getLevelAdsChance(Map.GameMode.common, 7));
		restart();
		Host.loadScene("levels");
		run("wait 0.1");
		Assert.Equal(-1, RemoteConfig.instance.getLevelAdsChance(Map.GameMode.common, 7));
	}

	[Fact]
	public void collectionRules() {
		TheaterDataManager t = TheaterDataManager.instance;
		// On fresh data, collection 1 has words 0, 6, 9 and 12 finished. Easy-7 gets a new word
		// until one is taken from it, and then 30 draws all land on finished words.
		Assert.Equal(new[] { 0, 6, 9, 12 }, t.getFinishCollectList(C.CollectionTheater1));
		Assert.True(t.isThisLevelShouldGetNewWord(Map.GameMode.easy, 7));
		t.takePaperBoat(Map.GameMode.easy, 7, C.CollectionTheater1, 1);
		Assert.False(t.isThisLevelShouldGetNewWord(Map.GameMode.easy, 7));
		Assert.All(Enumerable.Range(0, 30), _ => Assert.Contains(t.paperBoatIndexInTheater(Map.GameMode.easy, 7), t.getFinishCollectList(C.CollectionTheater1)));
		MoPubAdsManager.instance.testAdFilled = true;
		// With an ad filled, -1 shows up within 50 draws.
		Assert.Contains(-1, Enumerable.Range(0, 50).Select(_ => t.paperBoatIndexInTheater(Map.GameMode.easy, 7)));
		// Finishing collection 1 makes collection 2 current. The paper boat is still needed after
		// collection 2 and no longer after collection 3, when all collections are finished.
		takeAll(C.CollectionTheater1);
		Assert.Equal(C.CollectionTheater2, t.getCurrentTheaterType());
		takeAll(C.CollectionTheater2);
		Assert.True(t.needShowPaperBoat());
		takeAll(C.CollectionTheater3);
		Assert.False(t.needShowPaperBoat());
		Assert.True(t.isAllCollectionFinish());
	}

	[Theory]
	[InlineData(0, 0, true, true)]
	[InlineData(19, 20, true, false)]
	[InlineData(20, 0, false, true)]
	[InlineData(20, 20, false, false)]
	public void modeLocks(int easy, int common, bool commonLocked, bool hardLocked) {
		// Easy is never locked. In these cases common unlocks at 20 easy levels, and hard unlocks
		// with 20 common levels even when only 19 easy are done.
		finish(Map.GameMode.easy, easy);
		finish(Map.GameMode.common, common);
		Host.loadScene("levels");
		run("wait 0.1");
		Assert.Equal(commonLocked, comp<LevelDegree>("CommonDegree").lockIcon.activeSelf);
		Assert.Equal(hardLocked, comp<LevelDegree>("HardDegree").isLock);
		Assert.False(comp<LevelDegree>("EasyDegree").isLock);
	}

	[Fact]
	public void enterTheaterClipsGoInOrderAndTheLastStaysOnEnter() {
		Host.loadScene("theater");
		run("wait 1");
		Theater t = comp<Theater>("Theater");
		GameObject[] clips = { t.playEnterTheaterClip1, t.playEnterTheaterClip2, t.playEnterTheaterClip3, t.playEnterTheaterClip4, t.playEnterTheaterClip5 };
		// Each of the first four presses hides exactly one more clip, in order, and leaves the
		// following clip on its animation track.
		for (int i = 0; i < 4; i++) {
			run("press Theater next", "wait 0.6");
			Assert.Equal(i + 1, clips.Count(c => !c.activeSelf));
			Assert.False(clips[i].activeSelf);
			Assert.Equal("animation", clips[i + 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.tracks[0]);
		}
		// The fifth press keeps the last clip showing and hides the skip button.
		run("press Theater next", "wait 0.6");
		Assert.True(clips[4].activeSelf);
		Assert.False(t.skipBtn.gameObject.activeSelf);
	}
}

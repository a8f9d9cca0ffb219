/*
 * Each test drives the game through text commands passed to Game.command (press, wait, key, down,
 * move, up), after loading a scene with Host.loadScene, and then checks player data on
 * GameDataManager or reads the text of UI objects found by name. Several tests call the base
 * class's restart in the middle and check afterwards which choices and counts are still in place.
 * Platform, language, ad and payment cases are set up by writing the test flags and config fields
 * directly before the presses.
 */
using System.Linq;
using zenreza.MiraVex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = Map.GameMode;

// Player data, store, settings and languages, run as the example builds them.
public class DataTests : GameTest {
	static GameDataManager data => GameDataManager.instance;

	/// <summary>
	/// Commands run in the order given, so a wait placed between two presses lets the game advance
	/// before the second press.
	/// </summary>
	static void run(params string[] lines) {
		foreach (string l in lines) {
			Game.command(l);
		}
	}

	/// <summary>
	/// text needs the named object to be found and throws if it is not; on only reports whether
	/// GameObject.Find returns it, which the tests use to check that a panel or button is shown or
	/// gone.
	/// </summary>
	static string text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static bool on(string name) => GameObject.Find(name) != null;

	static void levels() {
		Host.loadScene("levels");
		run("wait 0.1");
	}

	/// <summary>
	/// Level and map are set before the scene loads so that the game starts on easy level 2, the
	/// level whose hint counts the tests check later.
	/// </summary>
	static void game() {
		GameData.instance.level = 2;
		GameData.instance.mapData = FileHelper.readMap(M.easy, 2);
		Host.loadScene("game");
		run("wait 1");
	}

	[Fact]
	public void storeOpensWithCountAndPricesAndCloses() {
		levels();
		// The waits after show and hide let the panel finish changing; the test only expects
		// StorePanel to be gone after the 0.6 second wait.
		run("press Store show", "wait 0.6");
		Assert.True(on("StorePanel"));
		Assert.Equal("Gifts", text("StoreTitle"));
		Assert.Equal("Hints left: 0", text("StoreInfo"));
		Assert.Equal("$0.99", text("Price1"));
		Assert.Equal("$3.99", text("Price4"));
		run("press Store hide", "wait 0.6");
		Assert.False(on("StorePanel"));
	}

	[Fact]
	public void unpaidPurchasesGiveNothing() {
		levels();
		// testPaid is off here, so every purchase fails: the toast says so, the hint count stays 0
		// and neither the back nor the unlimited hints turn on.
		run("press Store show", "press Store buyHint 6", "press Store buyHint 20", "press Store buyGameBack", "press Store buyPresentB");
		Assert.Equal("Purchase failed", text("StoreToast"));
		Assert.Equal(0, data.getHintCount());
		Assert.False(data.isGameBackValid() || data.isInfHintValid());
	}

	[Fact]
	public void paidPurchasesGiveHintsBackAndBundle() {
		levels();
		PlatformInterfaces.instance.testPaid = true;
		// Two hint packs add up, 6 + 20 = 26 hints.
		run("press Store show", "press Store buyHint 6", "press Store buyHint 20");
		Assert.Equal("Purchase successful", text("StoreToast"));
		Assert.Equal("Hints left: 26", text("StoreInfo"));
		run("press Store buyGameBack");
		Assert.True(data.isGameBackValid());
		Assert.False(data.isInfHintValid());
		// The bundle turns on unlimited hints, which replaces the count in StoreInfo.
		run("press Store buyPresentB");
		Assert.True(data.isInfHintValid());
		Assert.Equal("Unlimited hints", text("StoreInfo"));
		Assert.Equal("$1.99", text("Price3"));
	}

	[Fact]
	public void restoreWithNothingBoughtRestoresNothing() {
		levels();
		run("press Store show", "press Store restore");
		Assert.Equal("Restoring purchases...", text("StoreToast"));
		Assert.False(data.isGameBackValid() || data.isInfHintValid());
	}

	[Fact]
	public void sharingGivesThreeHintsOnce() {
		levels();
		run("press Store show");
		Assert.Equal("Share for 3 hints", text("ShareText"));
		// The share reward is granted once; after a restart the button is still hidden, so that
		// state has to be saved along with the player data.
		run("press Store shareGame");
		Assert.Equal(3, data.getHintCount());
		Assert.Equal("Thanks for sharing!", text("StoreToast"));
		Assert.False(on("ShareBtn"));
		restart();
		levels();
		run("press Store show");
		Assert.False(on("ShareBtn"));
	}

	[Fact]
	public void chinesePlatformRewardedItemsWithoutAdGiveNothing() {
		// On the Chinese Android platform, hint and back items become video rewards, while items 2
		// and 4 and the restore button are hidden.
		GameConfig.androidReleasePlatform = GameConfig.AndroidReleasePlatform.Chinese;
		levels();
		run("press Store show", "wait 1.1");
		Assert.Equal("Watch a video for 1 hint", text("Buy1"));
		Assert.True(on("StoreHintVideoOff") && on("StoreBackVideoOff"));
		Assert.False(on("StoreItem2") || on("StoreItem4") || on("RestoreBtn"));
		// No ad is filled yet, so both rewards give nothing. Once testAdFilled is set, one video
		// back gives 2 backs and one video hint gives 1 hint.
		run("press Store buyHint 1", "press Store buyGameBack");
		Assert.Equal("Backs left: 0  Hints left: 0", text("StoreInfo"));
		MoPubAdsManager.instance.testAdFilled = true;
		run("press Store buyGameBack", "press Store buyHint 1");
		Assert.Equal("Backs left: 2  Hints left: 1", text("StoreInfo"));
	}

	[Fact]
	public void settingsOpenAboutAndClose() {
		levels();
		run("press Settings show", "wait 0.6");
		Assert.Equal("Settings", text("SettingTitle"));
		Assert.Equal("Turn off the music", text("MusicText"));
		run("press Settings showAbout", "wait 0.6");
		Assert.False(on("SettingsEnter"));
		Assert.Equal("Made by : MiraVex", text("Maker"));
		run("press Settings hide", "wait 0.6");
		Assert.True(on("SettingsEnter") && !on("SettingsAbout"));
		run("press Settings hide", "wait 0.6");
		Assert.False(on("SettingsPanel"));
	}

	[Fact]
	public void musicAndSoundSwitchesMoveVolumesAndOutliveARestart() {
		levels();
		run("wait 2.5");
		Assert.Equal(1, GlobalAudio.instance.gameMusicPlayer.volume);
		run("press Settings show", "press Settings onMusicConfigClick", "press Settings onSoundConfigClick", "wait 2.5");
		Assert.Equal("Turn on the music", text("MusicText"));
		Assert.Equal("Turn on the sound", text("SoundText"));
		Assert.Equal(0, GlobalAudio.instance.gameMusicPlayer.volume);
		Assert.Equal(0, GlobalAudio.instance.weatherSoundPlayer.volume);
		restart();
		levels();
		run("wait 2.5", "press Settings show");
		Assert.False(GameConfig.isMusciValid || GameConfig.isSoundValid);
		Assert.Equal(0, GlobalAudio.instance.gameMusicPlayer.volume);
		Assert.Equal("Turn on the music", text("MusicText"));
		// Swapping the music while it is off still changes the clip after the 4.5 second wait, but
		// the volume stays at 0.
		GlobalAudio.instance.beginReplaceGameMusic(GlobalAudio.instance.playGameMusic);
		run("wait 4.5");
		Assert.Same(GlobalAudio.instance.playGameMusic, GlobalAudio.instance.gameMusicPlayer.clip);
		Assert.Equal(0, GlobalAudio.instance.gameMusicPlayer.volume);
	}

	[Fact]
	public void languageSwitchRewritesSettingsAndStoreAtOnce() {
		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		levels();
		run("press Settings show");
		// The system language is already simplified Chinese, so calling changeLanguage here leaves
		// the title as it was.
		LanguageSupport.instance.changeLanguage();
		Assert.Equal("设置", text("SettingTitle"));
		run("press Settings changeLanguage chinese");
		Assert.Equal("设置", text("SettingTitle"));
		Assert.Equal("关闭音乐", text("MusicText"));
		// The store's title is rewritten even though the store panel was never opened.
		Assert.Equal("礼包", GameObject.Find("Store").GetComponent<Store>().title.text);
		run("press Settings changeLanguage traditional_chinese");
		Assert.Equal("設定", text("SettingTitle"));
		Assert.Equal("禮包", GameObject.Find("Store").GetComponent<Store>().title.text);
		restart();
		levels();
		run("press Settings show");
		Assert.Equal("設定", text("SettingTitle"));
		run("press Settings changeLanguage english");
		Assert.Equal("Settings", text("SettingTitle"));
	}

	[Fact]
	public void dataSurvivesARestart() {
		data.finishLevel(M.easy, 1);
		data.addHint(4);
		data.addBack(2);
		// useHint records a hint for easy level 3 only; the total of 4 bought hints is checked
		// unchanged after the restart.
		data.useHint(M.easy, 3);
		data.enableGameBack();
		data.finishAch("ACHIEVEMENT_ID_FLOWER_DIS_100");
		restart();
		Assert.True(data.isLevelFinish(M.easy, 1) && data.isGameBackValid() && data.isAchFinish("ACHIEVEMENT_ID_FLOWER_DIS_100"));
		Assert.Equal(4, data.getHintCount());
		Assert.Equal(2, data.getBackCount());
		Assert.Equal(1, data.getLevelValidHintCount(M.easy, 3));
		Assert.Equal(0, data.getLevelValidHintCount(M.easy, 4));
	}

	[Fact]
	public void progressRules() {
		// Finishing level 3 out of turn does not make level 4 next; level 2 is still next.
		Assert.True(data.isNextLevel(M.easy, 1));
		data.finishLevel(M.easy, 1);
		data.finishLevel(M.easy, 3);
		Assert.True(data.isNextLevel(M.easy, 2));
		Assert.False(data.isNextLevel(M.easy, 4));
		for (int i = 1; i <= 19; i++) {
			data.finishLevel(M.easy, i);
		}
		// A mode counts as finished only at level 20. After that, no level of the mode is next,
		// and the game as a whole stays unfinished because other modes remain.
		Assert.False(data.isGameModeFinish(M.easy));
		data.finishLevel(M.easy, 20);
		Assert.True(data.isGameModeFinish(M.easy));
		Assert.False(data.isNextLevel(M.easy, 20));
		Assert.False(data.isAllLevelFinish());
	}

	[Fact]
	public void freeHintsForAdsAtMostTwiceADay() {
		// Two ad rewards use up the day's allowance, and the count is still there after the
		// restart.
		Assert.True(data.canWatchAdsForFreeHint());
		data.addWatchAdsForFreeHintCount(1);
		Assert.True(data.canWatchAdsForFreeHint());
		data.addWatchAdsForFreeHintCount(1);
		restart();
		Assert.False(data.canWatchAdsForFreeHint());
	}

	[Fact]
	public void hintDialogUsesAHintAndWithNoneLeftOpensTheStore() {
		game();
		// With 0 hints, useHint opens the store instead. After 2 hints are added, one use leaves 1
		// and closes the dialog.
		run("press GameUI onHintBtnClick", "wait 0.3");
		Assert.Equal("Hints left: 0", text("HintRest"));
		Assert.Equal("No video available now", text("HintAdsInfo"));
		run("press HintDialog useHint", "wait 0.6");
		Assert.True(on("StorePanel"));
		run("press Store hide");
		data.addHint(2);
		run("press HintDialog useHint", "wait 0.6");
		Assert.Equal(1, data.getHintCount());
		Assert.False(on("HintDialog"));
	}

	[Fact]
	public void freeHintsForAdsInTheHintDialog() {
		game();
		// With no ad filled, the first press gives nothing. With an ad filled, three presses give
		// only 2 hints, the daily limit, and the dialog then reports that no free hints remain.
		run("press GameUI onHintBtnClick", "press HintDialog adsForFreeHint");
		Assert.Equal(0, data.getHintCount());
		MoPubAdsManager.instance.testAdFilled = true;
		run("press HintDialog adsForFreeHint", "press HintDialog adsForFreeHint", "press HintDialog adsForFreeHint", "press GameUI onHintBtnClick");
		Assert.Equal(2, data.getHintCount());
		Assert.Equal("Hints left: 2", text("HintRest"));
		Assert.Equal("No more free hints today", text("HintAdsInfo"));
	}

	[Fact]
	public void hintStepsOpenPerLevelAsHintsAreBought() {
		game();
		// With no hints, clicking a hint step opens the store rather than the buy dialog. With 1
		// hint, step 1 opens BuyHintDialog in place of HintDialog, and buying spends the hint on
		// easy level 2 only, so step 1 becomes valid and step 2 does not.
		run("press GameUI onHintBtnClick", "wait 0.3", "press HintItem2 onItemClick", "press HintItem1 onItemClick", "wait 0.6");
		Assert.False(on("BuyHintDialog"));
		Assert.True(on("StorePanel"));
		data.addHint(1);
		run("press HintItem1 onItemClick");
		Assert.True(on("BuyHintDialog") && !on("HintDialog"));
		run("press GameContrlloer buyHint");
		Assert.Equal(1, data.getLevelValidHintCount(M.easy, 2));
		Assert.Equal(0, data.getLevelValidHintCount(M.easy, 3));
		Assert.True(GameContrlloer.instance.isThisHintValid(1) && !GameContrlloer.instance.isThisHintValid(2));
		run("press GameUI onHintBtnClick", "wait 0.3");
		Assert.True(on("HintRest"));
	}

	[Fact]
	public void backDialogsOfEachPlatform() {
		game();
		// An empty operation stack gives only a toast. After one operation is pushed, back opens
		// the video dialog. On the Chinese platform it opens BackNewDialog instead, which is still
		// open after two Escape presses, and with 0 backs using it opens the store.
		run("press GameUI back");
		Assert.Equal("Nothing to undo", text("ToastText"));
		run("press GameUI setAskReplayDialog true", "press GameUI setAskReplayDialog false", "wait 0.6");
		Assert.True(on("ToastText") && !on("BlackDialogBg"));
		GameContrlloer.instance.userOperationInfos.Push(new GameContrlloer.UserOperationInfo());
		run("press GameUI back");
		Assert.Equal("No video available now", text("BackDialogText"));
		run("press GameUI setBackDialog false", "wait 0.6");
		GameConfig.androidReleasePlatform = GameConfig.AndroidReleasePlatform.Chinese;
		run("press GameUI back");
		Assert.Equal("剩余0个回退", text("BackNewDialogText"));
		run("key Escape", "wait 0.3", "key Escape", "wait 0.6");
		Assert.True(on("BackNewDialog") && on("BlackDialogBg"));
		run("press GameUI useBackInBackNewDialog", "wait 0.6");
		Assert.True(on("StorePanel"));
	}

	[Fact]
	public void escapeMenuSwitchesMusicAndSoundAndRecords() {
		game();
		// Escape opens the menu. The record button toggles recording, and a second press followed
		// by Escape ends recording and closes the menu.
		run("key Escape", "wait 0.3");
		Assert.True(on("MenuDialog"));
		run("press GameUI onMusicConfigClick", "press GameUI onSoundConfigClick");
		Assert.True(on("MusicOffIcon") && on("SoundOffIcon"));
		Assert.False(GameConfig.isMusciValid || GameConfig.isSoundValid);
		run("press GameUI onRecordClick");
		Assert.True(PlatformInterfaces.instance.isRecordBegin);
		run("press GameUI onRecordClick", "key Escape", "wait 0.6");
		Assert.False(PlatformInterfaces.instance.isRecordBegin || on("MenuDialog"));
	}

	[Fact]
	public void winningTheLastLevelOfAModeOpensTheNextMode() {
		for (int i = 1; i <= 19; i++) {
			data.finishLevel(M.easy, i);
		}
		GameData.instance.level = 20;
		GameData.instance.mapData = FileHelper.readMap(M.easy, 20);
		Host.loadScene("game");
		run("wait 1");
		// The level's steps are replayed in reverse of their enumeration. Each step drags the grid
		// holding its item from that grid's position to (x, -y), with y negated, and a 2 second
		// wait follows each release.
		foreach (Step s in GameContrlloer.instance.steps.ToArray().Reverse()) {
			Vector3 p = Selector.instance.grids.SelectMany(r => r).First(g => g.GetComponent<Grid>().item == s.item).transform.position;
			run($"down {p.x} {p.y}", $"move {s.x} {-s.y}", $"up {s.x} {-s.y}", "wait 2");
		}
		run("wait 3");
		// Winning easy level 20 moves GameData on to common mode level 1, and the level select
		// screen then shows the common mode unlocked.
		Assert.Equal(M.common, GameData.instance.mode);
		Assert.Equal(1, GameData.instance.level);
		GameUIController.instance.gotoSeclevel();
		run("wait 1.5");
		Assert.False(GameObject.Find("CommonDegree").GetComponent<LevelDegree>().isLock);
	}
}

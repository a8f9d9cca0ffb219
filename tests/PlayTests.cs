/*
 * Plays levels in the game scene and checks the resulting state: pond, tray, blooms, sounds,
 * ripples, hints, guides and progress. Maps come either from shipped files or from an inline
 * notation that start turns into map JSON, with item nesting rings recursively. start fills
 * GameData with mode, level and map text before loading the scene. drag presses, moves and
 * releases between grid world positions, then settle runs frames until animations and the tray
 * jump end, so each assertion sees a resting state. playNextStep follows HintHelper's current
 * step, which lets a test win a level by its own steps.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using M = Map.GameMode;

// Playing a level in the game scene (pond, tray, blooms, win, fail, back, hints, guides).
public class PlayTests : GameTest {
	static Board board => Board.instance;
	static Selector tray => Selector.instance;
	/// <summary>
	/// These are read on each access, so after a scene reload they refer to the new instances.
	/// </summary>
	static GameContrlloer gc => GameContrlloer.instance;

	static void run(params string[] lines) {
		foreach (string l in lines) {
			Game.command(l);
		}
	}

	/// <summary>
	/// A null map reads the shipped file. Easy levels 1 to 3 wait 3.6 seconds instead of 0.6 before
	/// the test goes on.
	/// </summary>
	static void start(M mode, int level, string map = null) {
		GameData.instance.mode = mode;
		GameData.instance.level = level;
		GameData.instance.mapData = map ?? FileHelper.readMap(mode, level);
		run("load game", mode == M.easy && level <= 3 ? "wait 3.6" : "wait 0.6");
	}

	// a map: rows split by '/', cells by ' ', a cell lists its rings outer first (A..E) or is '.'; steps "x y RINGS"
	static void start(string rows, params string[] steps) {
		// "BA BA . ./C . . ." gives 2 rows of 4 cells. x is the position within a row and y is the
		// row index.
		string[][] cells = rows.Split('/').Select(r => r.Split(' ')).ToArray();
		string grids = string.Join(",", cells.SelectMany((r, y) => r.Select((c, x) =>
			"{\"indexXInBoard\":" + x + ",\"indexYInBoard\":" + y + ",\"item\":" + item(c.Trim('.')) + "}")));
		// Steps are numbered from 1. The x and y text of "x y RINGS" goes into the JSON as raw
		// numbers.
		string st = string.Join(",", steps.Select((s, i) => s.Split(' ')).Select((s, i) =>
			"{\"step\":" + (i + 1) + ",\"x\":" + s[0] + ",\"y\":" + s[1] + ",\"item\":" + item(s[2]) + "}"));
		// col is taken from the first row. Every inline map is loaded as easy level 5.
		start(M.easy, 5, "{\"row\":" + cells.Length + ",\"col\":" + cells[0].Length + ",\"grids\":[" + grids + "],\"steps\":[" + st + "]}");
	}

	/// <summary>
	/// item("BA") nests as CommonTypeB holding CommonTypeA holding the quoted string "null", which
	/// is also what an empty cell gets.
	/// </summary>
	static string item(string t) => t == "" ? "\"null\"" : "{\"type\":\"CommonType" + t[0] + "\",\"innerItem\":" + item(t.Substring(1)) + "}";

	static Grid at(GridPanel p, int x, int y) => p.grids[y][x].GetComponent<Grid>();

	/// <summary>
	/// An empty grid prints "." here. Trim removes the "." an inner call would add at the innermost
	/// null, so "BA" is printed, not "BA.".
	/// </summary>
	static string rings(Item i) => i == null ? "." : i.type.ToString().Last() + (i.innerItem == null ? "" : rings(i.innerItem).Trim('.'));

	static string pond() => string.Join("/", board.grids.Select(r => string.Join(" ", r.Select(g => rings(g.GetComponent<Grid>().item)))));

	/// <summary>
	/// Invariant culture keeps '.' as the decimal point in the commands whatever the system locale.
	/// </summary>
	static string xy(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", v.x, v.y);

	/// <summary>
	/// Passing false lets a test read state in the middle of the animation, as the ripple count
	/// does.
	/// </summary>
	static void drag(Grid from, Grid to, bool settleAfter = true) {
		run("down " + xy(from.transform.position), "move " + xy(to.transform.position), "up " + xy(to.transform.position));
		if (settleAfter) {
			settle();
		}
	}

	static void settle() {
		run("wait 0.1");
		// Runs at most 900 frames, stopping early once no bloom or back animation runs and the
		// tray both allows dragging and has finished its jump.
		for (int i = 0; i < 900 && (Flower.isAniRunning() || Flower.isBackAniRunning() || !tray.enableDrag || !tray.jumpFinish); i++) {
			Host.runFrames(1);
		}
	}

	/// <summary>
	/// step is a 0-based index into the controller's steps. The tray grid is found by its item
	/// because the tray may be shuffled. First throws if no grid holds that item.
	/// </summary>
	static Grid trayOf(int step) => trayGridOf(gc.steps[step].item);

	static Grid trayGridOf(Item item) => tray.grids.SelectMany(r => r).Select(g => g.GetComponent<Grid>()).First(g => g.item == item);

	/// <summary>
	/// hintStep counts down as steps are played and is negative after the last, which the win loops
	/// use to stop.
	/// </summary>
	static Step nextStep => HintHelper.instance.steps[HintHelper.instance.hintStep];

	static void playNextStep() {
		Step s = nextStep;
		drag(trayGridOf(s.item), at(board, s.x, s.y));
	}

	/// <summary>
	/// Reads a private field of GameAudioManager through reflection; a two-layer chain leaves it at
	/// 2.
	/// </summary>
	static int sounds => (int)typeof(GameAudioManager).GetField("zhengSoundsIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameAudioManager.instance);

	static int ripples => Host.roots().Count(g => g.name.StartsWith("WaterRipple(") && g.activeSelf);

	[Fact]
	public void dragOntoAnEmptyPondGridAndDropElsewhereReturnsToTheTray() {
		start(". ./. .", "0 0 A", "1 1 B");
		Grid a = trayOf(0), b = trayOf(1);
		Item ia = a.item, ib = b.item;
		// The press lands one unit above tray grid a, so nothing is dragged and a keeps its item.
		// Then a real drag parents the item under pond grid (0, 0).
		run("down " + xy(a.transform.position + new Vector3(0, 1, 0)), "move 0 0", "up 0 0");
		settle();
		Assert.Same(ia, a.item);
		drag(a, at(board, 0, 0));
		Assert.Same(ia, at(board, 0, 0).item);
		Assert.Null(a.item);
		Assert.Same(at(board, 0, 0).transform, ia.transform.parent.parent);
		// (3, 3) is off this 2x2 pond, so b's item snaps back to its tray grid. A drop onto the
		// occupied (0, 0) is refused as well.
		run("down " + xy(b.transform.position), "move 3 3", "up 3 3", "wait 0.5");
		Assert.Same(ib, b.item);
		Assert.Equal(b.transform.position, ib.transform.parent.position);
		drag(b, at(board, 0, 0));
		Assert.Same(ib, b.item);
	}

	[Fact]
	public void threeInARowWithTheirJoinedGridsBloomAndChainWithSoundAndRipple() {
		start("BA BA . ./. B . ./C C . .", "2 0 BA", "3 2 D");
		// Row 0 becomes three BA. The outer B rings bloom together with the joined B at (1, 1),
		// and then the three exposed A rings bloom as a chain. That is 2 layers and 4 + 3 = 7
		// operations, with one ripple right after the drop.
		drag(trayOf(0), at(board, 2, 0), false);
		Assert.Equal(1, ripples);
		settle();
		Assert.Equal(". . . ./. . . ./C C . .", pond());
		Assert.Equal(2, ItemManager.itemLayerDisppearCount.Peek());
		Assert.Equal(7, ItemManager.itemOperationsCount.Peek());
		Assert.Equal(2, sounds);
	}

	[Fact]
	public void runOfTwoAndAnLOfThreeDoNotBloomButARunAtThePondEdgeDoes() {
		// An A at (1, 1) makes an L of three A with (0, 0) and (0, 1), and the C at (1, 0) stays
		// apart from the C at (1, 2); neither blooms. The B at (2, 2) completes a straight column
		// of three on the pond edge, which does bloom.
		start("A . B/A . B/. C .", "1 1 A", "1 0 C", "2 2 B");
		drag(trayOf(0), at(board, 1, 1));
		Assert.Equal("A . B/A A B/. C .", pond());
		drag(trayOf(1), at(board, 1, 0));
		Assert.Equal("A C B/A A B/. C .", pond());
		drag(trayOf(2), at(board, 2, 2));
		Assert.Equal("A C ./A A ./. C .", pond());
	}

	[Fact]
	public void aRingUnderARingStaysWhenTheOuterRingsBloom() {
		// Only the three outer B rings bloom, leaving the inner A and C behind, so just one layer
		// disappears.
		start("BA BC . .", "2 0 B", "3 0 D");
		drag(trayOf(0), at(board, 2, 0));
		Assert.Equal("A C . .", pond());
		Assert.Equal(1, ItemManager.itemLayerDisppearCount.Peek());
	}

	[Fact]
	public void backAfterAChainRestoresThePondAndTheTrayFlower() {
		start("BA BA . ./C . . .", "1 1 C", "2 0 BA");
		Grid from = trayOf(1);
		drag(from, at(board, 2, 0));
		Assert.Equal(". . . ./C . . .", pond());
		// Back is enabled first. It must restore the whole chain, return the BA flower to its tray
		// grid with rings 0 (outer) and 1, keep it as the same object the hint steps hold, and
		// clear the recorded operations, so the same drop blooms again.
		GameDataManager.instance.enableGameBack();
		run("press GameUI back");
		settle();
		Assert.Equal("BA BA . ./C . . .", pond());
		Assert.Equal("BA", rings(from.item));
		Assert.Equal(from.transform.position, from.item.transform.parent.position);
		Assert.Equal(new[] { 0, 1 }, new[] { from.item.ring, from.item.innerItem.ring });
		Assert.Same(from.item, HintHelper.instance.steps[1].item);
		Assert.Empty(gc.userOperationInfos);
		drag(from, at(board, 2, 0));
		Assert.Equal(". . . ./C . . .", pond());
	}

	[Fact]
	public void anEmptyPondWinsRecordsItAndAfterLevel20TheNextModeLoads() {
		start(M.easy, 20);
		// Counts flowers on pond and tray before playing. After the win the achievement count must
		// equal this number, and 4 seconds later the game has moved on to common level 1 with its
		// map.
		int flowers = board.getAllItemsCount(false) + tray.getAllItemsCount(false);
		while (HintHelper.instance.hintStep >= 0) {
			playNextStep();
		}
		run("wait 0.5");
		Assert.True(GameDataManager.instance.isLevelFinish(M.easy, 20));
		Assert.Equal(flowers, GameDataManager.instance.getAchFlowerDisCount());
		run("wait 4");
		Assert.Equal((M.common, 1), (GameData.instance.mode, GameData.instance.level));
		Assert.Equal(FileHelper.readMap(M.common, 1), GameData.instance.mapData);
	}

	[Fact]
	public void anEmptyTrayWithFlowersLeftShowsTheFailDialog() {
		start(M.easy, 1);
		// A single drop on easy-1 leaves flowers on the pond and nothing to play, so the fail
		// dialog shows and the level stays unfinished.
		drag(at(tray, 0, 0), at(board, 0, 0));
		run("wait 1");
		Assert.True(GameUIController.instance.isFailUIVisiable);
		Assert.True(GameUIController.instance.failUIEle[0].gameObject.activeSelf);
		Assert.False(GameDataManager.instance.isLevelFinish(M.easy, 1));
	}

	[Fact]
	public void hintShowsTheNextStepAndAfterAWrongMoveGoesBackFirst() {
		start(M.common, 12);
		// Two hints are added and both used. The first marks the target grid with a CopyFlower.
		// After a drop on another empty grid, the second hint first restores the pond, then marks
		// the target again, and leaves a count of 0.
		GameDataManager.instance.addHint(2);
		run("press GameUI onHintBtnClick", "press HintDialog useHint");
		Step s = nextStep;
		Assert.Equal("CopyFlower", at(board, s.x, s.y).getItemContainer().GetChild(0).name);
		Grid wrong = board.grids.SelectMany(r => r).Select(g => g.GetComponent<Grid>()).First(g => g.item == null && (g.indexXInBoard != s.x || g.indexYInBoard != s.y));
		string before = pond();
		drag(trayGridOf(s.item), wrong);
		Assert.True(HintHelper.instance.isUserWrong);
		run("press GameUI onHintBtnClick", "press HintDialog useHint");
		settle();
		Assert.Equal(before, pond());
		Assert.False(HintHelper.instance.isUserWrong);
		Assert.Equal("CopyFlower", at(board, s.x, s.y).getItemContainer().GetChild(0).name);
		Assert.Equal(0, GameDataManager.instance.getHintCount());
		playNextStep();
		// Playing one step after the hint brings hintStep to totalHintStep - 2.
		Assert.Equal(HintHelper.instance.totalHintStep - 2, HintHelper.instance.hintStep);
	}

	[Fact]
	public void easyLevelsOneToThreeStartTheirGuides() {
		// Console.Error is captured while easy-1's guide is tapped through and played, and the
		// test requires that nothing was written to it.
		System.IO.TextWriter stderr = System.Console.Error, errors = new System.IO.StringWriter();
		System.Console.SetError(errors);
		start(M.easy, 1);
		Assert.True(gc.guide.level1Lines.gameObject.activeSelf);
		string tap = xy(at(tray, 0, 0).transform.position);
		// The first tap on the tray grid hides the level-1 guide lines. The second tap and playing
		// the step finish that guide.
		run("down " + tap, "up " + tap, "wait 1");
		Assert.False(gc.guide.level1Lines.gameObject.activeSelf);
		run("down " + tap, "up " + tap, "wait 1");
		playNextStep();
		run("wait 2");
		System.Console.SetError(stderr);
		Assert.Equal("", errors.ToString());
		start(M.easy, 2);
		Assert.True(gc.guide.level2Lines.gameObject.activeSelf);
		start(M.easy, 3);
		Assert.True(gc.guide.level3shades.activeSelf);
		playNextStep();
		// On easy-3, playing one step moves the guide to step 2 and shows its second set of lines.
		Assert.Equal(2, gc.guide.level3GuideStep);
		Assert.True(gc.guide.level3Lines2.gameObject.activeSelf);
	}

	[Fact]
	public void theTrayIsShuffledExceptOnEasyLevelsOneToFour() {
		foreach ((M mode, int level, bool shuffled) in new[] { (M.easy, 4, false), (M.hard, 20, true) }) {
			start(mode, level);
			List<Item> fill = tray.grids.SelectMany(r => r).Select(g => g.GetComponent<Grid>().item).Where(i => i != null).ToList();
			// Filled tray items are compared in row-major order with the step order: they must
			// match on easy 4 and differ on hard 20.
			Assert.Equal(!shuffled, fill.SequenceEqual(gc.steps.Select(s => s.item)));
		}
	}

	[Fact]
	public void flowersOnThePondBreatheNowAndThen() {
		start(M.easy, 5);
		bool breathed = false;
		// Runs up to 60 * 30 = 1800 frames, until some pond flower's parent is scaled above 1.05.
		// After a further 0.8 seconds one ripple is active.
		for (int i = 0; i < 60 * 30 && !breathed; i++) {
			Host.runFrames(1);
			breathed = board.grids.SelectMany(r => r).Any(g => g.GetComponent<Grid>().item != null && g.GetComponent<Grid>().item.transform.parent.localScale.x > 1.05f);
		}
		Assert.True(breathed);
		run("wait 0.8");
		Assert.Equal(1, ripples);
	}

	[Fact]
	public void everyShippedLevelIsWonByItsOwnSteps() {
		// Only easy-1 is loaded directly. Each win must carry the game on to the next level, and
		// the tuple check at the top of the loop confirms where it landed, through all 20 levels
		// of each of the three modes.
		start(M.easy, 1);
		foreach (M mode in new[] { M.easy, M.common, M.hard }) {
			for (int level = 1; level <= 20; level++) {
				Assert.Equal((mode, level), (GameData.instance.mode, GameData.instance.level));
				GameContrlloer game = gc;
				settle();
				while (HintHelper.instance.hintStep >= 0) {
					playNextStep();
				}
				run("wait 0.5");
				Assert.True(GameDataManager.instance.isLevelFinish(mode, level), mode + "-" + level);
				// Up to 600 frames are run until gc is a new controller, meaning the next level's
				// scene has loaded.
				for (int i = 0; i < 600 && gc == game; i++) {
					Host.runFrames(1);
				}
				run("wait 0.6");
			}
		}
	}
}

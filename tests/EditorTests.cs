/*
 * Drives the map editor scene by sending text commands to Game.command, then reads the level
 * label, the pond, the tray and the recorded steps back as short strings and compares each against
 * one expected line. The helpers build on each other. open can seed the last-edited level in
 * player prefs before loading the scene, and tap chooses an input type, then presses and releases
 * on a cell. rings, cells, pond, tray and steps turn the editor's state into text. The last tests
 * leave the editor: one plays the map in the game scene and comes back, and one saves a map file
 * and wins it there.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The map editor scene (map_editor) and a level made in it played in the game.
public class EditorTests : GameTest {
	/// <summary>
	/// Looked up again on every access, so it finds the current EditorManager after restart or
	/// after returning from the game scene.
	/// </summary>
	static EditorManager editor => GameObject.Find("EditorManager").GetComponent<EditorManager>();

	/// <summary>
	/// Waits such as "wait 1" are ordinary lines, so the timing between actions is part of each
	/// command sequence.
	/// </summary>
	static void run(params string[] lines) {
		foreach (string l in lines) {
			Game.command(l);
		}
	}

	/// <summary>
	/// With lastEdited null the stored value stays untouched, so the editor itself chooses which
	/// level opens. The one-second wait lets the scene start before anything is read.
	/// </summary>
	static void open(string lastEdited = null) {
		if (lastEdited != null) {
			CustomPlayerPrefs.SetString("editor-level-string", lastEdited);
		}
		run("load map_editor", "wait 1");
	}

	// EditorInput type: 0..4 black, blue, green, red, yellow (A..E), 5 remove, 6 take
	static void tap(int type, int x, int y) {
		// y is negated because cell rows count downward while world y grows upward, so tap(3, 1,
		// 2) presses at (1, -2). The type is pressed first so that the down and up use that tool.
		run("press EditorInput setType " + type, "down " + x + " " + -y, "up " + x + " " + -y);
	}

	/// <summary>
	/// Walks from the outer item inward and takes the last letter of each type name: an outer B
	/// holding an A gives "BA", and null gives "".
	/// </summary>
	static string rings(Item i) => i == null ? "" : i.type.ToString().Last() + rings(i.innerItem);

	/// <summary>
	/// PadLeft(1, '.') turns an empty cell's "" into "" padded to "." and leaves longer strings as
	/// they are, so the easy-1 board reads ". . ./D . D/. . .".
	/// </summary>
	static string cells(GridPanel p) => string.Join("/", p.grids.Select(r => string.Join(" ", r.Select(g => rings(g.GetComponent<Grid>().item).PadLeft(1, '.')))));

	static string pond => cells(Board.instance);

	/// <summary>
	/// Flattened row by row with empty grids dropped, so only the order of filled tray grids shows.
	/// </summary>
	static string tray => string.Join(" ", Selector.instance.grids.SelectMany(r => r).Select(g => rings(g.GetComponent<Grid>().item)).Where(s => s != ""));

	/// <summary>
	/// x and y are joined with no separator, so step 1 at cell (1, 1) holding a D prints "1:11D".
	/// This stays readable only while indices are single digits.
	/// </summary>
	static string steps => string.Join(" ", editor.steps.Select(s => s.step + ":" + s.x + s.y + rings(s.item)));

	string mapFile(string name) => Path.Combine(dataPath, "Assets", "Resources", "Maps", name + ".txt");

	[Fact]
	public void opensEasy1FirstThenTheLastEditedLevelAndMovesBetweenLevels() {
		// The first open shows easy-1. restart then open shows easy-2, which proves that nextLevel
		// stored easy-2 as the last edited level.
		open();
		Assert.Equal("easy-1", editor.levelText.text);
		Assert.Equal(". . ./D . D/. . .", pond);
		Assert.Equal("1:11D", steps);
		run("press EditorManager nextLevel", "wait 0.5");
		Assert.Equal("easy-2", editor.levelText.text);
		restart();
		open();
		Assert.Equal("easy-2", editor.levelText.text);
		run("press EditorManager preLevel", "wait 0.5", "press EditorManager preLevel", "wait 0.5");
		Assert.Equal("easy-1", editor.levelText.text);
	}

	[Fact]
	public void aLevelWithNoFileGetsAnEmptyOneSaved() {
		// easy-21 has no map file, so the editor shows an empty 3x3 pond and empty tray and writes
		// a file whose steps array is empty.
		open("easy-21");
		Assert.Equal("easy-21", editor.levelText.text);
		Assert.Equal(". . ./. . ./. . .", pond);
		Assert.Equal("", tray);
		Assert.Contains("\"steps\":[]", File.ReadAllText(mapFile("easy-21")));
	}

	[Fact]
	public void changeModeOpensLevel1OfThatMode() {
		open();
		run("press EditorManager changeMode 3", "wait 0.5");
		Assert.Equal("hard-1", editor.levelText.text);
		Assert.Equal(Map.GameMode.hard, EditorInputManager.instance.mode);
	}

	[Fact]
	public void eachColourAddsARingOutsideAndAFourthIsRefused() {
		open();
		// Types 0 to 3 go onto cell (0, 0), but the pond shows only "CBA" with the last ring
		// outermost. Of the five taps, only the four accepted ones count as operations: three at
		// (0, 0) and the E at (1, 0).
		tap(0, 0, 0);
		tap(1, 0, 0);
		tap(2, 0, 0);
		tap(3, 0, 0);
		tap(4, 1, 0);
		Assert.Equal("CBA E ./D . D/. . .", pond);
		Assert.Equal(4, ItemManager.itemOperationsCount.Count);
	}

	[Fact]
	public void removeTakesTheOuterRing() {
		open();
		// The second remove hits an empty cell: the pond is unchanged there, and only one
		// operation is counted.
		tap(5, 0, 1);
		tap(5, 1, 1);
		Assert.Equal(". . ./. . D/. . .", pond);
		Assert.Single(ItemManager.itemOperationsCount);
	}

	[Fact]
	public void takeMakesEachRingOrGroupOfRingsAStepInTheTray() {
		open();
		// A single-ring flower is taken at once without the choice dialog and becomes step 2
		// ("2:01D").
		tap(6, 0, 1);
		Assert.False(editor.takeItemDialog.activeSelf);
		foreach (int x in new[] { 0, 1, 2 }) {
			tap(0, x, 0);
			tap(1, x, 0);
			tap(2, x, 0);
		}
		tap(6, 0, 0);
		// The three-ring flower offers three choices. Choosing 3 makes one step per ring, recorded
		// inner first as 3:00A, 4:00B and 5:00C.
		Assert.Equal(3, editor.takeItemDialog.transform.Find("Steps").Cast<Transform>().Count(t => t.gameObject.activeSelf));
		run("press EditorManager takeItemStepByStep 3");
		tap(6, 1, 0);
		// Choosing 2 opens the second dialog. Outter 2 groups the outer rings, giving 6:10A and
		// 7:10CB.
		run("press EditorManager takeItemStepByStep 2");
		Assert.True(editor.takeItemDialog2.activeSelf);
		run("press EditorManager takeItemStepByStepOutter 2");
		tap(6, 2, 0);
		// Inner 2 instead groups the inner rings, giving 8:20BA and 9:20C. In the tray string a
		// group appears as a single entry.
		run("press EditorManager takeItemStepByStep 2", "press EditorManager takeItemStepByStepInner 2");
		Assert.Equal(". . ./. . D/. . .", pond);
		Assert.Equal("D D C B A CB A C BA", tray);
		Assert.Equal("1:11D 2:01D 3:00A 4:00B 5:00C 6:10A 7:10CB 8:20BA 9:20C", steps);
	}

	[Fact]
	public void backUndoesTheLastAddRemoveOrTake() {
		open();
		tap(0, 1, 1);
		tap(1, 1, 1);
		tap(5, 0, 1);
		tap(6, 1, 1);
		run("press EditorManager takeItemStepByStep 1", "wait 1");
		Assert.Equal(". . ./. . D/. . .", pond);
		Assert.Equal("D BA", tray);
		// Each back undoes one action in reverse order: the take, then the remove of (0, 1), then
		// the B and the A added at (1, 1). At the end, tray and steps are back to easy-1's single
		// D.
		string[] after = { ". . ./. BA D/. . .", ". . ./D BA D/. . .", ". . ./D A D/. . .", ". . ./D . D/. . ." };
		foreach (string p in after) {
			run("press EditorManager back", "wait 1");
			Assert.Equal(p, pond);
		}
		Assert.Equal("D", tray);
		Assert.Equal("1:11D", steps);
	}

	[Fact]
	public void slidersAndResetEmptyTheBoardAtItsNewSize() {
		open();
		// Changing the sliders to 4 columns and 2 rows clears easy-1's flowers. Reset after a tap
		// keeps the 4x2 size and empties both pond and tray.
		run("press ColSlider setValue 4", "wait 0.5", "press RowSlider setValue 2", "wait 0.5");
		Assert.Equal(". . . ./. . . .", pond);
		Assert.Equal(4f, editor.colSlider.value);
		tap(0, 0, 0);
		run("press EditorManager showResetDialog");
		Assert.True(editor.resetDialog.activeSelf);
		run("press EditorManager reset", "wait 0.5");
		Assert.Equal(". . . ./. . . .", pond);
		Assert.Equal("", tray);
	}

	[Fact]
	public void checkLightsTheGridsThatWouldBloom() {
		open();
		// Two red rings at (1, 1) and (1, 2) join easy-1's D rings at (0, 1) and (2, 1), and Check
		// lights all four joined cells.
		tap(3, 1, 1);
		tap(3, 1, 2);
		run("press EditorManager Check");
		Vector3[] lit = Host.roots().Where(g => g.name == "Hint(Clone)" && g.activeSelf).Select(g => g.transform.position).ToArray();
		// Hint positions are world coordinates with y negated, so "1-2" is x 1, y -2, which is
		// cell (1, 2). After 1.2 seconds the hint objects are gone from the scene, not just
		// hidden.
		Assert.Equal(new[] { "0-1", "1-1", "1-2", "2-1" }, lit.Select(v => v.x + "" + v.y).OrderBy(s => s));
		run("wait 1.2");
		Assert.DoesNotContain(Host.roots(), g => g.name == "Hint(Clone)");
	}

	[Fact]
	public void testPlaysTheMapInTheGameAndReturnsToTheEditorWithItsUndoHistory() {
		open();
		tap(0, 1, 1);
		// The game scene runs in editor mode with the edited pond. Returning keeps that pond and
		// the undo history, so back still removes the tapped A.
		run("press EditorManager test", "wait 3");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.True(GameData.instance.isEditorMode);
		Assert.NotNull(GameObject.Find("BtnReturnToEditor"));
		Assert.Equal(". . ./D A D/. . .", pond);
		run("press GameUI returnToEditor", "wait 1");
		Assert.Equal("map_editor", Application.loadedLevelName);
		Assert.Equal(". . ./D A D/. . .", pond);
		run("press EditorManager back", "wait 1");
		Assert.Equal(". . ./D . D/. . .", pond);
	}

	[Fact]
	public void makesASmallLevelSavesItAndWinsItInTheGameByItsSteps() {
		open("easy-21");
		// On the empty easy-21 this places A rings across row 0 and B rings down column 1, making
		// (1, 0) "BA". Taking with option 1 moves BA to the tray as one step, and the saved file
		// must equal the JSON of the editor's map.
		foreach (int x in new[] { 0, 1, 2 }) {
			tap(0, x, 0);
		}
		tap(1, 1, 0);
		tap(1, 1, 1);
		tap(1, 1, 2);
		tap(6, 1, 0);
		run("press EditorManager takeItemStepByStep 1", "press EditorManager saveMap");
		Assert.True(editor.toastText.gameObject.activeSelf);
		Assert.Equal(JsonEditor.mapToJson(editor.getMap()), File.ReadAllText(mapFile("easy-21")));

		// The game data is pointed at the file just saved, so the game plays this map.
		GameData.instance.mode = Map.GameMode.easy;
		GameData.instance.level = 21;
		GameData.instance.mapData = FileHelper.readMap(Map.GameMode.easy, 21);
		run("load game", "wait 2.5");
		Assert.Equal("A . A/. B ./. B .", pond);
		// Dragging the tray's BA to world (1, 0), which is cell (1, 0), completes the B column and
		// the A row. This empties the pond and marks easy-21 finished.
		Vector3 from = Selector.instance.grids[0][0].transform.position;
		run("down " + from.x + " " + from.y, "move 1 0", "up 1 0", "wait 4");
		Assert.Equal(". . ./. . ./. . .", pond);
		Assert.True(GameDataManager.instance.isLevelFinish(Map.GameMode.easy, 21));
	}
}

/*
 * Runs the level editor scene: a level is loaded as JSON into the static mapString, the scene is
 * reloaded, and init then draws the board and selector from that string through Painter. Board
 * clicks go to onGridClick, which adds, removes or takes items according to EditorInputManager's
 * current type. Each change pushes a count onto ItemManager.itemOperationsCount so back() can undo
 * it as one group. Taken items become Step entries numbered by stepCount. Level switching, mode
 * changes and size changes all end in readMap or reset, which store mapString and reload the
 * scene, so state survives only through the statics.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class EditorManager : MonoBehaviour {

	public int stepCount;
	public string levelFileName;
	/// <summary>
	/// Static so it survives scene reloads; it is null only until the first level is chosen, and
	/// init uses that to decide whether to read the saved level name from prefs.
	/// </summary>
	public static string staticLevelFileName = null;

	public List<Step> steps = new List<Step>();

	public GameObject takeItemDialog;
	public GameObject takeItemDialog2;
	public GameObject resetDialog;

	/// <summary>
	/// JSON of the map to draw after the next scene load; null or empty makes readMapString return
	/// false, so the default grid layouts are used instead.
	/// </summary>
	public static string mapString;

	public Text levelText;

	public GameObject hintPrefs;

	public InputHelper inputHelper = new InputHelper();

	#region visual

	public Slider colSlider;
	public Slider rowSlider;
	/// <summary>
	/// Grid currently showing the drop-position hint during a drag, so the hint can be turned off
	/// when the pointer moves to another grid or is released.
	/// </summary>
	Grid preMoveGrid;
	#endregion
	#region checker
	/// <summary>
	/// Grids already flashed during one check pass, so each grid is hinted once per pass; it is
	/// cleared when the pass ends.
	/// </summary>
	HashSet<Grid> checkHelper = new HashSet<Grid>();
	#endregion

	public Text toastText;

	void Start()
	{
		inputHelper.onTouchDown = onUserTouchDown;
		inputHelper.onTouchMove = onUserTouchMove;
		inputHelper.onTouchUp = onUserTouchUp;
		levelFileName = staticLevelFileName;
		StartCoroutine (init ());
	}

	/// <summary>
	/// Waiting for the end of the frame lets Board, Selector and EditorInputManager set their
	/// static instances in their own Start first.
	/// </summary>
	IEnumerator init()
	{
		//wait other class init
		yield return new WaitForEndOfFrame ();
		if (readMapString() == false) {
			Board.instance.arrayGrid ();
			Selector.instance.arrayGrid ();
		}

		// On first entry, the last edited level is read from prefs, defaulting to easy level 1,
		// and readMap loads it through a scene reload; later runs take the else branch.
		if (staticLevelFileName == null) {
			staticLevelFileName = CustomPlayerPrefs.GetString ("editor-level-string", FileHelper.getFileName(Map.GameMode.easy, 1));
			CustomPlayerPrefs.SetString ("editor-level-string", FileHelper.getFileName(Map.GameMode.easy, 1));
			readMap (staticLevelFileName);
		} else {
			// Label reads mode, then level, e.g. a file for mode easy, level 3 gives "easy-3".
			levelText.text = string.Empty + FileHelper.getModeFromFileName (levelFileName) + "-" + FileHelper.getLevelFromFileName (levelFileName);
			EditorInputManager.instance.mode = FileHelper.getModeFromFileName (levelFileName);
		}
		colSlider.value = Board.instance.colCount;
		rowSlider.value = Board.instance.rowCount;

		// Saves the current level name so the next visit to the editor reopens it.
		CustomPlayerPrefs.SetString ("editor-level-string", levelFileName);
		Board.instance.onPlayBoardGridClickListener = new Board.OnPlayBoardGridClick (onGridClick);

	}

	/// <summary>
	/// using user input actually to mdify the map.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void onGridClick(int x,int y)
	{
		// The flower cases record one operation only when Board.addTypeInGrid returns an item; a
		// refused add leaves the undo data unchanged.
		switch (EditorInputManager.instance.type) {
		case EditorInputManager.EditorInputType.BlackFlower:
			Item item1 = Board.instance.addTypeInGrid(ItemType.CommonTypeA,x,y,false);
			if (item1 != null) {
				ItemManager.instance.addItem (ItemType.CommonTypeA, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.BlueFlower:
			Item item2 = Board.instance.addTypeInGrid(ItemType.CommonTypeB,x,y,false);
			if (item2 != null) {
				ItemManager.instance.addItem (ItemType.CommonTypeB, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.GreenFlower:
			Item item3 = Board.instance.addTypeInGrid(ItemType.CommonTypeC,x,y,false);
			if (item3 != null) {
				ItemManager.instance.addItem (ItemType.CommonTypeC, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.RedFlower:
			Item item4 = Board.instance.addTypeInGrid(ItemType.CommonTypeD,x,y,false);
			if (item4 != null) {
				ItemManager.instance.addItem (ItemType.CommonTypeD, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.YellowFlower:
			Item item5 = Board.instance.addTypeInGrid(ItemType.CommonTypeE,x,y,false);
			if (item5 != null) {
				ItemManager.instance.addItem (ItemType.CommonTypeE, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.Remove:
			// Board grids are indexed by row y first, then column x.
			Grid grid =Board.instance.grids [y][x].GetComponent<Grid>();
			// CommonTypeE is only a default for an empty grid; it is passed on only if
			// removeTypeInGrid reports success.
			ItemType t = ItemType.CommonTypeE;
			if (grid.item != null) {
				t = grid.item.type;
			}
			if (Board.instance.removeTypeInGrid (x, y, false)) {
				ItemManager.instance.removeItem (t, x, y);
				ItemManager.itemOperationsCount.Push (1);
			}
			break;
		case EditorInputManager.EditorInputType.Take:
			// Take records its undo count later, in takeItemStepByStepInner or
			// takeItemStepByStepOutter, because it may first wait on a dialog.
			takeItem(x,y);

			break;
		}

	}

	/// <summary>
	/// Grid chosen by takeItem and read later by the dialog callbacks, so it must be set before any
	/// of them runs.
	/// </summary>
	public Grid targetTakeItemGrid;

	public void takeItem(int x,int y)
	{
		Grid grid = Board.instance.grids [y][x].GetComponent<Grid>();
		if (grid == null || grid.item == null) {
			return;
		}
		targetTakeItemGrid = grid;
		// A stack of several items asks how many steps to split it into; a single item is taken at
		// once as one step.
		if (grid.item.getItemCount () > 1) {
			showTakeDialog (grid.item.getItemCount ());
		} else {
			takeItemStepByStepInner (1);
		}
	}

	public void nextLevel()
	{
		ItemManager.resetOperationsData ();
		// The name keeps the current mode and adds one to the level; readMap creates and saves an
		// empty map if that file doesn't exist yet.
		staticLevelFileName = FileHelper.getFileName(FileHelper.getModeFromFileName(levelFileName),FileHelper.getLevelFromFileName(levelFileName)+1);
		readMap(staticLevelFileName);
	}

	public void preLevel()
	{
		// Undo data is cleared before the bound check, so at level 1 it is still cleared even
		// though nothing is loaded.
		ItemManager.resetOperationsData ();
		int level = FileHelper.getLevelFromFileName(levelFileName);
		if (level <= 1) {
			return;
		}
		staticLevelFileName = FileHelper.getFileName(FileHelper.getModeFromFileName(levelFileName),level-1);
		readMap(staticLevelFileName);
	}


	public void changeMode(int intMode)
	{
		Map.GameMode mode = Map.intModeToMode (intMode);
		staticLevelFileName = FileHelper.getFileName (mode, 1);
		CustomPlayerPrefs.SetString ("editor-level-string", FileHelper.getFileName(mode, 1));
		readMap (staticLevelFileName);
	}

	public void showTakeDialog(int itemCount)
	{
		takeItemDialog.SetActive (true);
		Transform trans = takeItemDialog.transform.Find ("Steps");
		// The first three children of "Steps" are hidden, then children 0 to itemCount-1 are
		// shown; for example, a count of 2 shows two choices. itemCount must not exceed the child
		// count.
		for (int i = 0; i < 3; i++) {
			trans.GetChild (i).gameObject.SetActive (false);
		}
		for (int i = 0; i < itemCount; i++) {
			trans.GetChild (i).gameObject.SetActive (true);
		}
	}

	public void hideTakeDialog()
	{
		takeItemDialog.SetActive (false);
	}

	public void hideTakeDialog2()
	{
		takeItemDialog2.SetActive (false);
	}

	/// <summary>
	/// Takes the item step by step.
	/// </summary>
	/// <param name="step">Step, the count you want to outter.</param>
	public void takeItemStepByStep(int step)
	{
		hideTakeDialog ();
		// Choosing 2 steps on a stack of three or more opens the second dialog; any other choice
		// takes the items directly.
		if (targetTakeItemGrid.item.getItemCount () > 2 && step == 2) {
			takeItemDialog2.SetActive (true);
		} else {
			takeItemStepByStepInner (step);
		}
	}
		
	/// <summary>
	/// Removes every layer from the target grid, top first, and groups them into Selector items.
	/// While step &gt; 1, each layer becomes its own item; the rest form one item at the end. For
	/// example, layers A,B,C with step 2 give [A] then [B,C], and 3 is pushed as the operation
	/// count.
	/// </summary>
	public void takeItemStepByStepInner(int step)
	{
		hideTakeDialog2 ();
		// Starts at 1 and is reduced by one on the push, so the pushed value equals the number of
		// layers removed.
		int itemOperationsCount = 1;
		List<ItemType> itemTypes = new List<ItemType> ();
		Item itemItr = targetTakeItemGrid.item;
		Item item = null;
		// Items are stacked so newStep numbers the group made last, holding the innermost layers,
		// first.
		Stack<Item> items = new Stack<Item> ();
		while (itemItr != null) {
			// Reads the grid's current top item rather than itemItr; this relies on
			// removeTypeInGrid below exposing the next inner layer.
			ItemManager.instance.takeItem (targetTakeItemGrid.item.type, targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard);
			itemTypes.Add (targetTakeItemGrid.item.type);

			if (step > 1) {
				item = Selector.instance.addType (itemTypes);
				items.Push (item);
				itemTypes.Clear ();
				step--;
			}
			Board.instance.removeTypeInGrid (targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard, false);
			itemOperationsCount++;
			itemItr = itemItr.innerItem;
		}

		if (step == 1) {
			item = Selector.instance.addType (itemTypes);
			items.Push (item);
		}

		while (items.Count > 0) {
			Item it = items.Pop ();

			newStep (it, targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard);
		}
		ItemManager.itemOperationsCount.Push (itemOperationsCount - 1);
	}


	/// <summary>
	/// Splits the stack the other way round from takeItemStepByStepInner: the first count-step
	/// layers collect into one item, and each later layer closes a group. For example, layers A,B,C
	/// with step 2 give countCondition 1 and the items [A,B] then [C].
	/// </summary>
	public void takeItemStepByStepOutter(int step)
	{
		hideTakeDialog2 ();
		int itemOperationsCount = 1;
		List<ItemType> itemTypes = new List<ItemType> ();
		Item itemItr = targetTakeItemGrid.item;
		Item item = null;
		Stack<Item> items = new Stack<Item> ();
		int itemInGridCount = itemItr.getItemCount ();
		int countCondition = itemInGridCount - step;
		while (itemItr != null) {
			ItemManager.instance.takeItem (targetTakeItemGrid.item.type, targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard);
			itemTypes.Add (targetTakeItemGrid.item.type);

			if (countCondition < 1) {
				item = Selector.instance.addType (itemTypes);
				items.Push (item);
				itemTypes.Clear ();
			}
			Board.instance.removeTypeInGrid (targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard, false);
			itemOperationsCount++;
			countCondition--;
			itemItr = itemItr.innerItem;
		}

		while (items.Count > 0) {
			Item it = items.Pop ();
			newStep (it, targetTakeItemGrid.indexXInBoard, targetTakeItemGrid.indexYInBoard);
		}
		ItemManager.itemOperationsCount.Push (itemOperationsCount - 1);
	}

	/// <summary>
	/// change the col.
	/// </summary>
	public void changeCol()
	{
		// Only a real change rebuilds the board; reset discards every item and step and reloads an
		// empty map of the new size.
		if (Board.instance.colCount != (int)colSlider.value) {
			Log.i (Board.instance.colCount + " " + (int)colSlider.value);
			// Set before reset, because getEmptyMap reads the size from Board.
			Board.instance.colCount = (int)colSlider.value;
			reset ();
		}
	}

	/// <summary>
	/// change the row.
	/// </summary>
	public void changeRow()
	{
		if (Board.instance.rowCount != (int)rowSlider.value) {
			Log.i (Board.instance.rowCount + " " + (int)rowSlider.value);
			Board.instance.rowCount = (int)rowSlider.value;
			reset ();
		}
	}
	#region ui functions

	/// <summary>
	/// back the last step
	/// Operations are block, item.
	/// if Operation is
	///		block:  back the block.
	///		item: back the item,and steps.
	///		
	/// </summary>
	public void back()
	{
		if (ItemManager.itemOperations.Count <= 0) {
			return;
		}
		// The top operation is only peeked; non-take operations are left to Board.back.
		ItemOperation itemOperation = ItemManager.itemOperations.Peek ();
		ItemOperation.ItemOperationType type = itemOperation.operationType;
		switch (type) {
		default:
			Board.instance.back ();
			break;
		case ItemOperation.ItemOperationType.Take:
			{
				// steps's count
				int stepCount =  Selector.instance.currentCount;
				// The count pushed for one take; that many operations are popped, and each type is
				// put back on its grid, the last recorded first.
				int count = ItemManager.itemOperationsCount.Pop ();
				for (int i = 0; i < count; i++) {
					itemOperation = ItemManager.itemOperations.Pop ();
					Board.instance.addTypeInGrid (itemOperation.type, itemOperation.gridX, itemOperation.gridY, false);
				}
				int removeCount = 0;
				// Selector.removeType returns how many types it removed, so the loop continues
				// until the removed count covers all the restored layers.
				while (removeCount < count) {
					removeCount += Selector.instance.removeType ();	
				}
				// Assumes one step per Selector item: if currentCount fell by 2, the last two
				// steps are dropped.
				removeSteps (stepCount - Selector.instance.currentCount);
		        break;
			}
		}
	}

	public void test()
	{
		// The game scene receives the current map as JSON and plays it in editor mode; the undo
		// stacks are kept in EditorData for the return.
		GameData.instance.mapData = JsonEditor.mapToJson (getMap());
		// backup for restore
		EditorData.itemOperationsBackup = ItemManager.itemOperations;
		EditorData.itemOperationsCountBackup = ItemManager.itemOperationsCount;

		GameData.instance.isEditorMode = true;
		GameData.instance.mode = EditorInputManager.instance.mode;
		GameData.instance.level = FileHelper.getLevelFromFileName (levelFileName);
		Application.LoadLevel ("game");
	}

	public void Check()
	{
		StartCoroutine (beginCheck ());
	}

	IEnumerator beginCheck()
	{
		// i runs over columns and j over rows. Each non-null block set is widened with its
		// neighbours, and each newly found grid flashes a hint for 1 s. A pass pauses 1.1 s after
		// any new hint so flashes don't overlap.
		for (int i = 0; i < Board.instance.colCount; i++) {
			for (int j = 0; j < Board.instance.rowCount; j++) {
				HashSet<Grid> badItems = Board.instance.findBombBlock (i, j);
				if (badItems != null) {
					Board.instance.findBombGridNeighbor (badItems);
					bool findIt = false;
					if (badItems.Count > 0) {
						foreach (Grid grid in badItems) {
							if (!checkHelper.Contains (grid)) {
								checkHelper.Add (grid);
								findIt = true;
								GameObject hint = Instantiate (hintPrefs, grid.transform.position, Quaternion.identity);
								hint.SetActive (true);
								Destroy (hint,1);
							}
						}
					}
					if (findIt) {
						yield return new WaitForSeconds (1.1f);
					}
				}
			}
		}
		checkHelper.Clear ();
	}
	#endregion
	#region steps
	public void newStep(Item item,int x,int y)
	{
		// Step numbers start at 1 and track stepCount, which removeSteps uses as the index of the
		// last step.
		stepCount++;
		Log.i ("New Step " + stepCount + " " + x + " " + y + " " + item.type);
		Step step = new Step ();
		step.step = stepCount;
		step.x = x;
		step.y = y;
		step.item = item;
		steps.Add (step);
	}

	/// <summary>
	/// Shows the reset dialog.
	/// </summary>
	public void showResetDialog()
	{
		resetDialog.SetActive (true);
	}

	/// <summary>
	/// Hides the reset dialog.
	/// </summary>
	public void hideResetDialog()
	{
		resetDialog.SetActive (false);
	}

	public void removeSteps(int count)
	{
		// Removes from the end only, matching undo order; count must not exceed the number of
		// steps.
		while (count > 0) {
			Log.i("Delete Step " + stepCount);
			steps.RemoveAt (stepCount - 1);
			stepCount--;
			count--;
		}
	}
	#endregion

	/// <summary>
	/// get current map for save.
	/// Save the map using json.
	///{
	///	"level":1,
	///	"mode":"easy",
	/// "row":8,
	/// "col":8,
	///	"grids":[ 
	///	{"indexXInBoard":0,"indexYInBoard":0,"item":{},"type":"PlayBoard"}
	///	{"indexXInBoard":1,"indexYInBoard":0,"item":{"commonNodes":[{"innerRadius":30,"innerRadiusP":0,"length":100,"lengthP":1873677,"outerRadius":80,"outerRadiusP":0,"sizeRamdomN":0,"sizeRamdomP":0,"speedN":-0.3006178,"speedP":511159,"type":{"tweenCurveType":"Linear"}}],"commonNodesCount":1,"destroyMethod":"Normal","direction":"Clockwise","flowerStyle":"Style6","idForBlock":0,"isBoss":false,"order":0,"type":"CommonTypeA","waterStyle":"Normal"},"type":"PlayBoard"},...
	/// ],
	/// "steps":[{"item":{"commonNodes":[{"innerRadius":30,"innerRadiusP":0,"length":100,"lengthP":1066370,"outerRadius":80,"outerRadiusP":0,"sizeRamdomN":0,"sizeRamdomP":0,"speedN":1.08558225,"speedP":2913248,"type":{"tweenCurveType":"Linear"}}],"commonNodesCount":1,"destroyMethod":"Normal","direction":"Clockwise","flowerStyle":"Style6","idForBlock":0,"isBoss":false,"order":0,"type":"CommonTypeA","waterStyle":"Normal"},"step":1,"x":2,"y":3}]
	/// }
	/// </summary>
	public void saveMap()
	{
		FileHelper.saveMap (getMap ());
		toast ("保存成功");
	}

	public Map getMap()
	{
		Map map = new Map ();
		map.row = Board.instance.rowCount;
		map.col = Board.instance.colCount;
		// Grids are row-major, [row][column], and hold the board's own Grid components.
		map.grids = new Grid[map.row][];
		for (int i = 0; i < map.row; i++) {
			map.grids [i] = new Grid[map.col];
			for (int j = 0; j < map.col; j++) {
				map.grids [i] [j] = Board.instance.grids [i] [j].GetComponent<Grid> ();
			}
		}
		map.steps = steps.ToArray ();
		map.level = FileHelper.getLevelFromFileName (levelFileName);
		map.mode = EditorInputManager.instance.mode;
		return map;
	}

	public Map getEmptyMap(Map.GameMode mode,int emptyMapLevel)
	{
		Map map = new Map ();
		map.row = Board.instance.rowCount;
		map.col = Board.instance.colCount;
		Log.i ("map " + map.row + " " +map.col);
		map.grids = new Grid[map.row][];
		for (int i = 0; i < map.row; i++) {
			map.grids [i] = new Grid[map.col];
			for (int j = 0; j < map.col; j++) {
				// Every cell becomes an empty PlayBoard grid with x as column and y as row; the
				// map has no steps.
				Grid grid = new Grid ();
				grid.indexXInBoard = j;
				grid.indexYInBoard = i;
				grid.type = Grid.GridType.PlayBoard;
				map.grids [i] [j] = grid;
				map.grids[i][j].item = null;
			}
		}
		map.steps = new List<Step> ().ToArray ();
		map.level = emptyMapLevel;
		map.mode = mode;
		return map;
	}

	public void readMap()
	{
		ItemManager.resetOperationsData ();
		readMap (levelFileName);
	}

	public void reset()
	{
		// Keeps the current mode and level but takes the size from Board. The empty map is only
		// drawn after the reload and is not saved to a file.
		Map map = getEmptyMap (FileHelper.getModeFromFileName (levelFileName), FileHelper.getLevelFromFileName (levelFileName));
		mapString = JsonEditor.mapToJson (map);
		ItemManager.resetOperationsData ();
		Application.LoadLevel (Application.loadedLevelName);
	}

    public void readMap(string fileName)
    {
		string mapJson = FileHelper.readMap(fileName);
		// A missing file is created as an empty map for that mode and level, then read again, so
		// mapString always holds file content.
		if (mapJson == null)
		{

			Map map = getEmptyMap (FileHelper.getModeFromFileName (fileName), FileHelper.getLevelFromFileName (fileName));
			FileHelper.saveMap (map);
			mapJson = FileHelper.readMap(fileName);
		}
        mapString = mapJson;
        Application.LoadLevel(Application.loadedLevelName);

	}

    /// <summary>
    /// 读取地图设计文件
    /// </summary>
    /// <returns></returns>
    public bool readMapString()
    {
        if (mapString == null || mapString.Equals(string.Empty))
        {
            return false;
        }
        
        // Board and Selector are drawn from the same JSON; drawSelect also refills steps and
        // stepCount.
        Painter.drawBoard(Board.instance, mapString);
        Painter.drawSelect(Selector.instance, mapString, ref stepCount, steps);
        return true;
    }

	#region input handler
	void Update() 
	{
		inputHelper.touchInput ();
	}

	void onUserTouchDown(Vector3 position)
	{

	}
	void onUserTouchMove(Vector3 position)
	{
		// Drags only while the Selector has a picked object. A zero-direction raycast at the
		// object's new position finds the grid beneath it. A PlayBoard grid gets the hint, and the
		// previous one is cleared; off the board, the last hint stays until touch up.
		if(Selector.instance.selectGameObject == null){
			return;
		}
		Selector.instance.selectGameObject.transform.position = position + Selector.instance.selectGameObjectOffset; 
		RaycastHit2D hit = Physics2D.Raycast (Selector.instance.selectGameObject.transform.position, Vector2.zero);
		if(hit.collider != null) {
			Grid grid = hit.collider.GetComponent<Grid>();
			if (grid != null && grid.type == Grid.GridType.PlayBoard) {
				grid.setPositionHintVisiable (true);
				if (preMoveGrid != grid) {
					if (preMoveGrid != null) {
						preMoveGrid.setPositionHintVisiable (false);
					}
					preMoveGrid = grid;
				}
			}
		}
	}
	void onUserTouchUp(Vector3 position)
	{
		if (preMoveGrid != null) {
			preMoveGrid.setPositionHintVisiable (false);
			preMoveGrid = null;
		}
		// Returns the dragged object to its Selector place and ends the drag.
		Selector.instance.resetSelectGameObjectPosition ();
		Selector.instance.selectGameObject=null;
	}
	#endregion

	public void toast(string str)
	{
		toastText.text = str;
		toastText.gameObject.SetActive (true);
		// Each call starts its own hide timer, so an earlier timer can hide a newer toast before
		// its 1.5 s are up.
		StartCoroutine (hideToast());
	}

	IEnumerator hideToast()
	{
		yield return new WaitForSeconds (1.5f);
		toastText.gameObject.SetActive (false);
	}

}

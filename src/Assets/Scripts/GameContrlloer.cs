/*
 * Runs one level of a puzzle where the player drags items from a selector panel onto empty board
 * grids. init wires touch callbacks and board/selector listeners once the first frame has ended.
 * After each placement, the grid sets reported by Board.checkBoard are cleared again and again
 * until none remain, and then the level is checked for a win or for an empty selector. Each
 * placement pushes a UserOperationInfo snapshot, which onBoardBackFinish pops when the board
 * finishes an undo. HintHelper state is compared against the expected step list on every
 * placement, and a wrong move makes hint() undo moves automatically until the state is correct
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 核心游戏控制器
/// </summary>
public class GameContrlloer : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it points at whichever controller started most recently.
    /// </summary>
    public static GameContrlloer instance;

    /// <summary>
    /// 游戏进行的步骤，指定每个 item 消失的顺序
    /// </summary>
    public int gameStep;
    /// <summary>
    /// Filled by Painter.drawSelect together with gameStep, and handed to HintHelper by reference
    /// in init.
    /// </summary>
    public List<Step> steps = new List<Step>();
    /// <summary>
    /// Placements made minus placements undone; placeItemToTargetGrid compares totalHintStep minus
    /// this value with hintStep to tell whether the player is still following the hint path.
    /// </summary>
    public int userPlayStep;
    public int targetDieCount;
    public InputHelper inputHelper = new InputHelper();
    public Grid currentSelectGrid;


    /// <summary>
    /// One snapshot per placement, taken before hint state changes; onBoardBackFinish pops it, so
    /// every undo must follow at least one placement.
    /// </summary>
    public Stack<UserOperationInfo> userOperationInfos = new Stack<UserOperationInfo>();
    /// <summary>
    /// Number of grids removed during the current beginCheckBomb run; reset at its start and pushed
    /// onto ItemManager.itemOperationsCount at its end.
    /// </summary>
    private int operationCount;

    public GameObject waterRipplePrefs;
    public GameObject lightParticlePrefs;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt userTempBackCount = 0;
    public int backCount;
    public int showHintCount;
    /// <summary>
    /// Items on the board plus items in the selector when the level starts; ach subtracts the
    /// selector items that remain to get the number of items placed.
    /// </summary>
    public int flowerCountOnBegin;

    public Guide guide;
    public WeatherController weatherController;
    public FishController fishController;

    /// <summary>
    /// False while an undo is running; onBackFinish sets it back to true unless an automatic undo
    /// chain goes on.
    /// </summary>
    public bool isBackFinish;
    public bool isLack;

    /// <summary>
    /// Static so the count survives level reloads; showIADDelay adds it to lackCount and resets
    /// both once an interstitial is shown.
    /// </summary>
    public static int replayWithoutLackCount;
    public static int lackCount;

    void Start() {
        Application.targetFrameRate = 60;
        instance = this;

        userPlayStep = 0;

        // init waits until the end of the first frame before it touches Board.instance and the
        // other singletons.
        StartCoroutine(init());

        isBackFinish = true;
    }

    IEnumerator init() {
        yield return new WaitForEndOfFrame();

        // These helpers are reached through the Flower type, so they keep state between levels and
        // are cleared before anything is drawn.
        Flower.aniHelper.Clear();
        Flower.backAniHelper.Clear();

        inputHelper.onTouchDown = onUserTouchDown;
        inputHelper.onTouchMove = onUserTouchMove;
        inputHelper.onTouchUp = onUserTouchUp;
        inputHelper.onClick = onUserClick;

        Board.instance.onBoardBackFinish = onBoardBackFinish;

        Board.instance.drawGridBg = false;
        Selector.instance.drawGridBg = false;
        Painter.drawBoard(Board.instance, GameData.instance.mapData);
        // drawSelect fills steps and writes gameStep through ref, so the hint setup below must
        // come after this call.
        Painter.drawSelect(Selector.instance, GameData.instance.mapData, ref gameStep, steps);

        Board.instance.onPlayBoardGridClickListener = onPlayBoardGridSelect;
        Selector.instance.onSelectorGridClickListener = onSelectorGridSelect;

        // Steps are used from the last index downward. Example: with 5 steps, hintStep starts at 4
        // and totalHintStep is 5; after one correct placement userPlayStep is 1, 5 − 1 = 4
        // matches, and hintStep drops to 3.
        HintHelper.instance.hintStep = steps.Count - 1;
        HintHelper.instance.totalHintStep = steps.Count;
        HintHelper.instance.steps = steps;

        ItemManager.resetOperationsData();

        Selector.instance.enableDrag = true;

        // Counted before the shuffle, which only swaps items and does not change the count.
        flowerCountOnBegin = Board.instance.getAllItemsCount(false)  + Selector.instance.getAllItemsCount(false);
        StartCoroutine(userGuideBegin());

        weatherController.weatherChange();

        if (needRandomSelectorItems()) {
            randomSelectorItems();
        }
        GameAnalytics.instance.onGameBegin(GameData.instance.mode, GameData.instance.level);
    }


    /// <summary>
    /// Gathers occupied selector grids column by column (grids are indexed [row][col]), then swaps
    /// each one with a random pick that may be itself; empty cells take no part, so they stay
    /// empty.
    /// </summary>
    public void randomSelectorItems() {
        List<Grid> srcGrids = new List<Grid>();
        for (int i = 0; i < Selector.instance.colCount; ++i) {
            for (int j = 0; j < Selector.instance.rowCount; ++j) {
                Grid grid = Selector.instance.grids[j][i].GetComponent<Grid>();
                if (grid.item != null) {
                    srcGrids.Add(grid);
                }
            }
        }

        for (int k = 0; k < srcGrids.Count; ++k) {
            exchangeSelectorItem(srcGrids[k], srcGrids[UnityEngine.Random.Range(0, srcGrids.Count)]);
        }
    }

    /// <summary>
    /// Returns false only for easy mode levels 1 to 4; every other level is shuffled.
    /// </summary>
    public bool needRandomSelectorItems() {
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level > 0 && GameData.instance.level < 5) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Swaps the item references, then moves each item's container (the item's transform parent)
    /// under its new grid and zeroes its local position. Both grids must hold an item, because both
    /// containers are dereferenced after the swap.
    /// </summary>
    public void exchangeSelectorItem(Grid a, Grid b) {
        Item item = a.item;
        a.item = b.item;
        b.item = item;

        a.item.transform.parent.parent = a.transform;
        a.item.transform.parent.localPosition = Vector3.zero;

        b.item.transform.parent.parent = b.transform;
        b.item.transform.parent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Drag is turned off for easy levels up to 3. After 2 seconds, easy levels 1, 2 and 3 each
    /// show a hint and their guide, and turn drag back on 1.5 seconds later.
    /// </summary>
    public IEnumerator userGuideBegin() {
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level <= 3) {
            Selector.instance.enableDrag = false;
        }

        yield return new WaitForSeconds(2);

        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 1) {
            hint();
            guide.level1Guide();
            yield return new WaitForSeconds(1.5f);
            Selector.instance.enableDrag = true;
        }
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 2) {
            hint();
            guide.level2Guide();
            yield return new WaitForSeconds(1.5f);
            Selector.instance.enableDrag = true;
        }
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 3) {
            hint();
            guide.level3Guide();
            yield return new WaitForSeconds(1.5f);
            Selector.instance.enableDrag = true;
        }
    }

    /// <summary>
    /// Called from onOperationFinish, so the level 3 guide moves forward once per finished
    /// placement until it reports it is fully done.
    /// </summary>
    public void userGuideNext() {
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 3 && !guide.isLevel3GuideFinishAll()) {
            guide.nextLevel3Guide();
        }
    }

    /// <summary>
    /// Any selector selection closes the level 1 and level 2 guides; the level 3 guide closes only
    /// while it is at step 1.
    /// </summary>
    public void onSelectorGridSelect(int x, int y) {
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 1) {
            guide.finishLevel1Guide();
        }
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 2) {
            guide.finishLevel2Guide();
        }
        if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 3 && guide.level3GuideStep == 1) {
            guide.finishLevel3Guide();
        }
    }

    public void onPlayBoardGridSelect(int x, int y) {
    }

    /// <summary>
    /// Called by Board when its undo animation ends. Pops the latest snapshot and moves the item
    /// from board cell final back to selector cell origin, with onBackFinish as the completion
    /// callback. Stack.Pop throws InvalidOperationException if no snapshot is left.
    /// </summary>
    public void onBoardBackFinish() {
        UserOperationInfo currentOpearon = userOperationInfos.Pop();

        Vector2 origin = currentOpearon.origin;
        Vector2 final = currentOpearon.final;

        Selector.instance.moveItemFromBoardToSelector((int)final.x, (int)final.y, (int)origin.x, (int)origin.y, onBackFinish);

        Instantiate(waterRipplePrefs, Selector.instance.grids[(int)origin.y][(int)origin.x].transform.position, Quaternion.identity);

        Grid containerInBoard = Board.instance.grids[(int)final.y][(int)final.x].GetComponent<Grid>();
        Grid containerInSelector = Selector.instance.grids[(int)origin.y][(int)origin.x].GetComponent<Grid>();


        Transform itemContainer = containerInBoard.transform.Find("ItemContainer");
        // Raises sorting order by the selector-to-board layer difference, the reverse of
        // insertItemToBoardGrids. Example: with 20 for the selector layer and 10 for the default
        // layer, placing subtracts 10 and undoing adds it back.
        for (int sortIdx = 0; sortIdx < itemContainer.childCount; ++sortIdx) {
            SpriteRenderer sprtie = itemContainer.GetChild(sortIdx).GetComponent<Item>().GetComponent<SpriteRenderer>();
            int sortOrder = sprtie.sortingOrder;

            sprtie.sortingOrder = sortOrder + (Board.instance.LayerOrderItemInSelector - Board.instance.LayerOrderDefaultItem);
        }


        // Restores hint state from before the undone placement. steps is the copy saved at that
        // time, so swaps made by optHintSteps afterward are discarded.
        HintHelper.instance.isUserWrong = currentOpearon.isUserWrong;
        userPlayStep--;
        HintHelper.instance.hintStep = currentOpearon.hintStep;
        HintHelper.instance.steps = currentOpearon.steps;
        // Points the saved step at whatever item the selector grid holds at this moment.
        currentOpearon.usedStep.item = containerInSelector.item;
    }

    /// <summary>
    /// In auto-undo mode, isUserWrong now holds the restored value. Example: after a correct move A
    /// and wrong moves B and C, undoing C restores true and triggers another undo; undoing B
    /// restores false, so the chain stops and a hint is shown.
    /// </summary>
    public void onBackFinish() {
        if (autoBack) {
            if (HintHelper.instance.isUserWrong) {
                Selector.instance.enableDrag = false;
                StartCoroutine(waitToBack());
            } else {
                autoBack = false;
                Selector.instance.enableDrag = true;
                hint();
                isBackFinish = true;
            }

        } else {
            Selector.instance.enableDrag = true;
            isBackFinish = true;
        }


    }

    /// <summary>
    /// Waits until both kinds of Flower animation have stopped, so the next undo never overlaps a
    /// running one.
    /// </summary>
    public IEnumerator waitToBack() {
        while (Flower.isAniRunning() || Flower.isBackAniRunning()) {
            yield return 0;
        }

        back();

    }



    /// <summary>
    /// Started after each placement. Loops while checkBoard returns a non-empty set: it removes
    /// those grids, waits for the animations, and checks again, so chain reactions are counted in
    /// bombCount. Both counts are pushed once per placement; back() pops itemLayerDisppearCount to
    /// keep that stack aligned with the placements.
    /// </summary>
    IEnumerator beginCheckBomb() {
        yield return 0;
        operationCount = 0;
        int bombCount = 0;
        HashSet<Grid> bombBlockGrids = Board.instance.checkBoard();
        while (bombBlockGrids != null && bombBlockGrids.Count > 0) {

            GameAudioManager.instance.onDisappear();

            Selector.instance.enableDrag = false;

            itemBomb(bombBlockGrids);

            bombCount++;

            while (Flower.isAniRunning()) {
                yield return 0;
            }

            bombBlockGrids = Board.instance.checkBoard();
        }

        // Runs at the same time as checkWin below; drag comes back only once the animations end.
        StartCoroutine(resetSelectorEnableDrag());

        ItemManager.itemLayerDisppearCount.Push(bombCount);
        ItemManager.itemOperationsCount.Push(operationCount);

        optHintSteps();

        StartCoroutine(checkWin());
    }

    /// <summary>
    /// Polls every 0.2 seconds until animations stop. An empty board wins; an empty selector with
    /// items still on the board fails; anything else leaves play going.
    /// </summary>
    IEnumerator checkWin() {
        while (Flower.isAniRunning()) {
            yield return new WaitForSeconds(0.2f);
        }

        if (Board.instance.getAllItemsCount(false) <= 0) {
            onWin();
        } else if (Selector.instance.getAllItemsCount(false) == 0) {
            onLack();
        }
    }

    public void onLack() {
        Log.i("Fail");

        isLack = true;

        lackCount++;
        // The delayed interstitial check runs only on this one release platform; the fail
        // analytics, sound and UI below always run.
        if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.GooglePlay) {
            StartCoroutine(showIADDelay(2.5f));
        }

        GameAnalytics.instance.onGameFail(GameData.instance.mode, GameData.instance.level);

        GameAudioManager.instance.onFail();

        StartCoroutine(showFailUIDelay(0.75f));
    }

    /// <summary>
    /// A condition of 0 or less turns ads off. Example: condition 3, lackCount 2 and
    /// replayWithoutLackCount 1 give 3, so the ad shows if valid and both counters reset; if the ad
    /// is not valid, the counters stay as they are.
    /// </summary>
    public IEnumerator showIADDelay(float delayTime) {
        yield return new WaitForSeconds(delayTime);

        int adsCondition = PlatformInterfaces.instance.getIADOnGameFailCondition();
        Log.i("getIADOnGameFailCondition:" + adsCondition);
        if (adsCondition > 0) {
            int failCount = lackCount + replayWithoutLackCount;
            if (failCount >= adsCondition && MoPubAdsManager.instance.isInterstitialValid(AdsHelper.IADOnGameFail)) {
                MoPubAdsManager.instance.interstitialAds(AdsHelper.IADOnGameFail);
                lackCount = replayWithoutLackCount = 0;
            }
        }
    }

    public IEnumerator showFailUIDelay(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        GameUIController.instance.setFailUIStatus(true);
    }

    /// <summary>
    /// Achievements are counted before the level is marked finished; winDelay and nextLevel run at
    /// the same time.
    /// </summary>
    public void onWin() {
        Log.i("Win");


        GameAnalytics.instance.onGameFinish(GameData.instance.mode, GameData.instance.level);

        ach();

        GameDataManager.instance.finishLevel(GameData.instance.mode, GameData.instance.level);

        StartCoroutine(winDelay());
        StartCoroutine(nextLevel());
    }

    public IEnumerator winDelay() {
        yield return new WaitForSeconds(0.25f);
        GlobalAudio.instance.soundPlayer.PlayOneShot(GlobalAudio.instance.soundOnWin);
    }

    /// <summary>
    /// After 3 seconds, moves to the next level in the current mode up to LEVELS_PER_MODE, then to
    /// level 1 of the next mode (easy to common to hard). After the last hard level it calls
    /// nextLevel with GameData unchanged.
    /// </summary>
    public IEnumerator nextLevel() {
        weatherController.reset();
        yield return new WaitForSeconds(3);

        if (GameData.instance.level < GameDataManager.LEVELS_PER_MODE) {
            GameData.instance.level++;
            GameData.instance.mapData = FileHelper.readMap(GameData.instance.mode, GameData.instance.level);
            Loading.instance.nextLevel();
        } else if (GameData.instance.mode != Map.GameMode.hard) {
            if (GameData.instance.mode == Map.GameMode.easy) {
                GameData.instance.mode = Map.GameMode.common;
            } else {
                GameData.instance.mode = Map.GameMode.hard;
            }
            GameData.instance.level = 1;
            GameData.instance.mapData = FileHelper.readMap(GameData.instance.mode, GameData.instance.level);
            Loading.instance.nextLevel();
        } else {
            Loading.instance.nextLevel();
        }
    }

    /// <summary>
    /// Only called on a win, when the board is empty, so items removed equals the starting count
    /// minus the items left in the selector. Example: 20 at the start and 3 left adds 17.
    /// </summary>
    public void ach() {
        int itemCount = flowerCountOnBegin - Selector.instance.getAllItemsCount(false);
        GameDataManager.instance.setAchFlowerDisCount(GameDataManager.instance.getAchFlowerDisCount() + itemCount);
        int count = GameDataManager.instance.getAchFlowerDisCount();

        if (count >= 100 && !GameDataManager.instance.isAchFinish("ACHIEVEMENT_ID_FLOWER_DIS_100")) {
            PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_FLOWER_DIS_100");
            GameDataManager.instance.finishAch("ACHIEVEMENT_ID_FLOWER_DIS_100");
        }
        if (count >= 300 && !GameDataManager.instance.isAchFinish("ACHIEVEMENT_ID_FLOWER_DIS_300")) {
            PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_FLOWER_DIS_300");
            GameDataManager.instance.finishAch("ACHIEVEMENT_ID_FLOWER_DIS_300");
        }

        // Adds the largest single-placement cascade count of this level to a running total; undo
        // pops keep this stack in step with the placements that remain.
        int maxLayerCount = 0;
        foreach (var item in ItemManager.itemLayerDisppearCount) {
            if (item > maxLayerCount) {
                maxLayerCount = item;
            }
        }
        GameDataManager.instance.setAchFlowerLayerDisCount(GameDataManager.instance.getAchFlowerLayerDisCount() + maxLayerCount);
        count = GameDataManager.instance.getAchFlowerLayerDisCount();

        if (count >= 8 && !GameDataManager.instance.isAchFinish("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_8")) {
            PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_8");
            GameDataManager.instance.finishAch("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_8");
        }
        if (count >= 12 && !GameDataManager.instance.isAchFinish("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_12")) {
            PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_12");
            GameDataManager.instance.finishAch("ACHIEVEMENT_ID_FLOWER_LAYER_DIS_12");
        }

        // Counts a win that leaves at least one item unused in the selector.
        int selectorItemCount = Selector.instance.getAllItemsCount(false);
        if (selectorItemCount > 0) {
            GameDataManager.instance.setAchWiserCaseCount(GameDataManager.instance.getAchWiserCaseCount()+1);

            if (GameDataManager.instance.getAchWiserCaseCount() >= 5 && !GameDataManager.instance.isAchFinish("ACHIEVEMENT_ID_WISER_CASE_5")) {
                PlatformInterfaces.instance.achievement("ACHIEVEMENT_ID_WISER_CASE_5");
                GameDataManager.instance.finishAch("ACHIEVEMENT_ID_WISER_CASE_5");
            }
        }

    }


    /// <summary>
    /// For each grid, counts the operation and removes the item from ItemManager using its type and
    /// board coordinates, then clears the board grid; the type is read before the grid is cleared.
    /// </summary>
    public void itemBomb(HashSet<Grid> bombBlockItems) {

        foreach (Grid grid in bombBlockItems) {
            operationCount++;

            ItemManager.instance.removeItem(grid.item.type, grid.indexXInBoard, grid.indexYInBoard);

            Board.instance.removeTypeInGrid(grid.indexXInBoard, grid.indexYInBoard, false);
        }
    }

    /// <summary>
    /// The grid takes the item, deletes its own container, and adopts the item's container; sorting
    /// orders are then lowered from the selector layer to the board layer.
    /// </summary>
    public void insertItemToBoardGrids(Item item, Grid grid) {
        grid.item = item;

        grid.deleteItemContainer();

        Transform container = item.transform.parent;
        container.SetParent(grid.transform);

        for (int sortIdx = 0; sortIdx < container.childCount; ++sortIdx) {
            SpriteRenderer sprtie = container.GetChild(sortIdx).GetComponent<Item>().GetComponent<SpriteRenderer>();
            int sortOrder = sprtie.sortingOrder;

            sprtie.sortingOrder = sortOrder - (Board.instance.LayerOrderItemInSelector - Board.instance.LayerOrderDefaultItem);
        }
    }

    /// <summary>
    /// The empty worked grid under the dragged item, or null when there is none; touch-up places
    /// the item only when this is set.
    /// </summary>
    Grid preMoveGrid;

    /// <summary>
    /// Moves the dragged container to the touch point plus the selector's offset, then casts a ray
    /// with a zero direction, which acts as a point query for the collider under the item. Only one
    /// grid's position hint stays visible at a time.
    /// </summary>
    public void moveSelectItemWhenUserMove(Vector3 position) {
        Transform parent = Selector.instance.selectGameObject.transform.parent;
        parent.position = position + Selector.instance.selectGameObjectOffset;

        RaycastHit2D hit = Physics2D.Raycast(Selector.instance.selectGameObject.transform.position, Vector2.zero);
        if (hit.collider != null) {
            Grid grid = (hit.collider).GetComponent<Grid>();
            if (grid != null && grid.type == Grid.GridType.worked && grid.item == null) {
                grid.setPositionHintVisiable(true);

                if (preMoveGrid != grid) {
                    if (preMoveGrid != null) {
                        preMoveGrid.setPositionHintVisiable(false);
                    }
                    preMoveGrid = grid;
                }
            } else {
                if (preMoveGrid != null) {
                    preMoveGrid.setPositionHintVisiable(false);
                    preMoveGrid = null;
                }
            }
        } else {
            if (preMoveGrid != null) {
                preMoveGrid.setPositionHintVisiable(false);
                preMoveGrid = null;
            }
        }


    }
    /// <summary>
    /// Needs preMoveGrid and a selected item to be set. The snapshot is pushed before the hint
    /// check, so undo brings back the earlier state. Example with 5 steps and 2 correct moves:
    /// hintStep is 2, userPlayStep becomes 3, and 5 − 3 = 2, so this move is checked; after a wrong
    /// move the equality no longer holds, and later moves are not checked.
    /// </summary>
    public void placeItemToTargetGrid() {

        Item item = Selector.instance.selectGameObject.GetComponent<Item>();

        UserOperationInfo operationInfo = new UserOperationInfo();
        operationInfo.origin = new Vector2(Selector.instance.selectGameObjectGrid.indexXInBoard, Selector.instance.selectGameObjectGrid.indexYInBoard);
        operationInfo.final = new Vector2(preMoveGrid.indexXInBoard, preMoveGrid.indexYInBoard);
        operationInfo.hintStep = HintHelper.instance.hintStep;
        operationInfo.steps = new List<Step>(HintHelper.instance.steps);
        operationInfo.isUserWrong = HintHelper.instance.isUserWrong;
        userOperationInfos.Push(operationInfo);

        userPlayStep++;
        int total = HintHelper.instance.totalHintStep;
        if (total - userPlayStep == HintHelper.instance.hintStep) {
            Step correctStep = HintHelper.instance.steps[HintHelper.instance.hintStep];
            if (item == correctStep.item && correctStep.x == preMoveGrid.indexXInBoard && correctStep.y == preMoveGrid.indexYInBoard) {
                HintHelper.instance.hintStep--;
            } else {
                HintHelper.instance.isUserWrong = true;
            }
        }

        // Finds the step for the moved item before the selector grid is emptied below.
        foreach (var step in HintHelper.instance.steps) {
            if (step.item == Selector.instance.selectGameObjectGrid.item) {
                operationInfo.usedStep = step;
                break;
            }
        }

        // Clears the highlight, gives the item to the board grid, and starts the tween before the
        // selector resets its selection.
        preMoveGrid.setPositionHintVisiable(false);
        insertItemToBoardGrids(item, preMoveGrid);
        moveItemToTargetGrid(item, preMoveGrid);

        preMoveGrid = null;

        Selector.instance.removeItemInSelectGameObjectGrid();
        Selector.instance.resetSelectGameObject();
    }

    /// <summary>
    /// Skipped when the player is wrong or every step is done. If the next expected step's cell is
    /// already occupied, it scans lower indices for a step whose cell is empty and swaps that step
    /// into the current slot; if none is found, the order is unchanged.
    /// </summary>
    public void optHintSteps() {
        if (HintHelper.instance.isUserWrong || HintHelper.instance.hintStep < 0) {
            return;
        }

        int step = HintHelper.instance.hintStep;
        Step stepTotal = HintHelper.instance.steps[step];
        Grid boardGridItem = Board.instance.grids[stepTotal.y][stepTotal.x].GetComponent<Grid>();
        if (boardGridItem.item != null) {
            while (true) {
                step--;
                if (step < 0) {
                    break;
                }


                Step stepTotalTemp = HintHelper.instance.steps[step];
                Grid boardGridItemTemp = Board.instance.grids[stepTotalTemp.y][stepTotalTemp.x].GetComponent<Grid>();
                if (boardGridItemTemp.item != null) {
                    //不是最佳选择
                    continue;
                }

                HintHelper.instance.steps[HintHelper.instance.hintStep] = HintHelper.instance.steps[step];
                HintHelper.instance.steps[step] = stepTotal;
                break;
            }
        }


    }

    /// <summary>
    /// Tweens the container to the grid's world x and y over 0.1 seconds and calls
    /// onMoveItemToTargetGridFinish on this object by name. The bomb check starts at the same time
    /// and waits only one frame, not for the tween.
    /// </summary>
    public void moveItemToTargetGrid(Item item, Grid grid) {
        Hashtable table = new Hashtable();
        table.Add("x", grid.transform.position.x);
        table.Add("y", grid.transform.position.y);
        table.Add("time", 0.1f);

        table.Add("oncompletetarget", gameObject);
        table.Add("oncomplete", "onMoveItemToTargetGridFinish");
        table.Add("oncompleteparams", item);

        iTween.MoveTo(item.transform.parent.gameObject, table);

        StartCoroutine(beginCheckBomb());

    }

    /// <summary>
    /// Snaps the container exactly onto the grid after the tween.
    /// </summary>
    public void onMoveItemToTargetGridFinish(Item item) {
        item.transform.parent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// True during a chain of undos started by backToCorrect; onBackFinish clears it once the
    /// restored state is no longer wrong.
    /// </summary>
    bool autoBack;
    /// <summary>
    /// Pops the cascade count of the placement being undone; Board.back ends in onBoardBackFinish
    /// and then onBackFinish.
    /// </summary>
    public void back() {
        isBackFinish = false;
        backCount++;
        Selector.instance.enableDrag = false;
        ItemManager.itemLayerDisppearCount.Pop();
        Board.instance.back();
        GameAudioManager.instance.onAppear();
    }

    public void backToCorrect() {
        Selector.instance.enableDrag = false;
        autoBack = true;
        back();
    }

    /// <summary>
    /// When the player is wrong, starts an automatic undo, unless animations are running, in which
    /// case the call is ignored. Otherwise it stops the current hint and shows the next one,
    /// counting it only if showHint reports success.
    /// </summary>
    public void hint() {
        if (HintHelper.instance.isUserWrong) {
            if (!Flower.isAniRunning() && !Flower.isBackAniRunning()) {
                backToCorrect();
            } else {
                return;
            }
        } else {
            HintHelper.instance.stopHint();
            if (HintHelper.instance.showHint()) {
                showHintCount++;
            }
        }
    }

    IEnumerator hideUserWrongStepDialogAfterWhile() {
        yield return new WaitForSeconds(2.0f);
        GameUIController.instance.setUserWrongStepDialogVisiable(false);
    }

    IEnumerator hideHint() {
        yield return new WaitForSeconds(2.0f);
        HintHelper.instance.stopHint();
    }

    /// <summary>
    /// True when the step number is at or below the stored count of valid hints for this mode and
    /// level.
    /// </summary>
    public bool isThisHintValid(int step) {
        int validHint = GameDataManager.instance.getLevelValidHintCount(GameData.instance.mode, GameData.instance.level);
        if (step <= validHint) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Records the hint use, takes one from the hint balance, and shows the hint; the balance is
    /// not checked here.
    /// </summary>
    public void buyHint() {
        GameDataManager.instance.useHint(GameData.instance.mode, GameData.instance.level);
        GameDataManager.instance.addHint(-1);
        hint();
    }

    /// <summary>
    /// Polls input every frame; InputHelper dispatches to the callbacks set in init.
    /// </summary>
    void Update() {
        inputHelper.touchInput();
    }

    bool used3dTouch;

    void onUserTouchDown(Vector3 position) {
        position.z = 89f;
        used3dTouch = false;
    }



    void onUserTouchMove(Vector3 position) {
        // A press of 2 or more fires once per touch, because touch-down clears used3dTouch: the
        // first fish swims to the point and a ripple appears.
        if (inputHelper.pressure >= 2 && !used3dTouch) {
            fishController.fishes[0].swimTo(new Vector2(position.x, position.y), CustomFish.SwimType.common);
            Instantiate(waterRipplePrefs, position, Quaternion.identity);
            used3dTouch = true;
        }

        // Dragging follows the finger only while an item is selected and its jump has finished.
        if (Selector.instance.selectGameObject == null) { return; }
        if (!Selector.instance.jumpFinish) { return; }

        moveSelectItemWhenUserMove(position);
    }

    /// <summary>
    /// If a target grid is highlighted, spawns a ripple, sets flower order 16 on the item and each
    /// inner item, and places it. Otherwise it cancels the selection and returns the item to its
    /// selector position.
    /// </summary>
    void onUserTouchUp(Vector3 position) {
        if (preMoveGrid != null) {
            Instantiate(waterRipplePrefs, preMoveGrid.transform.position, Quaternion.identity);
            if (Selector.instance.selectGameObject != null) {
                for (Item item = Selector.instance.selectGameObject.GetComponent<Item>(); item != null; item = item.innerItem) {
                    item.itemFlower.setFlowerOrder(16);
                }
            }
            placeItemToTargetGrid();
        } else {
            if (Selector.instance.selectGameObject != null) {
                Item item = Selector.instance.selectGameObject.GetComponent<Item>();
                item.onCancelSelectItemInSelector();
            }

            Selector.instance.resetSelectGameObjectPosition();
            Selector.instance.selectGameObject = null;

        }
    }

    /// <summary>
    /// Turns drag back on once the flower animations end, then moves the guide forward.
    /// </summary>
    public IEnumerator resetSelectorEnableDrag() {
        while (Flower.isAniRunning()) {
            yield return 0;
        }
        Selector.instance.enableDrag = true;

        onOperationFinish();

    }

    public void onOperationFinish() {
        userGuideNext();
    }

    void onUserClick(Vector3 position) {
    }

    /// <summary>
    /// origin is the selector cell and final the board cell, each stored as (x, y) and cast to int
    /// to index grids[y][x]; the hint fields hold the state from before the placement.
    /// </summary>
    public class UserOperationInfo {
        public Vector2 origin;
        public Vector2 final;
        public bool isUserWrong;
        public int hintStep;
        public List<Step> steps;
        public Step usedStep;
    }

}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the pond.
/// </summary>
public class Board : GridPanel {
	public static Board instance;
	public delegate void OnPlayBoardGridClick(int x, int y);
	public OnPlayBoardGridClick onPlayBoardGridClickListener;
	public Delegates.CommonCallBack onBoardBackFinish;
	public int LayerOrderDefaultItem = 10;
	public int LayerOrderItemInSelector = 20;

	void Awake() {
		instance = this;
	}

	protected override void onTouchDown(Vector3 position) {
		Grid grid = touchedGrid(position);
		if (grid != null && onPlayBoardGridClickListener != null) {
			onPlayBoardGridClickListener(grid.indexXInBoard, grid.indexYInBoard);
		}
	}

	/// adds a ring outside the flower at x, y; null when it has three already.
	public Item addTypeInGrid(ItemType type, int x, int y, bool isBack) {
		return addTypeInGrid(type, x, y, isBack, 2);
	}

	// emptyGridRing: how a ring added to an empty grid shows (2 Inner); back puts it as deep as the rings it restores there
	Item addTypeInGrid(ItemType type, int x, int y, bool isBack, int emptyGridRing) {
		Grid grid = this.grid(x, y);
		Item outer = grid.item;
		if (outer != null && outer.getItemCount() >= 3) {
			return null;
		}
		if (outer == null) {
			grid.deleteItemContainer();
		}
		int ring = outer == null ? emptyGridRing : Mathf.Max(0, outer.ring - 1);
		grid.item = Item.create(grid.getItemContainer(), type, outer, ring, LayerOrderDefaultItem, isBack);
		return grid.item;
	}

	/// takes the outer ring at x, y; false when there is none.
	public bool removeTypeInGrid(int x, int y, bool isBack) {
		Grid grid = this.grid(x, y);
		Item item = grid.item;
		if (item == null) {
			return false;
		}
		grid.item = item.innerItem;
		item.itemFlower.flowerDissapear(isBack);
		return true;
	}

	/// undoes the operations of the last user action.
	public void back() {
		int count = ItemManager.itemOperationsCount.Pop();
		List<ItemOperation> operations = new List<ItemOperation>();
		for (int i = 0; i < count; i++) {
			operations.Add(ItemManager.itemOperations.Pop());
		}
		for (int i = 0; i < count; i++) {
			ItemOperation op = operations[i];
			if (op.operationType == ItemOperation.ItemOperationType.Add) {
				removeTypeInGrid(op.gridX, op.gridY, true);
			} else if (op.operationType == ItemOperation.ItemOperationType.Remove) {
				int ring = Mathf.Min(2, operations.GetRange(i, count - i).FindAll(o => o.gridX == op.gridX && o.gridY == op.gridY).Count - 1);
				addTypeInGrid(op.type, op.gridX, op.gridY, true, ring);
			}
		}
		if (onBoardBackFinish != null) {
			onBoardBackFinish();
		}
	}

	/// the run of three or more outer rings of one type that starts at x, y going right or down; null if none.
	public HashSet<Grid> findBombBlock(int x, int y) {
		HashSet<Grid> block = new HashSet<Grid>();
		addRun(x, y, 1, 0, block);
		addRun(x, y, 0, 1, block);
		return block.Count > 0 ? block : null;
	}

	void addRun(int x, int y, int dx, int dy, HashSet<Grid> block) {
		List<Grid> run = new List<Grid>();
		Grid first = grid(x, y);
		for (Grid g = first; g != null && g.item != null && g.item.type == first.item.type; g = grid(x += dx, y += dy)) {
			run.Add(g);
		}
		if (run.Count >= 3) {
			block.UnionWith(run);
		}
	}

	/// adds to the block every grid joined to it side by side with the same outer type.
	public void findBombGridNeighbor(HashSet<Grid> block) {
		Queue<Grid> open = new Queue<Grid>(block);
		while (open.Count > 0) {
			Grid g = open.Dequeue();
			for (int d = 0; d < 4; d++) {
				Grid n = grid(g.indexXInBoard + (d - 1) % 2, g.indexYInBoard + (d - 2) % 2);
				if (n != null && n.item != null && n.item.type == g.item.type && block.Add(n)) {
					open.Enqueue(n);
				}
			}
		}
	}

	public HashSet<Grid> checkBoard() {
		HashSet<Grid> grids = new HashSet<Grid>();
		for (int y = 0; y < rowCount; y++) {
			for (int x = 0; x < colCount; x++) {
				HashSet<Grid> block = findBombBlock(x, y);
				if (block != null) {
					grids.UnionWith(block);
				}
			}
		}
		findBombGridNeighbor(grids);
		return grids;
	}
}

/*
 * The tray of flowers the user drags onto the pond. A touch on a filled grid, while dragging is on
 * and no fly-back is running, records the flower, its grid and the grab offset, raises its rings
 * to order 30 and notifies the listener. Flowers return to a grid by tweening their container over
 * 0.3 s, and onFlyBackFinish reparents the container and allows touches again. addType fills the
 * first free grid in row order; removeType clears the last filled one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the tray: the flowers the user drags onto the pond.
/// </summary>
public class Selector : GridPanel {
	public static Selector instance;
	public delegate void OnSelectorGridClick(int x, int y);
	public OnSelectorGridClick onSelectorGridClickListener;
	public bool enableDrag = true;
	public GameObject selectGameObject;
	public Grid selectGameObjectGrid;
	public Vector3 selectGameObjectOffset;
	// false while a flower flies back to its tray grid
	public bool jumpFinish = true;

	public int currentCount {
		get { return getAllItemsCount(false); }
	}

	void Awake() {
		instance = this;
	}

	protected override void onTouchDown(Vector3 position) {
		Grid grid = touchedGrid(position);
		if (!enableDrag || !jumpFinish || grid == null || grid.item == null) {
			return;
		}
		selectGameObject = grid.item.gameObject;
		selectGameObjectGrid = grid;
		// Offset from the touch point to the item container, which is the outer ring's parent.
		selectGameObjectOffset = grid.item.transform.parent.position - position;
		for (Item item = grid.item; item != null; item = item.innerItem) {
			item.itemFlower.setFlowerOrder(30);
		}
		if (onSelectorGridClickListener != null) {
			onSelectorGridClickListener(grid.indexXInBoard, grid.indexYInBoard);
		}
	}

	/// a new flower (types outermost first) in the first free grid.
	public Item addType(List<ItemType> types) {
		foreach (GameObject[] row in grids) {
			foreach (GameObject go in row) {
				Grid grid = go.GetComponent<Grid>();
				if (grid.item == null) {
					grid.item = Item.createFlower(grid.getItemContainer(), types, Board.instance.LayerOrderItemInSelector);
					return grid.item;
				}
			}
		}
		return null;
	}

	/// removes the last flower and returns its ring count.
	public int removeType() {
		// Walks the grids from last to first in row-major order: with 3 columns, i = 7 is x 1, y
		// 2.
		for (int i = rowCount * colCount - 1; i >= 0; i--) {
			Grid grid = this.grid(i % colCount, i / colCount);
			if (grid.item != null) {
				int count = grid.item.getItemCount();
				grid.deleteItemContainer();
				grid.item = null;
				return count;
			}
		}
		return 0;
	}

	public void moveItemFromBoardToSelector(int bx, int by, int sx, int sy, Delegates.CommonCallBack callback) {
		Grid from = Board.instance.grids[by][bx].GetComponent<Grid>();
		Grid to = grid(sx, sy);
		// Only the item reference moves here; the flower's objects stay under the board grid until
		// the fly-back reparents them.
		to.item = from.item;
		from.item = null;
		flyBack(to, callback);
	}

	public void removeItemInSelectGameObjectGrid() {
		selectGameObjectGrid.item = null;
	}

	public void resetSelectGameObject() {
		selectGameObject = null;
		selectGameObjectGrid = null;
	}

	public void resetSelectGameObjectPosition() {
		if (selectGameObject != null) {
			// Puts the flower back at its container's origin before the container is tweened home.
			selectGameObject.transform.localPosition = Vector3.zero;
			flyBack(selectGameObjectGrid, null);
		}
	}

	void flyBack(Grid grid, Delegates.CommonCallBack callback) {
		jumpFinish = false;
		Hashtable table = new Hashtable();
		table.Add("x", grid.transform.position.x);
		table.Add("y", grid.transform.position.y);
		table.Add("time", 0.3f);
		table.Add("oncompletetarget", gameObject);
		table.Add("oncomplete", "onFlyBackFinish");
		table.Add("oncompleteparams", new object[] { grid, callback });
		// The container is tweened instead of a ring, so all rings move together; jumpFinish stays
		// false until the completion call.
		iTween.MoveTo(grid.item.transform.parent.gameObject, table);
	}

	public void onFlyBackFinish(object[] args) {
		Grid grid = (Grid)args[0];
		Transform container = grid.item.transform.parent;
		container.SetParent(grid.transform);
		container.localPosition = Vector3.zero;
		jumpFinish = true;
		if (args[1] != null) {
			((Delegates.CommonCallBack)args[1])();
		}
	}
}

/*
 * Lays out and queries the cells that Board and Selector share. arrayGrid destroys any earlier
 * cells, then creates rowCount × colCount children. Each child gets a Grid component, a collider,
 * a hidden position hint and, when drawGridBg is set, a background. grid and touchedGrid index
 * that array, so arrayGrid must run first. Start wires inputHelper's onTouchDown to the subclass
 * handler, and Update feeds it input every frame.
 */
using UnityEngine;

/// <summary>
/// what the pond (Board) and the tray (Selector) share: grids[row][col], grid (x, y) at local (x, -y) * gridSize.
/// </summary>
public abstract class GridPanel : MonoBehaviour {
	public GameObject[][] grids;
	public int rowCount = 3;
	public int colCount = 3;
	public bool drawGridBg = true;
	public float gridSize = 1f;
	public InputHelper inputHelper = new InputHelper();

	void Start() {
		inputHelper.onTouchDown = onTouchDown;
	}

	void Update() {
		inputHelper.touchInput();
	}

	protected abstract void onTouchDown(Vector3 position);

	public void arrayGrid() {
		if (grids != null) {
			foreach (GameObject[] row in grids) {
				foreach (GameObject go in row) {
					Destroy(go);
				}
			}
		}
		grids = new GameObject[rowCount][];
		for (int y = 0; y < rowCount; y++) {
			grids[y] = new GameObject[colCount];
			for (int x = 0; x < colCount; x++) {
				GameObject go = child(transform, "Grid" + x + "_" + y);
				go.transform.localPosition = new Vector3(x * gridSize, -y * gridSize, 0);
				Grid grid = go.AddComponent<Grid>();
				grid.indexXInBoard = x;
				grid.indexYInBoard = y;
				// A Board without backgrounds marks its cells worked; every other cell, Selector
				// cells included, is PlayBoard.
				grid.type = this is Board && !drawGridBg ? Grid.GridType.worked : Grid.GridType.PlayBoard;
				// touchedGrid's raycast hits this collider.
				go.AddComponent<BoxCollider2D>().size = new Vector2(gridSize, gridSize);
				child(go.transform, "PositionHint").AddComponent<SpriteRenderer>().gameObject.SetActive(false);
				if (drawGridBg) {
					child(go.transform, "Bg").AddComponent<SpriteRenderer>();
				}
				grids[y][x] = go;
			}
		}
	}

	static GameObject child(Transform parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public int getAllItemsCount(bool countRings) {
		int count = 0;
		if (grids != null) {
			foreach (GameObject[] row in grids) {
				foreach (GameObject go in row) {
					Item item = go.GetComponent<Grid>().item;
					if (item != null) {
						// When countRings is true, each ring counts (a three-ring flower adds 3);
						// when false, each flower counts once.
						count += countRings ? item.getItemCount() : 1;
					}
				}
			}
		}
		return count;
	}

	protected Grid grid(int x, int y) {
		// Coordinates outside the grid give null instead of throwing, so callers can step past the
		// edge.
		return x < 0 || y < 0 || x >= colCount || y >= rowCount ? null : grids[y][x].GetComponent<Grid>();
	}

	protected Grid touchedGrid(Vector3 position) {
		// A ray with zero direction only finds the collider under the point. The parent check then
		// drops cells that belong to the other panel.
		RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
		Grid grid = hit.collider == null ? null : hit.collider.GetComponent<Grid>();
		return grid != null && grid.transform.parent == transform ? grid : null;
	}
}

/*
 * Parses map JSON with MiniJSON. drawBoard sizes and lays out the pond, then builds a flower in
 * each grid whose item chain is not empty. drawSelect widens the tray to fit every step, adds each
 * step's flower and records the step.
 */
using System;
using System.Collections.Generic;
using ZenrezaMiniJSON;

/// <summary>
/// draws the map JSON of JsonEditor.mapToJson onto the pond and into the tray.
/// </summary>
public class Painter {
	public static void drawBoard(Board board, string json) {
		Dictionary<string, object> map = (Dictionary<string, object>)Json.Deserialize(json);
		board.rowCount = Convert.ToInt32(map["row"]);
		board.colCount = Convert.ToInt32(map["col"]);
		board.arrayGrid();
		foreach (Dictionary<string, object> g in (List<object>)map["grids"]) {
			List<ItemType> types = itemTypes(g["item"]);
			if (types.Count > 0) {
				// grids is indexed row first, so y comes before x.
				Grid grid = board.grids[Convert.ToInt32(g["indexYInBoard"])][Convert.ToInt32(g["indexXInBoard"])].GetComponent<Grid>();
				grid.item = Item.createFlower(grid.getItemContainer(), types, board.LayerOrderDefaultItem);
			}
		}
	}

	public static void drawSelect(Selector selector, string json, ref int stepCount, List<Step> steps) {
		List<object> list = (List<object>)((Dictionary<string, object>)Json.Deserialize(json))["steps"];
		// The columns needed are the step count divided by the row count, rounded up: 7 steps in 3
		// rows gives (7 + 2) / 3 = 3. The current width is kept if it is wider.
		selector.colCount = Math.Max(selector.colCount, (list.Count + selector.rowCount - 1) / selector.rowCount);
		selector.arrayGrid();
		foreach (Dictionary<string, object> s in list) {
			Step step = new Step();
			step.step = Convert.ToInt32(s["step"]);
			step.x = Convert.ToInt32(s["x"]);
			step.y = Convert.ToInt32(s["y"]);
			// addType returns null once the tray is full, so the step then has no item.
			step.item = selector.addType(itemTypes(s["item"]));
			steps.Add(step);
		}
		stepCount = steps.Count;
	}

	static List<ItemType> itemTypes(object item) {
		List<ItemType> types = new List<ItemType>();
		// Follows innerItem links from the outer ring inward, so the list is outermost first, and
		// it is empty when item is not an object.
		for (Dictionary<string, object> d = item as Dictionary<string, object>; d != null; d = d["innerItem"] as Dictionary<string, object>) {
			types.Add(JsonEditor.typeNameToItemType((string)d["type"]));
		}
		return types;
	}
}

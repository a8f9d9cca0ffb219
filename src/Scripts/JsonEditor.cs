/*
 * Turns a Map into a JSON string by building nested dictionaries and lists and passing them to
 * Json.Serialize. mapToJson drives the conversion. It calls gridToJson and stepToJson, and these
 * call itemToJson for any item. A missing item is written as the text "null", not as a JSON null.
 * typeNameToItemType works in the other direction, from a type name to an ItemType.
 */
using ZenrezaMiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class JsonEditor {
    public static string mapToJson(Map map) {
        Dictionary<string, object> mapDic = new Dictionary<string, object>();
        mapDic.Add("row", map.row);
        mapDic.Add("col", map.col);
        List<object> gridDicList = new List<object>();
        // Grids are flattened row by row into one list. For a 2x3 array, grids[0][0..2] come
        // first, then grids[1][0..2], which gives six entries with no inner lists.
        for (int i = 0; i < map.grids.Length; i++) {
            for (int j = 0; j < map.grids[i].Length; j++) {
                gridDicList.Add(gridToJson(map.grids[i][j]));
            }
        }
        List<object> stepDicList = new List<object>();
        for (int i = 0; i < map.steps.Length; i++) {
            stepDicList.Add(stepToJson(map.steps[i]));
        }

        mapDic.Add("grids", gridDicList);
        mapDic.Add("steps", stepDicList);
        return Json.Serialize(mapDic);
    }

    public static Dictionary<string, object> itemToJson(Item item) {
        Dictionary<string, object> itemDic = new Dictionary<string, object>();
        itemDic.Add("type", item.type.ToString());
        if (item.innerItem != null) {
            // The recursion turns a chain of innerItem links into nested objects, and the chain
            // ends at the string "null".
            itemDic.Add("innerItem", itemToJson(item.innerItem));
        } else {
            // This stores the string "null", not a JSON null, so a reader must compare against
            // that text.
            itemDic.Add("innerItem", "null");
        }
        return itemDic;
    }

    public static Dictionary<string, object> gridToJson(Grid grid) {
        Dictionary<string, object> gridDic = new Dictionary<string, object>();
        gridDic.Add("indexXInBoard", grid.indexXInBoard);
        gridDic.Add("indexYInBoard", grid.indexYInBoard);
        if (grid.item != null) {
            gridDic.Add("item", itemToJson(grid.item));
        } else {
            gridDic.Add("item", "null");
        }
        return gridDic;
    }

    public static Dictionary<string, object> stepToJson(Step step) {
        Dictionary<string, object> stepDic = new Dictionary<string, object>();
        stepDic.Add("step", step.step);
        stepDic.Add("x", step.x);
        stepDic.Add("y", step.y);
        if (step.item != null) {
            stepDic.Add("item", itemToJson(step.item));
        } else {
            stepDic.Add("item", "null");
        }
        return stepDic;
    }

    public static ItemType typeNameToItemType(string typeName) {
        // A name that matches none of the five checks falls back to CommonTypeA. A null typeName
        // throws on Equals.
        ItemType type = ItemType.CommonTypeA;
        if (typeName.Equals(ItemType.CommonTypeA.ToString())) {
            type = ItemType.CommonTypeA;
        }
        if (typeName.Equals(ItemType.CommonTypeB.ToString())) {
            type = ItemType.CommonTypeB;
        }
        if (typeName.Equals(ItemType.CommonTypeC.ToString())) {
            type = ItemType.CommonTypeC;
        }
        if (typeName.Equals(ItemType.CommonTypeD.ToString())) {
            type = ItemType.CommonTypeD;
        }
        if (typeName.Equals(ItemType.CommonTypeE.ToString())) {
            type = ItemType.CommonTypeE;
        }
        return type;
    }
}

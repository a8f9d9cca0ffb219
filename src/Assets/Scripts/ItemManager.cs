using System.Collections.Generic;

/// <summary>
/// records the operations on the board, for back.
/// </summary>
public class ItemManager {
	public static ItemManager instance = new ItemManager();
	public static Stack<ItemOperation> itemOperations = new Stack<ItemOperation>();
	// how many operations one user action made
	public static Stack<int> itemOperationsCount = new Stack<int>();
	// how many bloom rounds one drop made
	public static Stack<int> itemLayerDisppearCount = new Stack<int>();

	public static void resetOperationsData() {
		itemOperations = new Stack<ItemOperation>();
		itemOperationsCount = new Stack<int>();
		itemLayerDisppearCount = new Stack<int>();
	}

	public void addItem(ItemType type, int x, int y) {
		push(ItemOperation.ItemOperationType.Add, type, x, y);
	}

	public void removeItem(ItemType type, int x, int y) {
		push(ItemOperation.ItemOperationType.Remove, type, x, y);
	}

	public void takeItem(ItemType type, int x, int y) {
		push(ItemOperation.ItemOperationType.Take, type, x, y);
	}

	void push(ItemOperation.ItemOperationType operationType, ItemType type, int x, int y) {
		ItemOperation operation = new ItemOperation();
		operation.operationType = operationType;
		operation.type = type;
		operation.gridX = x;
		operation.gridY = y;
		itemOperations.Push(operation);
	}
}

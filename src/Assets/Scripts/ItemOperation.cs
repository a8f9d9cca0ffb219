/// <summary>
/// One recorded pond change: its kind, the item type, and the grid x, y it touched.
/// </summary>
public class ItemOperation {
	public enum ItemOperationType { Add, Remove, Take }

	public ItemOperationType operationType;
	public ItemType type;
	public int gridX;
	public int gridY;
}

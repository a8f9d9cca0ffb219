/// <summary>
/// A level's grid size, cells, steps, level number and mode. intModeToMode maps 1, 2 and 3 to easy,
/// common and hard.
/// </summary>
public class Map {
	public enum GameMode { easy, common, hard }

	public int row;
	public int col;
	public Grid[][] grids;
	public Step[] steps;
	public int level;
	public GameMode mode;

	public static GameMode intModeToMode(int mode) {
		return (GameMode)(mode - 1);
	}
}

/// <summary>
/// Static mode and level count, set before loading "sec_level".
/// </summary>
public class SecLevelsData {
	public static Map.GameMode mode;
	public static int levelsCount;
}

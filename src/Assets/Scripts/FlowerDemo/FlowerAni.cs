/// <summary>
/// Holds FlowerType, the five colours that Item.create casts ItemType to.
/// </summary>
public class FlowerAni {
	public enum FlowerType { Black, Blue, Green, Red, Yellow }
}

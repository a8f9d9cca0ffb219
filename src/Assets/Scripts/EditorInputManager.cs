using UnityEngine;

/// <summary>
/// class for switching type
/// from addCommonBlackFlower to delete or take.
/// </summary>
public class EditorInputManager : MonoBehaviour {
	public static EditorInputManager instance;
		
	public EditorInputType type;
	public Map.GameMode mode;

	public enum EditorInputType
	{
		BlackFlower,
		BlueFlower,
		GreenFlower,
		RedFlower,
		YellowFlower,
		Remove,
		Take,
	}

	void Start()
	{
		instance = this;
	}

	public void setType(int type)
	{
		this.type = (EditorInputType)type;
	}
}

/*
 * Sets up a level entry from saved progress and, when played, stores its mode, level and map data
 * in GameData before Loading takes over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public Map.GameMode mode;
	public int level;
	[HideInInspector]
	public bool canPlay =true;

	void Start () {
	}

	public void init(Map.GameMode mode,int level)
	{
		this.mode = mode;
		this.level = level;
		transform.Find ("LevelIndex").GetComponent<Text> ().text = level.ToString();
		// The next-level check comes first, so a level counting as both next and finished shows
		// only NextStatus.
		if (GameDataManager.instance.isNextLevel (mode, level)) {
			transform.Find ("NextStatus").gameObject.SetActive (true);
		} else if (GameDataManager.instance.isLevelFinish (mode, level)) {
			transform.Find ("UnlockStatus").gameObject.SetActive (true);
		} else {
			transform.Find ("LockStatus").gameObject.SetActive (true);
		}

	}

	public void play()
	{
		// Ignores the call while the scroll camera uses the touch point.
		if (NewLevelUIController.instance.scrollCamera.cameraUseTouchPoint) {
			return;
		}
		if (!canPlay) {
			return;
		}
		NewLevelUIController.instance.onBeginGame ();
		GameData.instance.level=level;
		GameData.instance.mode = mode;
		GameData.instance.mapData = FileHelper.readMap (mode, level);
		Loading.instance.gotoGame ();
		if (GlobalAudio.instance != null && GameConfig.isMusciValid) {
			GlobalAudio.instance.beginReplaceGameMusic (GlobalAudio.instance.playGameMusic);
		}
	}
}

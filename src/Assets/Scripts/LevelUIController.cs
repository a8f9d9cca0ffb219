/*
 * Drives the mode-selection screen. Start centres the scroll view and stops any running recording.
 * A mode button writes the mode and its level count into static SecLevelsData, then loads the
 * level scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelUIController : MonoBehaviour {

	public int easyLevelCount, commonLevelCount, hardLevelCount;
	public OnCenterScrollView centerScrollView;
	private IEnumerator initCenterScrollView(){
		// The wait moves centring to the end of the frame rather than running it inside Start.
		yield return new WaitForEndOfFrame (); 
		centerScrollView.centerToFirst ();
		if (PlatformInterfaces.instance.isRecordBegin) {
			PlatformInterfaces.instance.isRecordBegin = false;
			PlatformInterfaces.instance.stopRecord ();
		}
	}
	// Use this for initialization
	void Start () {
		StartCoroutine (initCenterScrollView ());
	}
	public void backToMainMenu(){
		SceneManager.LoadScene ("main");
	}

	/// <summary>
	/// A mode outside 1–3 leaves SecLevelsData unchanged, but the scene still loads.
	/// </summary>
	public void playLevelMode(int mode){
		switch(mode){
		case 1:
			SecLevelsData.mode = Map.GameMode.easy;
			SecLevelsData.levelsCount = easyLevelCount;
			break;
		case 2:
			SecLevelsData.mode = Map.GameMode.common;
			SecLevelsData.levelsCount = commonLevelCount;
			break;
		case 3:
			SecLevelsData.mode = Map.GameMode.hard;
			SecLevelsData.levelsCount = hardLevelCount;
			break;
		}
		SceneManager.LoadScene ("sec_level");
	}



}

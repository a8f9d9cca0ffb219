/*
 * Keeps one persistent loading overlay for scene changes. load stores the scene and plays the show
 * clip. onUIShowFinish loads the scene and, one frame later, calls hideUI to play the clip
 * backwards. The second hideUI call hides the overlay and clears the scene, and only then will a
 * new load start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	public static Loading instance;
	public NextLevelLoading loadingUI;
	public string showClip = "loading";
	string sceneName;

	void Awake () {
		// A duplicate created when a scene reloads is destroyed, so the first instance survives.
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void gotoLevels () {
		load ("levels");
	}

	public void gotoLevelsFromTheater () {
		load ("levels");
	}

	public void gotoGame () {
		load ("game");
	}

	public void nextLevel () {
		load ("game");
	}

	public void replay () {
		load ("game");
	}

	void load (string scene) {
		// Requests are ignored while a load is in progress.
		if (sceneName != null) {
			return;
		}
		sceneName = scene;
		loadingUI.isPlayBack = false;
		loadingUI.gameObject.SetActive (true);
		loadingUI.GetComponent<Animator> ().Play (showClip);
	}

	public void onUIShowFinish () {
		SceneManager.LoadScene (sceneName);
		StartCoroutine (hideDelay ());
	}

	IEnumerator hideDelay () {
		yield return null;
		hideUI ();
	}

	public void hideUI () {
		if (!loadingUI.isPlayBack) {
			loadingUI.isPlayBack = true;
			loadingUI.GetComponent<Animator> ().Play (showClip + "_back");
		} else {
			loadingUI.isPlayBack = false;
			loadingUI.gameObject.SetActive (false);
			sceneName = null;
		}
	}
}

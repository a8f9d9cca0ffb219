using UnityEngine;

public class NextLevelLoading : MonoBehaviour {

	public bool isPlayBack;
	public void onAniBegin () {
		if (isPlayBack) {
			transform.parent.parent.GetComponent<Loading> ().hideUI ();
		}
	}

	public void onAniFinish(){
		if (!isPlayBack) {
			transform.parent.parent.GetComponent<Loading> ().onUIShowFinish ();
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}

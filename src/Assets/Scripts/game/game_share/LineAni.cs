/*
 * Fades out every line, then deactivates the object after 0.5 s. It does nothing on an inactive
 * object, where a coroutine cannot start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineAni : MonoBehaviour {
	public List<FadeAni> lines = new List<FadeAni> ();

	public void hideLines () {
		if (!gameObject.activeInHierarchy) return;
		foreach (FadeAni line in lines) {
			line.fadeout (false);
		}
		StartCoroutine (hideDelay ());
	}

	IEnumerator hideDelay () {
		yield return new WaitForSeconds (0.5f);
		gameObject.SetActive (false);
	}
}

/*
 * Each frame, gives every idle fish a 1 in 120 chance to start a common-speed swim to a random
 * point up to range away on each axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishController : MonoBehaviour {
	public List<CustomFish> fishes = new List<CustomFish> ();
	public float range = 2;

	void Update () {
		foreach (CustomFish fish in fishes) {
			if (!fish.swimming && Random.Range (0, 120) == 0) {
				Vector3 target = fish.transform.position + new Vector3 (Random.Range (-range, range), Random.Range (-range, range), 0);
				fish.swimTo (target, CustomFish.SwimType.common);
			}
		}
	}
}

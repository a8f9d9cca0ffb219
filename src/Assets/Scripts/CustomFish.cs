/*
 * Moves a fish toward a target at one of two speeds. swimTo sets the target and starts the motion,
 * and Update moves the fish each frame until it reaches the target. While the fish swims with
 * ripples enabled, a ripple copy is spawned every ripplesSpan seconds.
 */
using UnityEngine;

public class CustomFish : MonoBehaviour {
	public enum SwimType {
		common,
		fast
	}

	public float commonSpeed = 1.5f;
	public float fastSpeed = 5f;
	public float ripplesSpan = 2f;
	public GameObject waterRipplePref;
	public bool needMakeWaterRipples;
	public bool swimming;
	Vector3 target;
	float speed, ripplesTime;

	public void swimTo (Vector3 target, SwimType type) {
		// Keeps the fish's own depth so it moves only in the x, y plane.
		target.z = transform.position.z;
		this.target = target;
		speed = type == SwimType.fast ? fastSpeed : commonSpeed;
		swimming = true;
	}

	public void makeWaterRipples () {
		GameObject ripple = Instantiate (waterRipplePref, transform.position, Quaternion.identity);
		ripple.SetActive (true);
	}

	void Update () {
		if (!swimming) {
			return;
		}
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
		swimming = transform.position != target;
		ripplesTime += Time.deltaTime;
		if (needMakeWaterRipples && ripplesTime >= ripplesSpan) {
			ripplesTime = 0;
			makeWaterRipples ();
		}
	}
}

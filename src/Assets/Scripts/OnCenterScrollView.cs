/*
 * Drags a row of pages sideways with the mouse, then slides the row so the page nearest the centre
 * sits there. If the pointer moves more than dragThreshold from the press point, the press becomes
 * a drag that moves content with the pointer, and release starts the snap. Every move goes through
 * moveX, which keeps content between its first and last child and reports progress.
 */
using UnityEngine;

public class OnCenterScrollView : MonoBehaviour {
	public delegate void OnScrollViewValueChanged(Vector2 value);

	public Transform content;
	public int centerIndex;
	public float snapSpeed = 3000f;
	public float dragThreshold = 0.2f;
	public OnScrollViewValueChanged onValueChanged;

	bool touching, dragging, moving;
	float downX, lastX, targetX;

	public void centerToFirst () {
		centerIndex = 0;
		Vector3 p = content.localPosition;
		p.x = -content.GetChild (0).localPosition.x;
		content.localPosition = p;
	}

	void Update () {
		float x = Input.mousePosition.x;
		if (Input.GetMouseButtonDown (0)) {
			touching = true;
			dragging = moving = false;
			downX = lastX = x;
		} else if (touching && Input.GetMouseButton (0)) {
			// A press that never passes the threshold is not a drag, so a tap releases without
			// snapping.
			if (Mathf.Abs (x - downX) > dragThreshold) {
				dragging = true;
			}
			if (dragging) {
				// Dividing by the parent's world scale keeps content under the pointer when the
				// view is scaled.
				moveX (content.localPosition.x + (x - lastX) / content.parent.lossyScale.x);
			}
			lastX = x;
		} else if (touching) {
			touching = false;
			if (dragging) {
				snap ();
			}
		}
		if (moving) {
			moveX (Mathf.MoveTowards (content.localPosition.x, targetX, snapSpeed * Time.deltaTime));
			// MoveTowards lands exactly on targetX, so this equality test ends the slide.
			moving = content.localPosition.x != targetX;
		}
	}

	// the page nearest the centre becomes centerIndex, and the content slides to it
	void snap () {
		for (int i = 0; i < content.childCount; i++) {
			// The strict comparison keeps the current centerIndex when two pages are equally near.
			if (Mathf.Abs (content.GetChild (i).localPosition.x + content.localPosition.x) < Mathf.Abs (content.GetChild (centerIndex).localPosition.x + content.localPosition.x)) {
				centerIndex = i;
			}
		}
		targetX = -content.GetChild (centerIndex).localPosition.x;
		moving = true;
	}

	void moveX (float x) {
		float first = content.GetChild (0).localPosition.x, last = content.GetChild (content.childCount - 1).localPosition.x;
		Vector3 p = content.localPosition;
		// Content x is the negated x of the centred child, so the allowed range runs from -last to
		// -first.
		p.x = Mathf.Clamp (x, -last, -first);
		content.localPosition = p;
		if (onValueChanged != null) {
			// Progress is 0 at the first page and 1 at the last. With pages at 0, 400 and 800 and
			// content at -400, it gives (400 - 0) / 800 = 0.5; a single page gives 0.
			onValueChanged (new Vector2 (last == first ? 0 : (-p.x - first) / (last - first), 0));
		}
	}
}

using UnityEngine;

public class OnCenterScrollView : MonoBehaviour {
	public Transform content;
	public int centerIndex;

	public void centerToFirst () {
		centerIndex = 0;
		Vector3 p = content.localPosition;
		p.x = -content.GetChild (0).localPosition.x;
		content.localPosition = p;
	}
}

// The water ripple prefab: a ring on the water that is gone after a second (the particle's lifetime).
using UnityEngine;

public static partial class Prefabs {
	public static GameObject waterRipple() {
		GameObject go = Build.obj("WaterRipple", Build.obj("WaterRippleTemplate", null, false).transform);
		Build.add<SpriteRenderer>(go).sprite = Build.sprite("water_ripple");
		Build.add<WaterRipple>(go);
		return go;
	}
}

public class WaterRipple : MonoBehaviour {
	void Start() {
		Destroy(gameObject, 1f);
	}
}

/*
 * Builds the fish group: a FishController with BigFish and SmallFish, each a sprite with a
 * CustomFish that shares one ripple prefab. The two fish go into the controller's list in that
 * order.
 */
using UnityEngine;

public static partial class Prefabs {
	public static FishController fishes(Transform parent) {
		FishController fc = Build.add<FishController>(Build.obj("Fishes", parent));
		GameObject ripple = waterRipple();
		foreach (string name in new[] { "BigFish", "SmallFish" }) {
			GameObject go = Build.obj(name, fc.transform);
			Build.add<SpriteRenderer>(go).sprite = Build.sprite(name);
			CustomFish fish = Build.add<CustomFish>(go);
			fish.waterRipplePref = ripple;
			fc.fishes.Add(fish);
		}
		// Index 1 is SmallFish and index 0 is BigFish, following the name order above.
		fc.fishes[1].transform.position = new Vector3(-2, -6, 0);
		fc.fishes[0].transform.position = new Vector3(0, -7, 0);
		return fc;
	}
}

/*
 * Builds the theater scene: a TheaterScene whose theater is built under a new canvas.
 */
using UnityEngine;

public static class TheaterSceneBuilder {
	public static void build() {
		Prefabs.loading();
		Canvas canvas = Build.canvas("Canvas");
		Build.add<TheaterScene>(Build.obj("TheaterScene")).theater = Prefabs.theater(canvas.transform);
	}
}

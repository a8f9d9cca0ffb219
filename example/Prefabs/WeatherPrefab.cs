/*
 * Builds a WeatherController with inactive small, medium and large rain and fog, a thunder span of
 * 3 to 8, and a Light at 0.8 intensity.
 */
using UnityEngine;

public static partial class Prefabs {
	public static WeatherController weather(Transform parent) {
		WeatherController w = Build.add<WeatherController>(Build.obj("Weather", parent));
		w.rainS = Build.obj("RainS", w.transform, false);
		w.rainM = Build.obj("RainM", w.transform, false);
		w.rainL = Build.obj("RainL", w.transform, false);
		w.fog = Build.obj("Fog", w.transform, false);
		w.thunderSpanMin = 3;
		w.thunderSpanMax = 8;
		w.light = Build.add<Light>(Build.obj("Light", w.transform));
		w.light.intensity = 0.8f;
		return w;
	}
}

// FlowerAniResRef with blank sprites and materials, and the flower prefab it holds: Flower with its rings
// Inner (AniInner, clips 3_*), Middle (AniMiddle, 2_*), Outter (AniOuter, two layers, 0_*); each clip
// sends aniBegin at its start and aniEnd at its end, the "_back" ones the other way round.
using System.Reflection;
using UnityEngine;

public static partial class Prefabs {
	/// <summary>
	/// Reflection fills every public Sprite field with a blank sprite named after the field, so new
	/// Sprite fields need no change here. The flower sits under an inactive template, so the prefab
	/// itself never runs in the scene.
	/// </summary>
	public static FlowerAniResRef flowerRes(Transform parent) {
		FlowerAniResRef res = Build.add<FlowerAniResRef>(Build.obj("FlowerAniResRef", parent));
		foreach (FieldInfo f in typeof(FlowerAniResRef).GetFields()) {
			if (f.FieldType == typeof(Sprite)) {
				f.SetValue(res, Build.sprite(f.Name));
			}
		}
		res.flowerMaterial = Build.material("flowerMaterial");
		res.flowerEffectMaterial = Build.material("flowerEffectMaterial");
		Flower flower = Build.add<Flower>(Build.obj("Flower", Build.obj("FlowerTemplate", null, false).transform));
		flower.inner = ring(flower.transform, "Inner", "3");
		flower.middle = ring(flower.transform, "Middle", "2");
		flower.outter = ring(flower.transform, "Outter", "0");
		res.flowerPrefs = flower.gameObject;
		return res;
	}

	static Transform ring(Transform flower, string name, string ani) {
		// Each ring starts inactive. The outer ring ("0") gets two image layers, the others one.
		Transform ring = Build.obj(name, flower, false).transform;
		GameObject go = Build.obj("Ani" + name, ring);
		if (ani == "0") {
			img(Build.obj("Layer0", go.transform).transform);
			img(Build.obj("Layer1", go.transform).transform);
		} else {
			img(go.transform);
		}
		// Clip objects start hidden on the middle and outer rings. On the inner ring ("3") they
		// start shown, and then only c is turned off, which leaves d and e visible.
		GameObject c = aniObj(ani + "_c", go.transform, ani != "3"), d = aniObj(ani + "_d", go.transform, ani != "3"),
			e = aniObj(ani + "_e", go.transform, ani != "3");
		if (ani == "3") {
			Build.add<SpriteRenderer>(Build.obj("Petal", Build.obj("Petals", e.transform).transform));
			c.SetActive(false);
			AniInner a = Build.add<AniInner>(go);
			a.aniInner3c = c;
			a.aniInner3d = d;
			a.aniInner3e = e;
		} else {
			// AniOuter is stored in an AniMiddle variable, so it shares AniMiddle's aniC, aniD and
			// aniE fields.
			AniMiddle a = ani == "0" ? Build.add<AniOuter>(go) : Build.add<AniMiddle>(go);
			a.aniC = c;
			a.aniD = d;
			a.aniE = e;
		}
		return ring;
	}

	static void img(Transform parent) {
		Build.add<SpriteRenderer>(Build.obj("Img", parent));
	}

	/// <summary>
	/// Each clip object carries an AniEvent to receive the events, and an animator with a forward
	/// clip and a "_back" clip, both half a second long.
	/// </summary>
	static GameObject aniObj(string clip, Transform parent, bool hidden) {
		GameObject go = Build.obj(clip, parent, !hidden);
		Build.add<SpriteRenderer>(go);
		Build.add<AniEvent>(go);
		Build.animator(go, Build.anim(clip, 0.5f, (0f, "aniBegin"), (0.5f, "aniEnd")),
			Build.anim(clip + "_back", 0.5f, (0f, "aniEnd"), (0.5f, "aniBegin")));
		return go;
	}
}

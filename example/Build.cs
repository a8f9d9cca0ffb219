// The host's helpers for building scenes in code, as the scene files of the Unity project would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each helper builds one piece of a scene. Created objects hang under the given parent and carry
/// the named component. Most of them pass their name on to the object or the asset, so the scene
/// can find parts by name.
/// </summary>
public static class Build {
	/// <summary>
	/// SetParent with worldPositionStays false keeps the new object's local transform, so it sits
	/// at the parent's origin. The active flag is applied only after parenting.
	/// </summary>
	public static GameObject obj(string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static T add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	public static Text text(string name, Transform parent, string value = "", bool active = true) {
		Text t = obj(name, parent, active).AddComponent<Text>();
		t.text = value;
		return t;
	}

	public static Image image(string name, Transform parent, bool active = true) {
		Image i = obj(name, parent, active).AddComponent<Image>();
		// Each image gets a blank sprite named after its own object, so no two images share one
		// sprite instance.
		i.sprite = sprite(name);
		return i;
	}

	/// <summary>
	/// withText chooses a Text or an Image as the visible part. Either way the object starts
	/// inactive, so a caller that wants it shown must call SetActive(true) itself.
	/// </summary>
	public static FadeAni fade(string name, Transform parent, bool withText = false) {
		GameObject go = withText ? text(name, parent, "", false).gameObject : image(name, parent, false).gameObject;
		return go.AddComponent<FadeAni>();
	}

	public static AudioSource audio(string name, Transform parent) {
		return obj(name, parent).AddComponent<AudioSource>();
	}

	public static AudioClip clip(string name) {
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	public static Sprite sprite(string name) {
		Sprite s = new Sprite();
		s.name = name;
		return s;
	}

	public static Material material(string name) {
		Material m = new Material();
		m.name = name;
		return m;
	}

	public static BoxCollider2D box(GameObject go, float w, float h) {
		BoxCollider2D b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		return b;
	}

	/// <summary>
	/// Each (time, fn) pair becomes one AnimationEvent that calls fn at that time. For example,
	/// anim("x", 0.5f, (0f, "aniBegin"), (0.5f, "aniEnd")) sends aniBegin at the start and aniEnd
	/// at the end.
	/// </summary>
	public static AnimationClip anim(string name, float length, params (float time, string fn)[] events) {
		AnimationClip c = new AnimationClip { name = name, length = length };
		foreach (var e in events) {
			c.AddEvent(new AnimationEvent { time = e.time, functionName = e.fn });
		}
		return c;
	}

	public static Animator animator(GameObject go, params AnimationClip[] clips) {
		Animator a = go.AddComponent<Animator>();
		// The animator keeps its clips in the order given, in a new list.
		a.clips = new List<AnimationClip>(clips);
		return a;
	}

	public static Canvas canvas(string name) {
		GameObject go = obj(name);
		// A 720 by 1280 rect is a portrait screen in canvas units.
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
		// its 720 units span the screen: 8 world units, one page of the levels map
		go.transform.localScale = Vector3.one * (8f / 720);
		return go.AddComponent<Canvas>();
	}
}

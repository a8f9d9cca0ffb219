/*
 * Builds the Theater: eight fade clips with SkeletonGraphic, each in its own box, three verse word
 * lists, an initially inactive skip text, and four music sources. verseWords is also used by the
 * levels and game scenes.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	public static Theater theater(Transform canvas) {
		Theater t = Build.add<Theater>(Build.obj("Theater", canvas));
		GameObject[] clips = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			// For i = 0 to 4 the names are EnterClip1 to EnterClip5. For i = 5 to 7, i - 4 gives
			// CollectionClip1 to CollectionClip3.
			string name = i < 5 ? "EnterClip" + (i + 1) : "CollectionClip" + (i - 4);
			FadeAni clip = Build.fade(name, Build.obj(name + "Box", t.transform).transform);
			Build.add<SkeletonGraphic>(clip.gameObject);
			clips[i] = clip.gameObject;
		}
		t.playEnterTheaterClip1 = clips[0];
		t.playEnterTheaterClip2 = clips[1];
		t.playEnterTheaterClip3 = clips[2];
		t.playEnterTheaterClip4 = clips[3];
		t.playEnterTheaterClip5 = clips[4];
		t.playCollectionTheater1Clip1 = clips[5];
		t.playCollectionTheater2Clip1 = clips[6];
		t.playCollectionTheater3Clip1 = clips[7];
		t.playCollectionTheater1VerseWords = verseWords("TheaterVerse1_", t.transform);
		t.playCollectionTheater2VerseWords = verseWords("TheaterVerse2_", t.transform);
		t.playCollectionTheater3VerseWords = verseWords("TheaterVerse3_", t.transform);
		t.skipBtn = Build.fade("SkipBtn", t.transform, true);
		t.beginAniMusic = Build.audio("BeginAniMusic", t.transform);
		t.TheaterMusic1 = Build.audio("TheaterMusic1", t.transform);
		t.TheaterMusic2 = Build.audio("TheaterMusic2", t.transform);
		t.TheaterMusic3 = Build.audio("TheaterMusic3", t.transform);
		return t;
	}

	/// <summary>
	/// Makes count text fades named prefix + 0 up to prefix + (count - 1), 14 by default. Each one
	/// shows its own name and starts inactive.
	/// </summary>
	public static List<FadeAni> verseWords(string prefix, Transform parent, int count = 14) {
		List<FadeAni> words = new List<FadeAni>();
		for (int i = 0; i < count; i++) {
			FadeAni word = Build.fade(prefix + i, parent, true);
			word.GetComponent<Text>().text = prefix + i;
			words.Add(word);
		}
		return words;
	}
}

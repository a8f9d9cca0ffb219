/*
 * Builds the GlobalAudio prefab under an inactive template, with four AudioSource children and a
 * blank named clip for each sound field. The returned object stays inside the template. The game
 * scene instantiates it, while the levels scene keeps it as a reference.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs {
	public static GameObject globalAudio() {
		GameObject go = Build.obj("GlobalAudio", Build.obj("GlobalAudioTemplate", null, false).transform);
		GlobalAudio ga = Build.add<GlobalAudio>(go);
		ga.gameMusicPlayer = Build.audio("GameMusicPlayer", go.transform);
		// The chained assignment makes the music player start with the same clip object as
		// commonGameMusic.
		ga.gameMusicPlayer.clip = ga.commonGameMusic = Build.clip("commonGameMusic");
		ga.soundPlayer = Build.audio("SoundPlayer", go.transform);
		ga.soundPlayer2 = Build.audio("SoundPlayer2", go.transform);
		ga.weatherSoundPlayer = Build.audio("WeatherSoundPlayer", go.transform);
		ga.soundOnWin = Build.clip("soundOnWin");
		ga.rainSoundS = Build.clip("rainS");
		ga.rainSoundM = Build.clip("rainM");
		ga.rainSoundL = Build.clip("rainL");
		ga.thunders = new List<AudioClip> { Build.clip("thunder1"), Build.clip("thunder2"), Build.clip("thunder3") };
		ga.playGameMusic = Build.clip("playGameMusic");
		return go;
	}
}

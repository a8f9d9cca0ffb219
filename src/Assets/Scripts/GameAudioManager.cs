/*
 * Plays the game's sound effects through a static instance set in Start, with one method per game
 * event that plays a clip once on the shared AudioSource. Volume changes fade over two seconds
 * through an iTween value tween. At start the fade goes to 1 or 0 according to
 * GameConfig.isSoundValid, and later calls to quiet and commonVolume fade it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAudioManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it is still null for callers that run before this object's Start.
	/// </summary>
	public static GameAudioManager instance;

	public AudioSource soundPlayer; // 音乐播放器

	public AudioClip soundOnSelectItem;
	public AudioClip soundOnHint;
	public AudioClip soundOnDisappear;
	public AudioClip soundOnWin;
	public AudioClip soundOnFail;
	public AudioClip soundOnAppear;
	
	public List<AudioClip> zhengSounds;
	private int zhengSoundsIndex;

	// Use this for initialization
	void Start () {
		instance = this;
		if(GameConfig.isSoundValid){
			commonVolume();
		}else{
			quiet();
		}
	}

	/// <summary>
	/// 当选择物体时的声音..
	/// </summary>
	public void onSelectItem(){
		soundPlayer.PlayOneShot (soundOnSelectItem);
	}
	
	public void onHint(){
		soundPlayer.PlayOneShot (soundOnHint);
	}

	/// <summary>
	/// 当物体消失时的声音..
	/// </summary>
	public void onDisappear(){
		// Cycles through the clips in order, e.g. with three clips successive calls play 0, 1, 2,
		// 0; an empty list makes the modulo throw DivideByZeroException.
		soundPlayer.PlayOneShot (zhengSounds[zhengSoundsIndex++ % zhengSounds.Count]);
	}
	
	public void onAppear(){
		soundPlayer.PlayOneShot (soundOnAppear);
	}

	public void onWin(){
		soundPlayer.PlayOneShot (soundOnWin);
	}

	/// <summary>
	/// 当失败时的声音..
	/// </summary>
	public void onFail(){
		soundPlayer.PlayOneShot (soundOnFail);
	}


	/// <summary>
	/// set the volume...
	/// we move the volume to the target in 2s..
	/// </summary>
	public void setGameSoundPlayerWithiTween(float targetVolume){
		Hashtable ht = new Hashtable ();
		ht.Add ("from", soundPlayer.volume);
		ht.Add ("to", targetVolume);
		ht.Add ("time", 2f);
		ht.Add ("easetype", "linear");
		// iTween sends each interpolated value by name to updateGameSoundPlayerVolume on this
		// object, so that method must keep its name and float parameter.
		ht.Add ("onupdate", "updateGameSoundPlayerVolume");
		ht.Add ("onupdatetarget", gameObject);
		iTween.ValueTo (gameObject, ht);
	}
	
	public void updateGameSoundPlayerVolume(float newVolume){
		soundPlayer.volume = newVolume;
	}
	
	public void quiet(){
		setGameSoundPlayerWithiTween (0);
	}
	
	public void commonVolume(){
		setGameSoundPlayerWithiTween (1);
	}
}

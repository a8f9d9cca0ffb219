/*
 * Holds the persistent music, effect and weather audio players. Start sets the singleton, keeps
 * the object across scene loads and mutes every player. updatePlayerStatus then fades music and
 * weather volume toward 1 or 0 from GameConfig flags, sets the effect players at once and raises
 * onUpdatePlayerStatus. Fades run through iTween.ValueTo, which calls the named update method with
 * each new value over 2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalAudio : MonoBehaviour
{
	//game music is the music when we play a game
	public delegate void OnUpdatePlayerStatus();
	/// <summary>
	/// Raised at the end of every updatePlayerStatus, after all volumes are set or their fades have
	/// started.
	/// </summary>
	public event OnUpdatePlayerStatus onUpdatePlayerStatus;
	public static GlobalAudio instance;
		
	public AudioSource gameMusicPlayer;

	public AudioSource soundPlayer;
    public AudioSource soundPlayer2;
    public AudioClip soundOnWin;
    //weather:one sound
    public AudioSource weatherSoundPlayer;

	public AudioClip rainSoundS;
	public AudioClip rainSoundM;
	public AudioClip rainSoundL;

	public List<AudioClip> thunders;

    public AudioClip playGameMusic;
	public AudioClip commonGameMusic;

	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (gameObject);
		gameMusicPlayer.volume = 0;
		weatherSoundPlayer.volume = 0;

		soundPlayer.volume = 0;
        soundPlayer2.volume = 0;

        updatePlayerStatus ();
	}

	#region animation with iTween
	public void setGameMusicPlayerWithiTween(float targetVolume)
	{
		Hashtable hashtable = new Hashtable();
		// Starts from the current volume, so a fade that replaces one still running continues from
		// where the volume is.
		hashtable.Add("from",gameMusicPlayer.volume);
		hashtable.Add("to",targetVolume);
		hashtable.Add("time",2f);
		hashtable.Add("easetype","linear");
		// iTween finds this callback by name, so it must match updateGameMusicPlayerVolume
		// exactly.
		hashtable.Add("onupdate","updateGameMusicPlayerVolume");
		hashtable.Add("onupdatetarget",gameObject);
		iTween.ValueTo (gameObject, hashtable);
	}

	public void updateGameMusicPlayerVolume(float newVolume)
	{
		gameMusicPlayer.volume = newVolume;
	}
		
	public void quieter()
	{
		setGameMusicPlayerWithiTween (0.1f);
	}

	public void quiet()
	{
		setGameMusicPlayerWithiTween (0f);
	}

	public void commonVolume()
	{
		setGameMusicPlayerWithiTween (1f);
	}
		
	#endregion


	#region updatePlayerStatus
	public void updatePlayerStatus()
	{
		// Music fades to full or silence over 2 s; effect players below change at once.
		if (GameConfig.isMusciValid) {
			commonVolume ();
		} else {
			quiet ();
		}
		if (GameConfig.isSoundValid) {
			soundPlayer.volume = 1;
            soundPlayer2.volume = 1;
			commonWeatherSoundPlayerVolume();
		} else {
			soundPlayer.volume = 0;
            soundPlayer2.volume = 0;
            quietWeatherSoundPlayer ();
		}
        if (onUpdatePlayerStatus != null)
        {
            onUpdatePlayerStatus();
        }
	}
	#endregion

    public void setWeatherSoundPlayerWithiTween(float targetVolume)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("from", weatherSoundPlayer.volume);
        hashtable.Add("to", targetVolume);
        hashtable.Add("time", 2f);
        hashtable.Add("easetype", "linear");
        hashtable.Add("onupdate", "updateWeatherSoundPlayerVolume");
        hashtable.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, hashtable);
    }

	public void updateWeatherSoundPlayerVolume(float newVolume)
	{
		weatherSoundPlayer.volume = newVolume;
	}

	public void commonWeatherSoundPlayerVolume()
	{
		setWeatherSoundPlayerWithiTween (1);
	}

	public void quietWeatherSoundPlayer()
	{
		setWeatherSoundPlayerWithiTween (0);
	}
	#region replace music
	/// <summary>
	/// Begins the replace game music.
	/// create for some scene such as "victory"
	/// </summary>
	/// <param name="targetClip">Target clip.</param>
	public void beginReplaceGameMusic(AudioClip targetClip)
	{
		quiet ();
		StartCoroutine (replaceMusicDelay(targetClip));
	}

	public IEnumerator replaceMusicDelay(AudioClip targetClip)
	{
		// Waits as long as the 2 s fade started by quiet(), so the clip changes only once the old
		// music is silent.
		yield return new WaitForSeconds (2f);
		gameMusicPlayer.clip = targetClip;
		// With music disabled, the new clip still plays but stays at the volume quiet() left, 0.
		if (GameConfig.isMusciValid) {
			commonVolume ();
		}
		gameMusicPlayer.Play ();
	}
	#endregion

}

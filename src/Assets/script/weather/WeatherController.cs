/*
 * Chooses a weather, stores it in a static field and applies it. Rain or fog turns on its effect
 * object and dims the scene light, sun restores the light, and the weather sound clip changes to
 * match. weatherChange picks a weather at random and applies it two seconds later, while setWether
 * lets other code set the choice before weather runs. Each start calls stopWeather first, so at
 * most one effect and one thunder coroutine are active at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherController : MonoBehaviour {
    public enum WeatherType
    {
        Sun,
        RainS,
        RainM,
        RainL,
        Fog
    };

    public static WeatherController instance = null;

    public GameObject rainS;

    public GameObject rainM;

    public GameObject rainL;

    public GameObject fog;

    public float thunderSpanMin;

    public float thunderSpanMax;

    public bool raining = false;

    public Light light;

    /// <summary>
    /// Static, so the chosen weather outlives this component and can be set through setWether
    /// without an instance.
    /// </summary>
    private static WeatherType weatherType;

    private Coroutine thunder;


    // Use this for initialization
    void Start () {
        instance = this;
        StartCoroutine(init());
    }

    public void weatherChange()
    {
        randomWeather();
        StartCoroutine(weatherDelay());
    }

    public IEnumerator weatherDelay()
    {
        yield return new WaitForSeconds(2);
        weather();
    }

    public static void setWether(WeatherType weatherType)
    {
        WeatherController.weatherType = weatherType;
    }

    public void randomWeather()
    {
        // The int overload excludes 6, giving 0 to 5. A 0 matches no case and keeps the previous
        // weather, so that weather comes up 2 times in 6.
        int t = Random.Range(0, 6);

        switch (t)
        {
            case 1:
                setWether(WeatherType.Fog);
                break;
            case 2:
                setWether(WeatherType.RainS);
                break;
            case 3:
                setWether(WeatherType.RainM);
                break;
            case 4:
                setWether(WeatherType.RainL);
                break;
            case 5:
                setWether(WeatherType.Sun);
                break;
        }
    }

    public void reset()
    {
        GlobalAudio.instance.quietWeatherSoundPlayer();
    }


    public IEnumerator init()
    {
        yield return 0;
    }

    public void weather()
    {
        switch (weatherType)
        {
            case WeatherType.RainS:
                startRain(WeatherType.RainS);
                break;
            case WeatherType.RainM:
                startRain(WeatherType.RainM);
                break;
            case WeatherType.RainL:
                startRain(WeatherType.RainL);
                break;
            case WeatherType.Fog:
                startFog();
                break;
            case WeatherType.Sun:
                startSun();
                break;
        }

        // Runs only when sound is enabled; the effects and light change either way.
        if (GameConfig.isSoundValid)
        {
            GlobalAudio.instance.weatherSoundPlayer.volume = 0;
            GlobalAudio.instance.commonWeatherSoundPlayerVolume();
        }
    }

    void startSun()
    {
        // Clearing the clip means the next startRain sees a different clip and calls Play again.
        GlobalAudio.instance.weatherSoundPlayer.clip = null;
        stopWeather();
        normalLight();
    }

    void startFog()
    {
        GlobalAudio.instance.weatherSoundPlayer.clip = null;
        stopWeather();

        fog.SetActive(true);

        darkLight();
    }

    void startRain(WeatherType type)
    {
        stopWeather();
        // stopWeather has just stopped any earlier thunder loop, so only this one runs.
        thunder = StartCoroutine(thunderSound());
        raining = true;
        darkLight();

        switch (type)
        {
            case WeatherType.RainS:
                rainS.SetActive(true);
                // The clip is swapped and restarted only when it changes, so repeating the same
                // rain keeps its sound playing without a restart.
                if (GlobalAudio.instance.weatherSoundPlayer.clip != GlobalAudio.instance.rainSoundS)
                {
                    GlobalAudio.instance.weatherSoundPlayer.clip = GlobalAudio.instance.rainSoundS;
                    GlobalAudio.instance.weatherSoundPlayer.Play();
                }
                break;
            case WeatherType.RainM:
                rainM.SetActive(true);
                if (GlobalAudio.instance.weatherSoundPlayer.clip != GlobalAudio.instance.rainSoundM)
                {
                    GlobalAudio.instance.weatherSoundPlayer.clip = GlobalAudio.instance.rainSoundM;
                    GlobalAudio.instance.weatherSoundPlayer.Play();
                }
                break;
            case WeatherType.RainL:
                rainL.SetActive(true);
                if (GlobalAudio.instance.weatherSoundPlayer.clip != GlobalAudio.instance.rainSoundL)
                {
                    GlobalAudio.instance.weatherSoundPlayer.clip = GlobalAudio.instance.rainSoundL;
                    GlobalAudio.instance.weatherSoundPlayer.Play();
                }
                break;
        }
    }

    // the weather before: its rain or fog, and its thunder
    void stopWeather()
    {
        if (thunder != null)
        {
            StopCoroutine(thunder);
        }
        raining = false;
        rainS.SetActive(false);
        rainM.SetActive(false);
        rainL.SetActive(false);
        fog.SetActive(false);
    }

    public IEnumerator thunderSound()
    {
        while (true)
        {
            // Loops until stopWeather stops it. The float Range includes both ends, so each gap
            // lies between thunderSpanMin and thunderSpanMax seconds, and the int Range can pick
            // any index of thunders.
            yield return new WaitForSeconds(Random.Range(thunderSpanMin, thunderSpanMax));
            GlobalAudio.instance.soundPlayer2.PlayOneShot(GlobalAudio.instance.thunders[Random.Range(0, GlobalAudio.instance.thunders.Count)]);
            thunderLightOn();
        }
    }

    public void setLightWithiTween(float target)
    {
        // Moves intensity linearly from its current value to target over 1 s. iTween calls
        // updateLight by name on this object at each update, so that method must keep its name and
        // its float parameter.
        Hashtable ht = new Hashtable();
        ht.Add("from", light.intensity);
        ht.Add("to", target);
        ht.Add("time", 1f);
        ht.Add("easetype", "linear");
        ht.Add("onupdate", "updateLight");
        ht.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, ht);
    }

    public void darkLight()
    {
        // 0.6 is also the level each thunder flash falls back to.
        setLightWithiTween(0.6f);
    }

    public void normalLight()
    {
        setLightWithiTween(0.8f);
    }

    public void updateLight(float s)
    {
        light.intensity = s;
    }

    public void thunderLightOn()
    {
        Hashtable ht = new Hashtable();
        ht.Add("from", light.intensity);
        // A flash rises to 2 in 0.05 s, then thunderLightOff brings it back to 0.6 in another 0.05
        // s.
        ht.Add("to", 2f);
        ht.Add("time", 0.05f);
        ht.Add("easetype", "linear");
        ht.Add("onupdate", "updateLight");
        ht.Add("onupdatetarget", gameObject);
        ht.Add("oncomplete", "thunderLightOff");
        iTween.ValueTo(gameObject, ht);
    }

    public void thunderLightOff()
    {
        Hashtable ht = new Hashtable();
        ht.Add("from", light.intensity);
        ht.Add("to", 0.6f);
        ht.Add("time", 0.05f);
        ht.Add("easetype", "linear");
        ht.Add("onupdate", "updateLight");
        ht.Add("onupdatetarget", gameObject);
        ht.Add("oncomplete", "thunderLightFinish");
        iTween.ValueTo(gameObject, ht);
    }

    public void thunderLightFinish()
    {
        // Half the time another flash follows, so a strike gives one flash, a second with chance
        // 1/2, a third with 1/4, and so on. The chain runs on iTween callbacks, not on the thunder
        // coroutine.
        int t = Random.Range(0, 2);

        if (t==0)
        {
            thunderLightOn();
        }
    }
}

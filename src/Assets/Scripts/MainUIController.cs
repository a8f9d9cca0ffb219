/*
 * Shows the main menu intro. Start registers platform hooks, makes sure one GlobalAudio exists and
 * initialises ads. A chain of coroutines then shows, in order, the gdzj element, the fish, the
 * logo with water ripples, the background, and finally the buttons and input. Each step waits a
 * fixed delay after the one before.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainUIController : MonoBehaviour
{

	public GameObject globalAudio;
	// settings
	public List<FadeAni> settingsFadeElement;
	public GameObject settingsObj;

	public GameObject shopObj;

	public FadeAni logoAni;
	public GameObject WaterRipples;
	public FadeAni UIBg;
	public List<FadeAni> btns;

	public GameObject beginInput;

	public GameObject fishs;
    public FadeAni gdzj;
	/// <summary>
	/// flow:
	/// show fish
	/// logo
	/// water ripples + background
	/// buttons ie: start,settings etc.
	/// </summary>
	void Start ()
    {
        PlatformInterfaces.instance.register();

		initGlobalAudio();
		initAds ();
		RemoteConfig temp = RemoteConfig.instance;

		Application.targetFrameRate = 60;
        gdzj.fadein(false);
        StartCoroutine(hideGDZJ());
	}



    public IEnumerator hideGDZJ()
    {
        // The delays add up: 3.5 + 4 + 2 + 0.75 = 10.25 s before the buttons appear.
        yield return new WaitForSeconds(3.5f);
        gdzj.fadeout(false);

         fishs.SetActive(true);
        StartCoroutine(waitFish());
    }

    public IEnumerator waitFish()
    {
        yield return new WaitForSeconds(4f);

        logoAni.fadein(false);
        WaterRipples.SetActive(true);
		StartCoroutine(waitWaterRipples());
    }

	public IEnumerator waitWaterRipples()
	{
		yield return new WaitForSeconds(2f);
		UIBg.gameObject.SetActive(true);
		UIBg.fadein(false);

		StartCoroutine(waitUIBg());
	}

	public IEnumerator waitUIBg()
	{
		yield return new WaitForSeconds(0.75f);
		foreach (FadeAni btn in btns)
		{
			btn.gameObject.SetActive(true);
			btn.fadein (false);
		}
		// Input is enabled only after every button has started fading in.
		beginInput.SetActive (true);
	}

	public void begin(){
		Loading.instance.gotoLevels ();
	}

	public void setting(){
		settingsObj.GetComponent<Settings> ().show ();
	}

	public void exitSetting(){
		// Fades out only the listed elements; settingsObj itself is not deactivated here.
		foreach (FadeAni fadeAni in settingsFadeElement)
		{
			fadeAni.fadeout (false);
		}
	}

	public void shop(){
		shopObj.GetComponent<Store> ().show ();
	}

	public void exitShop(){
		shopObj.GetComponent<Store> ().hide ();
	}

	public void initGlobalAudio(){
		// GlobalAudio keeps itself across scene loads, so returning to this scene after its Start
		// has run does not create a second one.
		if (GlobalAudio.instance == null) {
			GameObject ga = Instantiate (globalAudio, Vector3.zero, Quaternion.identity);
			ga.name = "GlobalAudio";
		}
	}

	public void initAds() {
		MoPubAdsManager.instance.init ();
	}

	public void readAchievements()
	{
		PlatformInterfaces.instance.readAchievements ();
	}
}

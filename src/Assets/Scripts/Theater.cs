/*
 * Plays full-screen story sequences on a UI canvas: a five-clip intro advanced by a timer or by
 * next(), and three single-clip collection scenes whose verse lines fade in one by one. Each start
 * method records the scene it was launched from and the sequence type, scales the clip to cover
 * the canvas, fades it in and calls initMusic. next() steps through or ends the sequence.
 * onTheaterFinish then restores audio, clears the Spine tracks and runs the finish delegate once
 * after a delay. theaterType and theaterEnv are shared by all these methods, so they must be set
 * before initMusic, next or onTheaterFinish runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

public class Theater : MonoBehaviour
{
    public GameObject playEnterTheaterClip1;
    public GameObject playEnterTheaterClip2;
    public GameObject playEnterTheaterClip3;
    public GameObject playEnterTheaterClip4;
    public GameObject playEnterTheaterClip5;
    public GameObject playCollectionTheater1Clip1;
    public GameObject playCollectionTheater2Clip1;
    public GameObject playCollectionTheater3Clip1;
    /// <summary>
    /// The current sequence; next() and both music methods branch on it.
    /// </summary>
    public TheaterType theaterType = TheaterType.EnterTheater;
    /// <summary>
    /// Position in the intro: 0 to 4 are steps, and reaching 5 ends the auto-advance loop.
    /// </summary>
    public int theaterIndex;
    /// <summary>
    /// Runs once, two seconds after a sequence ends, and is then cleared.
    /// </summary>
    public TheaterCommonDelegate onTheaterFinishDelegate = null;
    public AudioSource beginAniMusic;
    public AudioSource TheaterMusic1;
    public AudioSource TheaterMusic2;
    public AudioSource TheaterMusic3;
    public List<FadeAni> playCollectionTheater1VerseWords;
    public List<FadeAni> playCollectionTheater2VerseWords;
    public List<FadeAni> playCollectionTheater3VerseWords;
    public GameScene theaterEnv;
    public FadeAni skipBtn;
    /// <summary>
    /// Whole seconds since the last intro step. autoNextEnterTheater advances when it passes 4, and
    /// next() resets it.
    /// </summary>
    private int theaterLastTime = 0;
    public delegate void TheaterCommonDelegate();

    public enum TheaterType
    {
        EnterTheater,
        CollectionTheater1,
        CollectionTheater2,
        CollectionTheater3,
    }

    void Start()
    {
    }

    /// <summary>
    /// Showing sets the localized label, activates the button and fades it in. Hiding only fades it
    /// out and leaves it active.
    /// </summary>
    public void setSkipBtnVisiable(bool visiable)
    {
        if (visiable)
        {
            skipBtn.GetComponent<Text>().text = Language.skip;
            skipBtn.gameObject.SetActive(true);
            skipBtn.fadein(false);
        }
        else
        {
            skipBtn.fadeout(false);
        }
    }

    /// <summary>
    /// Starts the intro at step 0. Only the first clip's Spine animation starts now; the other four
    /// fade in half a second later, but each begins animating only when next() reaches it.
    /// </summary>
    public void playEnterTheater(GameScene env)
    {
        setSkipBtnVisiable(true);
        theaterEnv = env;
        theaterIndex = 0;
        theaterType = TheaterType.EnterTheater;
        fullScreen(playEnterTheaterClip1);
        playEnterTheaterClip1.SetActive(true);
        playEnterTheaterClip1.GetComponent<FadeAni>().fadein(false);
        playEnterTheaterClip1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
        // Runs after theaterType is set, so the intro track is the one that fades in.
        initMusic();

        StartCoroutine(initOtherEnterTheater());
        StartCoroutine(autoNextEnterTheater());
    }

    public IEnumerator initOtherEnterTheater()
    {
        yield return new WaitForSeconds(0.5f);
        fullScreen(playEnterTheaterClip2);
        playEnterTheaterClip2.SetActive(true);
        playEnterTheaterClip2.GetComponent<FadeAni>().fadein(false);
        fullScreen(playEnterTheaterClip3);
        playEnterTheaterClip3.SetActive(true);
        playEnterTheaterClip3.GetComponent<FadeAni>().fadein(false);
        fullScreen(playEnterTheaterClip4);
        playEnterTheaterClip4.SetActive(true);
        playEnterTheaterClip4.GetComponent<FadeAni>().fadein(false);
        fullScreen(playEnterTheaterClip5);
        playEnterTheaterClip5.SetActive(true);
        playEnterTheaterClip5.GetComponent<FadeAni>().fadein(false);
    }

    public IEnumerator autoNextEnterTheater()
    {
        // Ticks once a second. With theaterLastTime at 0, the fifth tick makes it 5 and calls
        // next(), so each clip holds about five seconds unless skipped. The loop stops once the
        // last step raises theaterIndex to 5.
        while (theaterIndex < 5)
        {
            yield return new WaitForSeconds(1);
            theaterLastTime++;
            if (theaterLastTime > 4)
            {
                theaterLastTime = 0;
                next();
            }
        }
    }

    /// <summary>
    /// Reloads the config first; with music disabled nothing changes. Coming from the level map or
    /// a game lowers the global music and weather sound, while the start scene leaves them alone.
    /// The track for theaterType then fades to full volume.
    /// </summary>
    public void initMusic()
    {
        GameConfig.initConfig();
        if (GameConfig.isMusciValid)
        {
            switch (theaterEnv)
            {
                case GameScene.Enter:
                    break;
                case GameScene.Levels:
                    GlobalAudio.instance.quiet();
                    GlobalAudio.instance.quietWeatherSoundPlayer();
                    break;
                case GameScene.Game:
                    GlobalAudio.instance.quiet();
                    GlobalAudio.instance.quietWeatherSoundPlayer();
                    break;
            }

            switch (theaterType)
            {
                case TheaterType.EnterTheater:
                    setMusicPlayerWithiTween(beginAniMusic, 1.0f);
                    break;
                case TheaterType.CollectionTheater1:
                    setMusicPlayerWithiTween(TheaterMusic1, 1.0f);
                    break;
                case TheaterType.CollectionTheater2:
                    setMusicPlayerWithiTween(TheaterMusic2, 1.0f);
                    break;
                case TheaterType.CollectionTheater3:
                    setMusicPlayerWithiTween(TheaterMusic3, 1.0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the three collection types are dispatched; EnterTheater does nothing here and goes
    /// through playEnterTheater.
    /// </summary>
    public void playTheater(TheaterType type, GameScene env)
    {
        switch (type)
        {
            case TheaterType.CollectionTheater1:
                playCollectionTheater1(env);
                break;
            case TheaterType.CollectionTheater2:
                playCollectionTheater2(env);
                break;
            case TheaterType.CollectionTheater3:
                playCollectionTheater3(env);
                break;
        }
    }

    /// <summary>
    /// Unlike the other two collection scenes, this one does not fade the skip button out first.
    /// The verse coroutine shows it once the lines are done.
    /// </summary>
    public void playCollectionTheater1(GameScene env)
    {
        theaterEnv = env;
        theaterType = TheaterType.CollectionTheater1;
        fullScreen(playCollectionTheater1Clip1);
        playCollectionTheater1Clip1.SetActive(true);
        playCollectionTheater1Clip1.GetComponent<FadeAni>().fadein(false);
        setVerseWordsVisiable(playCollectionTheater1VerseWords, true);
        initMusic();
    }

    public void setVerseWordsVisiable(List<FadeAni> words, bool visiable)
    {
        if (visiable)
        {
            StartCoroutine(showWordOneByone(words));
        }
        else
        {
            foreach (FadeAni ani in words)
            {
                ani.fadeout(false);
            }
        }
    }

    /// <summary>
    /// Each line fades in 0.4 seconds after the previous one, and one more second passes before the
    /// skip button appears. With 14 lines that is 14 × 0.4 + 1 = 6.6 seconds.
    /// </summary>
    public IEnumerator showWordOneByone(List<FadeAni> words)
    {
        foreach (FadeAni ani in words)
        {
            ani.gameObject.SetActive(true);
            ani.fadein(false);
            yield return new WaitForSeconds(0.4f);
        }

        //避免诗词完全显示后就弹出按钮
        yield return new WaitForSeconds(1f);

        setSkipBtnVisiable(true);
    }

    public void playCollectionTheater2(GameScene env)
    {
        skipBtn.fadeout(false);
        theaterEnv = env;
        theaterType = TheaterType.CollectionTheater2;
        fullScreen(playCollectionTheater2Clip1);
        playCollectionTheater2Clip1.SetActive(true);
        playCollectionTheater2Clip1.GetComponent<FadeAni>().fadein(false);
        setVerseWordsVisiable(playCollectionTheater2VerseWords, true);
        initMusic();
    }

    public void playCollectionTheater3(GameScene env)
    {
        skipBtn.fadeout(false);
        theaterEnv = env;
        theaterType = TheaterType.CollectionTheater3;
        fullScreen(playCollectionTheater3Clip1);
        playCollectionTheater3Clip1.SetActive(true);
        playCollectionTheater3Clip1.GetComponent<FadeAni>().fadein(false);
        setVerseWordsVisiable(playCollectionTheater3VerseWords, true);
        initMusic();
    }

    /// <summary>
    /// Scales the clip's parent so a 720×1280 design covers the nearest Canvas above this
    /// component, which must exist. The search starts at this component's parent, not at obj.
    /// newRate is the height the canvas would need at the design's 0.5625 width-to-height ratio. If
    /// the real height is larger, height sets the scale; otherwise width does. Example: a 1080×2340
    /// canvas gives newRate 1920, below 2340, so the scale is 2340 / 1280 ≈ 1.83 and the sides
    /// overflow.
    /// </summary>
    public void fullScreen(GameObject obj)
    {
		Transform fatherTransform = transform;
		Canvas canvas = null;
		while (canvas == null) {
			fatherTransform = fatherTransform.parent;
			canvas = fatherTransform.GetComponent<Canvas>();
		}
		Vector2 initSize = new Vector2(720,1280);
		Vector2 newSize = fatherTransform.GetComponent<RectTransform>().sizeDelta;
		float initRate = initSize.x/initSize.y;
		float newRate = newSize.x/initRate;
		float newScale = 1;
		if (newRate < newSize.y)
		{
			newScale = newSize.y/initSize.y;
		}
		else
		{
			newScale = newSize.x/initSize.x;
		}
		
		Transform parentTransform = obj.transform.parent.transform;
		parentTransform.localScale = new Vector3(newScale,newScale,1);
    }

    /// <summary>
    /// In the intro, each call fades the current clip out, starts the next clip's Spine animation
    /// and advances theaterIndex. A call at index 4 ends the sequence, and later calls only raise
    /// the index. Collection scenes have one clip, so any call ends them.
    /// </summary>
    public void next()
    {
        switch (theaterType)
        {
            case TheaterType.EnterTheater:
                // A manual skip restarts the five-second countdown for the following clip.
                theaterLastTime = 0;
                switch (theaterIndex)
                {
                    case 0:
                        playEnterTheaterClip1.GetComponent<FadeAni>().fadeout(false);
                        playEnterTheaterClip2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        break;
                    case 1:
                        playEnterTheaterClip2.GetComponent<FadeAni>().fadeout(false);
                        playEnterTheaterClip3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        break;
                    case 2:
                        playEnterTheaterClip3.GetComponent<FadeAni>().fadeout(false);
                        // Clip 4 loops, so it keeps moving until the next step fades it out.
                        playEnterTheaterClip4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        break;
                    case 3:
                        playEnterTheaterClip4.GetComponent<FadeAni>().fadeout(false);
                        playEnterTheaterClip5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                        break;
                    case 4:
                        // In the start scene the last clip stays on screen after the sequence
                        // ends.
                        if (theaterEnv != GameScene.Enter)
                        {
                            playEnterTheaterClip5.GetComponent<FadeAni>().fadeout(false);
                        }
                        setSkipBtnVisiable(false);
                        onTheaterFinish();
                        break;
                }
                theaterIndex++;
                break;
            case TheaterType.CollectionTheater1:
                setVerseWordsVisiable(playCollectionTheater1VerseWords, false);
                playCollectionTheater1Clip1.GetComponent<FadeAni>().fadeout(false);
                setSkipBtnVisiable(false);
                onTheaterFinish();
                break;
            case TheaterType.CollectionTheater2:
                setVerseWordsVisiable(playCollectionTheater2VerseWords, false);
                playCollectionTheater2Clip1.GetComponent<FadeAni>().fadeout(false);
                setSkipBtnVisiable(false);
                onTheaterFinish();
                break;
            case TheaterType.CollectionTheater3:
                setVerseWordsVisiable(playCollectionTheater3VerseWords, false);
                playCollectionTheater3Clip1.GetComponent<FadeAni>().fadeout(false);
                setSkipBtnVisiable(false);
                onTheaterFinish();
                break;
        }
    }

    /// <summary>
    /// Reverses initMusic: in the level map and in a game, the global music and weather sound
    /// return to normal, and the sequence track fades to silence. It reads isMusciValid without
    /// reloading the config.
    /// </summary>
    public void onTheaterFinish()
    {
        if (GameConfig.isMusciValid)
        {
            switch (theaterEnv)
            {
                case GameScene.Enter:
                    break;
                case GameScene.Levels:
                    GlobalAudio.instance.commonVolume();
                    GlobalAudio.instance.commonWeatherSoundPlayerVolume();
                    break;
                case GameScene.Game:
                    GlobalAudio.instance.commonVolume();
                    GlobalAudio.instance.commonWeatherSoundPlayerVolume();
                    break;
            }
            switch (theaterType)
            {
                case TheaterType.EnterTheater:
                    setMusicPlayerWithiTween(beginAniMusic, 0f);
                    break;
                case TheaterType.CollectionTheater1:
                    setMusicPlayerWithiTween(TheaterMusic1, 0f);
                    break;
                case TheaterType.CollectionTheater2:
                    setMusicPlayerWithiTween(TheaterMusic2, 0f);
                    break;
                case TheaterType.CollectionTheater3:
                    setMusicPlayerWithiTween(TheaterMusic3, 0f);
                    break;
            }
        }
        // The Spine tracks are cleared after one second and the delegate runs after two, both
        // later than the fade-outs started above.
        StartCoroutine(resetSpinerAni());
        if (onTheaterFinishDelegate != null)
        {
            StartCoroutine(RunOnTheaterFinishDelay(2f));
        }
    }

    /// <summary>
    /// Resets track 0 on all eight clips with an empty animation name.
    /// </summary>
    IEnumerator resetSpinerAni()
    {
        yield return new WaitForSeconds(1f);
        playEnterTheaterClip1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playEnterTheaterClip2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playEnterTheaterClip3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playEnterTheaterClip4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playEnterTheaterClip5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playCollectionTheater1Clip1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playCollectionTheater2Clip1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
        playCollectionTheater3Clip1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, string.Empty, false);
    }

    /// <summary>
    /// The null check is repeated because the delegate can change during the wait. It is cleared
    /// afterwards, so one assignment fires once.
    /// </summary>
    public IEnumerator RunOnTheaterFinishDelay(float time)
    {
        yield return new WaitForSeconds(time);
        if (onTheaterFinishDelegate != null)
        {
            onTheaterFinishDelegate.Invoke();
        }
        onTheaterFinishDelegate = null;
    }

    /// <summary>
    /// The source most recently passed to setMusicPlayerWithiTween; updateMusicPlayerVolume writes
    /// to it.
    /// </summary>
    private AudioSource musicPlayer = null;
    /// <summary>
    /// Tweens linearly from the source's current volume to targetVolume over 1.5 seconds, and
    /// iTween reports each step by calling updateMusicPlayerVolume on this object. Because the
    /// target is kept in one field, starting a second fade sends the updates of any running one to
    /// the new source.
    /// </summary>
    public void setMusicPlayerWithiTween(AudioSource musicPlayer, float targetVolume)
    {
        this.musicPlayer = musicPlayer;
        Hashtable ht = new Hashtable();
        ht.Add("from", musicPlayer.volume);
        ht.Add("to", targetVolume);
        ht.Add("time", 1.5f);
        ht.Add("easetype", "linear");
        ht.Add("onupdate", "updateMusicPlayerVolume");
        ht.Add("onupdatetarget", gameObject);
        iTween.ValueTo(gameObject, ht);
    }

    public void updateMusicPlayerVolume(float newVolume)
    {
        musicPlayer.volume = newVolume;
    }


}

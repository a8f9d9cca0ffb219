/*
 * Runs the level-selection map scene. On start it sets up platform, audio, input and the level
 * markers, then either plays the first-launch intro or shows everything at once. The intro has the
 * fish swim in, the logo and buttons fade in, and a tap-to-start prompt appear. On later entries
 * the camera is centred on the current mode's level. A tap during the intro calls onGoLevels,
 * which sends the big fish toward the first level while the camera's x follows it for two seconds,
 * then hands control to the scrolling camera. The flags acceptInput, enterLevels and
 * letCameraFollowFish gate input and this handoff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

public class NewLevelUIController : MonoBehaviour {
    public Camera mainCamera;
    public GameObject levelsContainer;
    public static NewLevelUIController instance;
    public OnCenterScrollView scrollView;

    public List<GameObject> levels;
    public FadeAni turnLeft;
    public FadeAni turnRight;
    /// <summary>
    /// While false, Update skips touch polling and the Back key; set by waitFish after the intro,
    /// or directly on later entries.
    /// </summary>
    public bool acceptInput;
    /// <summary>
    /// Once true, taps no longer call onGoLevels and logoAniBeginDelay does not show the
    /// tap-to-start prompt.
    /// </summary>
    public bool enterLevels;
    public bool canBeginSelectLevel;
    public InputHelper inputHelper = new InputHelper();
    public GameObject bigFish;
    public GameObject smallFish;
    public GameObject WaterRipples;
    public GameObject waterRipplesPref;
    /// <summary>
    /// Indexed 0, 1, 2 for easy, common and hard in onModeSelect; goLevelsUI aims the big fish at
    /// index 0.
    /// </summary>
    public List<Transform> levelsFishPositions;
    public GameObject globalAudio;
    public FadeAni gdzj;
    public GameObject settingBtn;
    public GameObject shopBtn;
    public GameObject gamecenterBtn;
    public GameObject paperBoatBtn;
    public FishController fishController;
    public List<LevelDegree> levelDegrees;
    public ScrollCamera scrollCamera;
    public WeatherController weatherController;
    public GameObject logoAniCn;
    public GameObject logoAniEn;
    public GameObject logoAniCnT;
    public GameObject logoAniCnZL;
    public List<FadeAni> tapToStartEles;
    public Theater theater;
    public GameObject gesture;
    public Sprite buttonGift;
    public Sprite gpAch;
    public Settings settings;
    public Store store;
    public List<FadeAni> askQuitDialogEles;
    /// <summary>
    /// While true, asynCameraAndFish copies the big fish's x to the camera each frame.
    /// </summary>
    public bool letCameraFollowFish;
    /// <summary>
    /// Static, so it keeps its value when the scene is loaded again; the first Start clears it, and
    /// only that entry plays the intro.
    /// </summary>
    public static bool isFirstEnter = true;

    // Use this for initialization
    void Start () {

        // Official-platform builds force Chinese and swap the shop icon for the gift sprite.
        if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.Official)
        {
            LanguageSupport.setSystemLanguage("chinese");
            shopBtn.GetComponent<Image>().sprite = buttonGift;
        }

        GameAnalytics.instance.init();

        Application.targetFrameRate = 60;

        instance = this;

        GameConfig.initConfig();
        // Touch callbacks are wired here, before Update starts polling inputHelper.
        initInput();

        scrollCamera.onScrollCameraCenterTo = onCenterToDegree;
       

        PlatformInterfaces.instance.register();

        GameDataManager.instance.initIAPPrice();
        GameDataManager.instance.updateIAPPrice();

        initGlobalAudio();
        

        RemoteConfig remoteConfig = RemoteConfig.instance;

        // Each marker's launch callbacks turn camera scrolling off for the animation and back on
        // when it finishes.
        foreach (LevelDegree levelDegree in levelDegrees)
        {
            levelDegree.onLaunchAniBegin = onLevelLaunchAniBegin;
            levelDegree.onLaunchAniFinish = onLevelLaunchAniFinish;
            levelDegree.generateLevelPre();
        }

        if (isFirstEnter)
        {
            isFirstEnter = false;

            // show ui
            beginUIAni();
            // setWeather
            setWeather();
        }
        else
        {
            // Later entry: the logo shows with no delay and the input flags are set directly,
            // skipping tap-to-start. Both fish are registered here because asynCameraAndFish,
            // which registers them on first entry, does not run.
            StartCoroutine(showLogoDelay(0f));
            StartCoroutine(centerToLevel());
            mainCamera.GetComponent<ScrollCamera>().setScrollCameraEnable(true);
            acceptInput = true;
            enterLevels = true;
            canBeginSelectLevel = true;
            //fish
            fishController.fishes.Add(bigFish.GetComponent<CustomFish>());
            fishController.fishes.Add(smallFish.GetComponent<CustomFish>());
            // weather
            weatherController.weatherChange();
        }


    }

    public IEnumerator centerToLevel()
    {
        // Waits one frame, so the camera moves after the scene objects' Start methods have run.
        yield return 0;

        // Mode to index: easy 0, common 1, hard 2; any other mode keeps 0. Only the camera's x
        // changes.
        int levelIndex = 0;
        switch (GameData.instance.mode)
        {
            case Map.GameMode.easy:
                levelIndex = 0;
                break;
            case Map.GameMode.common:
                levelIndex = 1;
                break;
            case Map.GameMode.hard:
                levelIndex = 2;
                break;
        }

        Vector3 p = scrollCamera.transform.position;
        p.x = scrollCamera.centerPosition[levelIndex].transform.position.x;
        scrollCamera.transform.position = p;
    }

    public void initGlobalAudio()
    {
        // Creates the audio object only when none exists, so reloading this scene does not make a
        // second one.
        if (GlobalAudio.instance == null)
        {
            GameObject temp = GameObject.Instantiate(globalAudio, Vector3.zero, Quaternion.identity);
            temp.name = "GlobalAudio";
        }
    }

    /// <summary>
    /// Waits 3.5 s, fades out gdzj, then starts the intro UI animation.
    /// </summary>
    public IEnumerator hideGDZJ()
    {
        yield return new WaitForSeconds(3.5f);
        gdzj.fadeout();
        beginUIAni();
    }

    public void beginUIAni()
    {

        // The fish swim in at once; the logo follows after showLogoDelay's default 3.5 s.
        fishDisplay();
        StartCoroutine(showLogoDelay());
    }

    // Update is called once per frame
    void Update () {

        if (!acceptInput)
        {
            return;
        }

        inputHelper.touchInput();

        // Escape is the key Unity reports for the Android Back button.
        if ( Input.GetKeyDown (KeyCode.Escape)) {
            onUserClickBack();
        }

    }

    /// <summary>
    /// Back closes the first open panel in this order: settings about view, settings, store, quit
    /// dialog. If none is open, it shows the quit dialog. Each panel counts as open when its first
    /// element is active, so every list needs at least one element.
    /// </summary>
    public void onUserClickBack()
    {
        if (settings.aboutEles[0].gameObject.active)
        {
            settings.hide();
            return;
        }

        if (settings.enterEles[0].gameObject.active)
        {
            settings.hide();
            return;
        }


        if (store.storeEles[0].gameObject.active)
        {
            store.hide();
            return;
        }

        if (askQuitDialogEles[0].gameObject.active)
        {
            setQuitDialogVisiable(false);
            return;
        }
        else
        {
            setQuitDialogVisiable(true);
        }
    }

    public void setQuitDialogVisiable(bool visiable)
    {
        // Elements are activated before fading in, since a fade on an inactive object would not
        // show.
        if (visiable) {
            foreach (FadeAni fadeAni in askQuitDialogEles)
            {
                fadeAni.gameObject.SetActive(true);
                fadeAni.fadein();
            }
        }
        else
        {
            foreach (FadeAni fadeAni in askQuitDialogEles)
            {
                fadeAni.fadeout();
            }
        }
    }

    public void quitGame()
    {
        Log.i("Application.Quit");
        Application.Quit();
    }

    public void initInput()
    {
        inputHelper.onTouchDown = onUserTouchDown;
        inputHelper.onTouchMove = onUserTouchMove;
        inputHelper.onTouchUp = onUserTouchUp;
    }

    public void onUserTouchDown(Vector3 position)
    {
        // Only the first tap matters here; the move and up handlers do nothing.
        if (!enterLevels)
        {
            onGoLevels();
        }
    }

    public void onGoLevels()
    {
        // Set before anything else so further taps and the pending prompt coroutine see that
        // levels are entered.
        enterLevels = true;

        goLevelsUI();

        weatherController.weather();

        foreach (FadeAni thisFadeAni in tapToStartEles)
        {
            thisFadeAni.fadeout();
        }
    }

    public void setWeather()
    {
        weatherController.randomWeather();
    }

    public void onUserTouchMove(Vector3 position)
    {
    }

    public void onUserTouchUp(Vector3 position)
    {
    }

    public void goLevelsUI()
    {
        letCameraFollowFish = true;
        // Aims 3 units below the first level's fish spot and keeps the big fish's own z. Example:
        // spot (5, 1, 0) and fish z 2 give target (5, -2, 2).
        Vector3 target = levelsFishPositions[0].position;
        target.y -= 3;
        target.z = bigFish.transform.position.z;

        bigFish.GetComponent<CustomFish>().swimTo(target, CustomFish.SwimType.fast);
        StartCoroutine(asynCameraAndFish());
        // One coroutine moves the camera with the fish; the other ends that following after 2 s.
        StartCoroutine(releaseFollowFishCameraDelay());
    }

    public IEnumerator releaseFollowFishCameraDelay()
    {
        yield return new WaitForSeconds(2f);
        letCameraFollowFish = false;
        canBeginSelectLevel = true;

        gestureControl();
    }

    void gestureControl()
    {
        gesture.SetActive(true);
        gesture.GetComponent<FadeAni>().fadein();
        gesture.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);

        // One-shot handler: the first camera scroll fades the hint out and clears the handler. It
        // replaces any handler already set.
        mainCamera.GetComponent<ScrollCamera>().onScrollCameraUpdatePosition = delegate (Vector3 position)
        {
            gesture.GetComponent<FadeAni>().fadeout();
            mainCamera.GetComponent<ScrollCamera>().onScrollCameraUpdatePosition = null;
        };
    }

    public IEnumerator asynCameraAndFish()
    {
        // The flag is checked before each frame, so the camera follows until
        // releaseFollowFishCameraDelay clears it. Then scrolling is re-enabled and both fish are
        // handed to fishController.
        while (letCameraFollowFish)
        {
            yield return 0;

            Vector3 p = mainCamera.transform.position;
            p.x = bigFish.transform.position.x;
            mainCamera.transform.position = p;
        }


        mainCamera.GetComponent<ScrollCamera>().setScrollCameraEnable(true);

        //fish
        fishController.fishes.Add(bigFish.GetComponent<CustomFish>());
        fishController.fishes.Add(smallFish.GetComponent<CustomFish>());
    }

    /// <summary>
    /// Chinese picks logoAniCn on GooglePlay and logoAniCnZL elsewhere; Traditional Chinese picks
    /// logoAniCnT; any other language picks logoAniEn. Start passes 0 to show it at once.
    /// </summary>
    public IEnumerator showLogoDelay(float time = 3.5f)
    {
        yield return new WaitForSeconds(time);

        if (LanguageSupport.getSystemLanguage() == SystemLanguage.Chinese)
        {
            if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.GooglePlay)
            {
                logoAniCn.SetActive(true);
                logoAniCn.GetComponent<FadeAni>().fadein();
            }
            else
            {
                logoAniCnZL.SetActive(true);
                logoAniCnZL.GetComponent<FadeAni>().fadein();
            }
        }
        else if (LanguageSupport.getSystemLanguage() == SystemLanguage.ChineseTraditional)
        {
            logoAniCnT.SetActive(true);
            logoAniCnT.GetComponent<FadeAni>().fadein();
        }
        else
        {
            logoAniEn.SetActive(true);
            logoAniEn.GetComponent<FadeAni>().fadein();
        }

        WaterRipples.SetActive(true);
        settingBtn.GetComponent<FadeAni>().fadein();
        shopBtn.GetComponent<FadeAni>().fadein();

        // The achievements button shows, with the gpAch sprite at native size, only on GooglePlay;
        // otherwise it is hidden.
        if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.GooglePlay)
        {
            gamecenterBtn.gameObject.GetComponent<Image>().sprite = gpAch;
            gamecenterBtn.gameObject.GetComponent<Image>().SetNativeSize();
            gamecenterBtn.GetComponent<FadeAni>().fadein();
        }
        else
        {
            gamecenterBtn.gameObject.SetActive(false);
        }

        paperBoatBtn.GetComponent<FadeAni>().fadein();

        StartCoroutine(logoAniBeginDelay());
    }

    public IEnumerator logoAniBeginDelay()
    {
        yield return new WaitForSeconds(1.75f);

        // The prompt appears only if the player has not already tapped during the 1.75 s wait.
        if (!enterLevels)
        {
            foreach (FadeAni thisFadeAni in tapToStartEles)
            {
                thisFadeAni.gameObject.SetActive(true);
                thisFadeAni.fadein();
            }
        }
    }

    public void fishDisplay()
    {

        // The big fish swims to the origin and the small fish to (-2, 2); each keeps its own z.
        Vector3 target = Vector3.zero;
        target.z = bigFish.transform.position.z;
        bigFish.GetComponent<CustomFish>().swimTo(target, CustomFish.SwimType.common);

        Vector3 target2 = new Vector3(-2, 2, 0);
        target2.z = smallFish.transform.position.z;

        smallFish.GetComponent<CustomFish>().swimTo(target2, CustomFish.SwimType.common);

        StartCoroutine(waitFish());

    }

    public IEnumerator waitFish()
    {
        // After 5 s the big fish makes one ripple, input opens, and both fish keep making ripples
        // from then on.
        yield return new WaitForSeconds(5);
        bigFish.GetComponent<CustomFish>().makeWaterRipples();
        acceptInput = true;

        bigFish.GetComponent<CustomFish>().needMakeWaterRipples = true;
        smallFish.GetComponent<CustomFish>().needMakeWaterRipples = true;
    }


    
    /// <summary>
    /// Keeps the marker that is the parent of the centred transform and closes all others. So the
    /// transform passed in must be a direct child of a LevelDegree, or every marker closes.
    /// </summary>
    public void onCenterToDegree(Transform transform)
    {
        foreach (LevelDegree levelDegree in levelDegrees)
        {
            if (levelDegree.transform != transform.parent)
            {
                levelDegree.close();
            }
        }
    }
    

    public void onBeginGame()
    {
        weatherController.reset();
    }

    public void readAchievements()
    {
        PlatformInterfaces.instance.readAchievements();
    }

    public void onModeSelect(Map.GameMode mode)
    {
        // Hides the swipe hint if the player picks a mode before scrolling.
        if (gesture.active)
        {
            gesture.GetComponent<FadeAni>().fadeout();
        }

        ScrollCamera scrollCamera = mainCamera.GetComponent<ScrollCamera>();

        Vector3 p = Vector3.zero;

        // A mode outside the three cases leaves p at zero, centring the camera on x = 0. Only p.x
        // is passed to centerTo.
        switch (mode)
        {
            case Map.GameMode.easy:
                p = levelsFishPositions[0].transform.position;
                break;
            case Map.GameMode.common:
                p = levelsFishPositions[1].transform.position;
                break;
            case Map.GameMode.hard:
                p = levelsFishPositions[2].transform.position;
                break;
        }

        p.y -= 4;


        scrollCamera.centerTo(p.x, 15f);

        // Every marker whose mode differs from the chosen one is closed.
        foreach (LevelDegree levelDegree in levelDegrees)
        {
            if (levelDegree.mode != mode)
            {
                levelDegree.close();
            }
        }
    }

    public void onLevelLaunchAniBegin()
    {
        // Scrolling is off during a level's launch animation and turned back on by
        // onLevelLaunchAniFinish.
        mainCamera.GetComponent<ScrollCamera>().setScrollCameraEnable(false);
    }

    public void onLevelLaunchAniFinish()
    {
        mainCamera.GetComponent<ScrollCamera>().setScrollCameraEnable(true);
    }
}

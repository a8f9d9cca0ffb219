/*
 * Runs the in-level UI. It shows and hides the groups of FadeAni elements that make up each dialog
 * (menu, replay, quit, fail, back, toast) and keeps one shared dark background behind whichever
 * dialogs are open. It also passes button presses on to the game controller, loader, store, ads
 * and audio. Undo requests go through back(), which picks a path by release platform. Each path
 * spends a free allowance, a temporary counter or stored backs, or else opens a dialog that offers
 * a video ad or the shop.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUIController : MonoBehaviour {

    /// <summary>
    /// Set only in Start, so it stays null until this component's Start has run; code that runs in
    /// Awake or in an earlier Start can't use it yet.
    /// </summary>
    public static GameUIController instance = null;
    public Canvas canvas;
    public GameObject btnReturnToEditor;
    public GameObject btnMainScene;
    public GameObject userWrongStepDialog;
    public Text levelTitle;
    public GameObject shopObj;
    public GameObject buyHintDialog;
    public GameObject toastObj;
    public HintDialogUI hintDialogUI;
    public GameObject menu;
    public GameObject btnReplay;
    public GameObject btnGotoLevels;
    public GameObject btnRecordRedPoint;
    public FadeAni blackDialogBg;
    public List<FadeAni> failUIEle;
    public List<FadeAni> backDialogUIEle;
    public List<FadeAni> backNewDialogUIEle;
    public List<FadeAni> toastUIEle;
    public List<FadeAni> askQuiteEle;
    public List<FadeAni> askReplayEle;
    public List<FadeAni> askMenuEle;
    public List<FadeAni> askNewWordEles;
    public GameObject perfectUI;
    public Image soundOffIcon;
    public Image musicOffIcon;
    public Text backInfoInBackNewDialog;
    /// <summary>
    /// Written only by setFailUIStatus. While it is true, hint clicks are ignored, and replay or a
    /// successful undo closes the fail UI.
    /// </summary>
    public bool isFailUIVisiable = false;
    public Text textInBackDialog;
    /// <summary>
    /// Holds the volumes saved by stashVolume before a rewarded video and put back by resumeVolume.
    /// Each value is saved and restored only while its matching music or sound setting is on.
    /// </summary>
    float tempGameMusicPlayerVolume = 0.0f;
    float tempWeatherSoundPlayerVolume = 0.0f;
    void Start() {
        instance = this;
        // The return-to-editor button appears only when the level was started from the map editor.
        if (GameData.instance.isEditorMode) {
            btnReturnToEditor.SetActive (true);
        } else {
            btnReturnToEditor.SetActive (false);
        }
        // The title is "·", then the mode's level name, then "-", then the level number; for
        // example, level 12 of a mode named X gives "·X-12".
        levelTitle.text = "·" +LevelDegree.toLevelName(GameData.instance.mode) + "-" + GameData.instance.level;
        // On the Google Play build, the interstitial check runs 1.25 seconds after the scene
        // starts.
        if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.GooglePlay) {
            StartCoroutine(showIADDelay(1.25f));
        }
    }

    /// <summary>
    /// Passes false to fadein and fadeout, as the toast and fail groups do, and leaves the dark
    /// background untouched.
    /// </summary>
    public void setAskNewWordVisiable(bool visiable) {
        if (visiable) {
            foreach (FadeAni ele in this.askNewWordEles) {
                ele.gameObject.SetActive (true);
                ele.fadein (false);
            }
        } else {
            foreach (FadeAni ele in this.askNewWordEles) {
                ele.fadeout (false);
            }
        }
    }

    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            // 按返回键或者菜单键时的响应
            if (this.askMenuEle [0].gameObject.active) {
                this.setAskMenuDialog (false);
            } else {
                this.setAskMenuDialog (true);
            }
        }
    }
        
    /// <summary>
    /// Restores what the editor needs before its scene loads: the map string from the game data and
    /// the item operations from the editor's backups. The editor then reopens with the map that was
    /// being played.
    /// </summary>
    public void returnToEditor() {
        EditorManager.mapString = GameData.instance.mapData;
        ItemManager.itemOperations = EditorData.itemOperationsBackup;
        ItemManager.itemOperationsCount = EditorData.itemOperationsCountBackup;
        SceneManager.LoadScene ("map_editor");
    }

    /// <summary>
    /// The hint dialog opens, and the analytics event is sent, only when no fail UI is up and
    /// neither Flower animation is running.
    /// </summary>
    public void onHintBtnClick() {
        if (isFailUIVisiable) {
            return;
        }
        if (Flower.isAniRunning () || Flower.isBackAniRunning ()) {
            return;
        }
        this.hintDialogUI.setVisiable(true);
        GameAnalytics.instance.customEvent ("ClickGameHintBtn");
    }

    /// <summary>
    /// Refreshes the sound and music icons on both show and hide; refreshSoundItem also sets the
    /// game audio volume to match the setting.
    /// </summary>
    public void setAskMenuDialog(bool visiable) {
        if (visiable) {
            foreach (FadeAni ele in this.askMenuEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            this.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in this.askMenuEle) {
                ele.fadeout (true);
            }
            this.setDialogBlackBg (false);
        }
        this.refreshSoundItem ();
        this.refreshMusicItem ();
    }

    public void setAskReplayDialog(bool visiable) {
        if (visiable) {
            foreach (FadeAni ele in this.askReplayEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            this.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in this.askReplayEle) {
                ele.fadeout (true);
            }
            this.setDialogBlackBg (false);
        }
    }

    /// <summary>
    /// Closes the fail UI first and resets the weather. The replay counts toward the interstitial
    /// threshold only when the level is not in the lack state. Loading then reloads the level.
    /// </summary>
    public void replay() {
        if (isFailUIVisiable) {
            this.setFailUIStatus (false);
        }
        GameContrlloer.instance.weatherController.reset ();
        if (!GameContrlloer.instance.isLack) {
            GameContrlloer.replayWithoutLackCount++;
        }
        Loading.instance.replay ();
    }

    /// <summary>
    /// Ads are disabled when the condition is 0 or less, and no ad is shown in the lack state. For
    /// example, with condition 3, lackCount 1 and replayWithoutLackCount 2, the sum of 3 reaches
    /// the threshold. If an interstitial is loaded, it plays and both counters reset to 0;
    /// otherwise the counters stay and the check runs again on the next level start.
    /// </summary>
    public IEnumerator showIADDelay(float delayTime) {
        yield return new WaitForSeconds (delayTime);
        int adsCondition = PlatformInterfaces.instance.getIADOnGameFailCondition (); 
        Log.i ("getIADOnGameFailCondition:" + adsCondition);
        if (!GameContrlloer.instance.isLack) {
            if (adsCondition > 0) {
                int count = GameContrlloer.lackCount + GameContrlloer.replayWithoutLackCount;
                if (count >= adsCondition) {
                    if (MoPubAdsManager.instance.isInterstitialValid (AdsHelper.IADOnGameReplay)) {
                        MoPubAdsManager.instance.interstitialAds (AdsHelper.IADOnGameReplay);
                        GameContrlloer.lackCount = GameContrlloer.replayWithoutLackCount = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignored while a Flower animation runs or the previous undo is still unfinished. With no
    /// recorded operations it only shows a toast. The Chinese Android release always opens the
    /// stored-backs dialog; every other platform, including Google Play, uses backOniOS.
    /// </summary>
    public void back() {
        if (Flower.isAniRunning () || Flower.isBackAniRunning () || !GameContrlloer.instance.isBackFinish) {
            return;
        }
        if (GameContrlloer.instance.userOperationInfos.Count <= 0) {
            toast (Language.game_dialog_no_operation);
        } else if (GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.Chinese) {
            this.backOnChineseAndroid ();
        } else {
            this.backOniOS ();
        }
    }

    /// <summary>
    /// Tries three sources in order: free undo (demo build or isGameBackValid), then one of the
    /// temporary backs earned from videos, then the back dialog that offers a video. The temporary
    /// count drops only after the undo has been done.
    /// </summary>
    public void backOniOS() {
        GameAnalytics.instance.customEvent ("ClickGameBackBtn");
        if (GameConfig.demo || GameDataManager.instance.isGameBackValid()) {
            GameAnalytics.instance.customEvent ("UseGameBack");
            GameContrlloer.instance.back ();
            if (isFailUIVisiable) {
                this.setFailUIStatus (false);
            }
        } else if (GameContrlloer.instance.userTempBackCount > 0){
            GameAnalytics.instance.customEvent ("UseGameBack");
            GameContrlloer.instance.back ();
            if (isFailUIVisiable) {
                this.setFailUIStatus (false);
            }
            GameContrlloer.instance.userTempBackCount--;
        } else {
            this.setBackDialog (true);
        }
    }

    /// <summary>
    /// This path never undoes directly; the player always sees the dialog with the stored back
    /// count first.
    /// </summary>
    public void backOnChineseAndroid() {
        this.setBackNewDialog (true);
    }

    public void setUserWrongStepDialogVisiable(bool visiable) {
        userWrongStepDialog.SetActive (visiable);
    }

    public void setAskQuiteDialog(bool visiable) {
        if (visiable) {
            foreach (FadeAni ele in this.askQuiteEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            this.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in this.askQuiteEle) {
                ele.fadeout (true);
            }
            this.setDialogBlackBg (false);
        }
    }

    /// <summary>
    /// Switches back to the common game music only when GlobalAudio exists and music is enabled.
    /// </summary>
    public void gotoSeclevel() {
        GameContrlloer.instance.weatherController.reset ();
        Loading.instance.gotoLevels();
        if (GlobalAudio.instance != null && GameConfig.isMusciValid) {
			GlobalAudio.instance.beginReplaceGameMusic (GlobalAudio.instance.commonGameMusic);

        }
    }

    /// <summary>
    /// Showing and hiding go through the Store component on shopObj, not through SetActive.
    /// </summary>
    public void setShopVisiable(bool visiable) {
        if (visiable) {
            this.shopObj.GetComponent<Store> ().show ();
        } else {
            this.shopObj.GetComponent<Store> ().hide ();
        }
    }

    public void setBuyHintDialogVisiable(bool visiable) {
        this.buyHintDialog.SetActive (visiable);
    }

    /// <summary>
    /// Sets the text, fades the toast group in and starts a coroutine that fades it out two seconds
    /// later.
    /// </summary>
    public void toast(string info) {
        this.toastObj.GetComponent<Text> ().text = info;
        foreach (FadeAni ele in toastUIEle) {
            ele.gameObject.SetActive (true);
            ele.fadein (false);
        }
        StartCoroutine (this.hideToast ());
    }

    public IEnumerator hideToast() {
        yield return new WaitForSeconds(2.0f);
        foreach (FadeAni ele in toastUIEle) {
            ele.fadeout (false);
        }
    }
    public void onMenuClick ()
    {

    }
    /// <summary>
    /// Starting a recording is asynchronous: the platform calls onStartRecord through the delegate,
    /// and that sets the flag and grows the red point. Stopping clears the flag at once and shrinks
    /// the red point to zero.
    /// </summary>
    public void onRecordClick() {
        if (!PlatformInterfaces.instance.isRecordBegin) {
            PlatformInterfaces.instance.onStartRecordDelegate = new Delegates.CommonCallBack(this.onStartRecord);
            PlatformInterfaces.instance.requestRecord ();
        } else {
            PlatformInterfaces.instance.isRecordBegin = false;
            iTween.ScaleTo (this.btnRecordRedPoint, Vector2.zero, 0.5f);
            PlatformInterfaces.instance.stopRecord ();
        }
    }

    public void onStartRecord() {
        PlatformInterfaces.instance.isRecordBegin = true;
        iTween.ScaleTo (this.btnRecordRedPoint, Vector2.one, 0.5f);
    }
     
    /// <summary>
    /// The flag changes together with the elements, so the hint, replay and undo paths see the fail
    /// UI's state immediately.
    /// </summary>
    public void setFailUIStatus(bool visiable) {
        if (visiable) {
            foreach (FadeAni ele in failUIEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (false);
            }
            this.setDialogBlackBg (true);
            isFailUIVisiable = true;
        } else {
            foreach (FadeAni ele in failUIEle) {
                ele.fadeout (false);
            }
            this.setDialogBlackBg (false);
            isFailUIVisiable = false;
        }
    }

    /// <summary>
    /// The video-button label depends on whether a rewarded video for undo is loaded or the
    /// ads-cheat flag is set.
    /// </summary>
    public void setBackDialog(bool visiable) {
        if (visiable) {
            if (MoPubAdsManager.instance.isRewardedVideoValid (AdsHelper.RVADForBack) || (bool)GameConfig.AdsCheat) {
                // 设置按钮1（视频回退）显示文本
                this.textInBackDialog.text = Language.game_dialog_ads_video;
            } else {
                // 设置按钮1（视频回退）显示文本
                this.textInBackDialog.text = Language.game_dialog_no_ads_video;
            }
            foreach (FadeAni ele in backDialogUIEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            this.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in backDialogUIEle) {
                ele.fadeout (true);
            }
            this.setDialogBlackBg (false);
        }
    }

    /// <summary>
    /// The label shows the stored back count from GameDataManager at the moment the dialog opens.
    /// </summary>
    public void setBackNewDialog(bool visiable) {
        if (visiable) {
            this.backInfoInBackNewDialog.text = "剩余" + GameDataManager.instance.getBackCount ()+"个回退";
            foreach (FadeAni ele in this.backNewDialogUIEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            this.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in this.backNewDialogUIEle) {
                ele.fadeout (true);
            }
            this.setDialogBlackBg (false);
        }
    }

    /// <summary>
    /// Used as the Store close callback so the count shown is current after a purchase.
    /// </summary>
    public void refreshBackNewDialog() {
        this.backInfoInBackNewDialog.text = "剩余" + GameDataManager.instance.getBackCount ()+"个回退";
    }

    /// <summary>
    /// Tries three sources in order: free undo, then one stored back (taken away with addBack(-1)
    /// after the undo), then the store with a refresh callback. On success the dialog closes before
    /// the fail UI.
    /// </summary>
    public void useBackInBackNewDialog() {
        GameAnalytics.instance.customEvent ("ClickGameBackBtn");
        if (GameConfig.demo || GameDataManager.instance.isGameBackValid()) {
            GameAnalytics.instance.customEvent ("UseGameBack");
            GameContrlloer.instance.back ();
            this.setBackNewDialog (false);
            if (isFailUIVisiable) {
                this.setFailUIStatus (false);
            }
        } else {
            if (GameDataManager.instance.getBackCount () > 0) {
                GameAnalytics.instance.customEvent ("UseGameBack");
                GameContrlloer.instance.back ();
                this.setBackNewDialog (false);
                if (isFailUIVisiable) {
                    this.setFailUIStatus (false);
                }
                GameDataManager.instance.addBack (-1);
            } else {
                this.setShopVisiable (true);
                this.shopObj.GetComponent<Store> ().onStoreClose = new Store.OnStoreClose (this.refreshBackNewDialog);
            }
        }
    }

    public void showShopInBackInBackNewDialog() {
        this.setShopVisiable (true);
        this.shopObj.GetComponent<Store> ().onStoreClose = new Store.OnStoreClose (this.refreshBackNewDialog);
    }

    /// <summary>
    /// With the ads-cheat flag, the reward is given at once. Otherwise it is given only when a
    /// rewarded video is ready: audio is muted, and giveFreeBack runs when the ad finishes. If no
    /// video is ready, nothing happens.
    /// </summary>
    public void watchVideoAdForFreeBack() {
        if ((bool)GameConfig.AdsCheat) {
            this.giveFreeBack ();
        } else {
            if (MoPubAdsManager.instance.isRewardedVideoValid (AdsHelper.RVADForBack)) {
                MoPubAdsManager.instance.rewardedVideo (AdsHelper.RVADForBack, new MoPubAdsManager.OnMopubAdsFinish (this.giveFreeBack));
                GameAnalytics.instance.customEvent ("WatchRewardVideoFor3Backs");
                this.stashVolume();
            }
        }
    }

    public void stashVolume() {
        if (GameConfig.isMusciValid) {
            this.tempGameMusicPlayerVolume = GlobalAudio.instance.gameMusicPlayer.volume;
            GlobalAudio.instance.gameMusicPlayer.volume = 0.0f;
        }
        if (GameConfig.isSoundValid) {
            this.tempWeatherSoundPlayerVolume = GlobalAudio.instance.weatherSoundPlayer.volume;
            GlobalAudio.instance.weatherSoundPlayer.volume = 0.0f;
        }
    }

    public void resumeVolume() {
        if (GameConfig.isMusciValid) {
            GlobalAudio.instance.gameMusicPlayer.volume = this.tempGameMusicPlayerVolume;
        }
        if (GameConfig.isSoundValid) {
            GlobalAudio.instance.weatherSoundPlayer.volume = this.tempWeatherSoundPlayerVolume;
        }
    }

    /// <summary>
    /// On the backOniOS path with free undo unavailable, this works out as follows: the counter
    /// goes from 0 to 3, back() spends one on the undo, and 2 remain. If there are no recorded
    /// operations, back() only shows a toast and all 3 remain.
    /// </summary>
    public void giveFreeBack() {
        GameContrlloer.instance.userTempBackCount += 3;
        setBackDialog (false);
        this.back ();
        this.resumeVolume ();
    }

    /// <summary>
    /// Showing fades in only when the background is inactive, so opening a second dialog does not
    /// restart the fade. Hiding is skipped while the first element of any group listed below still
    /// reports visible. For example, closing the back dialog while the fail UI is up keeps the
    /// background.
    /// </summary>
    public void setDialogBlackBg(bool visiable) {
        if (visiable) {
            if (!this.blackDialogBg.gameObject.active) {
                this.blackDialogBg.gameObject.SetActive (true);
                this.blackDialogBg.fadein (false);
            }
        } else {
            if (this.failUIEle [0].objVisiable || this.backDialogUIEle [0].objVisiable || 
                this.backNewDialogUIEle[0].objVisiable || this.askQuiteEle[0].objVisiable || 
                this.askReplayEle[0].objVisiable || this.hintDialogUI.hintDialogEle[0].objVisiable) {
                return;
            }
            this.blackDialogBg.fadeout (false);
        }
    }

    /// <summary>
    /// Plays the "show" state on the perfect UI's Animator right after activating it.
    /// </summary>
    public void showWinDialog() {
        perfectUI.SetActive (true);
        perfectUI.GetComponent<Animator> ().Play ("show");
    }

    /// <summary>
    /// Flips the stored music setting, lets GlobalAudio update its players, then updates the off
    /// icon.
    /// </summary>
    public void onMusicConfigClick() {
        GameConfig.setMusicStatus (!GameConfig.isMusciValid);
        GlobalAudio.instance.updatePlayerStatus ();
        this.refreshMusicItem ();
    }

    public void refreshMusicItem() {
        if (GameConfig.isMusciValid) {
            this.musicOffIcon.gameObject.SetActive (false);
        } else {
            this.musicOffIcon.gameObject.SetActive (true);
        }
    }

    public void onSoundConfigClick() {
        GameConfig.setSoundStatus (!GameConfig.isSoundValid);
        GlobalAudio.instance.updatePlayerStatus ();
        this.refreshSoundItem ();
    }

    /// <summary>
    /// Does more than update the icon: it also switches GameAudioManager between its common volume
    /// and silence.
    /// </summary>
    public void refreshSoundItem() {
        if (GameConfig.isSoundValid) {
            GameAudioManager.instance.commonVolume ();
            this.soundOffIcon.gameObject.SetActive (false);
        } else {
            GameAudioManager.instance.quiet ();
            this.soundOffIcon.gameObject.SetActive (true);
        }

    }
}

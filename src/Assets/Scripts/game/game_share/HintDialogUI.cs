/*
 * Drives the hint dialog, which shows how many hints remain, spends a hint, opens the store, or
 * grants a hint after a rewarded video. Display state comes from GameDataManager through
 * updateHintCount and updateHintAdsCount. Both methods run whenever the dialog opens, a hint is
 * earned, or the store closes. Hints are unlimited in demo mode or while isInfHintValid is true.
 * Otherwise the stored count gates use, and an empty count sends the player to the store.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintDialogUI : MonoBehaviour {
    public Text gameHintRest;
    public List<FadeAni> hintDialogEle;
    public Sprite useBtnBgValid;
    public Sprite useBtnBgInvalid;
    public Image useBtnBg;
    public Text adsInfo;
	// Use this for initialization
	void Start () {
        
    }

    void OnEnable() {
    }

    /// <summary>
    /// Unlimited mode always shows the valid button. With a finite count, the button is valid only
    /// above zero, so a count of 0 shows the invalid sprite.
    /// </summary>
    public void updateHintCount() {
        if (GameConfig.demo || GameDataManager.instance.isInfHintValid()) {
            this.gameHintRest.text = Language.unlimited_tips;
            this.useBtnBg.sprite = this.useBtnBgValid;
        } else {
            this.gameHintRest.text = string.Format(Language.store_tips_remain, GameDataManager.instance.getHintCount());
            if (GameDataManager.instance.getHintCount() > 0) {
                this.useBtnBg.sprite = this.useBtnBgValid;
            } else {
                this.useBtnBg.sprite = this.useBtnBgInvalid;
            }
        }
    }

    /// <summary>
    /// Checks video availability first, then whether the player may still watch for a free hint. An
    /// empty label means both checks passed.
    /// </summary>
    public void updateHintAdsCount() {
        if (!MoPubAdsManager.instance.isRewardedVideoValid (AdsHelper.RVADForHint)) {
            this.adsInfo.text = Language.no_ads;
            return;
        }
        if (!GameDataManager.instance.canWatchAdsForFreeHint ()) {
            this.adsInfo.text = Language.no_ads_count;
            return;
        }
        this.adsInfo.text = string.Empty;
    }

    public void showShop() {
        GameUIController.instance.setShopVisiable (true);
        // Hooks the store's close callback so the count shown here refreshes after any purchase
        // made in the store.
        GameUIController.instance.shopObj.GetComponent<Store>().onStoreClose = new Store.OnStoreClose (this.onStoreClose);
    }

    public void onStoreClose() {
        this.updateHintCount ();
    }

    /// <summary>
    /// iapId is not used. Any successful purchase just refreshes the count.
    /// </summary>
    public void onBuySuccess(string iapId) {
        this.updateHintCount ();
    }

    public void useHint() {
        // In cheat, demo or unlimited mode the hint runs without touching the stored count.
        if ((bool)GameConfig.HintCheat || GameConfig.demo || GameDataManager.instance.isInfHintValid()) {
            GameAnalytics.instance.customEvent("UseGameHint");
            GameContrlloer.instance.hint ();
            this.setVisiable (false);
        } else {
            if (GameDataManager.instance.getHintCount () > 0) {
                GameAnalytics.instance.customEvent("UseGameHint");
                GameContrlloer.instance.hint ();
                // One hint is spent only after GameContrlloer.hint has been called.
                GameDataManager.instance.addHint (-1);
                this.setVisiable (false);
            } else {
                GameUIController.instance.setShopVisiable (true);
                GameUIController.instance.shopObj.GetComponent<Store>().onStoreClose = new Store.OnStoreClose (this.onStoreClose);
            }
        }
    }

    public void setVisiable(bool visiable) {
        if (visiable) {
            // Both labels are refreshed before fading in, so the dialog opens with current values.
            this.updateHintCount();
            this.updateHintAdsCount ();
            foreach (FadeAni ele in this.hintDialogEle) {
                ele.gameObject.SetActive (true);
                ele.fadein (true);
            }
            GameUIController.instance.setDialogBlackBg (true);
        } else {
            foreach (FadeAni ele in this.hintDialogEle) {
                ele.fadeout (true);
            }
            GameUIController.instance.setDialogBlackBg (false);
        }
    }

    public void adsForFreeHint() {
        if (GameConfig.AdsCheat) {
            if (!GameDataManager.instance.canWatchAdsForFreeHint ()) {
                return;
            }
            // The cheat path skips the video and grants the hint immediately, but it still counts
            // against the watch allowance.
            GameDataManager.instance.addWatchAdsForFreeHintCount (1);
            this.onAdsForFreeHintFinish ();
        } else {
            if (!MoPubAdsManager.instance.isRewardedVideoValid (AdsHelper.RVADForHint) || !GameDataManager.instance.canWatchAdsForFreeHint ()) {
                return;
            }
            MoPubAdsManager.instance.rewardedVideo (AdsHelper.RVADForHint, new MoPubAdsManager.OnMopubAdsFinish (this.onAdsForFreeHintFinish));
            // The watch is counted right after the video starts, not in the finish callback. The
            // hint itself is added only when onAdsForFreeHintFinish runs.
            GameDataManager.instance.addWatchAdsForFreeHintCount (1);
        }
    }

    /// <summary>
    /// Grants exactly one hint, then refreshes both labels. The ads label reflects the watch count
    /// that was already incremented.
    /// </summary>
    public void onAdsForFreeHintFinish() {
        GameDataManager.instance.addHint (1);
        this.updateHintCount ();
        this.updateHintAdsCount ();
    }
}

/*
 * Runs the store panel. Depending on GameConfig.androidReleasePlatform, hints and backs are
 * granted either by rewarded video ads or by in-app purchases through PlatformInterfaces, and
 * GameConfig.IAPCheat can bypass the purchase. Success callbacks update GameDataManager, re-run
 * initLanguage so counts and labels match the new state, and usually show a toast. onBuySuccess is
 * a one-shot listener cleared after a successful purchase, while onStoreClose fires on every hide.
 * On the Chinese release a polling coroutine keeps the unavailable-ad overlays in step with video
 * availability.
 */
using zenreza.MiraVex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Store : MonoBehaviour, MultipleLanguageUI {
    public delegate void OnStoreClose();
    public OnStoreClose onStoreClose;
    public delegate void OnBuySuccess(string iapId);
    public OnBuySuccess onBuySuccess;

    public GameObject rewardVideoBtn;
    public GameObject removeAdsBtn;

    public Text toast;
    public List<FadeAni> storeEles;

    public Text title;
    public Text info;
    public Text buy1;
    public Text price1;
    public Text buy2;
    public Text price2;
    public Text buy3;
    public Text price3;
    public Text buy4;
    public Text price4;
    public Text restoreText;
    public Text countText;
    public Text shareText;
    public GameObject rewardedVideoBtnInHintItem;
    public GameObject rewardedVideoBtnInBackItem;

    public GameObject hintItemInvalidStatusImg;
    public GameObject backItemInvalidStatusImg;

    public void show() {
        this.gameObject.SetActive(true);
        foreach (var item in storeEles) {
            item.gameObject.SetActive(true);
            item.fadein();
        }
        initLanguage();
    }

    /// <summary>
    /// Only the Chinese Android release polls ad availability. The coroutine stops when this
    /// GameObject is deactivated or destroyed.
    /// </summary>
    void Start() {
		if(GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.Chinese){
            StartCoroutine(checkAdsStatus());
        }
    }

    /// <summary>
    /// Remembers the count requested in buyHint across the asynchronous purchase, so buyHintSuccess
    /// adds that many hints and reports the matching IAP id.
    /// </summary>
    private int buyHintCount;
	public IEnumerator checkAdsStatus(){
	    while(true){
	        // Checks once a second, indefinitely. Each check shows the overlay on the hint or back
	        // item while no rewarded video of that kind is ready.
	        yield return new WaitForSeconds(1);
	        if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForHint)){
	            hintItemInvalidStatusImg.SetActive(false);
	        }else{
	            hintItemInvalidStatusImg.SetActive(true);
	        }
	        
	        if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForBack)){
	            backItemInvalidStatusImg.SetActive(false);
	        }else{
	            backItemInvalidStatusImg.SetActive(true);
	        }
	    }
	}
    /// <summary>
    /// Only the Chinese Android and Google Play values are handled; any other platform leaves the
    /// texts unchanged.
    /// </summary>
    public void initLanguage() {
		if(GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.Chinese){
			initLanguageOnChineseAndroid();
		}else if(GameConfig.androidReleasePlatform == GameConfig.AndroidReleasePlatform.GooglePlay){
			initLanguageOnGooglePlay();
		}
    }

    private void initLanguageOnIOS() {
        title.text = Language.store;
        if ((GameConfig.demo) || GameDataManager.instance.isInfHintValid()) {
            info.text = Language.unlimited_tips;
        } else {
            info.text = string.Format(Language.store_tips_remain, GameDataManager.instance.getHintCount());
        }

        buy1.text = Language.store_buy_tips_1;
        price1.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.sixhints");
        buy2.text = Language.store_buy_tips_2;
        price2.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.twentyhints");
        buy3.text = Language.unlimited_backs;
        price3.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.back");
        buy4.text = Language.unlimited_tips_unlimited_backs;
        price4.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.presentb");
        restoreText.text = Language.restore;
    }

    public void initLanguageOnChineseAndroid() {
		title.text = Language.present;
		if((GameConfig.demo) || GameDataManager.instance.isInfHintValid()) {
			info.text = Language.unlimited_tips;
		}else{
			// The remain format receives the back count first and the hint count second.
			info.text = string.Format(Language.store_remain, GameDataManager.instance.getBackCount(), GameDataManager.instance.getHintCount());
		}
		
		buy1.text = Language.store_get_tips;
		rewardedVideoBtnInHintItem.SetActive(true);
		if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForHint)){
			hintItemInvalidStatusImg.SetActive(false);
		}else{
			hintItemInvalidStatusImg.SetActive(true);
		}
		
		//将claim back按钮移到claim tips按钮的位置，隐藏原先的claim tip按钮
		buy3.transform.parent.position = buy2.transform.parent.position;
		buy3.text = Language.store_get_backs;
		rewardedVideoBtnInBackItem.SetActive(true);
		if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForBack)){
			backItemInvalidStatusImg.SetActive(false);
		}else{
			backItemInvalidStatusImg.SetActive(true);
		}
		
		// Hides the price labels of the two reward items, plus the second hint item, the combined
		// item and restore, leaving only the hint and back reward items visible.
		price1.gameObject.SetActive(false);
		price3.gameObject.SetActive(false);
		buy2.transform.parent.gameObject.SetActive(false);
		buy4.transform.parent.gameObject.SetActive(false);
		restoreText.transform.parent.gameObject.SetActive (false);
    }
    public void initLanguageOnGooglePlay() {
        title.text = Language.present;
        if ((GameConfig.demo) || GameDataManager.instance.isInfHintValid()) {
            info.text = Language.unlimited_tips;
        } else {
            info.text = string.Format(Language.store_tips_remain, GameDataManager.instance.getHintCount());
        }

        buy1.text = Language.store_buy_tips_1;
        price1.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.sixhints");
        buy2.text = Language.store_buy_tips_2;
        price2.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.twentyhints");
        buy3.text = Language.unlimited_backs;
        price3.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.back");
        buy4.text = Language.unlimited_tips_unlimited_backs;
        price4.text = GameDataManager.instance.getIAPPrice("net.zenreza.paperlotus.googleplay.presentb");
        restoreText.text = Language.restore;
        shareText.text = Language.share_to_get_hint;
        // The share button is only turned on here; onShareGameFinish turns it off once sharing is
        // done.
        if(GameDataManager.instance.needShowShareButton()){
	        shareText.transform.parent.gameObject.SetActive(true);
        }
    }


    public void hide() {
        // The close listener is called before the fade and, unlike onBuySuccess, stays registered
        // afterwards.
        if (onStoreClose != null) {
            onStoreClose();
        }

        foreach (var item in storeEles) {
            item.fadeout();
        }
    }
    /// <summary>
    /// A platform value of 0 routes to the rewarded-video path and any other value to the purchase
    /// path. buyHint and the success callbacks test the same value.
    /// </summary>
    public void buyGameBack() {
		if((int)GameConfig.androidReleasePlatform==0){
			buyGameBackOnChineseAndroid();
		}else{
			buyGameBackOnGooglePlay();
		}
    }
    private void buyGameBackOniOS(){
        toastInfo(Language.buying);
        if (GameConfig.IAPCheat) {
            buyGameBackSuccess();
            return;
        }

        zenreza.MiraVex.PlatformInterfaces.instance.commonPresent("net.zenreza.paperlotus.googleplay.back", buyGameBackSuccess, buyGameBackFail);
    }
    
    private void buyGameBackOnChineseAndroid() {
		// With no video ready nothing happens, and no toast is shown.
		if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForBack)){
			MoPubAdsManager.instance.rewardedVideo(AdsHelper.RVADForBack,buyGameBackSuccess);
		}
		
    }
    private void buyGameBackOnGooglePlay() {
        toastInfo(Language.buying);
        // IAPCheat grants the item at once without contacting the platform store.
        if (GameConfig.IAPCheat) {
            buyGameBackSuccess();
            return;
        }

        zenreza.MiraVex.PlatformInterfaces.instance.commonPresent("net.zenreza.paperlotus.googleplay.back", buyGameBackSuccess, buyGameBackFail);
    }

    public void buyGameBackSuccess() {
		// Shared by both paths. A watched video adds two backs and only refreshes the texts, while
		// a purchase enables unlimited backs and goes through buySuccess for the listener and the
		// toast.
		if((int)GameConfig.androidReleasePlatform==0){
            GameDataManager.instance.addBack(2);
            initLanguage();
        } else {
            GameDataManager.instance.enableGameBack();
            buySuccess("net.zenreza.paperlotus.googleplay.back");
        }
    }

    public void buyGameBackFail() {
        toastInfo(Language.buy_fail);
    }

    public void buyPresentB() {
        toastInfo(Language.buying);
        if (GameConfig.IAPCheat) {
            buyPresentBSuccess();
            return;
        }

        zenreza.MiraVex.PlatformInterfaces.instance.commonPresent("net.zenreza.paperlotus.googleplay.presentb", buyPresentBSuccess, buyPresentBFail);
    }

    /// <summary>
    /// The combined item grants both unlimited hints and unlimited backs.
    /// </summary>
    public void buyPresentBSuccess() {
        GameDataManager.instance.enableInfHint();
        GameDataManager.instance.enableGameBack();
        buySuccess("net.zenreza.paperlotus.googleplay.presentb");
    }

    public void buyPresentBFail() {
        toastInfo(Language.buy_fail);
    }

    public void buyHint(int count) {
		// On the rewarded path the count argument is ignored, and each video grants one hint.
		if((int)GameConfig.androidReleasePlatform==0){
            if(MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForHint)){
                MoPubAdsManager.instance.rewardedVideo(AdsHelper.RVADForHint,buyHintSuccess);
            }
		}else{
			toastInfo(Language.buying);
			buyHintCount = count;
			if (GameConfig.IAPCheat) {
				buyHintSuccess();
				return;
			}
			
			zenreza.MiraVex.PlatformInterfaces.instance.buyHints(buyHintCount, buyHintSuccess, buyHintFail);
		}
    }

    public void buyHintSuccess() {
		// For example, buyHint(20) on the purchase path stores 20, so this adds 20 hints and
		// passes hintCountToIapId(20) to buySuccess.
		if((int)GameConfig.androidReleasePlatform==0){
			GameDataManager.instance.addHint(1);
            initLanguage();
		}else{
			GameDataManager.instance.addHint(buyHintCount);
			buySuccess(PlatformInterfaces.hintCountToIapId(buyHintCount));
		}
    }

    public void buyHintFail() {
        toastInfo(Language.buy_fail);
    }
    public void watchVideoForHint(){
        MoPubAdsManager.instance.rewardedVideo(AdsHelper.RVADForBack,watchVideoForHintSuccess);
    }
    public void watchVideoForHintSuccess() {
        GameDataManager.instance.addHint(1);
    }

    public void buySuccess(string iapId) {
        // The listener is cleared after it fires, so a caller must register again before each
        // purchase it wants to hear about.
        if (onBuySuccess != null) {
            onBuySuccess(iapId);
            onBuySuccess = null;
        }
        initLanguage();
        toastInfo(Language.buy_success);
    }

    public void rewardVideoCheck() {
        if (zenreza.MiraVex.MoPubAdsManager.instance.isRewardedVideoValid(AdsHelper.RVADForBack)) {
            rewardVideoBtn.SetActive(true);
        } else {
            rewardVideoBtn.SetActive(false);
        }
    }

    public void restore() {
        toastInfo(Language.begin_restore);
        // In demo mode only the toast is shown and no restore request is made. No failure callback
        // is passed to restore.
        if (GameConfig.demo) {
            return;
        }
        zenreza.MiraVex.PlatformInterfaces.instance.restore(onRestoreFinish, null);
    }

    public void onRestoreFinish(string id) {
        // Only the back and combined ids grant anything; any other id still refreshes the texts
        // and shows the restore toast.
        switch (id) {
            case "net.zenreza.paperlotus.googleplay.back":
                GameDataManager.instance.enableGameBack();
                break;
            case "net.zenreza.paperlotus.googleplay.presentb":
                GameDataManager.instance.enableGameBack();
                GameDataManager.instance.enableInfHint();

                break;
            default:
                break;
        }
        initLanguage();
        toastInfo(Language.restore_success);
    }

    /// <summary>
    /// Each call starts its own one-second timer before the fade-out.
    /// </summary>
    public void toastInfo(string str) {
        toast.text = str;
        toast.gameObject.SetActive(true);
        toast.GetComponent<FadeAni>().fadein();
        StartCoroutine(hideToast());
    }


    public IEnumerator hideToast() {
        yield return new WaitForSeconds(1);
        toast.GetComponent<FadeAni>().fadeout();
    }

    public void changeLanguage() {
        initLanguage();
    }

    public void shareGame(){
        zenreza.MiraVex.PlatformInterfaces.instance.shareGame(onShareGameFinish);
    }
    /// <summary>
    /// Adds three hints, refreshes the counts, records the share with GameDataManager, hides the
    /// share button and thanks the player.
    /// </summary>
    public void onShareGameFinish(){
        GameDataManager.instance.addHint(3);
        initLanguage();
        GameDataManager.instance.finishGameShare();
        shareText.transform.parent.gameObject.SetActive(false);
        toastInfo(Language.thanks);
    }
}

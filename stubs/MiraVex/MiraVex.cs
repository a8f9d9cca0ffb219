// Stand-in for the zenreza.MiraVex platform layer: billing answers unpaid, no ad is filled, analytics and achievements are logged.
using System.Collections.Generic;
using UnityEngine;

namespace zenreza.MiraVex {
    public class PlatformInterfaces {
        public static PlatformInterfaces instance = new PlatformInterfaces();

        public bool testPaid;
        public bool isRecordBegin;
        public int iadOnGameFailCondition;
        public Delegates.CommonCallBack onStartRecordDelegate;
        public HashSet<string> achievements = new HashSet<string>();

        public static string hintCountToIapId(int count) {
            switch (count) {
                case 6:
                    return "net.zenreza.paperlotus.googleplay.sixhints";
                case 20:
                    return "net.zenreza.paperlotus.googleplay.twentyhints";
                default:
                    return null;
            }
        }

        public void register() {
            Debug.Log("MiraVex: register");
        }

        public void readAchievements() {
            Debug.Log("MiraVex: achievements " + string.Join(",", achievements));
        }

        public void achievement(string id) {
            achievements.Add(id);
            Debug.Log("MiraVex: achievement " + id);
        }

        public void commonPresent(string iapId, Delegates.CommonCallBack onSuccess, Delegates.CommonCallBack onFail) {
            Debug.Log("MiraVex: buy " + iapId + (testPaid ? " paid" : " unpaid"));
            if (testPaid) {
                onSuccess();
            } else {
                onFail();
            }
        }

        public void buyHints(int count, Delegates.CommonCallBack onSuccess, Delegates.CommonCallBack onFail) {
            commonPresent(hintCountToIapId(count), onSuccess, onFail);
        }

        public void restore(Delegates.CallBackWithStr onRestore, Delegates.CommonCallBack onFinish) {
            Debug.Log("MiraVex: restore, nothing to restore");
            if (onFinish != null) {
                onFinish();
            }
        }

        public void requestRecord() {
            Debug.Log("MiraVex: recording starts");
            if (onStartRecordDelegate != null) {
                onStartRecordDelegate();
            }
        }

        public void stopRecord() {
            Debug.Log("MiraVex: recording stops");
        }

        public void shareGame(Delegates.CommonCallBack onFinish) {
            Debug.Log("MiraVex: game shared");
            onFinish();
        }

        public int getIADOnGameFailCondition() {
            return iadOnGameFailCondition;
        }
    }

    public class MoPubAdsManager {
        public delegate void OnMopubAdsFinish();

        public static MoPubAdsManager instance = new MoPubAdsManager();

        public bool testAdFilled;

        public void init() {
            Debug.Log("MoPub: init");
        }

        public bool isInterstitialValid(string adId) {
            return testAdFilled;
        }

        public bool isRewardedVideoValid(string adId) {
            return testAdFilled;
        }

        public void interstitialAds(string adId) {
            if (testAdFilled) {
                Debug.Log("MoPub: interstitial " + adId + " shown");
            }
        }

        public void rewardedVideo(string adId, OnMopubAdsFinish onFinish) {
            if (testAdFilled) {
                Debug.Log("MoPub: rewarded video " + adId + " shown");
                onFinish();
            }
        }
    }

    public class GameAnalytics {
        public static GameAnalytics instance = new GameAnalytics();

        public void init() {
            Debug.Log("Analytics: init");
        }

        public void onGameBegin(Map.GameMode mode, int level) {
            Debug.Log("Analytics: game begin " + mode + " " + level);
        }

        public void onGameFinish(Map.GameMode mode, int level) {
            Debug.Log("Analytics: game finish " + mode + " " + level);
        }

        public void onGameFail(Map.GameMode mode, int level) {
            Debug.Log("Analytics: game fail " + mode + " " + level);
        }

        public void customEvent(string name) {
            Debug.Log("Analytics: " + name);
        }
    }
}

/*
 * Shows and hides the collection overlay for the three collection theaters. Opening centres the
 * scroll view, locks the camera scroll and fades in the base elements. For each theater, words at
 * the indices TheaterDataManager reports as finished go through fadein and the rest through
 * fadein20, after which a play button is shown for each finished theater. Closing reverses these
 * steps with the matching fade-outs and unlocks the camera. A gesture hint appears one second
 * after opening and is faded out by any scroll or play action.
 */
using zenreza.MiraVex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class VerseUI : MonoBehaviour {

    public List<FadeAni> verseUIEles;

    public List<FadeAni> verseWords1;
    public List<FadeAni> verseWords2;
    public List<FadeAni> verseWords3;

    public GameObject verseWordsBox1;
    public GameObject verseWordsBoxPlayBtn1;
    public GameObject verseWordsBoxPlayExplain1;

    public GameObject verseWordsBox2;
    public GameObject verseWordsBoxPlayBtn2;
    public GameObject verseWordsBoxPlayExplain2;

    public GameObject verseWordsBox3;
    public GameObject verseWordsBoxPlayBtn3;
    public GameObject verseWordsBoxPlayExplain3;

    public Theater theater;

    public ScrollCamera scrollCamera;
    public OnCenterScrollView scrollView;

    public GameObject gesture;

    /// <summary>
    /// Indices from TheaterDataManager are used directly as positions in verseWords1 to
    /// verseWords3, so each must be below the count of the matching list.
    /// </summary>
    public void setUIVisiable(bool visiable) {
        if (visiable) {
            // The gesture coroutine starts first but waits one second, so it acts after the
            // fade-ins below have begun.
            StartCoroutine(gestureControlDelay(1));
            scrollView.centerToFirst();
            scrollCamera.setScrollCameraEnable(false);
            foreach (var item in verseUIEles) {
                item.gameObject.SetActive(true);
                item.fadein();
            }

            List<int> finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater1);
            foreach (var item in finishList) {
                var temp = verseWords1[item];
                temp.gameObject.SetActive(true);
                temp.fadein();
            }

            finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater2);
            foreach (var item in finishList) {
                var temp = verseWords2[item];
                temp.gameObject.SetActive(true);
                temp.fadein();
            }

            finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater3);
            foreach (var item in finishList) {
                var temp = verseWords3[item];
                temp.gameObject.SetActive(true);
                temp.fadein();
            }

            // Unfinished entries go through fadein20 instead of fadein, and closing mirrors this
            // with fadeout20.
            List<int> nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater1);
            foreach (var item in nonFinishList) {
                var temp = verseWords1[item];
                temp.gameObject.SetActive(true);
                temp.fadein20();
            }

            nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater2);
            foreach (var item in nonFinishList) {
                var temp = verseWords2[item];
                temp.gameObject.SetActive(true);
                temp.fadein20();
            }

            nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater3);
            foreach (var item in nonFinishList) {
                var temp = verseWords3[item];
                temp.gameObject.SetActive(true);
                temp.fadein20();
            }

            // Runs after the words are shown, so the play buttons and box positions match the
            // current finish state.
            dealPlayBtnAndExplainUI();
        } else {
            // The hint is faded only if active, because it appears a second after opening and may
            // not be showing yet.
            if (gesture.active) {
                gesture.GetComponent<FadeAni>().fadeout();
            }

            scrollCamera.setScrollCameraEnable(true);
            foreach (var item in verseUIEles) {
                item.fadeout();
            }

            // The finish lists are fetched again rather than kept from opening; if they changed in
            // between, the fade-out follows the new lists.
            List<int> finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater1);
            foreach (var item in finishList) {
                verseWords1[item].fadeout();
            }

            finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater2);
            foreach (var item in finishList) {
                verseWords2[item].fadeout();
            }

            finishList = TheaterDataManager.instance.getFinishCollectList(Theater.TheaterType.CollectionTheater3);
            foreach (var item in finishList) {
                verseWords3[item].fadeout();
            }

            List<int> nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater1);
            foreach (var item in nonFinishList) {
                verseWords1[item].fadeout20();
            }

            nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater2);
            foreach (var item in nonFinishList) {
                verseWords2[item].fadeout20();
            }

            nonFinishList = TheaterDataManager.instance.getNonFinishCollectList(Theater.TheaterType.CollectionTheater3);
            foreach (var item in nonFinishList) {
                verseWords3[item].fadeout20();
            }
        }
    }


    private IEnumerator gestureControlDelay(float time) {
        yield return new WaitForSeconds(time);
        // If the overlay was closed during the wait, as tracked by the first element's
        // objVisiable, the hint is not shown. verseUIEles must not be empty.
        if (!verseUIEles[0].objVisiable) {
            yield break;
        }
        gesture.SetActive(true);
        gesture.GetComponent<FadeAni>().fadein();
        // Plays the "animation" clip on track 0 in a loop.
        gesture.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
    }

    /// <summary>
    /// Any scroll movement dismisses the hint; the scroll value itself is not read.
    /// </summary>
    public void onScrollVerseUIMove(Vector2 value) {
        if (gesture.active) {
            gesture.GetComponent<FadeAni>().fadeout();
        }
    }

    public void dealPlayBtnAndExplainUI() {
        // A finished collection, or TheaterAniCheat, shows the play button and explanation and
        // raises the word box to local y 150. Otherwise both are hidden and the box returns to its
        // local origin.
        if (TheaterDataManager.instance.isCollectionFinish(Theater.TheaterType.CollectionTheater1) || GameConfig.TheaterAniCheat) {
            verseWordsBoxPlayBtn1.SetActive(true);
            verseWordsBoxPlayExplain1.SetActive(true);
            verseWordsBox1.transform.localPosition = new Vector3(0, 150, 0);
        } else {
            verseWordsBoxPlayBtn1.SetActive(false);
            verseWordsBoxPlayExplain1.SetActive(false);
            verseWordsBox1.transform.localPosition = Vector3.zero;
        }

        if (TheaterDataManager.instance.isCollectionFinish(Theater.TheaterType.CollectionTheater2) || GameConfig.TheaterAniCheat) {
            verseWordsBoxPlayBtn2.SetActive(true);
            verseWordsBoxPlayExplain2.SetActive(true);
            verseWordsBox2.transform.localPosition = new Vector3(0, 150, 0);
        } else {
            verseWordsBoxPlayBtn2.SetActive(false);
            verseWordsBoxPlayExplain2.SetActive(false);
            verseWordsBox2.transform.localPosition = Vector3.zero;
        }

        if (TheaterDataManager.instance.isCollectionFinish(Theater.TheaterType.CollectionTheater3) || GameConfig.TheaterAniCheat) {
            verseWordsBoxPlayBtn3.SetActive(true);
            verseWordsBoxPlayExplain3.SetActive(true);
            verseWordsBox3.transform.localPosition = new Vector3(0, 150, 0);
        } else {
            verseWordsBoxPlayBtn3.SetActive(false);
            verseWordsBoxPlayExplain3.SetActive(false);
            verseWordsBox3.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// Each play method fades out the hint if it is active, then starts its theater, passing
    /// GameScene.Levels.
    /// </summary>
    public void playEnterAniOnLevels() {
        if (gesture.active) {
            gesture.GetComponent<FadeAni>().fadeout();
        }

        theater.playEnterTheater(GameScene.Levels);
    }

    public void playCollectionTheater1OnLevels() {
        if (gesture.active) {
            gesture.GetComponent<FadeAni>().fadeout();
        }

        theater.playCollectionTheater1(GameScene.Levels);
    }
    public void playCollectionTheater2OnLevels() {
        if (gesture.active) {
            gesture.GetComponent<FadeAni>().fadeout();
        }

        theater.playCollectionTheater2(GameScene.Levels);
    }
    public void playCollectionTheater3OnLevels() {
        if (gesture.active) {
            gesture.GetComponent<FadeAni>().fadeout();
        }

        theater.playCollectionTheater3(GameScene.Levels);
    }


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}

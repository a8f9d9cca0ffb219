/*
 * Plays one flower ring's appear and disappear clips on the aniC, aniD and aniE objects, and hides
 * the ring's "Img" sprites while any clip is running. play sets up each clip so that it calls
 * onAniPartFinish when done, and waitCount counts the clips still running. The last clip to finish
 * deactivates all three clip objects, clears their callbacks, shows or hides the images as
 * imgOnFinish says, and fires onAniFinishDelegate. effect plays the "_e" clip on its own, and only
 * when no play is pending.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the middle ring's animations (clips aniName + "_c" appear, "_d"/"_e" disappear, "_back" reversed);
/// its "Img" children show the sprites from spriteIndex on.
/// </summary>
public class AniMiddle : MonoBehaviour {
    public FlowerAni.FlowerType flowerType;
    public GameObject aniC;
    public GameObject aniD;
    public GameObject aniE;
    public string aniName = "2";
    public int spriteIndex = 2;
    public Delegates.CommonCallBack onAniFinishDelegate;
    int waitCount;
    bool imgOnFinish;

    /// <summary>
    /// Collects children named "Img", or for other children their own "Img" child, in child order;
    /// deeper descendants are not searched.
    /// </summary>
    List<GameObject> imgs() {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            Transform img = child.name == "Img" ? child : child.Find("Img");
            if (img != null) {
                list.Add(img.gameObject);
            }
        }
        return list;
    }

    public void initAniSprite() {
        List<GameObject> list = imgs();
        for (int i = 0; i < list.Count; i++) {
            // Reads a FlowerAniResRef field through reflection, named by flower type plus index:
            // with Blue and spriteIndex 2, the first image gets Blue2; in AniOuter, the two images
            // get Blue0 and Blue1. A name with no such field makes GetField return null, and the
            // GetValue call then throws.
            list[i].GetComponent<SpriteRenderer>().sprite = (Sprite)typeof(FlowerAniResRef).GetField(flowerType.ToString() + (spriteIndex + i)).GetValue(FlowerAniResRef.instance);
        }
    }

    public void appear() {
        play(true, false, aniC);
    }

    public void disappear() {
        play(false, false, aniD, aniE);
    }

    public void disappearBack() {
        play(true, true, aniD, aniE);
    }

    public void appearBack() {
        play(false, true, aniC);
    }

    public void effect() {
        // A running play keeps waitCount above zero, and play has already set aniE's callbacks, so
        // the effect is skipped rather than overwriting them.
        if (waitCount > 0) {
            return;
        }
        aniE.SetActive(true);
        // The effect does not touch waitCount and only hides aniE afterwards, so
        // onAniFinishDelegate does not fire for it.
        aniE.GetComponent<AniEvent>().onAniEnd = () => aniE.SetActive(false);
        aniE.GetComponent<Animator>().Play(aniName + "_e");
    }

    void play(bool showImgOnFinish, bool isBack, params GameObject[] anis) {
        foreach (GameObject img in imgs()) {
            img.SetActive(false);
        }
        imgOnFinish = showImgOnFinish;
        // The number of clips to wait for: disappear waits for aniD and aniE (2), and appear waits
        // for aniC alone (1).
        waitCount = anis.Length;
        foreach (GameObject ani in anis) {
            ani.SetActive(true);
            AniEvent aniEvent = ani.GetComponent<AniEvent>();
            // Both callbacks are cleared first, so a callback left from an earlier play or effect
            // cannot count down a second time.
            aniEvent.onAniBegin = aniEvent.onAniEnd = null;
            if (isBack) {
                // Reversed clips report through onAniBegin; forward clips report through onAniEnd.
                aniEvent.onAniBegin = onAniPartFinish;
            } else {
                aniEvent.onAniEnd = onAniPartFinish;
            }
            // For example, aniName "2" with aniD reversed plays "2_d_back", and AniOuter's appear
            // plays "0_c".
            ani.GetComponent<Animator>().Play(aniName + (ani == aniC ? "_c" : ani == aniD ? "_d" : "_e") + (isBack ? "_back" : ""));
        }
    }

    void onAniPartFinish() {
        // Only the last clip to finish carries on; earlier ones just count down.
        if (--waitCount > 0) {
            return;
        }
        foreach (GameObject ani in new GameObject[] { aniC, aniD, aniE }) {
            ani.SetActive(false);
            AniEvent aniEvent = ani.GetComponent<AniEvent>();
            aniEvent.onAniBegin = aniEvent.onAniEnd = null;
        }
        foreach (GameObject img in imgs()) {
            img.SetActive(imgOnFinish);
        }
        if (onAniFinishDelegate != null) {
            onAniFinishDelegate();
        }
    }
}

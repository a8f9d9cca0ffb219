/*
 * Runs the tutorial overlays for the first three levels, showing each one's lines and fading
 * elements, then hiding them again. Levels 1 and 2 each take a single show call and a single
 * finish call. Level 3 is a stepped sequence driven by level3GuideStep: level3Guide sets it to 1,
 * and each finishLevel3Guide hides the current step's visuals and advances the counter.
 * nextLevel3Guide then reads the new value to decide which step to reveal, so finish must run
 * before next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Guide : MonoBehaviour {

    public Text guide_level1;
    public Text guide_level2;
    public Text guide_level3_1;
    public Text guide_level3_2;
    public Text guide_level3_3;
    public Text guide_level3_4;
    public Text guide_level3_4_btntext;

    public LineRenderer level1Lines;
    public List<FadeAni> level1FadeAniEles;

    public LineRenderer level2Lines;
    public List<FadeAni> level2FadeAniEles;

    /// <summary>
    /// Current level 3 step. It is 0 before level3Guide runs, 1 to 4 while a step is shown, and 5
    /// after the fourth finish.
    /// </summary>
    public int level3GuideStep = 0;
    /// <summary>
    /// Threshold compared in isLevel3GuideFinishAll. Being public, the scene can override the
    /// default of 3.
    /// </summary>
    public int level3GuideTotalStep = 3;
    public LineRenderer level3Lines1;
    public List<FadeAni> level3FadeAniEles;
    public GameObject level3shades;

    public LineRenderer level3Lines2;
    public List<FadeAni> level3FadeAniEles2;

    public LineRenderer level3Lines3;
    public List<FadeAni> level3FadeAniEles3;

    public LineRenderer level3Lines4;
    public List<FadeAni> level3FadeAniEles4;
	// Use this for initialization
	void Start () {
        this.guide_level1.text = Language.game_guide_level_1;
        this.guide_level2.text = Language.game_guide_level_2;
        this.guide_level3_1.text = Language.game_guide_level_3_1;
        this.guide_level3_2.text = Language.game_guide_level_3_2;
        this.guide_level3_3.text = Language.game_guide_level_3_3;
        this.guide_level3_4.text = Language.game_guide_level_3_4;
        this.guide_level3_4_btntext.text = Language.ok;
    }

    public void level1Guide() {
        this.level1Lines.gameObject.SetActive (true);
        foreach (FadeAni ele in this.level1FadeAniEles) {
            ele.gameObject.SetActive (true);
            ele.fadein (false);
        }
    }

    public void finishLevel1Guide() {
        // The lines are hidden through their LineAni component rather than deactivated directly.
        // This leaves the LineRenderer object active until LineAni handles it.
        this.level1Lines.GetComponent<LineAni> ().hideLines ();
        foreach (FadeAni ele in this.level1FadeAniEles) {
            ele.fadeout (false);
        }
    }

    public void level2Guide() {
        this.level2Lines.gameObject.SetActive (true);
        foreach (FadeAni ele in this.level2FadeAniEles) {
            ele.gameObject.SetActive (true);
            ele.fadein (false);
        }
    }

    public void finishLevel2Guide() {
        this.level2Lines.GetComponent<LineAni> ().hideLines ();
        foreach (FadeAni ele in this.level2FadeAniEles) {
            ele.fadeout (false);
        }
    }

    public void level3Guide() {
        // Resets the sequence to its first step. finishLevel3Guide and nextLevel3Guide branch on
        // this value.
        this.level3GuideStep = 1;
        this.level3Lines1.gameObject.SetActive (true);
        foreach (FadeAni ele in this.level3FadeAniEles) {
            ele.gameObject.SetActive (true);
            ele.fadein (false);
        }
        // The shades appear only with step 1, and finishLevel3Guide turns them off when leaving
        // that step.
        this.level3shades.SetActive (true);
    }

    /// <summary>
    /// Hides whatever step level3GuideStep names and moves the counter up by one. For example, step
    /// 1 becomes 2, and the fourth call from step 4 becomes 5. At step 0 or 5 nothing happens.
    /// </summary>
    public void finishLevel3Guide() {
        if (this.level3GuideStep == 1) {
            this.level3Lines1.GetComponent<LineAni> ().hideLines ();
            foreach (FadeAni ele in this.level3FadeAniEles) {
                ele.fadeout (false);
            }
            this.level3shades.SetActive (false);
            this.level3GuideStep = 2;
        } else if (this.level3GuideStep == 2) {
            this.level3Lines2.GetComponent<LineAni> ().hideLines ();
            foreach (FadeAni ele in this.level3FadeAniEles2) {
                ele.fadeout (false);
            }
            this.level3GuideStep = 3;
        } else if (this.level3GuideStep == 3) {
            this.level3Lines3.GetComponent<LineAni> ().hideLines ();
            foreach (FadeAni ele in this.level3FadeAniEles3) {
                ele.fadeout (false);
            }
            this.level3GuideStep = 4;
        } else if (this.level3GuideStep == 4) {
            this.level3Lines4.GetComponent<LineAni> ().hideLines ();
            foreach (FadeAni ele in this.level3FadeAniEles4) {
                ele.fadeout (false);
            }
            this.level3GuideStep = 5;
        }
    }

    /// <summary>
    /// True once the step passes the total. With the default total of 3, three finish calls
    /// starting from step 1 leave the step at 4, and 4 &gt; 3 returns true.
    /// </summary>
    public bool isLevel3GuideFinishAll() {
        if (this.level3GuideStep > this.level3GuideTotalStep) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reveals the visuals for the step that finishLevel3Guide has just advanced to. Only steps 2
    /// and 3 have a branch here, and any other value does nothing.
    /// </summary>
    public void nextLevel3Guide() {
        if (this.level3GuideStep == 2) {
            this.level3Lines2.gameObject.SetActive (true);
            foreach (FadeAni ele in this.level3FadeAniEles2) {
                ele.gameObject.SetActive (true);
                ele.fadein (false);
            }
        } else if (this.level3GuideStep == 3) {
            this.level3Lines3.gameObject.SetActive (true);
            foreach (FadeAni ele in this.level3FadeAniEles3) {
                ele.gameObject.SetActive (true);
                ele.fadein (false);
            }
        }
    }

    public void beginLevel3Guide4() {
        this.StartCoroutine(this.beginLevel3Guide4Delay());
            
    }

    /// <summary>
    /// Waits one second, then calls nextLevel3Guide. The reveal therefore depends on the value
    /// level3GuideStep holds at that moment, not when the coroutine started.
    /// </summary>
    public IEnumerator beginLevel3Guide4Delay() {
        yield return new WaitForSeconds(1.0f);
        this.nextLevel3Guide ();
    }
}

/*
 * Runs one game-mode entry on the level map. Start locks it unless the mode before it is finished,
 * and a tap either fans its level buttons out from the icon or pulls them back in.
 * generateLevelPre must run first: it builds the hidden level objects that the launch coroutine
 * later shows and moves onto the children of levelPositions. The static launchingLevel is shared
 * by all instances, so while one mode is launching, taps on every mode are ignored until that
 * launch ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelDegree : MonoBehaviour {
    public delegate void CommonAniDelegate();

    public Map.GameMode mode;
    public GameObject levelPref;
    public GameObject levelPositions;
    public int levelsCount;
    public GameObject selectLevelEffectPref;
    public GameObject icon;

    public CommonAniDelegate onLaunchAniBegin;
    public CommonAniDelegate onLaunchAniFinish;

    private List<GameObject> levels = new List<GameObject>();
    private HashSet<GameObject> levelEffects = new HashSet<GameObject>();

    /// <summary>
    /// Set when a launch starts and cleared only at the end of showLevelDelay; onModeSelect in any
    /// instance returns early while it is non-null.
    /// </summary>
    public static LevelDegree launchingLevel;
    public bool levelsAniIng = false;

    public bool isLock = false;

    public GameObject lockIcon;

    private bool launched = false;

    // Use this for initialization
    void Start () {
        // Easy falls to default and is never locked; common needs easy finished and hard needs
        // common finished. When the earlier mode is finished, isLock keeps whatever value it
        // already had.
        switch (mode)
        {
            case Map.GameMode.common:
                if (!GameDataManager.instance.isGameModeFinish(Map.GameMode.easy))
                {
                    isLock = true;
                }
                break;
            case Map.GameMode.hard:
                if (!GameDataManager.instance.isGameModeFinish(Map.GameMode.common))
                {
                    isLock = true;
                }
                break;
            default:
                isLock = false;
                break;
        }

        if (isLock)
        {
            lockIcon.SetActive(true);
        }
        else
        {
            lockIcon.SetActive(false);
        }
    }

    public void onModeSelect() {

        if (!NewLevelUIController.instance.canBeginSelectLevel)
        {
            return;
        }

        if (NewLevelUIController.instance.scrollCamera.cameraUseTouchPoint)
        {
            return;
        }

        if (launchingLevel != null)
        {
            return;
        }

        if (levelsAniIng)
        {
            return;
        }

        if (isLock)
        {
            return;
        }

        // The same tap toggles: an open mode closes, a closed one launches, and the controller is
        // told of the mode either way.
        if (launched) {
            close();
        } else {
            launchAni();
        }

        NewLevelUIController.instance.onModeSelect(mode);
    }

    public void close() {
        if (launched) {
            launched = false;
            levelsAniIng = true;
            // The icon rises 1.75 units, undoing the drop and 0.8 scale from launchAni; level
            // objects shrink to zero at that spot but stay active.
            Vector2 levelDegreePosition = icon.transform.position;
            levelDegreePosition.y += 1.75f;
            float time = 0.5f;
            iTween.MoveTo (icon, levelDegreePosition, time);
            iTween.ScaleTo (icon, new Vector2(1f, 1f), time);

            foreach (GameObject thisOne in levelEffects) {
                Destroy (thisOne);
            }

            levelEffects.Clear ();

            foreach (GameObject thisGameObject in levels) {
                iTween.MoveTo(thisGameObject, levelDegreePosition, time);
                iTween.ScaleTo(thisGameObject, Vector2.zero, time);
            }
            levelsAniIng = false;
        }
    }

    private void launchAni()
    {
        if (launched)
        {
            return;
        }

        launched = true;
        levelsAniIng = true;
        launchingLevel = this;
        if (onLaunchAniBegin != null)
        {
            onLaunchAniBegin();
        }

        Vector2 levelDegreePosition = icon.transform.position;
        levelDegreePosition.y -= 1.75f;
        float time = 0.75f;
        iTween.MoveTo (icon, levelDegreePosition, time);
        iTween.ScaleTo (icon, new Vector2(0.8f, 0.8f), time);
        StartCoroutine(showLevelDelay());
    }

    public void generateLevelPre() {
        for (int i=1; i<= levelsCount; i++) {
            GameObject t = GameObject.Instantiate(levelPref, icon.transform.position, Quaternion.identity, transform);
            levels.Add(t);

            // Puts the new level just before the icon among this object's children.
            t.transform.SetSiblingIndex(icon.transform.GetSiblingIndex()-1);

            t.SetActive(false);
            // Names are the mode followed by the level number, so level 3 of easy becomes easy-3;
            // numbering starts at 1.
            t.name = mode + "-" + i;
            Level level = t.GetComponent<Level>();
            level.init(mode, i);

            // A finished level is playable; showLevelDelay later also opens the level that
            // isNextLevel reports.
            if (GameDataManager.instance.isLevelFinish(mode, i)) {
                level.canPlay = true;
            } else {
                level.canPlay = false;
            }
        }
    }

    public static string toLevelName(Map.GameMode mode)
    {
        switch (mode)
        {
            case Map.GameMode.easy:
                return Language.game_mode1;

            case Map.GameMode.common:
                return Language.game_mode2;

            case Map.GameMode.hard:
                return Language.game_mode3;
        }

        return string.Empty;
    }

    IEnumerator showLevelDelay() {
        yield return new WaitForSeconds (1);

        // Each level starts at the icon with zero scale and moves to its matching child of
        // levelPositions. With the 0.05 s gap, level 1 starts at 1 s and level 5 at 1.2 s.
        // levelPositions needs at least levelsCount children.
        for (int i = 0; i < levelsCount; i++) {
            GameObject temp = levels [i];
            temp.SetActive (true);
            temp.transform.localScale = Vector3.zero;
            temp.transform.position = icon.transform.position;
            iTween.MoveTo (temp, levelPositions.transform.GetChild (i).transform.position, 0.75f);
            iTween.ScaleTo (temp, new Vector2 (1,1), 0.75f);
            yield return new WaitForSeconds (0.05f);
        }

        // Level numbers start at 1, so level i uses list slot i-1 and position child i-1.
        for (int i = 1; i <= levelsCount; i++) {

            if (GameDataManager.instance.isNextLevel(mode, i)) {
                GameObject t = generateSelectLevelEffect (levelPositions.transform.GetChild (i-1));
                levelEffects.Add (t);

                Level level = levels [i-1].GetComponent<Level> ();
                level.canPlay = true;
            }

        }

        // The extra second lets the last tweens end before the guards clear and other modes can be
        // selected.
        yield return new WaitForSeconds (1);
        levelsAniIng = false;

        launchingLevel = null;
        if (onLaunchAniFinish != null)
        {
            onLaunchAniFinish();
        }
    }

    public GameObject generateSelectLevelEffect(Transform t) {
        GameObject temp = GameObject.Instantiate(selectLevelEffectPref, t);
        // The effect sits 6 local units above the position it is parented to, and close destroys
        // it.
        temp.transform.localPosition = new Vector2(0f, 6f);
        temp.SetActive(true);
        return temp;
    }
}

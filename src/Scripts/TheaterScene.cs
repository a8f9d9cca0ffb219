/*
 * At start, goLevels is set as the finish callback before the theater entry plays, so its end
 * moves on through Loading.
 */
using zenreza.MiraVex;
using UnityEngine;

public class TheaterScene : MonoBehaviour {

    public Theater theater;

    // Use this for initialization
    void Start() {
        theater.onTheaterFinishDelegate = goLevels;
        theater.playEnterTheater(GameScene.Enter);
    }

    public void goLevels() {
        Loading.instance.gotoLevelsFromTheater();
    }
}

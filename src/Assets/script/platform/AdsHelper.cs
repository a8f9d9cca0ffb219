/*
 * Holds ad configuration: identifier strings for each ad placement and a daily limit of two free
 * hints earned by watching ads.
 */
using UnityEngine;

public class AdsHelper  {

	public const string IAD = "1";
    public const int WatchAdsForFreeHintCountPerDay = 2;

    public static string RVADForBack = "YOUR_RVAD_FOR_BACK_ID";
    public static string RVADForHint = "YOUR_RVAD_FOR_HINT_ID";
    public static string IADForWord = "YOUR_IAD_FOR_WORD_ID";
    public static string IADOnGameFail = "YOUR_IAD_ON_GAME_FAIL_ID";
    public static string IADOnGameReplay = "YOUR_IAD_ON_GAME_REPLAY_ID";
}

/*
 * Runs the paper boat collectible on a level: a boat drifts across a rectangle, and tapping it
 * reveals one word of a verse and records it in the theater collection. Start picks the guide
 * boat, a normal boat or none, and fixes the theater type and word index that every later step
 * reads. A tap goes through onUserTouchDown, onBoatClick and showWord, then delayed coroutines fly
 * the word to the icon, light it in the verse, record it and may play the theater.
 * showVerseCounter pairs each verse showing with a hideVerse call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PaperBoatController : MonoBehaviour {
	public GameObject paperBoat;
	public Theater theater;
	/// <summary>
	/// Bounds of the rectangle the boat moves in; onMoveing starts a new path once the boat leaves
	/// it.
	/// </summary>
	public float minX, minY, maxX, maxY;
	public InputHelper inputHelper = new InputHelper();

	public GameObject paperBoatIcon;
	public List<GameObject> verseWord1;
	public List<GameObject> paperBoatVerseWord1;
	public List<GameObject> verseWord2;
	public List<GameObject> paperBoatVerseWord2;
	public List<GameObject> verseWord3;
	public List<GameObject> paperBoatVerseWord3;
	public Theater.TheaterType thisLevelTheaterType;
	public int thisLevelTheaterWordIndex;
	public bool isThisLevelTheaterWordNew;
	public Image wordBg, verseBg;
	Vector3 boatPosition;
	/// <summary>
	/// Verse showings not yet matched by hideVerse; the verse fades out only when this drops to
	/// zero or below.
	/// </summary>
	int showVerseCounter;
	public bool isGuide;
	public List<FadeAni> guideEles;
	/// <summary>
	/// Only element 0 is read: its y over x ratio sets the slope of every boat path.
	/// </summary>
	public List<Vector2> boatDirections;
	public List<GameObject> boatTypes;
	public bool isThisLevelTheaterWordEmpty;
	int moveBoatType;
	void Start() {
		randomBoatPosition();
		// Easy level 4 is the guide level, and isLevelValid below excludes easy levels up to 4
		// from the normal boat, so only the guide boat appears there.
		if(GameData.instance.mode == Map.GameMode.easy && GameData.instance.level == 4){
			isGuide = true;
		}
		bool isLevelValid = true;
		if (GameData.instance.mode == Map.GameMode.easy && GameData.instance.level <= 4) {
			isLevelValid = false;
		}

		inputHelper.onTouchDown = onUserTouchDown;

		if (isGuide) {
			thisLevelTheaterType = Theater.TheaterType.CollectionTheater1;
			thisLevelTheaterWordIndex = 0;
			showGuideBoat ();
			StartCoroutine (showGuideElesDelay (1f));
		} else if (isLevelValid && TheaterDataManager.instance.needShowPaperBoat ()) {
			Log.i ("needShowPaperBoat " + TheaterDataManager.instance.needShowPaperBoat ());
			thisLevelTheaterType = TheaterDataManager.instance.getCurrentTheaterType ();
			thisLevelTheaterWordIndex = TheaterDataManager.instance.
				paperBoatIndexInTheater (GameData.instance.mode, GameData.instance.level);
			// A valid index counts as new only if that word is still uncollected. A negative index
			// marks an empty paper, for which onBoatClick offers an ad instead.
			if (thisLevelTheaterWordIndex >= 0) {
				isThisLevelTheaterWordNew = TheaterDataManager.instance.getNonFinishCollectList (thisLevelTheaterType).Contains (thisLevelTheaterWordIndex);
			} else {
				isThisLevelTheaterWordEmpty = true;
			}
			showBoat ();
		} else {
			paperBoatIcon.SetActive (false);
		}
	}

	public void randomBoatPosition(){
		Vector3 pos = paperBoat.transform.position;
		// The int Range excludes its upper bound, so this gives 0 or 1 with equal chance: the boat
		// starts on the bottom or the top edge.
		int xOry = UnityEngine.Random.Range (0, 2);
		if (xOry == 0) {
			pos.y = minY;
		} else {
			pos.y = maxY;
		}
		pos.x = UnityEngine.Random.Range (minX, maxX);
		paperBoat.transform.position = pos;
	}

	public IEnumerator showGuideElesDelay(float delay){
		yield return new WaitForSeconds (delay);
		foreach (FadeAni word in guideEles) {
			word.gameObject.SetActive (true);
			word.fadein (false);
		}
	}
	void Update () {
		inputHelper.touchInput ();	
	}

	public void onUserTouchDown(Vector3 position){
		// A zero direction returns the colliders at the touch point itself; the loop stops at the
		// first PaperBoat tag, so one tap clicks once.
		RaycastHit2D[] hits = Physics2D.RaycastAll(position, Vector2.zero);
		foreach(RaycastHit2D hit in hits){
			if(hit.collider != null){
				string tag = hit.collider.tag;
				if(tag.Equals("PaperBoat")){
					onBoatClick();
					break;
				}
			}
		}
	}
	public void onBoatClick(){
		try{
			iTween.StopByName ("moveBoat");
		}catch(System.Exception){
		}
		boatPosition = paperBoat.transform.position;
		Vector3 clickOffset = new Vector3 (.5f, .65f, 0f);
		boatPosition += clickOffset;
		Destroy (paperBoat);
		if (isThisLevelTheaterWordEmpty) {
			wordBg.transform.position = boatPosition;
			wordBg.gameObject.SetActive (true);
			wordBg.GetComponent<FadeAni> ().fadein (false);

			// Empty paper: only the background appears, and after 1 s the player is asked about an
			// ad for a word.
			StartCoroutine (askNewWordByAds ());
			GameAnalytics.instance.customEvent ("GetEmptyPaper");
			return;
		}
		showWord ();
		if (isThisLevelTheaterWordNew) {
			// showTheaterDelay later calls hideVerse once for this word, lowering the counter
			// again.
			showVerseCounter++;
		}
		// If the verse is already open, it is not shown again, but the raised counter keeps it up
		// until the matching hideVerse.
		if (!verseBg.IsActive () && isThisLevelTheaterWordNew) {
			StartCoroutine (showVerse (1f));
		}
	}

	public IEnumerator askNewWordByAds(){
		yield return new WaitForSeconds (1f);
		GameUIController.instance.setAskNewWordVisiable (true);
	}

	public void cancelNewWordByAds(){
		wordBg.GetComponent<FadeAni> ().fadeout (false);
	}

	public void adsForNewWord(){
		MoPubAdsManager.instance.interstitialAds (AdsHelper.IADForWord);
		GameAnalytics.instance.customEvent ("InterstitialBecauseEmptyPaper");
		giveANewWordBecauseOfAds ();
	}

	public void giveANewWordBecauseOfAds(){
		GameUIController.instance.setAskNewWordVisiable (false);
		List<int> nonFinishCollectList = TheaterDataManager.instance.getNonFinishCollectList (thisLevelTheaterType);
		// Picks a random uncollected word; the int Range excludes Count, so any position in the
		// list can come up.
		thisLevelTheaterWordIndex = nonFinishCollectList [UnityEngine.Random.Range (0, nonFinishCollectList.Count)];
		isThisLevelTheaterWordNew = true;
		showWord ();
		if (isThisLevelTheaterWordNew) {
			showVerseCounter++;
		}
		if (!verseBg.IsActive () && isThisLevelTheaterWordNew) {
			StartCoroutine (showVerse (1f));
		}
	}
	public void showWord(){
		List<GameObject> verseWord = null;
		switch(thisLevelTheaterType){
		case Theater.TheaterType.CollectionTheater1:
			verseWord = paperBoatVerseWord1;
			break;
		case Theater.TheaterType.CollectionTheater2:
			verseWord = paperBoatVerseWord2;
			break;
		case Theater.TheaterType.CollectionTheater3:
			verseWord = paperBoatVerseWord3;
			break;
		}
		GameObject curWord = verseWord [thisLevelTheaterWordIndex];
		curWord.transform.position = boatPosition;
		curWord.SetActive (true);
		curWord.GetComponent<FadeAni> ().fadein (false);

		wordBg.transform.position = boatPosition;
		wordBg.gameObject.SetActive (true);
		wordBg.GetComponent<FadeAni> ().fadein (false);
		// Timeline after a tap: at 3 s the word and background fly to the icon and shrink to
		// nothing; at 3.5 s the word lights in the verse.
		StartCoroutine (wordAniDelay (3f, curWord));
		if (isThisLevelTheaterWordNew || isGuide) {
			StartCoroutine (showWordInVerseAniDelay (3.5f));
		}
	}

	public void onPaperBtnClick(){
		// Ignored while the verse is showing, which keeps this increment paired with its own 4 s
		// hide.
		if (verseBg.IsActive ()) {
			return;
		}
		if (isGuide) {
			isGuide = false;
		}
		showVerseCounter++;
		verseBg.gameObject.SetActive (true);
		verseBg.GetComponent<FadeAni> ().fadein (false);
		StartCoroutine(showVerseWordsDelay(0f));
		StartCoroutine (hideVerseDelay (4f));
	}

	public IEnumerator showVerse(float delay){
		yield return new WaitForSeconds (delay);
		verseBg.gameObject.SetActive (true);
		verseBg.GetComponent<FadeAni> ().fadein (false);
		StartCoroutine(showVerseWordsDelay(0f));
	}

	public IEnumerator showVerseWordsDelay(float delay){
		List<GameObject> verseWord = null;
		switch(thisLevelTheaterType){
		case Theater.TheaterType.CollectionTheater1:
			verseWord = verseWord1;
			break;
		case Theater.TheaterType.CollectionTheater2:
			verseWord = verseWord2;
			break;
		case Theater.TheaterType.CollectionTheater3:
			verseWord = verseWord3;
			break;
		}
		List<int> finishList = TheaterDataManager.instance.getFinishCollectList (thisLevelTheaterType);
		// In the guide, word 0 moves from the collected group to the uncollected one, so it shows
		// faint until showWordInVerseAniDelay lights it.
		if (isGuide) {
			finishList.Remove (0);
		}
		// Collected words fade in fully one after another, with delay between them; the
		// uncollected words after them use fadein20.
		foreach (int index in finishList) {
			FadeAni word = verseWord [index].GetComponent<FadeAni> ();
			word.gameObject.SetActive (true);
			word.fadein (false);
			yield return new WaitForSeconds (delay);
		}
		List<int> noFinishList = TheaterDataManager.instance.getNonFinishCollectList (thisLevelTheaterType);
		if (isGuide) {
			noFinishList.Add (0);
		}
		foreach (int index in noFinishList) {
			FadeAni word = verseWord [index].GetComponent<FadeAni> ();
			word.gameObject.SetActive (true);
			word.fadein20 ();
		}
	}
	public IEnumerator hideVerseDelay(float time){
		yield return new WaitForSeconds (time);
		hideVerse ();
	}
	public void hideVerse(){
		showVerseCounter--;
		if (showVerseCounter > 0) {
			return;
		}
		verseBg.GetComponent<FadeAni> ().fadeout (false);

		List<GameObject> verseWord = null;
		switch(thisLevelTheaterType){
		case Theater.TheaterType.CollectionTheater1:
			verseWord = verseWord1;
			break;
		case Theater.TheaterType.CollectionTheater2:
			verseWord = verseWord2;
			break;
		case Theater.TheaterType.CollectionTheater3:
			verseWord = verseWord3;
			break;
		}
		// Each group fades out with the call that matches its fade-in: fadeout20 for uncollected
		// words and fadeout for collected ones.
		List<int> noFinishList = TheaterDataManager.instance.getNonFinishCollectList (thisLevelTheaterType);
		foreach (int index in noFinishList) {
			FadeAni word = verseWord [index].GetComponent<FadeAni> ();
			word.fadeout20 ();
		}
		List<int> finishList = TheaterDataManager.instance.getFinishCollectList (thisLevelTheaterType);
		foreach (int index in finishList) {
			FadeAni word = verseWord [index].GetComponent<FadeAni> ();
			word.fadeout (false);
		}
	}

	public void hideBoat(){
		paperBoat.SetActive (false);
	}

	public IEnumerator wordAniDelay(float delay, GameObject wordObj){
		yield return new WaitForSeconds (delay);
		iTween.MoveTo (wordObj, paperBoatIcon.transform.position, 1f);
		iTween.ScaleTo (wordObj, Vector3.zero, 1f);
		iTween.MoveTo (wordBg.gameObject, paperBoatIcon.transform.position, 1f);
		iTween.ScaleTo (wordBg.gameObject, Vector3.zero, 1f);
	}

	public IEnumerator showWordInVerseAniDelay(float delay){
		yield return new WaitForSeconds (delay);
		List<GameObject> verseWord = null;
		switch(thisLevelTheaterType){
		case Theater.TheaterType.CollectionTheater1:
			verseWord = verseWord1;
			break;
		case Theater.TheaterType.CollectionTheater2:
			verseWord = verseWord2;
			break;
		case Theater.TheaterType.CollectionTheater3:
			verseWord = verseWord3;
			break;
		}
		FadeAni word = verseWord [thisLevelTheaterWordIndex].GetComponent<FadeAni> ();
		word.fadein (false);
		// The guide path leaves this flag false, so the guide word is shown but not recorded.
		if(isThisLevelTheaterWordNew){
			TheaterDataManager.instance.takePaperBoat (GameData.instance.mode, GameData.instance.level, thisLevelTheaterType, thisLevelTheaterWordIndex);
		}


		StartCoroutine (showTheaterDelay (3f));
	}

	public IEnumerator showTheaterDelay(float delay){
		yield return new WaitForSeconds (delay);
		// Once this theater's collection is complete, the theater plays and the matching analytics
		// event and achievement id are sent.
		if (TheaterDataManager.instance.isCollectionFinish (thisLevelTheaterType)) {
			theater.playTheater (thisLevelTheaterType, GameScene.Game);
			string achievementId = string.Empty;
			switch (thisLevelTheaterType) {
			case Theater.TheaterType.CollectionTheater1:
				GameAnalytics.instance.customEvent ("FinishPaperBoatCollection_1");
				achievementId = "ACHIEVEMENT_ID_PAPER_BOAT_1";
				break;
			case Theater.TheaterType.CollectionTheater2:
				GameAnalytics.instance.customEvent ("FinishPaperBoatCollection_2");
				achievementId = "ACHIEVEMENT_ID_PAPER_BOAT_2";
				break;
			case Theater.TheaterType.CollectionTheater3:
				GameAnalytics.instance.customEvent ("FinishPaperBoatCollection_3");
				achievementId = "ACHIEVEMENT_ID_PAPER_BOAT_3";
				break;
			}
			PlatformInterfaces.instance.achievement (achievementId);
		}
		hideVerse ();
	}

	public void showBoat(){
		paperBoat.SetActive (true);
		moveBoat ();
	}
	public void showGuideBoat(){
		paperBoat.SetActive (true);
		boatTypes[0].SetActive(true);
		moveBoatType = 0;
		//move to inner scene from left part, then move to boat's position
		float OrixOutSceen = -2f;
		float OriyOutSceen = -1f;
		float targetXInSceen = minX;
		// Puts the boat at x = minX on the line through (-2, -1) with the slope of
		// boatDirections[0], then moves it to (-2, -1) over 3 s. Example: minX = -1.5 and
		// direction (2, 1) give y = -1 + 0.5 / 2 * 1 = -0.75.
		float targetYInFactor = OriyOutSceen + (targetXInSceen - OrixOutSceen) / boatDirections [0].x * boatDirections [0].y;
		Vector3 pos = paperBoat.transform.position;
		pos.x = targetXInSceen;
		pos.y = targetYInFactor;
		paperBoat.transform.position = pos;

		pos.x = OrixOutSceen;
		pos.y = OriyOutSceen;
		iTween.MoveTo (paperBoat, pos, 3f);
	}

	public void moveBoat(){
		foreach (GameObject go in boatTypes) {
			go.SetActive (false);
		}
		// Picks path 0 or 1 with equal chance; the boat look with the same index is the only one
		// left active.
		moveBoatType = UnityEngine.Random.Range (0, 2);
		switch (moveBoatType) {
		case 0:
			moveBoatWay1 ();
			break;
		case 1:
			moveBoatWay2 ();
			break;
		}
	}

	public void moveBoatWay1(){
		boatTypes [0].SetActive (true);
		float yIncludeXOutSceen = UnityEngine.Random.Range (minY, maxY);
		float orixIncludeYOutSceen, targetXIncludeYOutSceen, targetYIncludeXOutSceen;
		// A start in the lower half enters near the left edge and rises to the right; the upper
		// half starts near the right edge and falls to the left. Example: x and y from -2 to 2,
		// direction (2, 1) and start y -1 give a path from (-1.9, -1) to (2.1, 1).
		if (yIncludeXOutSceen < (minY + maxY) / 2f) {
			orixIncludeYOutSceen = minX + .1f;
			targetXIncludeYOutSceen = maxX + 0.1f;
			targetYIncludeXOutSceen = yIncludeXOutSceen + (maxX - minX) / boatDirections [0].x * boatDirections [0].y;
		} else {
			orixIncludeYOutSceen = maxX - .1f;
			targetXIncludeYOutSceen = minX - 0.1f;
			targetYIncludeXOutSceen = yIncludeXOutSceen - (maxX - minX) / boatDirections [0].x * boatDirections [0].y;
		}
		Vector3 pos = paperBoat.transform.position;
		pos.x = orixIncludeYOutSceen;
		pos.y = yIncludeXOutSceen;
		paperBoat.transform.position = pos;
		Hashtable ht = new Hashtable ();
		ht.Add ("x", targetXIncludeYOutSceen);
		ht.Add ("y", targetYIncludeXOutSceen);
		ht.Add ("name", "moveBoat");
		ht.Add ("easetype", "linear");
		ht.Add ("speed", UnityEngine.Random.Range (.2f, .4f));
		ht.Add ("onupdate", "onMoveing");
		ht.Add ("onupdatetarget", this.gameObject);
		iTween.MoveTo (paperBoat, ht);
	}
	public void moveBoatWay2(){
		boatTypes [1].SetActive (true);
		float yIncludeXOutSceen = UnityEngine.Random.Range (minY, maxY);
		float orixIncludeYOutSceen, targetXIncludeYOutSceen, targetYIncludeXOutSceen;
		// Mirror of moveBoatWay1 with the second boat look: the lower half starts near the right
		// edge and rises leftward, and the upper half starts near the left edge and falls
		// rightward.
		if (yIncludeXOutSceen < (minY + maxY) / 2f) {
			orixIncludeYOutSceen = maxX - 0.1f;
			targetXIncludeYOutSceen = minX - 0.1f;
			targetYIncludeXOutSceen = yIncludeXOutSceen + (maxX - minX) / boatDirections [0].x * boatDirections [0].y;
		} else {
			orixIncludeYOutSceen = minX + 0.1f;
			targetXIncludeYOutSceen = maxX + 0.1f;
			targetYIncludeXOutSceen = yIncludeXOutSceen - (maxX - minX) / boatDirections [0].x * boatDirections [0].y;
		}
		Vector3 pos = paperBoat.transform.position;
		pos.x = orixIncludeYOutSceen;
		pos.y = yIncludeXOutSceen;
		paperBoat.transform.position = pos;
		Hashtable ht = new Hashtable ();
		ht.Add ("x", targetXIncludeYOutSceen);
		ht.Add ("y", targetYIncludeXOutSceen);
		ht.Add ("name", "moveBoat");
		ht.Add ("easetype", "linear");
		ht.Add ("speed", UnityEngine.Random.Range (.2f, .4f));
		ht.Add ("onupdate", "onMoveing");
		ht.Add ("onupdatetarget", this.gameObject);
		iTween.MoveTo (paperBoat, ht);
	}

	public void onMoveFinish(){
		moveBoat ();
	}
	public void onMoveing(){
		Vector2 pos = paperBoat.transform.position;
		// Each path aims .1 past an x edge, so the x test ends it. The y test ends it early if the
		// slope carries the boat above maxY or below minY.
		if (pos.x < minX || pos.x > maxX ||
			pos.y < minY || pos.y > maxY) {
			try{
				iTween.StopByName ("moveBoat");
			}catch(System.Exception){
			}
			moveBoat ();
		}
	}

	public void onGuideClick(){
		foreach (FadeAni word in guideEles) {
			word.fadeout (false);
		}
		// Same placement as onBoatClick. showWord runs the verse animation while isGuide is set,
		// and showVerse opens the verse without raising the counter.
		boatPosition = paperBoat.transform.position;
		Vector3 clickOffset = new Vector3 (.5f, .65f, 0f);
		boatPosition += clickOffset;
		Destroy (paperBoat);
		Destroy (paperBoat);
		showWord ();
		StartCoroutine (showVerse (1f));

	}
}

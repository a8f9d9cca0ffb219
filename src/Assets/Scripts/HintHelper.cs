/*
 * Shows a move hint on the board and keeps it pulsing until stopped. showHint makes each nested
 * flower layer of the step's item play its effect and pulses the item's parent. It also puts a
 * faint layered copy of the flower in the target grid cell, which pulses on its own. Every pulse
 * ends in a callback that starts the next one, and the shared hintFinish flag ends both loops;
 * stopHint sets it, halts the named tweens and destroys the copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HintHelper : MonoBehaviour {
	public int hintStep;
	public bool isUserWrong;
	public int totalHintStep;
	/// <summary>
	/// Holds every translucent copy made by showHint so that stopHint can destroy them all.
	/// </summary>
	public HashSet<GameObject> hintContainer = new HashSet<GameObject>();
	public List<Step> steps;
	public GameObject hintPrefs;
	public static HintHelper instance;
	/// <summary>
	/// Gates the looping tween callbacks: while false they restart the pulse, once true they
	/// return. It starts true, so no loop runs before the first showHint.
	/// </summary>
	bool hintFinish = true;
	// Use this for initialization
	void Start () {
		instance = this;
	}

	public bool showHint(){
		// Cleared before the checks, so even a call that returns false leaves the loops free to
		// run until stopHint.
		hintFinish = false;
		// A negative hintStep means there is no hint, and false tells the caller nothing was
		// drawn.
		if (hintStep < 0){
			return false;
		}

		Step step = steps [hintStep];
		if (step.item == null)
		{
			return false;
		}

		hintOriPositionAni (step.item);
		GameObject obj = copyFlower (step.item);
		// grids is indexed row first: step.y picks the row and step.x the column.
		obj.transform.parent = Board.instance.grids [step.y] [step.x].
			GetComponent <Grid> ().getItemContainer ();
		obj.transform.localScale = new Vector3(.42f,.42f,.42f);
		obj.transform.localPosition = Vector3.zero;
		hintContainer.Add (obj);

		hintTargetPositionAni (obj);
		return true;
	}

	public void stopHint (){
		// Each pulse has a zoom-in and a zoom-out tween, so both names are stopped for the copy
		// and for the original.
		stopItweenAni ("hintTargetPositionAniZoomIn");
		stopItweenAni ("hintTargetPositionAniZoomOut");

		stopItweenAni ("hintOriPositionAniZoomIn");
		stopItweenAni ("hintOriPositionAniZoomOut");


		hintFinish = true;

		foreach (GameObject obj in hintContainer) {
			Destroy (obj);
		}
		hintContainer.Clear ();
	}
	public void stopItweenAni(string aniName){
		// A failure from iTween is swallowed so stopHint still stops the remaining names and
		// destroys the copies.
		try{
			iTween.StopByName (aniName);
		}catch(System.Exception){
		}
	}
	public void hintOriPositionAni(Item item){
		
		Item innerOne = item;
		// Walks the nested items from outer to inner so each flower layer plays its effect,
		// stopping at the first null innerItem.
		while (innerOne != null) {
			innerOne.itemFlower.flowerEffect ();

			innerOne = innerOne.innerItem;
		}
		// The pulse scales the item's parent, so everything under that parent grows with it.
		GameObject tr = item.transform.parent.gameObject;
		Hashtable ht = new Hashtable ();
		ht.Add ("x", 1.25f);
		ht.Add ("y", 1.25f);
		ht.Add ("time", .75f);
		ht.Add ("name", "hintOriPositionAniZoomIn");

		iTween.ScaleTo (tr, ht);

		// The zoom-in to 1.25 ends at .75 s, and this zoom-out starts at 1 s and returns x and y
		// to 1 by 1.75 s. It then calls loopOriHintAni with the same item to begin again.
		ht = new Hashtable ();
		ht.Add ("x", 1f);
		ht.Add ("y", 1f);
		ht.Add ("delay", 1f);
		ht.Add ("time", .75f);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "loopOriHintAni");
		ht.Add ("oncompleteparams", item);
		ht.Add ("name", "hintOriPositionAniZoomOut");
		iTween.ScaleTo (tr, ht);
	}
	public void loopOriHintAni(Item item){
		if (hintFinish || item == null) {
			return;
		}
		hintOriPositionAni (item);
	}
	public void loopTargetHintAni(GameObject obj){
		if (hintFinish) {
			return;
		}
		hintTargetPositionAni (obj);
	}
	public void hintTargetPositionAni(GameObject obj){
		Hashtable ht = new Hashtable ();
		ht.Add ("x", .46f);
		ht.Add ("y", .46f);
		ht.Add ("time", .75f);
		ht.Add ("name", "hintTargetPositionAniZoomIn");

		// Grows the copy from .42 to .46 over .75 s. The second tween starts at .75 s, shrinks it
		// back by 1.5 s and calls loopTargetHintAni.
		iTween.ScaleTo (obj, ht);

		ht = new Hashtable ();
		ht.Add ("x", .42f);
		ht.Add ("y", .42f);
		ht.Add ("delay", .75f);
		ht.Add ("time", .75f);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "loopTargetHintAni");
		ht.Add ("oncompleteparams", obj);
		ht.Add ("name", "hintTargetPositionAniZoomOut");
		iTween.ScaleTo (obj, ht);
	}
	/// <summary>
	/// Builds a parent with up to four sprite children at alpha .3, with sorting orders counting up
	/// from 16 so later layers draw on top. Example: an item with one inner item gives Outter0 at
	/// 16 and Outter1 at 17 from its own type, then Middle at 18 from the inner item's type. It
	/// returns there because the next innerItem is null.
	/// </summary>
	public GameObject copyFlower(Item item){
		GameObject fatherGo = new GameObject ("CopyFlower");
		int order = 16;
		float normalAlpha = .3f;
		{
			//Outter 0
			GameObject go = new GameObject ("Outter0");
			go.transform.parent = fatherGo.transform;
			SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
			sr.material = FlowerAniResRef.instance.flowerMaterial;
			sr.sortingOrder = order++;
			Color c = sr.color;
			c.a = normalAlpha;
			sr.color = c;
			// A type outside CommonTypeA to CommonTypeE matches no case and leaves this layer
			// without a sprite.
			switch (item.type) {
			case ItemType.CommonTypeA:
				sr.sprite = FlowerAniResRef.instance.Black0;
				break;
			case ItemType.CommonTypeB:
				sr.sprite = FlowerAniResRef.instance.Blue0;
				break;
			case ItemType.CommonTypeC:
				sr.sprite = FlowerAniResRef.instance.Green0;
				break;
			case ItemType.CommonTypeD:
				sr.sprite = FlowerAniResRef.instance.Red0;
				break;
			case ItemType.CommonTypeE:
				sr.sprite = FlowerAniResRef.instance.Yellow0;
				break;
			}
		}
		{
			//Outter 1
			GameObject go = new GameObject ("Outter1");
			go.transform.parent = fatherGo.transform;
			SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
			sr.material = FlowerAniResRef.instance.flowerMaterial;
			sr.sortingOrder = order++;
			Color c = sr.color;
			c.a = normalAlpha;
			sr.color = c;
			switch (item.type) {
			case ItemType.CommonTypeA:
				sr.sprite = FlowerAniResRef.instance.Black1;
				break;
			case ItemType.CommonTypeB:
				sr.sprite = FlowerAniResRef.instance.Blue1;
				break;
			case ItemType.CommonTypeC:
				sr.sprite = FlowerAniResRef.instance.Green1;
				break;
			case ItemType.CommonTypeD:
				sr.sprite = FlowerAniResRef.instance.Red1;
				break;
			case ItemType.CommonTypeE:
				sr.sprite = FlowerAniResRef.instance.Yellow1;
				break;
			}
		}
		{
			//middle
			item = item.innerItem;
			if (item == null) {
				return fatherGo;
			}
			GameObject go = new GameObject ("Middle");
			go.transform.parent = fatherGo.transform;
			SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
			sr.material = FlowerAniResRef.instance.flowerMaterial;
			sr.sortingOrder = order++;
			Color c = sr.color;
			c.a = normalAlpha;
			sr.color = c;
			switch (item.type) {
			case ItemType.CommonTypeA:
				sr.sprite = FlowerAniResRef.instance.Black2;
				break;
			case ItemType.CommonTypeB:
				sr.sprite = FlowerAniResRef.instance.Blue2;
				break;
			case ItemType.CommonTypeC:
				sr.sprite = FlowerAniResRef.instance.Green2;
				break;
			case ItemType.CommonTypeD:
				sr.sprite = FlowerAniResRef.instance.Red2;
				break;
			case ItemType.CommonTypeE:
				sr.sprite = FlowerAniResRef.instance.Yellow2;
				break;
			}
		}

		{
			//inner
			item = item.innerItem;
			if (item == null) {
				return fatherGo;
			}
			GameObject go = new GameObject ("Inner");
			go.transform.parent = fatherGo.transform;
			SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
			sr.material = FlowerAniResRef.instance.flowerMaterial;
			sr.sortingOrder = order++;
			Color c = sr.color;
			c.a = normalAlpha;
			sr.color = c;
			switch (item.type) {
			case ItemType.CommonTypeA:
				sr.sprite = FlowerAniResRef.instance.Black3;
				break;
			case ItemType.CommonTypeB:
				sr.sprite = FlowerAniResRef.instance.Blue3;
				break;
			case ItemType.CommonTypeC:
				sr.sprite = FlowerAniResRef.instance.Green3;
				break;
			case ItemType.CommonTypeD:
				sr.sprite = FlowerAniResRef.instance.Red3;
				break;
			case ItemType.CommonTypeE:
				sr.sprite = FlowerAniResRef.instance.Yellow3;
				break;
			}
		}
		return fatherGo;
	}
	/// <summary>
	/// Waits 2 s, then hides the wrong-step dialog through GameUIController.
	/// </summary>
	IEnumerator hideUserWrongStepDialogAfterWhile(){
		yield return new WaitForSeconds (2);
		GameUIController.instance.setUserWrongStepDialogVisiable (false);
	}
}

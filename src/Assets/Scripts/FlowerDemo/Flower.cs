/*
 * Drives one three-layer flower (Inner, Middle and Outter children) through bloom, reverse,
 * disappear and effect animations, and tracks the running layer animations of all flowers in
 * shared static dictionaries. Each bloom method activates its layer and configures the layer's
 * animator. It marks the animator true in aniHelper (forward) or backAniHelper (reverse) and hooks
 * a finish callback that sets the flag back to false and unhooks itself. flowerDissapear plays the
 * closing animation of the last bloomed layer and ends by destroying the flower. The static
 * isAniRunning and isBackAniRunning checks let callers wait until every tracked animation has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flower : MonoBehaviour {
	public enum FlowerType{
		inner,
		middle,
		outter,
	}

	/// <summary>
	/// Records the layer bloomed last; flowerDissapear and flowerEffect act only on this layer.
	/// </summary>
	public FlowerType type;
	
	public Transform inner;
	
	public Transform middle;
	
	public Transform outter;
	
	/// <summary>
	/// this is the flag for destory the father when destory the flower..
	/// if false , destory self..
	/// </summary>
	public bool destroyItemOnFlowerDissapear;
	
	/// <summary>
	/// the size of the flower...
	/// </summary>
	public const float flowerSize = .7f;
	public const float scaleTime = 1.0f;
	public const float rotateTime = 1.0f;
	public const float dissapearTime = .8f;
	
	/// <summary>
	/// Static, so it is shared by every Flower; keys are layer animator components. Entries are
	/// never removed, so destroyed keys remain in the dictionary.
	/// </summary>
	public static Dictionary<Object, bool> aniHelper = new Dictionary<Object,bool> (); // if finished the ani, set this to false....
	public static Dictionary < Object, bool> backAniHelper = new Dictionary<Object, bool>(); // back ani helper...
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	
	
	// just set the current instance in the ani helper..
	public void onInnerAniFinish(){
		// The indexer adds or overwrites the entry. Unsubscribing makes the handler one-shot, so a
		// later animation on the same layer does not clear a newer flag.
		aniHelper [getAniInner ()] = false;
		getAniInner ().onAniFinishDelegate -= onInnerAniFinish;
	}
	
	public void onMiddleAniFinish(){
		aniHelper [getAniMiddle ()] = false;
		getAniMiddle ().onAniFinishDelegate -= onMiddleAniFinish;
	}
	
	public void onOutterAniFinish(){
		aniHelper [getAniOuter ()] = false;
		getAniOuter ().onAniFinishDelegate -= onOutterAniFinish;
	}
	
	// the back ani finish...
	public void onBackInnerAniFinish(){
		backAniHelper [getAniInner ()] =false;
		getAniInner ().onAniFinishDelegate -= onBackInnerAniFinish;
	}
	
	
	public void onBackMiddleAniFinish(){
		backAniHelper [getAniMiddle ()] = false;
		getAniMiddle ().onAniFinishDelegate -= onBackMiddleAniFinish;
	}
	
	
	public void onBackOutterAniFinish(){
		backAniHelper [getAniOuter ()] = false;
		getAniOuter ().onAniFinishDelegate -= onBackOutterAniFinish;
	}
	
	// means this flower's ani is not finish...
	public static bool isAniRunning(){
		// A destroyed key compares equal to null under Unity's overloaded operator, so flags left
		// by destroyed flowers are ignored; an empty dictionary returns false.
		foreach(Object item in aniHelper.Keys){
			if(item != null && aniHelper[item])
				return true;
		}
		return false;
	}

	// if the back ani is running..
	public static bool isBackAniRunning(){
		foreach(Object item in backAniHelper.Keys){
			if(item != null && backAniHelper[item])
				return true;
		}
		return false;
	}

	// means this flower ani is not finish...
	public bool isFlowerAniRunning(){
		// ContainsKey guards against a layer that has never animated, which would otherwise throw
		// KeyNotFoundException.
		if(aniHelper.ContainsKey(getAniInner()) && aniHelper[getAniInner()])
			return true;
		if(aniHelper.ContainsKey(getAniMiddle()) && aniHelper[getAniMiddle()])
			return true;
		if(aniHelper.ContainsKey(getAniOuter()) && aniHelper[getAniOuter()])
			return true;
		return false;
	}

	public bool isFlowerBackAniRunning(){
		if(backAniHelper.ContainsKey(getAniInner()) && backAniHelper[getAniInner()])
			return true;
		if(backAniHelper.ContainsKey(getAniMiddle()) && backAniHelper[getAniMiddle()])
			return true;
		if(backAniHelper.ContainsKey(getAniOuter()) && backAniHelper[getAniOuter()])
			return true;
		return false;
	}
	
	
	/// <summary>
	/// fType is set on the animator before initAniSprite so the sprites it prepares match the type.
	/// With isBack true the layer plays disappearBack and is flagged in backAniHelper instead of
	/// aniHelper.
	/// </summary>
	public void innerBloom(FlowerAni.FlowerType fType,bool isBack = false){
		type = FlowerType.inner;
		
		Transform innerParent = transform.Find ("Inner");
		// Each bloom restarts the layer at 0.4 scale before its animation runs.
		innerParent.localScale = new Vector3 (.4f, .4f, .4f);
		innerParent.gameObject.SetActive (true);
		
		AniInner aniInner = innerParent.GetChild (0).GetComponent<AniInner> ();
		aniInner.flowerType = fType;
		aniInner.initAniSprite ();

		if (isBack) {
			backAniHelper [getAniInner ()] = true;
			// Either branch leaves onBackInnerAniFinish attached; += keeps any handlers already on
			// the delegate.
			if(aniInner.onAniFinishDelegate == null)
				aniInner.onAniFinishDelegate = onBackInnerAniFinish;
			else
				aniInner.onAniFinishDelegate += onBackInnerAniFinish;
			aniInner.disappearBack();
		} else {
			aniHelper[getAniInner()] = true;
			if(aniInner.onAniFinishDelegate == null)
				aniInner.onAniFinishDelegate = onInnerAniFinish;
			else
				aniInner.onAniFinishDelegate += onInnerAniFinish;
			aniInner.appear();
		}
	}
	
	/// <summary>
	/// Same sequence as innerBloom, applied to the Middle child and its AniMiddle.
	/// </summary>
	public void middleBloom(FlowerAni.FlowerType fType,bool isBack = false){
		type = FlowerType.middle;
		
		Transform mid = transform.Find ("Middle");
		mid.localScale = new Vector3 (.4f, .4f, .4f);
		mid.gameObject.SetActive (true);
		
		AniMiddle aniMid = mid.GetChild (0).GetComponent<AniMiddle> ();
		aniMid.flowerType = fType;
		aniMid.initAniSprite ();
		if (isBack) {
			backAniHelper[getAniMiddle()] = true;
			if(aniMid.onAniFinishDelegate == null)
				aniMid.onAniFinishDelegate = onBackMiddleAniFinish;
			else
				aniMid.onAniFinishDelegate += onBackMiddleAniFinish;
			aniMid.disappearBack();
		} else {
			aniHelper[getAniMiddle()] = true;
			if(aniMid.onAniFinishDelegate == null)
				aniMid.onAniFinishDelegate = onMiddleAniFinish;
			else
				aniMid.onAniFinishDelegate += onMiddleAniFinish;
			aniMid.appear();
		}
	}
	
	/// <summary>
	/// appear the outter flower...
	/// </summary>
	/// <param name="fType">F Type.</param>
	public void outterBloom(FlowerAni.FlowerType fType,bool isBack = false){
		// Same sequence as innerBloom, applied to the Outter child and its AniOuter.
		type = FlowerType.outter;
		
		Transform outter = transform.Find ("Outter");
		outter.localScale = new Vector3 (.4f, .4f, .4f);
		outter.gameObject.SetActive (true);
		
		AniOuter aniOut = outter.GetChild (0).GetComponent<AniOuter> ();
		aniOut.flowerType = fType;
		aniOut.initAniSprite ();
		if (isBack) {
			backAniHelper[getAniOuter()] = true;
			if(aniOut.onAniFinishDelegate == null)
				aniOut.onAniFinishDelegate = onBackOutterAniFinish;
			else
				aniOut.onAniFinishDelegate += onBackOutterAniFinish;
			aniOut.disappearBack();
		} else {
			aniHelper[getAniOuter()] = true;
			if(aniOut.onAniFinishDelegate == null)
				aniOut.onAniFinishDelegate = onOutterAniFinish;
			else
				aniOut.onAniFinishDelegate += onOutterAniFinish;
			aniOut.appear();
		}
	}
	
	public void flowerDissapear(bool isBack = false){
		switch (type) {
			case FlowerType.inner:
			AniInner aniInner = getAniInner();
			// Assignment replaces every handler with destoryFlower, so the flag set below is not
			// reset by this class. Instead the animator is destroyed with the flower, and the
			// static checks then skip its key as null.
			aniInner.onAniFinishDelegate = destoryFlower;
			if(isBack){
				backAniHelper[getAniInner()] = true;
				aniInner.appearBack();
			}else{
				aniHelper[getAniInner()] = true;
				aniInner.disappear();
			}
			break;
			case FlowerType.middle:
			AniMiddle aniMiddle = getAniMiddle();
			aniMiddle.onAniFinishDelegate = destoryFlower;
			if(isBack){
				backAniHelper[getAniMiddle()] = true;
				aniMiddle.appearBack();
			}else{
				aniHelper[getAniMiddle()] = true;
				aniMiddle.disappear();
			}
			break;
			case FlowerType.outter:
			AniOuter aniOuter = getAniOuter();
			aniOuter.onAniFinishDelegate = destoryFlower;
			if(isBack){
				backAniHelper[getAniOuter()] = true;
				aniOuter.appearBack();
			}else{
				aniHelper[getAniOuter()] = true;
				aniOuter.disappear();
			}
			break;
		}
	}
	
	/// <summary>
	/// Looks the layer up by child name on every call; the returned component is the dictionary
	/// key, so it must be the same component each time for the layer's flag to be found.
	/// </summary>
	public AniInner getAniInner(){
		return transform.Find("Inner").GetChild(0).
				GetComponent<AniInner>();
	}
	
	public AniMiddle getAniMiddle(){
		return transform.Find("Middle").GetChild(0).
			GetComponent<AniMiddle>();
	}
	
	public AniOuter getAniOuter(){
		return transform.Find("Outter").GetChild(0).
			GetComponent<AniOuter>();
	}
	
	/// <summary>
	/// Destroying either object also destroys the layer animators beneath it.
	/// </summary>
	public void destoryFlower(){
		if(destroyItemOnFlowerDissapear)
			Destroy(transform.parent.gameObject);
		else
			Destroy(transform.gameObject);
	}
	
	/// <summary>
	/// Only the last bloomed layer plays its effect; the other layers are left untouched.
	/// </summary>
	public void flowerEffect(){
		switch (type) {
		case FlowerType.inner:
			getAniInner().effect();
			break;
		case FlowerType.middle:
			getAniMiddle().effect();
			break;
		case FlowerType.outter:
			getAniOuter().effect();
			break;
		}
	}
	
	/// <summary>
	/// Fixed offsets draw the sprites back to front: Outter's first child at order, its second
	/// child at order+2, Middle at order+4, Inner at order+6. For example, order 10 gives 10, 12,
	/// 14 and 16, so one flower spans order to order+6.
	/// </summary>
	public void setFlowerOrder(int order){
		transform.Find("Inner").GetChild(0).Find("Img").GetComponent<SpriteRenderer>().sortingOrder = order + 6;
		transform.Find("Middle").GetChild(0).Find("Img").GetComponent<SpriteRenderer>().sortingOrder = order + 4;
		transform.Find("Outter").GetChild(0).GetChild(1).Find("Img").GetComponent<SpriteRenderer>().sortingOrder = order + 2;
		transform.Find("Outter").GetChild(0).GetChild(0).Find("Img").GetComponent<SpriteRenderer>().sortingOrder = order;
	}
	
	
}

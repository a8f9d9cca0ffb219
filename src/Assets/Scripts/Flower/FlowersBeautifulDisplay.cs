/*
 * Runs an endless idle effect on the board. Every 5 to 10 seconds it picks a random grid cell
 * whose item's parent has no iTween running. It pulses that parent larger and back, then spawns a
 * water ripple at its position. Start launches the loop, flowerBreath chains to flowerBreath2
 * through iTween's oncomplete message, and flowerBreath2 starts the delayed ripple coroutine.
 */
using UnityEngine;
using System.Collections;

public class FlowersBeautifulDisplay : MonoBehaviour {

	public GameObject waterRipplePrefs;

	// Use this for initialization
	void Start () {
		StartCoroutine (randomFlowerWaterRipple());
	}

	/// Times the ripple.
	public IEnumerator randomFlowerWaterRipple(){
		while (true) {
			yield return new WaitForSeconds(Random.Range(5f,10f));
			
			GameObject flower = null;
			// random 一个花朵，然后让它呼吸..
			while(true){
				// Retries once per second until a cell qualifies; while none does, the loop keeps
				// waiting and no pulse runs.
				yield return new WaitForSeconds(1);
				// find the one not in ani.............
				int i = Board.instance.grids.Length;
				int j = Board.instance.grids[0].Length;
				Grid grid = Board.instance.grids[Random.Range(0,i)][Random.Range(0,j)].GetComponent<Grid>();
				if(grid.item != null){
					GameObject itemParent = grid.item.transform.parent.gameObject;
					// Skipping objects that already have an iTween avoids stacking this scale
					// tween on one still animating.
					if(iTween.Count(itemParent)<=0){
						flower = itemParent;
						break;
					}
				}
			}
		
			flowerBreath(flower);
		}
	}


	private void flowerBreath(GameObject obj){
		// 改变大小....
		Vector3 originScale = obj.transform.localScale;
		// Grows by 0.1 on each axis over half a second, e.g. a scale of 1 becomes 1.1 before
		// flowerBreath2 eases it back.
		Vector3 newScale = originScale + new Vector3(.1f,.1f,.1f);

		Hashtable ht = new Hashtable ();
		ht.Add ("x", newScale.x);
		ht.Add ("y", newScale.y);
		ht.Add ("z", newScale.z);
		ht.Add ("time", .5f);
		ht.Add ("easeType", "easeOutQuad");
		// The oncomplete message goes to this component's object by name, so flowerBreath2 must
		// stay public here; the flower and its original scale travel as the object[] parameter.
		ht.Add ("oncompletetarget", gameObject);
		ht.Add ("oncomplete", "flowerBreath2");
		ht.Add ("oncompleteparams", new object[]{obj,originScale});

		iTween.ScaleTo (obj, ht);

	}

	public void flowerBreath2(object[] objs){
		GameObject obj = objs[0] as GameObject;
		Vector3 originScale = (Vector3)objs[1];
		
		Hashtable ht = new Hashtable ();
		ht.Add ("x", originScale.x);
		ht.Add ("y", originScale.y);
		ht.Add ("z", originScale.z);
		ht.Add ("time", 1f);
		ht.Add ("easeType", "easeOutBack");
		iTween.ScaleTo (obj, ht);

		// ok, then generate the waterripple at the flower...
		StartCoroutine(flowerBreathWaterRipple(.2f,obj));
		
	}

	public IEnumerator flowerBreathWaterRipple(float time,GameObject flowerObj){
		yield return new WaitForSeconds (time);
		// The flower may have been destroyed during the wait; Unity's overloaded null check
		// catches a destroyed object and the ripple is skipped.
		if (flowerObj == null) {
			yield break;
		}
		GameObject obj = Instantiate (waterRipplePrefs, flowerObj.transform.position, Quaternion.identity);
		obj.SetActive (true);
	}





}

/*
 * Sets up one numbered hint button and reacts to clicks on it. init stores the step and shows it
 * in the StepIndex label. refreshUI greys the label unless GameContrlloer reports the step as
 * valid. A click on a valid step closes the dialog and calls hint; otherwise it offers a purchase
 * or the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintItem : MonoBehaviour {

	public GameObject hintDialog;
	public int step;
	// Use this for initialization
	void Start () {
	}
	public void init(int step){
		this.step = step;
		Text text = transform.Find ("StepIndex").GetComponent<Text> ();
		text.text = step.ToString ();
		refreshUI ();
	}

	public void refreshUI(){
		if (GameContrlloer.instance.isThisHintValid (step)) {
			onStepValid ();
		} else {
			onStepInvalid ();
		}
	}

	public void onStepInvalid(){
		transform.Find ("StepIndex").GetComponent<Text> ().color = Color.gray;
	}

	public void onStepValid(){
		transform.Find ("StepIndex").GetComponent<Text> ().color = Color.white;
	}

	public void onItemClick(){
		int validHintCount = GameDataManager.instance.getLevelValidHintCount (GameData.instance.mode, GameData.instance.level);
		// Only the next step past the valid ones is clickable: with 2 valid hints, steps 1–3 pass
		// and step 4 returns.
		if (step > validHintCount + 1) {
			return;
		}
		if (!GameContrlloer.instance.isThisHintValid (step)) {
			// With a hint count above zero the buy dialog opens; at zero the shop opens instead.
			if (GameDataManager.instance.getHintCount () > 0) {
				hintDialog.SetActive (false);
				GameUIController.instance.setBuyHintDialogVisiable (true);
			} else {
				hintDialog.GetComponent<HintDialogUI> ().showShop ();
			}
		} else {
			hintDialog.SetActive (false);
			GameContrlloer.instance.hint ();
		}

	}
}

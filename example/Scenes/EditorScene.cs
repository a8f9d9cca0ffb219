// The "map_editor" scene: pond (Board, PlayBoard grids with backgrounds) at world (x, -y) for grid (x, y), tray
// (Selector) at (x, -10 - y), EditorManager with level text, sliders, take/reset dialogs, hint template and toast;
// EditorInput (EditorInputManager) switches what a tap on the pond does (`press EditorInput setType 0..6`).
using UnityEngine;
using UnityEngine.UI;

public static class EditorSceneBuilder {
	public static void build() {
		GameObject cam = Build.obj("Main Camera");
		cam.tag = "MainCamera";
		Build.add<Camera>(cam);
		Prefabs.flowerRes(null);
		Build.add<Board>(Build.obj("Board")).drawGridBg = true;
		Selector selector = Build.add<Selector>(Build.obj("Selector"));
		selector.transform.position = new Vector3(0, -10, 0);
		selector.rowCount = 2;
		selector.colCount = 8;

		Transform ui = Build.canvas("Canvas").transform;
		Build.add<EditorInputManager>(Build.obj("EditorInput", ui));
		EditorManager m = Build.add<EditorManager>(Build.obj("EditorManager", ui));
		m.levelText = Build.text("LevelText", ui);
		m.colSlider = slider("ColSlider", ui, m.gameObject, "changeCol");
		m.rowSlider = slider("RowSlider", ui, m.gameObject, "changeRow");
		m.takeItemDialog = Build.image("TakeItemDialog", ui, false).gameObject;
		Transform steps = Build.obj("Steps", m.takeItemDialog.transform).transform;
		for (int i = 1; i <= 3; i++) {
			Build.text("Take" + i, steps, i.ToString());
		}
		m.takeItemDialog2 = Build.image("TakeItemDialog2", ui, false).gameObject;
		Build.text("TakeInner", m.takeItemDialog2.transform, "outer | middle+inner");
		Build.text("TakeOutter", m.takeItemDialog2.transform, "outer+middle | inner");
		m.resetDialog = Build.image("ResetDialog", ui, false).gameObject;
		m.hintPrefs = Build.obj("Hint", null, false);
		Build.add<SpriteRenderer>(m.hintPrefs);
		m.toastText = Build.text("Toast", ui, "", false);
	}

	static Slider slider(string name, Transform parent, GameObject target, string onValueChanged) {
		GameObject go = Build.obj(name, parent);
		SliderChange change = Build.add<SliderChange>(go);
		change.target = target;
		change.onValueChanged = onValueChanged;
		return change.slider = Build.add<Slider>(go);
	}
}

// the slider's On Value Changed event of the scene: `press ColSlider setValue 5`
public class SliderChange : MonoBehaviour {
	public Slider slider;
	public GameObject target;
	public string onValueChanged;

	public void setValue(float value) {
		slider.value = value;
		target.SendMessage(onValueChanged);
	}
}

/*
 * Builds the Loading canvas only when Loading.instance is null. It holds an inactive
 * NextLevelLoading image whose two clips call onAniBegin and onAniFinish.
 */
using UnityEngine;

public static partial class Prefabs {
	public static void loading() {
		if (Loading.instance != null) {
			return;
		}
		Canvas canvas = Build.canvas("Loading");
		Loading loading = Build.add<Loading>(canvas.gameObject);
		GameObject ui = Build.image("NextLevelLoading", Build.obj("LoadingPanel", canvas.transform).transform, false).gameObject;
		loading.loadingUI = Build.add<NextLevelLoading>(ui);
		Build.animator(ui, Build.anim("loading", 0.5f, (0f, "onAniBegin"), (0.5f, "onAniFinish")),
			Build.anim("loading_back", 0.5f, (0f, "onAniFinish"), (0.5f, "onAniBegin")));
	}
}

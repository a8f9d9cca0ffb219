/// <summary>
/// Builds the level-select scene: a controller object and a LevelsPage under a new canvas.
/// </summary>
public static class SecLevelSceneBuilder {
	public static void build() {
		Build.add<SecLevelUIController>(Build.obj("SecLevelUIController"));
		Build.add<LevelsPage>(Build.obj("LevelsPage", Build.canvas("Canvas").transform));
	}
}

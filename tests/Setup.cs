/*
 * Gives each test a fresh temporary directory holding a copy of the source resources and an empty
 * prefs location, then points the static Game.setup at them. Test parallelization is turned off
 * because every test reconfigures the same static Game.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh with its own copy of the levels and its own saved data.
public abstract class GameTest : IDisposable {
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "paperlotus-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		copy(Path.Combine(root(), "src", "Assets", "Resources"), Path.Combine(dataPath, "Assets", "Resources"));
		Game.setup(Path.Combine(dataPath, "Assets"), Path.Combine(dataPath, "prefs"));
	}

	/// <summary>
	/// Reuses the same dataPath, so prefs written before the call are read back.
	/// </summary>
	protected void restart() {
		Game.setup(Path.Combine(dataPath, "Assets"), Path.Combine(dataPath, "prefs"));
	}

	/// <summary>
	/// CallerFilePath is filled in at compile time, so two GetDirectoryName steps go from
	/// tests/Setup.cs up to the repository root.
	/// </summary>
	static string root([CallerFilePath] string file = "") {
		return Path.GetDirectoryName(Path.GetDirectoryName(file));
	}

	static void copy(string from, string to) {
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(to, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(f, target);
		}
	}

	public void Dispose() {
		// Deletes the directory recursively, along with any prefs written during the test.
		Directory.Delete(dataPath, true);
	}
}

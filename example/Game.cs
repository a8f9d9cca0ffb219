// The host's part: registers a builder per scene, sets the paths, and runs the commands of standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// started is false until the first setup. Later calls in the same process treat the run as a
	/// fresh start of the game.
	/// </summary>
	static bool started;

	/// <summary>
	/// On a repeat run, RunClassConstructor first makes sure every game type has been initialized
	/// once. Host is then reset and the paths are set. freshStatics then clears the statics and
	/// reruns each initializer. The scene builders are registered again on every call.
	/// </summary>
	public static void setup(string dataPath = null, string persistentPath = null) {
		if (started) {
			foreach (Type t in gameTypes()) {
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			}
		}
		Host.reset();
		Application.dataPath = dataPath ?? Path.Combine(findRoot(), "src", "Assets");
		Application.persistentDataPath = persistentPath
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PaperLotus");
		Directory.CreateDirectory(Application.persistentDataPath);
		if (started) {
			freshStatics();
		}
		started = true;
		Host.registerScene("theater", TheaterSceneBuilder.build);
		Host.registerScene("levels", LevelsSceneBuilder.build);
		Host.registerScene("game", GameSceneBuilder.build);
		Host.registerScene("map_editor", EditorSceneBuilder.build);
		Host.registerScene("main", MainSceneBuilder.build);
		Host.registerScene("level", LevelSceneBuilder.build);
		Host.registerScene("sec_level", SecLevelSceneBuilder.build);
		Host.registerScene("setting", SettingSceneBuilder.build);
	}

	/// <summary>
	/// Climbs from the base directory, then from the working directory, and returns the first
	/// ancestor that holds src/Assets. For example, /r/example/bin/Debug climbs to /r if
	/// /r/src/Assets exists. If no ancestor has it, the working directory is used.
	/// </summary>
	static string findRoot() {
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) {
					return d.FullName;
				}
			}
		}
		return Directory.GetCurrentDirectory();
	}

	static Type[] gameTypes() {
		// Skips types whose names begin with "<", open generic types, which have no concrete
		// statics to set, and anything in a UnityEngine namespace.
		return typeof(GameContrlloer).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<")
			&& !t.ContainsGenericParameters && !(t.Namespace ?? "").StartsWith("UnityEngine")).ToArray();
	}

	// A new start of the program: the game's own statics (and the other stand-ins') as a new process has them.
	static void freshStatics() {
		foreach (Type t in gameTypes()) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly) {
					// Non-const, non-readonly static fields go back to their default value (zero,
					// false or null). A value type's default comes from Activator.CreateInstance.
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
			if (t.TypeInitializer != null) {
				// The type's static constructor runs only once per process. Emitting a direct call
				// to it runs its body again, so field initializers and static setup take effect
				// once more.
				DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}

	public static void command(string line) {
		// Splits on spaces and reads the first word as the verb. For example, "down 0 -2" presses
		// the mouse at world (0, -2) and advances one frame.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		switch (w[0]) {
		case "wait":
			Host.runSeconds(num(w[1]));
			break;
		case "down":
		case "move":
		case "up":
			// The mouse counts as held for "down" and "move" and as released for "up". One frame
			// lets the game read the change.
			Host.setMouse(w[0] != "up", new Vector3(num(w[1]), num(w[2]), 0));
			Host.runFrames(1);
			break;
		case "key":
			// The key name is parsed ignoring case, so "key escape" gives KeyCode.Escape.
			Host.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			Host.runFrames(1);
			break;
		case "press":
			// Words after the method name are joined back with single spaces into one argument, so
			// "press X say a b" passes "a b".
			press(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
			Host.runFrames(1);
			break;
		case "load":
			Host.loadScene(w[1]);
			break;
		case "show":
			// With a name, only that active object's subtree is printed, and its root shows a
			// position. Without a name, every active root object is printed.
			if (w.Length > 1) {
				GameObject go = GameObject.Find(w[1]);
				if (go == null) {
					Console.WriteLine("no active object " + w[1]);
				} else {
					show(go.transform, 0, true);
				}
			} else {
				foreach (GameObject root in Host.roots()) {
					if (root.activeSelf) {
						show(root.transform, 0);
					}
				}
			}
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	static float num(string s) {
		// Invariant culture makes "1.5" parse the same under any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static void press(string objectName, string method, string arg) {
		GameObject go = GameObject.Find(objectName);
		if (go == null) {
			Console.WriteLine("no active object " + objectName);
			return;
		}
		// Components are tried in order. The first instance method with the name and with one
		// parameter (or none when arg is null) is invoked. arg is converted to that parameter's
		// type, so "5" becomes 5f for a float.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m != null) {
				object[] args = arg == null ? new object[0]
					: new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
				m.Invoke(mb, args);
				return;
			}
		}
		Console.WriteLine("no method " + method + " on " + objectName);
	}

	/// <summary>
	/// Indents two spaces per depth level and appends any Text content after a colon. Only the node
	/// printed with "at" shows its position, rounded to two decimals, e.g. " at (1.5, -2)".
	/// Inactive children are skipped along with their subtrees.
	/// </summary>
	static void show(Transform t, int depth, bool at = false) {
		Text text = t.GetComponent<Text>();
		Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": " + text.text : "")
			+ (at ? string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", t.position.x, t.position.y) : ""));
		for (int i = 0; i < t.childCount; i++) {
			if (t.GetChild(i).gameObject.activeSelf) {
				show(t.GetChild(i), depth + 1);
			}
		}
	}
}

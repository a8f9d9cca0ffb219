/*
 * Maps a game mode and level to a map file name such as easy-3, loads that map text from
 * Resources/Maps, and writes a map as JSON into the project's Resources/Maps folder.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// level files: Resources/Maps/<mode>-<level>.txt
/// </summary>
public class FileHelper {
	public static string getFileName(Map.GameMode mode, int level) {
		return mode + "-" + level;
	}

	public static Map.GameMode getModeFromFileName(string fileName) {
		return (Map.GameMode)Enum.Parse(typeof(Map.GameMode), fileName.Split('-')[0]);
	}

	public static int getLevelFromFileName(string fileName) {
		// Takes the part after the first dash, so a name with no dash throws.
		return int.Parse(fileName.Split('-')[1]);
	}

	public static string readMap(Map.GameMode mode, int level) {
		return readMap(getFileName(mode, level));
	}

	public static string readMap(string fileName) {
		TextAsset map = Resources.Load<TextAsset>("Maps/" + fileName);
		// Returns null when no such asset exists.
		return map == null ? null : map.text;
	}

	public static void saveMap(Map map) {
		string dir = Application.dataPath + "/Resources/Maps/";
		Directory.CreateDirectory(dir);
		// The folder is created first because WriteAllText does not create missing directories.
		File.WriteAllText(dir + getFileName(map.mode, map.level) + ".txt", JsonEditor.mapToJson(map));
	}
}

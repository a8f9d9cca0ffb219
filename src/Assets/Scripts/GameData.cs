/*
 * Keeps game settings in one static instance, preset to easy mode and level 5 with the matching
 * map data.
 */
using UnityEngine;

/// <summary>
/// 游戏数据的暂存类
/// </summary>
public class GameData{

		public static GameData instance;

		public string mapData;
		public int level = 5;
		public Map.GameMode mode = Map.GameMode.easy;

		public bool isEditorMode;

		/// <summary>
		/// Runs once before GameData is first used, so instance is already set whenever it is read.
		/// </summary>
		static GameData(){
				instance = new GameData();
				instance.mapData = FileHelper.readMap(Map.GameMode.easy, 5);
		}


}

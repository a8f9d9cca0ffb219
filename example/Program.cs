/*
 * Sets up, opens the theater scene, then runs one command per input line until input ends or a
 * quit is requested.
 */
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Game.setup();
		Host.loadScene("theater");
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			Game.command(line);
		}
	}
}

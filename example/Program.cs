using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs its first frame and plays it from typed lines until the
/// input ends or "quit".
/// </summary>
public static class Program {

	public static void Main () {
		Player player = new Player(new GameScene());
		player.Wait(Player.frameTime);
		Console.Write(player.Screen());
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.WriteLine("> " + line);
			Console.Write(player.Do(line));
		}
	}
}

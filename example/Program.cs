using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example [-- PREFS_FILE]: plays the game by commands on standard input,
/// one a line (tap NAME [N], type TEXT, stick X Y, wait SECONDS, look, quit).
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Host.OpenPrefs(args.Length > 0 ? args[0] : "prefs.txt");
		Game game = new Game();
		string line;
		while ((line = Console.ReadLine()) != null && game.Do(line)) {
		}
	}

}

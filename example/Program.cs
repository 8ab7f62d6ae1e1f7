using System;
using UnityEngine;

// The console host: boots the game, then runs one command per line of standard input.
public static class Program {
	public static int Main() {
		Game.Boot();
		Commands commands = new Commands(Console.Out);
		string line;
		while (!Host.QuitCalled && (line = Console.ReadLine()) != null) {
			commands.Run(line);
		}
		return 0;
	}
}

// The start of the game: does the Unity editor's and player's part, building the scenes and driving the
// engine stand-in from commands typed one a line (see Host.Command).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "PlayerPrefs.txt";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs")
				prefs = args[i + 1];
		// One seed for Random at every start, so a run of commands repeats.
		Host.Start(prefs, 1);
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
			if (!Host.Command(line))
				break;
		// Leaving the game quits it, and Unity saves PlayerPrefs on quit.
		if (!Engine.Quitting)
			Application.Quit();
		return 0;
	}
}

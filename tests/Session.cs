using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game through the host, on its own PlayerPrefs file; Do types commands and
/// returns what the game printed meanwhile.
/// </summary>
public sealed class Session
{
	public readonly string Prefs;

	public Session(string prefs = null, int seed = 1)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		// A new process also starts with no achievement recorded as sent.
		((IDictionary)typeof(GooglePlayController).GetField("mUnlockedAchievements", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Capture(() => Host.Start(Prefs, seed));
	}

	/// <summary>
	/// A PlayerPrefs file holding these lines of "type key value".
	/// </summary>
	public static Session With(params string[] prefs)
	{
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		File.WriteAllLines(file, Array.ConvertAll(prefs, p => p.Replace(' ', '\t')));
		return new Session(file);
	}

	/// <summary>
	/// From the menu into a run, with the controls just handed over.
	/// </summary>
	public static Session Playing(params string[] prefs)
	{
		Session s = With(prefs);
		s.Do("press Play", "wait 3");
		return s;
	}

	/// <summary>
	/// Runs in steps of a tenth of a second until the condition holds, at most seconds long, and
	/// returns what was printed.
	/// </summary>
	public string WaitUntil(Func<bool> condition, float seconds)
	{
		string seen = "";
		for (float t = 0; t < seconds && !condition(); t += 0.1f)
			seen += Do("wait 0.1");
		return seen;
	}

	public string Do(params string[] commands)
	{
		return Capture(() => {
			foreach (string command in commands)
				if (Engine.Quitting || !Host.Command(command))
					break;
		});
	}

	public string Show()
	{
		return Do("show");
	}

	/// <summary>
	/// What the screen shows for the text "Parent/Name", or null when it is not on screen.
	/// </summary>
	public string Text(string name)
	{
		foreach (string line in Show().Split('\n'))
			if (line.StartsWith("  " + name + ": "))
				return line.Substring(name.Length + 4).TrimEnd('\r');
		return null;
	}

	public bool OnScreen(string button)
	{
		foreach (string line in Show().Split('\n'))
			if (line.StartsWith("buttons: "))
				return Array.IndexOf(line.Substring(9).TrimEnd('\r').Split(", "), button) >= 0;
		return false;
	}

	public string Saved()
	{
		return File.Exists(Prefs) ? File.ReadAllText(Prefs) : "";
	}

	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}

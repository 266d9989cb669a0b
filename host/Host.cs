// The host's side of the game: registers the two scenes, loads the menu, and runs the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Start(string prefsFile, int seed)
	{
		Engine.Reset(seed, prefsFile);
		Engine.RegisterScene(0, "Menu", MenuScene.Build);
		Engine.RegisterScene(1, "Game", GameScene.Build);
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Runs one command; false for quit. A press or hold comes after one more frame, as a tap does.
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (verb) {
		case "":
			break;
		case "press":
		case "hold":
		case "release":
			Engine.Run(Engine.FrameTime);
			Buttons.Use(arg, verb);
			break;
		case "key":
			if (arg != "escape") {
				Console.WriteLine("unknown key: " + arg);
				break;
			}
			Engine.Hold(KeyCode.Escape);
			Engine.Run(Engine.FrameTime);
			Engine.Release(KeyCode.Escape);
			break;
		case "wait":
			float seconds;
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Engine.Run(seconds);
			else
				Console.WriteLine("wait needs seconds: " + arg);
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + line.Trim());
			break;
		}
		return true;
	}

	/// <summary>
	/// The screen: scene, texts, buttons, the player's position and animal, what is on the road inside the
	/// camera's bounds, the count of each tag and the sound's volume.
	/// </summary>
	static void Show()
	{
		GameObject[] active = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (GameObject g in active) {
			Text text = g.GetComponent<Text>();
			if (text != null)
				Console.WriteLine("  " + (g.transform.parent != null ? g.transform.parent.name + "/" : "") + g.name + ": " + text.text);
		}
		Console.WriteLine("buttons: " + string.Join(", ", Buttons.OnScreen()));
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			Transform animal = player.transform.FindChild("Animal");
			GameObject shown = active.FirstOrDefault(g => animal != null && g.transform.parent == animal);
			Console.WriteLine("player: " + (Vector2)player.transform.position + (shown != null ? " " + shown.name : ""));
		}
		GameObject bounds = GameObject.FindGameObjectWithTag("Bounds");
		if (bounds != null) {
			Collider2D view = bounds.GetComponent<Collider2D>();
			IEnumerable<GameObject> road = active.Where(g => (g.GetComponent<Vehicle_AI>() != null || g.GetComponent<PowerUps>() != null
				|| g.GetComponent<Rocket>() != null || g.tag == "Sand" || g.tag == "Oil" || g.tag == "Block") && view.OverlapPoint(g.transform.position));
			foreach (GameObject g in road.OrderBy(g => g.transform.position.y))
				Console.WriteLine("  " + g.name + (g.tag != "Untagged" ? " " + g.tag : "") + " " + (Vector2)g.transform.position);
		}
		IEnumerable<string> tags = active.Where(g => g.tag != "Untagged").GroupBy(g => g.tag).OrderBy(t => t.Key).Select(t => t.Key + " " + t.Count());
		Console.WriteLine("tags: " + string.Join(", ", tags));
		Console.WriteLine("volume: " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
	}
}

/// <summary>
/// The scene's buttons by name, each calling what it is wired to, as a Unity button's On Click or
/// pointer events would; several objects may carry one name, and the one on screen takes the tap.
/// </summary>
public static class Buttons
{
	class Button
	{
		public string name;
		public GameObject target;
		public Action click;
		public Action<bool> pointer;
	}

	static readonly List<Button> all = new List<Button>();

	public static void Clear()
	{
		all.Clear();
	}

	public static void Add(string name, GameObject target, Action click)
	{
		all.Add(new Button { name = name, target = target, click = click });
	}

	public static void AddHeld(string name, GameObject target, Action<bool> pointer)
	{
		all.Add(new Button { name = name, target = target, pointer = pointer });
	}

	public static IEnumerable<string> OnScreen()
	{
		return all.Where(b => b.target && b.target.activeInHierarchy).Select(b => b.name).Distinct();
	}

	public static void Use(string name, string verb)
	{
		Button button = all.FirstOrDefault(b => b.name == name && b.target && b.target.activeInHierarchy);
		if (button == null)
			Console.WriteLine(name + " is not on screen");
		else if (verb == "press" && button.click != null)
			button.click();
		else if (verb != "press" && button.pointer != null)
			button.pointer(verb == "hold");
		else
			Console.WriteLine(name + (verb == "press" ? " is held, not pressed" : " is pressed, not held"));
	}
}

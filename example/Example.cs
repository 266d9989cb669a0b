// The plugin fragments' example: a popup answered, the preview back button, the texture loader, and
// the purchase and init results, on the engine stand-in; each step prints what came back.
using System;
using System.IO;
using UnityEngine;

public static class Example
{
	public static int Main(string[] args)
	{
		// Exactly one argument, the image's path, is taken; anything else prints the usage and
		// exits with 1.
		if (args.Length != 1) {
			Console.WriteLine("usage: dotnet run --project example -- IMAGE.png");
			return 1;
		}
		Start();
		Popup();
		BackButton();
		LoadTexture(args[0]);
		Results();
		return 0;
	}

	/// <summary>
	/// Two scenes with nothing in them, the first loaded.
	/// </summary>
	public static void Start()
	{
		// Seed 1 and a prefs file in the temp folder keep this run apart from the game's own
		// PlayerPrefs.txt.
		Engine.Reset(1, Path.Combine(Path.GetTempPath(), "example-prefs.txt"));
		Engine.RegisterScene(0, "First", () => { });
		Engine.RegisterScene(1, "Second", () => { });
		Application.LoadLevel("First");
	}

	public static void Popup()
	{
		WP8Message popup = WP8Message.Create("Farm roads", "A tractor is coming. Cross now?");
		// Kept before the popup is answered, so the same object can be checked once the answer has
		// run.
		GameObject shown = popup.gameObject;
		popup.OnComplete += () => Console.WriteLine("Popup: OnComplete ran");
		popup.addEventListener("complete", data => Console.WriteLine("Popup: the complete event ran"));
		Console.WriteLine("Popup: " + popup.title + " / " + popup.message);
		popup.onPopUpCallBack();
		Console.WriteLine("Popup: object there before the frame ends: " + (shown != null));
		// One frame runs between the two checks, since Unity removes a destroyed object only at
		// the frame's end.
		Engine.Run(Engine.FrameTime);
		Console.WriteLine("Popup: object gone after the frame: " + (shown == null));
	}

	public static void BackButton()
	{
		WP8NativePreviewBackButton.Create();
		// The scene name is printed before and after the click, so any return from the back button
		// shows.
		Application.LoadLevel("Second");
		Console.WriteLine("Back button: in scene " + Application.loadedLevelName);
		Engine.Click("Back");
		Engine.Run(Engine.FrameTime);
		Console.WriteLine("Back button: clicked, back in scene " + Application.loadedLevelName);
	}

	public static void LoadTexture(string image)
	{
		bool loaded = false;
		WPN_TextureLoader loader = WPN_TextureLoader.Create();
		loader.addEventListener("loaded", data => {
			loaded = true;
			Texture2D texture = data as Texture2D;
			Console.WriteLine(texture != null
				? "Texture loader: loaded " + texture.width + " x " + texture.height
				: "Texture loader: loaded no texture (nothing came back, or it is no PNG)");
		});
		// The loader is given a file URI from the full path, so a relative IMAGE.png also works.
		loader.LoadTexture(new Uri(Path.GetFullPath(image)).AbsoluteUri);
		// This stops when the loaded event comes or after 600 frames, so a load that never answers
		// still ends.
		for (int frame = 0; frame < 600 && !loaded; frame++)
			Engine.Run(Engine.FrameTime);
	}

	public static void Results()
	{
		WP8PurchseResponce bought = new WP8PurchseResponce(WP8PurchaseCodes.SUCCESS, "receipt-0001");
		Console.WriteLine("Purchase SUCCESS: succeeded " + bought.IsSuccses + ", receipt " + bought.receipt + ", error " + (bought.error ?? "none"));
		WP8PurchseResponce cancelled = new WP8PurchseResponce(WP8PurchaseCodes.USER_CANCELLED, "cancelled by the user");
		Console.WriteLine("Purchase USER_CANCELLED: succeeded " + cancelled.IsSuccses + ", receipt " + (cancelled.receipt ?? "none") + ", error " + cancelled.error);
		WP8_InAppsInitResult init = new WP8_InAppsInitResult();
		Console.WriteLine("In-app init: succeeded " + init.IsSucceeded + ", failed " + init.IsFailed + ", products on sale " + init.products.Count);
		Console.WriteLine("Base result: succeeded " + new UM_BaseResult().IsSucceeded);
	}
}

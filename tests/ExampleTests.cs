/*
 * Runs each example fragment through Session.Capture and checks what it prints: every step first
 * calls Example.Start, so setup output is captured along with the step's own output. Tests then
 * match phrases, or their order, in that text. Some tests also read engine state directly, such as
 * the loaded level and the in-app manager's product list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The plugin fragments, through the example's steps.
/// </summary>
public class ExampleTests
{
	static string Step(Action step)
	{
		// Start runs inside the same capture, so anything it prints joins the step's output.
		return Session.Capture(() => {
			Example.Start();
			step();
		});
	}

	[Fact]
	public void PopupRunsOnCompleteThenTheCompleteEventAndIsGoneAfterTheFrame()
	{
		string shown = Step(Example.Popup);
		int onComplete = shown.IndexOf("OnComplete ran"), completeEvent = shown.IndexOf("the complete event ran");
		// Using completeEvent as the upper bound means OnComplete's line must be found and must
		// come first; a missing event line gives -1 and fails the range.
		Assert.InRange(onComplete, 0, completeEvent);
		Assert.Contains("object there before the frame ends: True", shown);
		Assert.Contains("object gone after the frame: True", shown);
	}

	[Fact]
	public void BackButtonShowsAwayFromTheFirstSceneAndLoadsItBack()
	{
		// The empty step only runs Example.Start, so the button is then created by hand on a
		// freshly started example.
		Step(() => { });
		WP8NativePreviewBackButton.Create();
		Engine.Click("Back");
		Engine.Run(Engine.FrameTime);
		Assert.Equal("First", Application.loadedLevelName);

		string shown = Step(Example.BackButton);
		Assert.Contains("in scene Second", shown);
		Assert.Contains("back in scene First", shown);
	}

	[Fact]
	public void TextureLoaderDispatchesLoadedWithThePictureOrWithNothing()
	{
		string image = Path.Combine(Path.GetTempPath(), "picture-" + Guid.NewGuid() + ".png");
		// The image file gets a new GUID in its name, so repeated runs never reuse one; the second
		// load adds ".missing" to point at a file that does not exist.
		File.WriteAllBytes(image, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGNoSFCAIAY4CwA+VAYBCgV48gAAAABJRU5ErkJggg=="));
		Assert.Contains("loaded 3 x 2", Step(() => Example.LoadTexture(image)));
		Assert.Contains("loaded no texture", Step(() => Example.LoadTexture(image + ".missing")));
	}

	[Fact]
	public void SuccessGivesTheReceiptOtherCodesTheErrorAndInitReadsTheManagersProducts()
	{
		string shown = Step(Example.Results);
		Assert.Contains("Purchase SUCCESS: succeeded True, receipt receipt-0001, error none", shown);
		Assert.Contains("Purchase USER_CANCELLED: succeeded False, receipt none, error cancelled by the user", shown);
		Assert.Contains("In-app init: succeeded True, failed False, products on sale 0", shown);

		WP8_InAppsInitResult init = new WP8_InAppsInitResult();
		WP8InAppPurchasesManager.instance.products.Add(new WP8ProductTemplate());
		// The product is added after init was built, and the list held none before, so Single
		// passes only if init reads the manager's list when asked.
		Assert.Single(init.products);
	}
}

/*
 * Checks the Menu scene through Session: button presses, the back key, upgrade and collection
 * purchases, and what is saved to the prefs file or printed for sign-in, achievements,
 * leaderboards and links. A new Session on an earlier one's Prefs path stands for the next start
 * of the game, which is how saved settings are tested. Sessions built with With begin from prefs
 * written as "type key value" lines.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Menu scene, from the start.
/// </summary>
public class MenuTests
{
	[Fact]
	public void SoundSettingIsSavedFollowedAtTheNextStartAndMutesTheGame()
	{
		Session first = new Session();
		// Pressing Sound mutes at once and saves SOUND OFF; the next start reads it, stays muted
		// and offers SoundOn.
		first.Do("press Sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("SOUND\tOFF", first.Saved());

		Session second = new Session(first.Prefs);
		second.Do("wait 0.1");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(second.OnScreen("SoundOn"));
		second.Do("press Play", "wait 0.3");
		// Volume is forced back to 1 after loading begins, and the test expects the Game scene to
		// mute it again.
		AudioListener.volume = 1;
		second.Do("wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(0, AudioListener.volume);

		Session third = new Session(first.Prefs);
		third.Do("press SoundOn");
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("SOUND\tON", third.Saved());
		third.Do("press Sound", "press Sound");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void PlaySwitchesToTheGameOnceLoadingPassesEightTenths()
	{
		Session s = new Session();
		// Loading has not passed eight tenths at 0.3 s but has by 0.6 s.
		s.Do("press Play", "wait 0.3");
		Assert.Equal("Menu", Application.loadedLevelName);
		s.Do("wait 0.3");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyClosesSubmenusAndQuitsWithNoneOpen()
	{
		Session s = new Session();
		s.Do("press Collection", "wait 0.1");
		Assert.False(s.OnScreen("Upgrades"));
		Assert.True(s.OnScreen("Sheep"));
		// Escape with the collection open closes it and brings back Upgrades, without quitting.
		s.Do("key escape", "wait 0.1");
		Assert.False(s.OnScreen("Sheep"));
		Assert.True(s.OnScreen("Upgrades"));
		Assert.False(Engine.Quitting);
		// A back key held for several frames closes the submenu and no more.
		s.Do("press Collection", "wait 0.1");
		// Hold and Release act on the key directly, so it stays down across every frame of the 0.1
		// s wait.
		Engine.Hold(KeyCode.Escape);
		s.Do("wait 0.1");
		Engine.Release(KeyCode.Escape);
		Assert.True(s.OnScreen("Upgrades"));
		Assert.False(Engine.Quitting);
		// With no submenu open, a single escape quits.
		s.Do("key escape");
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void WebOpensTheLink()
	{
		// The printed line must carry MenuScene.Link exactly.
		Assert.Contains("Open URL: " + MenuScene.Link, new Session().Do("press Web"));
	}

	[Fact]
	public void UpgradePurchaseSpendsXpAndInsufficientXpShowsForHalfASecond()
	{
		Session s = new Session();
		// With 0 XP, Upgrade1 is refused: the label reads Insufficient XP and the value is blank,
		// and both are restored after 0.6 s.
		s.Do("press Upgrades", "press Upgrade1");
		Assert.Equal("Insufficient XP", s.Text("Upgrade Menu/Total XP"));
		Assert.Equal("", s.Text("Total XP/Value"));
		s.Do("wait 0.6");
		Assert.Equal("Total XP", s.Text("Upgrade Menu/Total XP"));
		Assert.Equal("0", s.Text("Total XP/Value"));

		// Three DebugXP presses, then the first Upgrade1 step at 40 XP, leave 280, so the presses
		// give 320 in all.
		s.Do("press DebugXP", "press DebugXP", "press DebugXP", "press Upgrade1");
		Assert.Equal("280", s.Text("Total XP/Value"));
		Assert.Equal("1 / 9 lives", s.Text("Upgrade1/Step"));
		Assert.Equal("40xp", s.Text("Upgrade1/Cost"));
	}

	[Fact]
	public void UpgradeCostDoublesEachStepAndTheTopStepShowsMax()
	{
		Session s = Session.With("float XP 1000");
		// From 1000 XP, two Upgrade3 steps make the next cost 120. A third step reaches 6 / 6 and
		// Max, and 1000 - 790 = 210 = 30 + 60 + 120.
		s.Do("press Upgrades", "press Upgrade3", "press Upgrade3");
		Assert.Equal("120xp", s.Text("Upgrade3/Cost"));
		s.Do("press Upgrade3");
		Assert.Equal("6 / 6 sec", s.Text("Upgrade3/Step"));
		Assert.Equal("Max", s.Text("Upgrade3/Cost"));
		Assert.Equal("790", s.Text("Total XP/Value"));
		// At max, the Upgrade3 button leaves the screen.
		Assert.False(s.OnScreen("Upgrade3"));
	}

	[Fact]
	public void UpgradedNeedsUpgradesTwoToFourAtMaxAndExperiencedNeedsFiveHundredXp()
	{
		string[] nearlyAll = { "string GP_S Connected", "float XP 499", "float Upgrade2Step 5", "float Upgrade3Step 6", "float Upgrade4Step 10" };
		Session s = Session.With(nearlyAll);
		// Opening Upgrades sends neither achievement; one DebugXP and one Upgrade4 purchase then
		// send both.
		string shown = s.Do("press Upgrades");
		Assert.DoesNotContain("achievement_upgraded", shown);
		Assert.DoesNotContain("achievement_experienced", shown);
		shown = s.Do("press DebugXP", "press Upgrade4");
		Assert.Contains("unlocked achievement_experienced", shown);
		Assert.Contains("unlocked achievement_upgraded", shown);
	}

	[Fact]
	public void DebugButtonsWipePrefsAndQuitAndResetAchievements()
	{
		Session s = Session.With("string GP_S Connected", "float XP 900");
		// DebugAchievements prints a reset, and DebugReset quits and leaves the prefs file empty.
		Assert.Contains("achievements reset", s.Do("press Upgrades", "press DebugAchievements"));
		s.Do("press DebugReset");
		Assert.True(Engine.Quitting);
		Assert.Equal("", s.Saved().Trim());
	}

	[Fact]
	public void CollectionBuysUnlocksAndSelectsAnimalsAndRefusesWithoutXp()
	{
		Session s = Session.With("float XP 280");
		s.Do("press Collection");
		// Chicken is selected from the start and shows no price, while Sheep costs 50.
		Assert.Null(s.Text("Chicken/Value"));
		Assert.Equal("50xp", s.Text("Sheep/Value"));
		Assert.Equal("Chicken", PlayerPrefs.GetString("Collections_Selected"));

		s.Do("press Sheep");
		// Buying Sheep spends 50, from 280 to 230, saves it as unlocked, selects it and removes
		// its price.
		Assert.Equal("230", s.Text("XP/Value"));
		Assert.Null(s.Text("Sheep/Value"));
		Assert.Contains("Collections_Sheep\tUnlocked", s.Saved());
		Assert.Equal("Sheep", PlayerPrefs.GetString("Collections_Selected"));

		// Selecting an animal already owned costs nothing.
		s.Do("press Chicken");
		Assert.Equal("Chicken", PlayerPrefs.GetString("Collections_Selected"));
		Assert.Equal("230", s.Text("XP/Value"));

		s.Do("press Dragon");
		// The Dragon costs more than 230. It is refused, with "Insufficient xp" and a blank value
		// for under 0.6 s, and it stays Locked.
		Assert.Equal("Insufficient xp", s.Text("Collection Menu/XP"));
		Assert.Equal("", s.Text("XP/Value"));
		s.Do("wait 0.6");
		Assert.Equal("XP", s.Text("Collection Menu/XP"));
		Assert.Equal("230", s.Text("XP/Value"));
		Assert.Equal("Locked", PlayerPrefs.GetString("Collections_Dragon"));
	}

	[Fact]
	public void BuyingTheDragonAsEighthAnimalUnlocksDragonLordAndZooMaster()
	{
		Session s = Session.With("string GP_S Connected", "float XP 1000", "string Collections_FirstRun False", "int Collections_Unlocked 7",
			"string Collections_Chicken Unlocked", "string Collections_Dragon Locked", "float Collections_Dragon_Cost 1000");
		// Seven animals are already unlocked and the Dragon's price equals all the XP held.
		string shown = s.Do("press Collection", "press Dragon");
		Assert.Contains("unlocked achievement_dragon_lord", shown);
		// The purchase unlocks dragon_lord at once and adds to zoo_master; the next start on the
		// same prefs sends the zoo_master unlock.
		Assert.Contains("achievement_zoo_master +1", shown);
		// 1000 XP less the 1000 price leaves 0.
		Assert.Equal("0", s.Text("XP/Value"));

		shown = new Session(s.Prefs).Do("wait 0.1");
		Assert.Contains("unlocked achievement_zoo_master", shown);
	}

	[Fact]
	public void SignInIsRememberedAndTheButtonFollowsTheConnection()
	{
		Session first = new Session();
		// A new session shows SignIn after 1.1 s; pressing it signs in, hides the button and saves
		// GP_S Connected.
		first.Do("wait 1.1");
		Assert.True(first.OnScreen("SignIn"));
		Assert.Contains("signed in", first.Do("press SignIn"));
		first.Do("wait 1.1");
		Assert.False(first.OnScreen("SignIn"));
		Assert.Contains("GP_S\tConnected", first.Saved());

		// The next start reads that value, so Achievements opens at once and SignIn stays hidden.
		Session second = new Session(first.Prefs);
		Assert.Contains("achievements", second.Do("press Achievements"));
		second.Do("wait 1.1");
		Assert.False(second.OnScreen("SignIn"));
	}

	[Fact]
	public void ScreensSignInWhenSignedOutAndUnlocksAreSentOnlyWhileSignedInAndOnce()
	{
		Session s = Session.With("float XP 500");
		// While signed out, reaching 500 XP or more sends no unlock.
		string shown = s.Do("press Upgrades", "press DebugXP");
		Assert.DoesNotContain("achievement_experienced", shown);

		shown = s.Do("press Leaderboards");
		// Signed out, Leaderboards prints a not-signed-in line and then signs in; the Replace
		// makes sure a separate "signed in" line is present.
		Assert.Contains("not signed in", shown);
		Assert.Contains("signed in", shown.Replace("not signed in", ""));

		// The Session constructor empties the record of sent achievements, so experienced goes out
		// on the first DebugXP after sign-in and not again on the next.
		Assert.Contains("unlocked achievement_experienced", s.Do("press DebugXP"));
		Assert.DoesNotContain("achievement_experienced", s.Do("press DebugXP"));
	}
}

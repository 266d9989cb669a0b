// Scene 0 "Menu", built as the Unity editor's scene held it: the main menu, the upgrade shop, the
// animal shop and the games-service buttons.
using UnityEngine;
using UnityEngine.UI;
using static Scenery;

public static class MenuScene
{
	public const string Link = "https://www.example.com/";

	public static void Build()
	{
		// The static button list is emptied first, so after a return from the game only this
		// scene's buttons answer.
		Buttons.Clear();
		Make("Settings").AddComponent<Settings>();
		GameObject canvas = Make("Canvas");
		// Made first, so a remembered sign-in happens before the shops check their achievements.
		GooglePlayController games = Make("Google Play", canvas).AddComponent<GooglePlayController>();
		Buttons.Add("SignIn", Make("SignIn", games.gameObject), games.GooglePlaySignIn);
		GameObject navigation = Make("Navigation Menu", canvas);
		MainMenuController menu = Make("Main Menu", canvas).AddComponent<MainMenuController>();

		// The main screen's buttons stay while a submenu is open; the navigation bar to the
		// submenus hides.
		GameObject screen = Make("Main Screen", canvas);
		// The Sound object holds an on and an off image, the off one made inactive; the SoundOn
		// button is registered on the off image, so Buttons.Use finds it only while that image is
		// shown.
		GameObject sound = Make("Sound", screen);
		menu.SoundOnSprite = Make("Sound On", sound);
		menu.SoundOffSprite = Make("Sound Off", sound, 0, 0, false);
		menu.SoundOnSprite.AddComponent<Image>();
		menu.SoundOffSprite.AddComponent<Image>();
		Buttons.Add("Play", Make("Play", screen), menu.LoadGame);
		Buttons.Add("Sound", sound, menu.ToggleSound);
		Buttons.Add("SoundOn", menu.SoundOffSprite, menu.SoundOn);
		// The lambda passes the fixed Link address to LoadWeb.
		Buttons.Add("Web", Make("Web", screen), () => menu.LoadWeb(Link));

		UpgradeController upgrades = Make("Upgrades", canvas).AddComponent<UpgradeController>();
		GameObject upgradeMenu = Make("Upgrade Menu", upgrades.gameObject, 0, 0, false);
		GameObject[] panels = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// The loop variable is copied, so each lambda keeps its own id 1 to 4; capturing i
			// itself would leave every button calling AddUpgrade(5), as i is 4 when the loop ends
			// and id would be i + 1.
			int id = i + 1;
			panels[i] = Make("Upgrade" + id, upgradeMenu);
			Label("Cost", panels[i], "");
			Label("Step", panels[i], "");
			Buttons.Add("Upgrade" + id, Make("Button", panels[i]), () => upgrades.AddUpgrade(id));
		}
		upgrades.upgrade1 = panels[0];
		upgrades.upgrade2 = panels[1];
		upgrades.upgrade3 = panels[2];
		upgrades.upgrade4 = panels[3];
		upgrades.mText_TotalXP = Label("Total XP", upgradeMenu, "Total XP");
		Label("Value", upgrades.mText_TotalXP.gameObject, "");
		Buttons.Add("Upgrades", Make("Upgrades", navigation), () => upgrades.ToggleUpgradeMenu(true));
		Buttons.Add("UpgradesBack", Make("Back", upgradeMenu), () => upgrades.ToggleUpgradeMenu(false));
		// Each tap asks DebugGetXp for 100 XP.
		Buttons.Add("DebugXP", Make("Debug XP", upgradeMenu), () => upgrades.DebugGetXp(100));
		Buttons.Add("DebugReset", Make("Debug Reset", upgradeMenu), upgrades.DebugResetPrefs);
		Buttons.Add("DebugAchievements", Make("Debug Achievements", upgradeMenu), upgrades.DebugResetAchievements);

		CollectionManager collection = Collection(canvas);
		Buttons.Add("Collection", Make("Collection", navigation), () => collection.ToggleCollectionsMenu(true));

		Buttons.Add("Leaderboards", Make("Leaderboards", screen), games.LoadHighscore);
		Buttons.Add("Achievements", Make("Achievements", screen), games.LoadAchievements);

		menu.upgradeMenu = upgradeMenu;
		// The name looked up here is the one Scenery.Collection gives the shop's inactive menu, so
		// the main menu controller holds the same object the Collection button opens.
		menu.collectionMenu = collection.transform.FindChild("Collection Menu").gameObject;
		menu.navigationMenu = navigation;
	}
}

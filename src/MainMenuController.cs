/*
 * Drives the main menu: the sound setting, the upgrade and collection submenus, Escape handling
 * and loading scene 1. The sound setting is kept under the "SOUND" PlayerPrefs key and applied
 * through AudioListener.volume. checkSound restores the saved setting at start, and ToggleSound
 * and SoundOn change it and save it. Once LoadALevel sets the loading flag, Update never shows the
 * navigation menu again.
 */
using UnityEngine;
using System.Collections;

public class MainMenuController : MonoBehaviour {

	public GameObject SoundOffSprite;

	public GameObject SoundOnSprite;

	public GameObject upgradeMenu;
	public GameObject collectionMenu;
	public GameObject navigationMenu;

	private bool loading;

	void Start()
	{
		checkSound();
	}

	IEnumerator LoadALevel(int lvlId)
	{
		loading = true;
		navigationMenu.SetActive(false);

		AsyncOperation async = Application.LoadLevelAsync(lvlId);
		// While activation is held back, Unity's async progress stops at 0.9. The loop therefore
		// passes its 0.8 threshold once loading is nearly done, and then lets the scene activate.
		async.allowSceneActivation = false;

		while (async.progress < 0.8f) 
		{
			yield return new WaitForSeconds(0.5f);
		}

		async.allowSceneActivation = true;
		
	}

	void checkSound()
	{
		if (PlayerPrefs.GetString("SOUND", "ON") == "ON") 
		{
			AudioListener.volume = 1;
		
			SoundOffSprite.SetActive(false);
			SoundOnSprite.SetActive(true);
		}
		else
		{
			AudioListener.volume = 0;
			
			SoundOffSprite.SetActive(true);
			SoundOnSprite.SetActive(false);
		}
	}

	public void LoadGame()
	{
		StartCoroutine(LoadALevel(1));
		 
	}


	public void ToggleSound()
	{
		// The visible sprite, not the saved key, decides which way the toggle goes.
		if (SoundOnSprite.activeInHierarchy) 
		{
			SoundOffSprite.SetActive(true);
			SoundOnSprite.SetActive(false);
			
			AudioListener.volume = 0;
			
			PlayerPrefs.SetString("SOUND", "OFF");
		} else 
		{
			SoundOffSprite.SetActive(false);
			SoundOnSprite.SetActive(true);

			AudioListener.volume = 1;

			PlayerPrefs.SetString("SOUND", "ON");
		}

		PlayerPrefs.Save ();
	}

	public void SoundOn()
	{

			SoundOffSprite.SetActive(false);
			SoundOnSprite.SetActive(true);
			
			AudioListener.volume = 1;
			
			PlayerPrefs.SetString("SOUND", "ON");

		PlayerPrefs.Save ();
	}

	public void LoadWeb(string link)
	{
		Application.OpenURL (link);
	}



	void Update()
	{
		// Runs every frame, so the navigation menu always follows whether a submenu is open, and
		// stays hidden while a scene loads.
		if (upgradeMenu.activeInHierarchy || collectionMenu.activeInHierarchy) 
		{
			navigationMenu.SetActive(false);
		}
		else
		{
			navigationMenu.SetActive(!loading);
		}

		// Escape quits only when neither submenu is open. Otherwise it closes whichever submenu is
		// open, or both if both are.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(!upgradeMenu.activeInHierarchy && !collectionMenu.activeInHierarchy)
			{
				Application.Quit ();
			}
			else
			{
				if(upgradeMenu.activeInHierarchy)
				{
					upgradeMenu.SetActive(false);
				}

				if(collectionMenu.activeInHierarchy)
				{
					collectionMenu.SetActive(false);
				}
			}
		}
	}
}

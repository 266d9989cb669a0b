/*
 * Runs one round: setup, score display, game over, pause and scene loads. Start applies the saved
 * sound setting and starts PreSetup. PreSetup plays an intro clip, enables the HUD and controls,
 * hands control to the player, then starts the score display, achievement checks and RunGame.
 * GameOver is a static flag reset in PreSetup. RunGame polls it every 0.25 s; on game over it
 * saves best score, XP and deaths, posts leaderboards, zooms the camera and shows the game-over
 * menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControllerOfGame : MonoBehaviour {

	/// <summary>
	/// Static, so scripts such as CameraFollow and CarController read it without a reference;
	/// PreSetup resets it each round.
	/// </summary>
	public static bool GameOver;
	public int Score, BonusScore;
	[HideInInspector] public int bonusXP;
	public AudioClip preTheme;

	public GameObject hudUI;
	public GameObject controlUI;

	public GameObject gameOverMenu;
	public GameObject pausedMenu;
	public GameObject pauseButton;
	public Text gameOverScore;
	public Text gameOverBest;
	public Text gameOverTotalXP;
	public Text gameOverRoundXP;
	public Text gameOverDeaths;
	public Text hudBonusScore;
	public Text hudScore;

	private GameObject player;
	private PlayerController playerController;

	private bool interstatialCanPlay;
	private int deathsRequiredForAd;

	private Camera mainCam;

	private AsyncOperation async;

	void Awake() {
		mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		player = GameObject.FindGameObjectWithTag ("Player");
		playerController = player.GetComponent<PlayerController>();

		// Time.timeScale persists across scene loads, so a scene loaded from the paused menu would
		// otherwise stay frozen.
		Time.timeScale = 1;
		Score = 0;
		BonusScore = 0;

	}

	// Use this for initialization
	void Start () {

		if(PlayerPrefs.GetString("SOUND")=="OFF") {
			AudioListener.volume=0.0f;
		}

		PlayerPrefs.GetFloat("Death_Count", 0);
		StartCoroutine(PreSetup());
	}

	//Load the scene asynchronously
	IEnumerator LoadLevel(int lvlId, bool autoLoad) {
		
		async = Application.LoadLevelAsync (lvlId);
		// With autoLoad false the scene loads but waits until allowSceneActivation is set true.
		if (!autoLoad) {
			async.allowSceneActivation = false;
		}

		yield return async;
		
	}

	IEnumerator PreSetup(){

		GameOver = false;

		GetComponent<AudioSource>().PlayOneShot (preTheme);
		yield return new WaitForSeconds (2f);

		GetComponent<AudioSource>().Play();
		hudUI.SetActive(true);
		controlUI.SetActive(true);
		playerController.userControllableActive();
		yield return new WaitForSeconds(1f);

		StartCoroutine (updateScoreUI ());

		StartCoroutine(AchievementChecker());

		StartCoroutine(RunGame());
		
	}
	IEnumerator RunGame () {
		while (true) {

			if(GameOver){
				GetComponent<AudioSource>().Stop();
				hudUI.SetActive(false);
				controlUI.SetActive(false);

				//save best score
				if (Score >= PlayerPrefs.GetInt("BEST")) {
					// BEST reads 0 when unset, so the first finished round always stores its
					// score.
					PlayerPrefs.SetInt ("BEST", Score);
				}

				// Score / 50 is integer division: 149 scores 2 XP, plus bonusXP.
				PlayerPrefs.SetFloat("XP", PlayerPrefs.GetFloat("XP") + Mathf.RoundToInt(Score / 50 + bonusXP));
				PlayerPrefs.SetFloat("Death_Count", PlayerPrefs.GetFloat("Death_Count") + 1);

				//Get game over UI ready
				gameOverBest.text = PlayerPrefs.GetInt ("BEST").ToString ();
				gameOverScore.text = Score.ToString();
				gameOverDeaths.text = PlayerPrefs.GetFloat("Death_Count").ToString();
				gameOverRoundXP.text = Mathf.RoundToInt(Score / 50 + bonusXP).ToString();

				UpdateTotalXP ();

				if(Score < 500000){
					// leaderboard only works up to 500,000
					GooglePlayController.PostToLeaderboard(Score, "leaderboard_highscore");
					GooglePlayController.PostToLeaderboard((int)PlayerPrefs.GetFloat("XP"), "leaderboard_most_xp");
					GooglePlayController.PostToLeaderboard((int)PlayerPrefs.GetFloat("Death_Count"), "leaderboard_most_deaths");
				}
				if (PlayerPrefs.GetFloat("XP") >= 500) {
					GooglePlayController.UnlockAchievement("achievement_experienced");
				}
				StartCoroutine(AchievementChecker());

				PlayerPrefs.Save ();

				// start PLayer Death Camera
				StartCoroutine(DeathCam());

				// WaitForSeconds uses scaled time, so 0.775 s at scale 0.3 lasts about 2.6 real
				// seconds before the menu appears.
				Time.timeScale  = 0.3f;
				yield return new WaitForSeconds(0.775f);
				Time.timeScale = 1f;
				gameOverMenu.SetActive(true);

				yield break;

			}

			yield return new WaitForSeconds(0.25f);
		}
	}

	public void UpdateTotalXP () {
		gameOverTotalXP.text = PlayerPrefs.GetFloat("XP").ToString();
	}

	IEnumerator AchievementChecker () {

		do {
			// Every score passed unlocks its achievement, checked each 5 s and once more at game over.
			if (Score >= 100) {
				GooglePlayController.UnlockAchievement("achievement_100");
			}
			if (Score >= 500) {
				GooglePlayController.UnlockAchievement("achievement_500");
			}
			if (Score >= 1000) {
				GooglePlayController.UnlockAchievement("achievement_1000");
			}
			if (Score >= 5000) {
				GooglePlayController.UnlockAchievement("achievement_5000");
			}

			yield return new WaitForSeconds(5f);
		} while (!GameOver);


	}


	IEnumerator updateScoreUI () {
		while (true) {
			if (!GameOver) {
				hudScore.text = "" + Score;
				hudBonusScore.text = "" + BonusScore;
			} else {
				// After game over the score text stays at its last value while the bonus text
				// reads 0.
				hudBonusScore.text = "0";
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator DeathCam () {
		// Shrinks the orthographic size by 0.05 per physics step until the game-over menu is
		// active, zooming in.
		while (!gameOverMenu.activeInHierarchy) {
			mainCam.orthographicSize -= 0.05f;
			yield return new WaitForFixedUpdate();
		}
	}

	public void Menu () {
		StartCoroutine(LoadLevel(0, true));
	}

	/// <summary>
	/// Menu loads build index 0 and Restart loads index 1, each activating as soon as loading ends.
	/// </summary>
	public void Restart () {
		StartCoroutine(LoadLevel(1, true));
	}

	/// <summary>
	/// Resume and Paused switch timeScale between 1 and 0 together with the music and pause menu.
	/// </summary>
	public void Resume () {
		GetComponent<AudioSource>().Play();
		pausedMenu.SetActive(false);
		pauseButton.SetActive(true);
		Time.timeScale = 1f;
	}

	public void Paused () {
		GetComponent<AudioSource>().Pause();
		pausedMenu.SetActive(true);
		pauseButton.SetActive(false);
		Time.timeScale = 0f;
	}
}

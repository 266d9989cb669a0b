/*
 * Adds score over time while this object is active and builds a separate bonus that is added to
 * the score when it is disabled. Awake reads the multiplier saved as Upgrade2Step and finds the
 * GameController. OnEnable starts two coroutines: one adds 1 to Score every 0.25 seconds, and one
 * grows BonusScore on the same beat while the player object is tagged Player.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
	public GameObject BonusScore;
	public GameObject player;
	private float ScoreMultiplierUpgrade;
	private ControllerOfGame mControllerOfGame;
	
	private void Awake()
	{
		ScoreMultiplierUpgrade = PlayerPrefs.GetFloat("Upgrade2Step");
		mControllerOfGame = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
	}
	
	private void OnEnable()
	{
		StartCoroutine(ScoreUpdater());
		StartCoroutine(BonusChecker());
	}
	
	private void OnDisable()
	{
		if (!ControllerOfGame.GameOver)
		{
			// The bonus counts only if the game has not ended, but it is cleared either way, so
			// the next enable starts from zero.
			mControllerOfGame.Score += mControllerOfGame.BonusScore;
		}
		mControllerOfGame.BonusScore = 0;
		
		if (BonusScore != null)
		{
			BonusScore.SetActive(false);
		}
	}

	private System.Collections.IEnumerator ScoreUpdater()
	{
		yield return new WaitForSeconds(0.2f);
		while (true)
		{
			if (gameObject.activeInHierarchy)
			{
				mControllerOfGame.Score++;
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	private System.Collections.IEnumerator BonusChecker()
	{
		yield return new WaitForSeconds(0.5f);
		while (gameObject.activeInHierarchy)
		{
			if (player.tag == "Player")
			{
				// The float multiplier is truncated, so a saved 2.5 gives 2 * 2 = 4 bonus per
				// tick, about 16 per second.
				mControllerOfGame.BonusScore += (2 * (int)ScoreMultiplierUpgrade);
				BonusScore.SetActive(true);
			}
			yield return new WaitForSeconds(0.25f);
		}
	}
}

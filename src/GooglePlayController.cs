/*
 * Keeps a Google Play Games session going for the scene and wraps achievement and leaderboard
 * calls. Start subscribes to the static connection events, whose handlers store the last result
 * under the "GP_S" PlayerPrefs key, and it reconnects at launch when that key reads "Connected".
 * OnDestroy removes the same handlers. A coroutine checks the state once a second and shows the
 * "SignIn" child while signed out. The static helpers can be called from any script and do nothing
 * unless the state is STATE_CONNECTED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GooglePlayController: MonoBehaviour {

	private GameObject GoogleSignIn;

	/// <summary>
	/// This is static, so every instance shares it and it lasts for the whole app run. It records
	/// the ids UnlockAchievement has already sent, so each id is sent at most once per run.
	/// </summary>
	private static Dictionary<string, bool> mUnlockedAchievements = new Dictionary<string, bool>();


	private void Awake()
	{
		// If no child is named "SignIn", reading gameObject from the lookup result fails here.
		GoogleSignIn = transform.FindChild ("SignIn").gameObject;
	}

	// Use this for initialization
	private void Start()
	{
		GooglePlayConnection.ActionPlayerDisconnected += ActionPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

		StartCoroutine (GPConnectionStatus());

		if (PlayerPrefs.GetString("GP_S", "Disconnected") == "Connected") 
		{
			GooglePlaySignIn();
		}
	}
	
	private void ActionPlayerDisconnected() 
	{
		PlayerPrefs.SetString ("GP_S", "Disconnected");
	}
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) 
	{
		if(result.IsSuccess) 
		{
			PlayerPrefs.SetString ("GP_S", "Connected");
		} 
		else 
		{
			PlayerPrefs.SetString ("GP_S", "Disconnected");
		}

		// Saving flushes the key at once, so Start sees it on the next launch and reconnects.
		PlayerPrefs.Save ();
	}

	public void GooglePlaySignIn()
	{
		GooglePlayConnection.instance.connect();
	}
	
	public void LoadHighscore()
	{	
		GooglePlayManager.instance.ShowLeaderBoardsUI();
		
		// The UI request comes before the state check, so a signed-out press both requests the
		// leaderboards and starts a connect.
		if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNINITIALISED) 
		{
			GooglePlaySignIn();
		}
	}

	public void LoadAchievements()
	{
		GooglePlayManager.instance.ShowAchievementsUI();
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNINITIALISED) 
		{
			GooglePlaySignIn();
		}
	}

	private  IEnumerator GPConnectionStatus()
	{
		while (true) {
			// Because the state is polled, the button can lag a state change by up to one second.
			// States not listed below leave the button as it is.
			yield return new WaitForSeconds (1f);

			if (GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_UNINITIALISED) {
				GoogleSignIn.SetActive(true);
			} else if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED || GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING) {
				GoogleSignIn.SetActive(false);
			}
		}
	}

	public static void UnlockAchievement(string achId)
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// An id already in the dictionary is not sent again. A call made while disconnected
			// records nothing, so the same id is tried again on a later call.
			if(!mUnlockedAchievements.ContainsKey(achId))
			{
				GooglePlayManager.instance.UnlockAchievement(achId);
				mUnlockedAchievements[achId] = true;
			}
		}
	}
	
	public static void IncrementAchievement(string achID)
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// Each call adds exactly one step.
			GooglePlayManager.instance.IncrementAchievement(achID, 1);
		}
	}

	public static void PostToLeaderboard(int score, string id)
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.instance.SubmitScore(id, score);
		}
	}

	private void OnDestroy() {
		// The events are static, so without these removals they would keep calling the handlers of
		// a destroyed controller.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayerDisconnected;
	}

}

// Stand-in for the games sign-in service's plugin (GooglePlayConnection, GooglePlayManager,
// GPConnectionState, GooglePlayConnectionResult): signing in always succeeds here; the manager keeps
// what it is sent, prints it, and its screens print what it holds.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
	STATE_UNINITIALISED,
	STATE_CONNECTING,
	STATE_CONNECTED,
	STATE_DISCONNECTED,
}

public class GooglePlayConnectionResult
{
	public GooglePlayConnectionResult(bool success)
	{
		IsSuccess = success;
	}

	public bool IsSuccess { get; private set; }
}

public class GooglePlayConnection
{
	public static GooglePlayConnection instance { get; private set; } = new GooglePlayConnection();
	public static GPConnectionState state { get; private set; }

	public static event Action ActionPlayerDisconnected = delegate { };
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	/// <summary>
	/// Signs in and raises ActionConnectionResultReceived with a success.
	/// </summary>
	public void connect()
	{
		// The state turns connected and the result event fires inside the call, always with
		// success; the real plugin's connect reaches the games service and its result can come
		// later or fail.
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Games service: signed in");
		ActionConnectionResultReceived(new GooglePlayConnectionResult(true));
	}

	internal static void Reset()
	{
		instance = new GooglePlayConnection();
		state = GPConnectionState.STATE_UNINITIALISED;
		ActionPlayerDisconnected = delegate { };
		ActionConnectionResultReceived = delegate { };
	}
}

public class GooglePlayManager
{
	public static GooglePlayManager instance { get; private set; } = new GooglePlayManager();

	readonly List<string> unlocked = new List<string>();
	readonly SortedDictionary<string, int> increments = new SortedDictionary<string, int>();
	readonly SortedDictionary<string, long> best = new SortedDictionary<string, long>();

	public void UnlockAchievement(string achievementId)
	{
		if (!unlocked.Contains(achievementId))
			unlocked.Add(achievementId);
		Debug.Log("Games service: unlocked " + achievementId);
	}

	public void IncrementAchievement(string achievementId, int numsteps)
	{
		increments.TryGetValue(achievementId, out int steps);
		increments[achievementId] = steps + numsteps;
		Debug.Log("Games service: " + achievementId + " +" + numsteps + " = " + increments[achievementId]);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		best.TryGetValue(leaderboardId, out long top);
		best[leaderboardId] = Math.Max(top, score);
		Debug.Log("Games service: score " + score + " to " + leaderboardId);
	}

	public void ShowLeaderBoardsUI()
	{
		// The real plugin opens the service's leaderboard screen; this only prints the best score
		// kept for each board.
		if (SignedOut())
			return;
		Debug.Log("Games service: leaderboards" + (best.Count == 0 ? ": none" : ""));
		foreach (KeyValuePair<string, long> board in best)
			Debug.Log("  " + board.Key + ": " + board.Value);
	}

	public void ShowAchievementsUI()
	{
		if (SignedOut())
			return;
		Debug.Log("Games service: achievements" + (unlocked.Count + increments.Count == 0 ? ": none" : ""));
		foreach (string id in unlocked)
			Debug.Log("  " + id + ": unlocked");
		foreach (KeyValuePair<string, int> steps in increments)
			Debug.Log("  " + steps.Key + ": " + steps.Value + " steps");
	}

	public void ResetAllAchievements()
	{
		unlocked.Clear();
		increments.Clear();
		Debug.Log("Games service: achievements reset");
	}

	static bool SignedOut()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			return false;
		Debug.Log("Games service: not signed in");
		return true;
	}

	internal static void Reset()
	{
		instance = new GooglePlayManager();
	}
}

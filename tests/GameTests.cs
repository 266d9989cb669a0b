/*
 * Plays the Game scene through Session commands, then checks positions, speeds, scores, HUD text,
 * pooled objects and saved prefs after set spans of simulated time. Scene finds objects by tag or
 * component, the way the scripts do, and Meet puts a pooled object on the player to force a
 * contact. Most tests start from Session.Playing, so prefs choose the upgrades and the run is
 * already under way. Tests mix "wait", "hold" and "press" commands with direct edits of engine
 * objects. Static state such as ControllerOfGame.GameOver and Time.timeScale carries between
 * tests, and every test builds a new Session before reading it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Game scene's objects, found as the scripts find them.
/// </summary>
static class Scene
{
	public static GameObject Player {
		// Each access searches again, so after a scene reload the new player is found.
		get { return GameObject.FindGameObjectWithTag("Player"); }
	}

	public static Vector3 At {
		get { return Player.transform.position; }
	}

	public static Rigidbody2D Body {
		get { return Player.GetComponent<Rigidbody2D>(); }
	}

	public static ControllerOfGame Game {
		get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>(); }
	}

	public static T Find<T>()
	{
		// Takes the first object in Engine.Objects that has a T; First throws when none has one,
		// which fails the test.
		return Engine.Objects.Select(g => g.GetComponent<T>()).First(c => c != null);
	}

	/// <summary>
	/// A tractor on the road, which the pool spawned at a lane's end.
	/// </summary>
	public static GameObject Driving()
	{
		// Only an active pooled tractor counts; First throws if none is on the road.
		return Find<CarController>().pooledObjects.First(t => t.activeSelf);
	}

	/// <summary>
	/// Shows obj where the player is, or dy ahead, as if the player met it there.
	/// </summary>
	public static void Meet(GameObject obj, float dy = 0)
	{
		// The object is moved before it is activated, so it first appears 0.3 to the side of the
		// player and dy ahead.
		obj.transform.position = new Vector2(At.x + 0.3f, At.y + dy);
		obj.SetActive(true);
	}
}

/// <summary>
/// The Game scene, from the menu.
/// </summary>
public class GameTests
{
	[Fact]
	public void RunStartsWithTheIntroThenMusicHudAndControlsForTheSelectedAnimalAndUpgrades()
	{
		Session s = Session.With("float Upgrade1Step 2", "float Upgrade3Step 2", "float Upgrade4Step 10",
			"string Collections_FirstRun False", "string Collections_Selected Dragon", "string Collections_Dragon Unlocked");
		s.Do("press Play", "wait 1.5");
		// For the first 1.5 seconds the HUD score is off screen and the music has not begun, while
		// the selected Dragon is already the one shown.
		Assert.Null(s.Text("HUD/Score"));
		Assert.False(Scene.Game.GetComponent<AudioSource>().isPlaying);
		Assert.True(Scene.Player.transform.FindChild("Animal").FindChild("Dragon").gameObject.activeSelf);
		Assert.False(Scene.Player.transform.FindChild("Animal").FindChild("Chicken").gameObject.activeSelf);

		s.Do("wait 1.5");
		Assert.True(Scene.Game.GetComponent<AudioSource>().isPlaying);
		// Upgrade1Step 2 shows as 2 lives.
		Assert.Equal("2", s.Text("Lifes/Value"));
		Assert.True(s.OnScreen("Boost"));
		Assert.True(s.OnScreen("Fire"));
		s.Do("wait 1");
		// The cap of 2 + 10 / 20, plus the impulse of the step.
		Assert.Equal(3f, Scene.Body.velocity.y, 2);
	}

	[Fact]
	public void SteeringGoesForwardLeftRightStopsOnBothAndKeepsXInBounds()
	{
		Session s = Session.Playing();
		Vector3 start = Scene.At;
		s.Do("wait 1");
		// With no input x stays exactly 0, and one second moves the player about 2.5 in y.
		Assert.Equal(0, Scene.At.x);
		Assert.InRange(Scene.At.y - start.y, 2.4f, 2.6f);

		s.Do("hold Left", "wait 1");
		Vector3 left = Scene.At;
		Assert.InRange(left.x, -2.7f, -2.2f);
		s.Do("hold Right", "wait 1");
		// With both keys held, x and y both stay put, to one decimal place.
		Assert.Equal(left.x, Scene.At.x, 1);
		Assert.Equal(left.y, Scene.At.y, 1);

		// Releasing Left leaves Right held for 8 s. The narrow band near 12.5 shows x has stopped
		// at a bound rather than growing with time, and the camera follows only part of the way,
		// to between 4 and 6.
		s.Do("release Left", "wait 8");
		Assert.InRange(Scene.At.x, 12.5f, 12.55f);
		float cameraX = GameObject.FindGameObjectWithTag("MainCamera").transform.position.x;
		Assert.InRange(cameraX, 4, 6);
	}

	[Fact]
	public void ScoreRisesGoingForwardWithTheMultipliersBonusWhichJoinsTheScoreWhenScoringPauses()
	{
		Session s = Session.Playing("float Upgrade2Step 3");
		s.Do("wait 2");
		ControllerOfGame game = Scene.Game;
		Assert.InRange(game.Score, 7, 10);
		// After two seconds the bonus is a whole multiple of 6, between 36 and 60.
		Assert.Equal(0, game.BonusScore % 6);
		Assert.InRange(game.BonusScore, 36, 60);

		int score = game.Score, bonus = game.BonusScore;
		// Holding Left pauses scoring. The bonus drops to 0 and is added to the score, which may
		// also have gained up to 7 in that half second.
		s.Do("hold Left", "wait 0.5");
		Assert.Equal(0, game.BonusScore);
		Assert.InRange(game.Score, score + bonus, score + bonus + 7);
		int paused = game.Score;
		s.Do("wait 1");
		// While Left stays held the score does not change for a full second, and the HUD no longer
		// shows the bonus text.
		Assert.Equal(paused, game.Score);
		Assert.Equal(paused.ToString(), s.Text("HUD/Score"));
		Assert.Null(s.Text("HUD/Bonus"));
	}

	[Fact]
	public void PooledTractorsSpawnInLanesAheadDriveAcrossAndReturnToThePool()
	{
		Session s = Session.Playing();
		CarController traffic = Scene.Find<CarController>();
		// The pool holds exactly amount objects, with two clones of each of the three tractor
		// prefabs.
		Assert.Equal(traffic.amount, traffic.pooledObjects.Count);
		Assert.Equal(2, traffic.pooledObjects.Count(t => t.name == "Tractor Long(Clone)"));
		Assert.Equal(2, traffic.pooledObjects.Count(t => t.name == "Tractor Medium(Clone)"));
		Assert.Equal(2, traffic.pooledObjects.Count(t => t.name == "Tractor Short(Clone)"));
		GameObject[] driving = traffic.pooledObjects.Where(t => t.activeSelf).ToArray();
		Assert.NotEmpty(driving);
		foreach (GameObject t in driving) {
			// Every active tractor is within 0.05 of a spawn point's y. The sign of its x velocity
			// follows its rotation: a negative rotation drives left, anything else drives right.
			Assert.Contains(traffic.spawnPoints, lane => Math.Abs(lane.position.y - t.transform.position.y) <= 0.05f);
			Rigidbody2D body = t.GetComponent<Rigidbody2D>();
			Assert.True(body.rotation < 0 ? body.velocity.x < 0 : body.velocity.x > 0);
		}

		GameObject first = driving[0];
		float from = first.transform.position.x;
		// WaitUntil gives the first tractor up to 15 s. A negative product of its start and end x
		// shows it crossed to the other side before going back to the pool.
		s.WaitUntil(() => !first.activeSelf, 15);
		Assert.False(first.activeSelf);
		Assert.True(first.transform.position.x * from < 0);
	}

	[Fact]
	public void ATractorSlowsBehindAnotherAndTheOneAheadSpeedsUp()
	{
		Session s = new Session();
		s.Do("press Play", "wait 0.6");
		CarController traffic = Scene.Find<CarController>();
		// After only 0.6 s, pooled objects 6 and 7 are placed by hand in one lane at y -40, 2.7
		// apart and both rotated 90 degrees, with the rear one faster.
		GameObject rear = traffic.pooledObjects[6], front = traffic.pooledObjects[7];
		rear.transform.position = new Vector2(-12, -40);
		front.transform.position = new Vector2(-9.3f, -40);
		rear.transform.rotation = front.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
		rear.SetActive(true);
		front.SetActive(true);
		rear.GetComponent<Vehicle_AI>().Speed = 4;
		front.GetComponent<Vehicle_AI>().Speed = 3.5f;
		s.Do("wait 1");
		// A second later the speeds have traded exactly: the rear has the front's 3.5 and the
		// front has the rear's 4.
		Assert.Equal(3.5f, rear.GetComponent<Vehicle_AI>().Speed);
		Assert.Equal(4f, front.GetComponent<Vehicle_AI>().Speed);
	}

	[Fact]
	public void AHitCostsALifeAndBlinksTwoSecondsUnhurtThenAHitWithNoneLeftKills()
	{
		Session s = Session.Playing("float Upgrade1Step 1");
		// Upgrade1Step 1 gives one life.
		Assert.Equal("1", s.Text("Lifes/Value"));
		Scene.Meet(Scene.Driving());
		s.Do("wait 0.05");
		Assert.Equal("0", s.Text("Lifes/Value"));
		SpriteRenderer chicken = Scene.Player.transform.FindChild("Animal").FindChild("Chicken").GetComponent<SpriteRenderer>();
		// Samples the chicken's renderer six times, 0.05 s apart; seeing both states proves it
		// blinks.
		bool[] blinks = new bool[6];
		for (int i = 0; i < blinks.Length; i++) {
			s.Do("wait 0.05");
			blinks[i] = chicken.enabled;
		}
		Assert.Contains(true, blinks);
		Assert.Contains(false, blinks);

		// A hit during the blink does not end the run.
		Scene.Meet(Scene.Driving());
		s.Do("wait 0.1");
		Assert.False(ControllerOfGame.GameOver);
		// Two seconds on, the blinking has stopped with the sprite shown, and the next hit, with
		// no lives left, sets GameOver.
		s.Do("wait 2");
		Assert.True(chicken.enabled);
		Scene.Meet(Scene.Driving());
		s.Do("wait 0.1");
		Assert.True(ControllerOfGame.GameOver);
		// Game over saves Upgrade1Step as 0 and writes no Upgrade1Cost key.
		Assert.Contains("Upgrade1Step\t0", s.Saved());
		Assert.DoesNotContain("Upgrade1Cost", s.Saved());
	}

	[Fact]
	public void GameOverSavesBestXpAndDeathsShowsThemPostsScoresAndZoomsInSlowMotion()
	{
		Session s = Session.Playing("string GP_S Connected", "float XP 495", "int BEST 3", "float Death_Count 4", "float Upgrade2Step 5");
		// The bonus joins the score past 250 between two achievement checks, and the run ends before the next.
		s.Do("wait 9.5", "hold Left", "wait 0.3", "release Left");
		// powerUps[0] is met first, which the power-up test shows gives 5 bonus XP, and then a
		// tractor ends the run.
		Scene.Meet(Scene.Find<PowerUp_Controller>().powerUps[0]);
		s.Do("wait 0.1");
		Scene.Meet(Scene.Driving());
		string shown = s.Do("wait 0.4");
		// Just after the fatal hit, time runs at 0.3 and the camera zooms below size 5; three
		// seconds later timeScale is back to 1 and the game-over menu is up.
		Assert.Equal(0.3f, Time.timeScale);
		Camera camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		Assert.True(camera.orthographicSize < 5);

		shown += s.Do("wait 3");
		Assert.Equal(1f, Time.timeScale);
		int score = int.Parse(s.Text("Game Over Menu/Score"));
		// Round XP uses integer division: a score of 312 gives 312 / 50 + 5 = 6 + 5 = 11, for a
		// total of 506.
		int round = score / 50 + 5;
		Assert.Equal(score.ToString(), s.Text("Game Over Menu/Best"));
		Assert.Equal(round.ToString(), s.Text("Game Over Menu/Round XP"));
		Assert.Equal((495 + round).ToString(), s.Text("Game Over Menu/Total XP"));
		// Deaths rise from the saved 4 to 5, and that count is posted to leaderboard_most_deaths.
		Assert.Equal("5", s.Text("Game Over Menu/Deaths"));
		Assert.Contains("score " + score + " to leaderboard_highscore", shown);
		Assert.Contains("score 5 to leaderboard_most_deaths", shown);
		Assert.Contains("unlocked achievement_experienced", shown);
		Assert.InRange(score, 250, 499);
		Assert.Contains("unlocked achievement_100", shown);
		Assert.Contains("XP\t" + (495 + round), s.Saved());
		Assert.Null(s.Text("HUD/Score"));
	}

	[Fact]
	public void PauseHoldsEverythingResumeGoesOnRestartAndMenuLoadTheirScenes()
	{
		Session s = Session.Playing("float Upgrade1Step 9");
		// Paused for five seconds, position and score do not change, and the button row shows
		// Resume in place of Pause.
		s.Do("press Pause");
		Vector3 at = Scene.At;
		int score = Scene.Game.Score;
		s.Do("wait 5");
		Assert.Equal(at, Scene.At);
		Assert.Equal(score, Scene.Game.Score);
		Assert.True(s.OnScreen("Resume"));
		Assert.False(s.OnScreen("Pause"));
		s.Do("press Resume", "wait 1");
		// After resuming, one second of play moves the player 2 to 3 in y.
		Assert.InRange(Scene.At.y - at.y, 2, 3);

		s.Do("press Pause", "press Menu", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Leaving through Menu from pause puts timeScale back to 1.
		Assert.Equal(1f, Time.timeScale);

		Session over = Session.Playing();
		// After a hit in a run without the lives upgrade, the test expects Restart on screen
		// within four seconds. GameOver is static, so the check shows the reload cleared it; score
		// is 0 and the player is back at y -10.
		Scene.Meet(Scene.Driving());
		over.Do("wait 4", "press Restart", "wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.False(ControllerOfGame.GameOver);
		Assert.Equal(0, Scene.Game.Score);
		Assert.Equal(-10, Scene.At.y);
	}

	[Fact]
	public void SandSlowsOilSpeedsAndLeavingEitherRestoresTheSpeed()
	{
		Session s = Session.Playing("float Upgrade1Step 9");
		HazardController hazards = Scene.Find<HazardController>();
		// travel returns the y distance covered in the given seconds of simulated time.
		Func<float, float> travel = seconds => {
			float y = Scene.At.y;
			s.Do("wait " + seconds);
			return Scene.At.y - y;
		};
		// hazards[0], put 0.5 ahead, cuts half a second of travel to 0.4–0.7, against 1.1–1.4 once
		// the player is clear two seconds later.
		Scene.Meet(hazards.hazards[0], 0.5f);
		Assert.InRange(travel(0.5f), 0.4f, 0.7f);
		s.Do("wait 2");
		Assert.InRange(travel(0.5f), 1.1f, 1.4f);
		Scene.Meet(hazards.hazards[1], 0.5f);
		// hazards[1] raises the speed: 0.2 s covers 0.75–0.95, about 4.25 per second against the
		// normal 1.25 / 0.5 = 2.5.
		Assert.InRange(travel(0.2f), 0.75f, 0.95f);
		s.Do("wait 1");
		Assert.InRange(travel(0.5f), 1.1f, 1.4f);
	}

	[Fact]
	public void ABlockHoldsThePlayerBackAndStopsScoring()
	{
		Session s = Session.Playing("float Upgrade1Step 9");
		s.Do("wait 1");
		GameObject block = Scene.Find<BlockageControllert>().roadBlocks[0];
		// With the block 1 ahead, after a second the player is held more than 0.4 below it, and
		// for the next 2 s the score and bonus stay still.
		Scene.Meet(block, 1);
		s.Do("wait 1");
		int score = Scene.Game.Score;
		s.Do("wait 2");
		Assert.True(Scene.At.y < block.transform.position.y - 0.4f);
		Assert.Equal(score, Scene.Game.Score);
		Assert.Equal(0, Scene.Game.BonusScore);
	}

	[Fact]
	public void HazardsBlocksAndPowerUpsAppearAheadOfTheCameraOnceItPassesZero()
	{
		Session s = Session.Playing("float Upgrade1Step 9");
		Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		GameObject[] spawned = Scene.Find<HazardController>().hazards.Concat(Scene.Find<BlockageControllert>().roadBlocks)
			.Concat(Scene.Find<PowerUp_Controller>().powerUps).ToArray();
		bool[] seen = new bool[spawned.Length];
		// Makes 100 steps of 0.25 s, 25 s of play, and checks each object at the step in which it
		// turns active.
		for (int step = 0; step < 100; step++) {
			bool[] before = spawned.Select(g => g.activeSelf).ToArray();
			s.Do("wait 0.25");
			for (int i = 0; i < spawned.Length; i++)
				if (spawned[i].activeSelf && !before[i]) {
					// No spawn happens before the camera reaches y -1, and each one appears more
					// than 4 above the camera.
					Assert.True(camera.position.y >= -1);
					Assert.True(spawned[i].transform.position.y > camera.position.y + 4);
					seen[i] = true;
				}
		}
		// The indices take the first two entries as hazards and the next two as road blocks; the
		// rest are power-ups.
		Assert.True(seen[0] || seen[1]);
		Assert.True(seen[2] || seen[3]);
		Assert.Contains(true, seen.Skip(4));
	}

	[Fact]
	public void EachPowerUpTakesEffectWhenThePlayerMeetsIt()
	{
		Session s = Session.Playing("string GP_S Connected", "float Upgrade1Step 1");
		PowerUp_Controller powers = Scene.Find<PowerUp_Controller>();
		ControllerOfGame game = Scene.Game;
		// meet drops power-up i on the player and returns 0.05 s of output.
		Func<int, string> meet = i => {
			Scene.Meet(powers.powerUps[i]);
			return s.Do("wait 0.05");
		};
		Assert.Contains("achievement_powerful +1", meet(0));
		// powerUps[0] adds to achievement_powerful and gives 5 bonus XP, then deactivates itself
		// while the controller's sound plays.
		Assert.Equal(5, game.bonusXP);
		Assert.False(powers.powerUps[0].activeSelf);
		Assert.True(powers.GetComponent<AudioSource>().isPlaying);

		int score = game.Score;
		meet(1);
		// powerUps[1] adds 10 to the score, or 11 if a point was also scored in that step.
		Assert.InRange(game.Score, score + 10, score + 11);
		meet(2);
		// powerUps[2] adds a life, taking it from 1 to 2.
		Assert.Equal("2", s.Text("Lifes/Value"));
		// powerUps[5] raises vertical speed to 3.5, and it is back at 2.5 within 2.5 s.
		meet(5);
		s.Do("wait 0.5");
		Assert.Equal(3.5f, Scene.Body.velocity.y, 2);
		s.Do("wait 2");
		Assert.Equal(2.5f, Scene.Body.velocity.y, 2);
		// powerUps[8] saves the dragon as unlocked.
		meet(8);
		Assert.Equal("Unlocked", PlayerPrefs.GetString("Collections_Dragon"));

		// powerUps[4] makes every pooled tractor's body kinematic, and that has ended 5 s later.
		meet(4);
		CarController traffic = Scene.Find<CarController>();
		Assert.All(traffic.pooledObjects, t => Assert.True(t.GetComponent<Rigidbody2D>().isKinematic));
		s.Do("wait 5");
		Assert.All(traffic.pooledObjects, t => Assert.False(t.GetComponent<Rigidbody2D>().isKinematic));
	}

	[Fact]
	public void APowerUpLeftBehindGoesAtTheBounds()
	{
		Session s = Session.Playing();
		GameObject power = Scene.Find<PowerUp_Controller>().powerUps[3];
		// Put 9.5 below the camera, the power-up is still there after 0.1 s but gone by 1.1 s.
		power.transform.position = new Vector2(8, GameObject.FindGameObjectWithTag("MainCamera").transform.position.y - 9.5f);
		power.SetActive(true);
		s.Do("wait 0.1");
		Assert.True(power.activeSelf);
		s.Do("wait 1");
		Assert.False(power.activeSelf);
	}

	[Fact]
	public void BoostRaisesTheSpeedCapForTheUpgradesSeconds()
	{
		Session s = Session.Playing("float Upgrade3Step 2");
		// With Upgrade3Step 2, Boost gives a speed of 3.5 and hides its button, and the speed is
		// back at 2.5 by 2.2 s.
		s.Do("press Boost", "wait 1");
		Assert.Equal(3.5f, Scene.Body.velocity.y, 2);
		Assert.False(s.OnScreen("Boost"));
		s.Do("wait 1.2");
		Assert.Equal(2.5f, Scene.Body.velocity.y, 2);
	}

	[Fact]
	public void DragonFireWrecksTheTractorItHitsWhichGoesAfterFiveSeconds()
	{
		Session s = Session.Playing("string GP_S Connected", "string Collections_FirstRun False", "string Collections_Selected Dragon", "string Collections_Dragon Unlocked");
		GameObject tractor = Scene.Driving();
		Vehicle_AI ai = tractor.GetComponent<Vehicle_AI>();
		// The Animator is added by hand so the test can see the wreck disable it and the return to
		// the pool enable it again.
		Animator animator = tractor.AddComponent<Animator>();
		// The tractor is placed 1.6 ahead of the player, in the path of the fire.
		Scene.Meet(tractor, 1.6f);
		string shown = s.Do("press Fire", "wait 0.5");
		Assert.Equal("Wreck", tractor.tag);
		Assert.Equal(ai.wreck, tractor.GetComponent<SpriteRenderer>().sprite);
		Assert.False(animator.enabled);
		Assert.True(tractor.transform.FindChild("Flame").gameObject.activeSelf);
		Assert.All(ai.explosion, e => Assert.True(e.activeSelf));
		Assert.Equal(0.25f, ai.Speed);
		Assert.Contains("unlocked achievement_burn", shown);
		// No Rocket clone is left after half a second.
		Assert.DoesNotContain(Engine.Objects, g => g.name == "Rocket(Clone)");
		Assert.False(s.OnScreen("Fire"));
		Assert.False(ControllerOfGame.GameOver);

		// The Fire button returns by 2.7 s in total. The wreck keeps its tag until 4.8 s and is
		// reset by 5.2 s.
		s.Do("wait 2.2");
		Assert.True(s.OnScreen("Fire"));
		s.Do("wait 2.1");
		Assert.Equal("Wreck", tractor.tag);
		// Gone, and back in the pool with its own tag.
		s.Do("wait 0.4");
		Assert.Equal("Tracktor", tractor.tag);
		Assert.False(tractor.transform.FindChild("Flame").gameObject.activeSelf);
		Assert.Equal("Default", tractor.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.True(animator.enabled);
	}

	[Fact]
	public void RoadsThePlayerHasPassedJumpAheadByTheLoopLength()
	{
		Session s = Session.Playing("float Upgrade1Step 9");
		GameObject first = Scene.Find<RoadController>().roads[0];
		float y = first.transform.position.y;
		// Waits up to 30 s for roads[0] to move. It must move by exactly RoadCount × RoadGap, and
		// only once the player is more than 5 past its old y.
		s.WaitUntil(() => first.transform.position.y != y, 30);
		Assert.Equal(y + GameScene.RoadCount * GameScene.RoadGap, first.transform.position.y, 3);
		Assert.True(Scene.At.y > y + 5);
	}

	[Fact]
	public void EveryFourthRunLoadsAnInterstitialAndShowsItWithTheGameOverMenu()
	{
		Session s = Session.With("int Current_AdShow_Count 3");
		// A saved count of 3 makes this the fourth run. The ad loads during the intro, is shown
		// only with the game-over menu between 1 and 4 s after the hit, and the count resets to 0.
		Assert.Contains("interstitial ad loaded", s.Do("press Play", "wait 3"));
		Scene.Meet(Scene.Driving());
		string shown = s.Do("wait 1");
		Assert.DoesNotContain("interstitial ad shown", shown);
		shown = s.Do("wait 3");
		Assert.Contains("interstitial ad shown", shown);
		Assert.Equal(0, PlayerPrefs.GetInt("Current_AdShow_Count"));
	}

	[Fact]
	public void RunsBeforeTheFourthCountUpAndACountAboveTheLimitStartsAgain()
	{
		Session s = Session.With("int Current_AdShow_Count 2");
		// From 2 the count rises to 3 with no ad loaded.
		Assert.DoesNotContain("ad loaded", s.Do("press Play", "wait 1"));
		Assert.Equal(3, PlayerPrefs.GetInt("Current_AdShow_Count"));

		s = Session.With("int Current_AdShow_Count 7");
		// From 7, above the limit, the count starts again at 1.
		Assert.DoesNotContain("ad loaded", s.Do("press Play", "wait 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Current_AdShow_Count"));
	}

	[Fact]
	public void AnimalCallsTheStartLineTriggerTheSortingLayerAndTheFrameRateAreSet()
	{
		Session s = Session.With("float Upgrade1Step 9");
		s.Do("press Play", "wait 1");
		BoxCollider2D box = Scene.Player.GetComponent<BoxCollider2D>();
		// The test turns the trigger off itself; 13 s later the script has turned it back on.
		box.isTrigger = false;
		AudioSource call = Scene.Player.transform.FindChild("Animal").FindChild("Chicken").GetComponent<AudioSource>();
		MeshRenderer sign = Scene.Find<SortingLayer>().GetComponent<MeshRenderer>();
		Assert.Equal("Signs", sign.sortingLayerName);
		Assert.Equal(1, sign.sortingOrder);
		Assert.Equal(60, Application.targetFrameRate);

		s.Do("wait 13");
		Assert.True(box.isTrigger);
		// The animal's call pitch has been changed from 1 to a value between 0.8 and 1.2.
		Assert.NotEqual(1f, call.pitch);
		Assert.InRange(call.pitch, 0.8f, 1.2f);
	}
}

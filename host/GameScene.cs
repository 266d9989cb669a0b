// Scene 1 "Game", built as the Unity editor's scene and prefabs held it: the player and its animals, the
// camera, the looping roads and their lanes, the tractor pool, hazards, road blocks, power-ups, the HUD,
// control, pause and game over UI, the animal collection and the ads.
using UnityEngine;
using UnityEngine.UI;
using static Scenery;

public static class GameScene
{
	public const int TractorLayer = 8;
	public const int RoadCount = 4;
	public const float RoadGap = 14;

	public static void Build()
	{
		// Buttons is a static list that outlives a scene, so it is emptied before this scene
		// registers its own; otherwise buttons of the menu scene or an earlier Game load would
		// still answer.
		Buttons.Clear();
		// Made first: its Start clears the static GameOver that the others' Start reads after a restart.
		ControllerOfGame game = Make("Game Controller").AddComponent<ControllerOfGame>();
		game.gameObject.tag = "GameController";
		game.gameObject.AddComponent<AudioSource>();
		game.preTheme = Sound("Intro");
		Make("Settings").AddComponent<Settings>();

		// Make places objects relative to the parent's position at creation time, so the animals,
		// Effect and Death Cam made under the player below all start at (0, -10).
		GameObject player = Make("Player", null, 0, -10);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.8f, 0.8f, true);
		player.AddComponent<AudioSource>();
		PlayerController hero = player.AddComponent<PlayerController>();
		GameObject animals = Make("Animal", player);
		// Host.Show reports the active child of Animal as the player's animal, so all ten are made
		// inactive and none shows until one is switched on.
		foreach (string name in Animals) {
			GameObject animal = Make(name, animals, 0, 0, false);
			animal.AddComponent<SpriteRenderer>().sprite = Art(name);
			animal.AddComponent<Animator>().enabled = false;
			animal.AddComponent<AudioSource>();
			animal.AddComponent<AnimalSfx>().animalSfx = new[] { Sound(name + " call"), Sound(name + " call 2") };
		}
		hero.effect = Make("Effect", player, 0, 0, false);
		hero.flameSfx = Sound("Flame");

		GameObject camera = Make("Main Camera", null, 0, -7);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.primeTarget = player.transform;
		follow.secondaryTarget = Make("Death Cam", player).transform;
		follow.yOffset = 3;
		// The camera stands at y -7, so these 40 by 40 bounds are centred at y 3; Host.Show lists
		// only road objects whose position this collider's OverlapPoint accepts.
		GameObject bounds = Make("Bounds", camera, 0, 10);
		bounds.tag = "Bounds";
		Box(bounds, 40, 40, true);
		bounds.AddComponent<DestroyAtBounds>();

		// Each road carries a lane each way; a road that reaches the recycler below the screen jumps
		// ahead by the loop length.
		GameObject[] roads = new GameObject[RoadCount];
		// Lane 2i is the right lane of road i at x +20 and 0.6 above it, and lane 2i+1 the left
		// one at x -20 and 0.6 below; for Road 1 at y 14 that gives (20, 14.6) and (-20, 13.4).
		Transform[] lanes = new Transform[RoadCount * 2];
		for (int i = 0; i < RoadCount; i++) {
			roads[i] = Make("Road " + (i + 1), null, 0, 14 + i * RoadGap);
			roads[i].tag = "Road";
			Box(roads[i], 30, 2, false);
			lanes[2 * i] = Make("Lane Right", roads[i], 20, 0.6f).transform;
			lanes[2 * i + 1] = Make("Lane Left", roads[i], -20, -0.6f).transform;
		}
		// Made under the camera at a local -12, so the recycler starts at y -19.
		GameObject recycler = Make("Road Recycler", camera, 0, -12);
		Box(recycler, 30, 1, true);
		hero.roadController = recycler.AddComponent<RoadController>();
		hero.roadController.roads = roads;

		// The inactive holder at y -100 keeps every prefab below it out of the hierarchy's active
		// set, so the templates themselves never show or take part.
		GameObject prefabs = Make("Prefabs", null, 0, -100, false);
		// With TractorLayer 8 the mask value is 1 << 8 = 256, matching the layer each tractor gets
		// in Tractor.
		LayerMask tractors = new LayerMask { value = 1 << TractorLayer };
		CarController traffic = Make("Traffic").AddComponent<CarController>();
		traffic.tracktor = Tractor("Tractor", prefabs, 2, false, tractors);
		traffic.tracktorShort = Tractor("Tractor Short", prefabs, 1.5f, false, tractors);
		traffic.tracktorMed = Tractor("Tractor Medium", prefabs, 3, false, tractors);
		traffic.tracktorLong = Tractor("Tractor Long", prefabs, 4, true, tractors);
		// Each of the four spawners gets its own copy of the lanes array, so no two of them hold
		// the same array object.
		traffic.spawnPoints = (Transform[])lanes.Clone();
		traffic.myMask = tractors;
		traffic.amount = 14;
		hero.carController = traffic;

		GameObject rocket = Make("Rocket", prefabs);
		rocket.AddComponent<Rigidbody2D>();
		Box(rocket, 0.4f, 1, true);
		rocket.AddComponent<SpriteRenderer>().sprite = Art("Rocket");
		rocket.AddComponent<Rocket>();
		hero.rocket = rocket;

		HazardController hazards = Make("Hazards").AddComponent<HazardController>();
		hazards.hazards = new[] { Patch("Sand", hazards.gameObject, 3, 1.2f), Patch("Oil", hazards.gameObject, 3, 1.2f) };
		hazards.spawnPoints = (Transform[])lanes.Clone();

		ScoreController score = Make("Score Controller", null, 0, 0, false).AddComponent<ScoreController>();
		score.player = player;

		BlockageControllert blocks = Make("Road Blocks").AddComponent<BlockageControllert>();
		// Two road blocks from the same template, both tagged Block, which Host.Show lists among
		// the road objects.
		blocks.roadBlocks = new[] { Patch("Block", blocks.gameObject, 1.5f, 0.5f), Patch("Block", blocks.gameObject, 1.5f, 0.5f) };
		blocks.spawnPoints = (Transform[])lanes.Clone();
		foreach (GameObject block in blocks.roadBlocks)
			block.AddComponent<Blockage>().scoreController = score.gameObject;

		// Named as PlayerController.RecievePowerUp reads them; the spawner's odds make index 1 the
		// commonest and index 8, the Dragon, the rarest.
		string[] powerNames = { "XP", "Score", "Lifes", "Score", "Freeze", "Boost", "XP", "XP", "Dragon" };
		// The values pair with powerNames by index, so index 3 is a Score worth 25 and index 7 an
		// XP worth 50; Freeze, Boost and Dragon carry 0.
		float[] powerValues = { 5, 10, 1, 25, 0, 0, 10, 50, 0 };
		PowerUp_Controller powers = Make("Power Ups").AddComponent<PowerUp_Controller>();
		powers.gameObject.AddComponent<AudioSource>();
		powers.powerUps = new GameObject[powerNames.Length];
		for (int i = 0; i < powerNames.Length; i++) {
			// The chained assignment stores the new object in the prefab array and keeps it for
			// the collider, sprite and value set up below.
			GameObject power = powers.powerUps[i] = Make(powerNames[i], powers.gameObject);
			Box(power, 0.8f, 0.8f, true);
			power.AddComponent<SpriteRenderer>().sprite = Art(powerNames[i]);
			power.AddComponent<PowerUps>().value = powerValues[i];
		}
		powers.spawnPoints = (Transform[])lanes.Clone();
		hero.powerUpController = powers;

		GameObject canvas = Make("Canvas");
		GameObject hud = Make("HUD", canvas, 0, 0, false);
		game.hudUI = hud;
		game.hudScore = Label("Score", hud, "0");
		game.hudBonusScore = Label("Bonus", hud, "0", false);
		// The bonus label is shared: the game controller holds its Text and the score controller
		// its GameObject.
		score.BonusScore = game.hudBonusScore.gameObject;
		hero.Lifes = Make("Lifes", hud);
		Label("Value", hero.Lifes, "0");
		Make("Image", hero.Lifes).AddComponent<Image>();
		hero.rampageMode = Label("Rampage", hud, "", false).gameObject;

		GameObject controls = Make("Controls", canvas, 0, 0, false);
		game.controlUI = controls;
		// Left and Right are held buttons: Buttons.Use calls them with true on hold and false on
		// release, never on press.
		Buttons.AddHeld("Left", Make("Left", controls), hero.MoveLeft);
		Buttons.AddHeld("Right", Make("Right", controls), hero.MoveRight);
		hero.boostButton = Make("Boost", controls, 0, 0, false);
		Buttons.Add("Boost", hero.boostButton, hero.BoostPress);
		hero.FireButton = Make("Fire", controls, 0, 0, false);
		Buttons.Add("Fire", hero.FireButton, hero.FireRocket);
		game.pauseButton = Make("Pause", controls);
		Buttons.Add("Pause", game.pauseButton, game.Paused);

		game.pausedMenu = Make("Pause Menu", canvas, 0, 0, false);
		Buttons.Add("Resume", Make("Resume", game.pausedMenu), game.Resume);
		// Both the pause menu and the game over menu register Menu; Buttons.Use takes the first
		// active match, so if both menus were shown this pause-menu entry would answer.
		Buttons.Add("Menu", Make("Menu", game.pausedMenu), game.Menu);

		GameObject over = game.gameOverMenu = Make("Game Over Menu", canvas, 0, 0, false);
		game.gameOverScore = Label("Score", over, "");
		game.gameOverBest = Label("Best", over, "");
		game.gameOverRoundXP = Label("Round XP", over, "");
		game.gameOverTotalXP = Label("Total XP", over, "");
		game.gameOverDeaths = Label("Deaths", over, "");
		Buttons.Add("Menu", Make("Menu", over), game.Menu);
		Buttons.Add("Restart", Make("Restart", over), game.Restart);

		hero.scoreController = score.gameObject;
		Collection(canvas);
		// Collection is the same shop builder the menu scene uses, so both scenes register the
		// animal buttons and the CollectionBack button.
		Make("Ads").AddComponent<AdController>().gameoverMenu = over;

		GameObject startLine = Make("Start Line", null, 0, -8);
		Box(startLine, 30, 0.5f, true);
		// A trigger strip across the road, 2 below the player's start.
		startLine.AddComponent<TriggerToggle>().isTrig = true;
		GameObject sign = Make("Road Sign", null, 0, -6);
		sign.AddComponent<MeshRenderer>();
		SortingLayer layer = sign.AddComponent<SortingLayer>();
		layer.layerName = "Signs";
		layer.layerOrder = 1;
	}

	static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A tagged trigger patch that starts hidden and hides once it is 10 below the camera.
	/// </summary>
	static GameObject Patch(string tag, GameObject parent, float width, float height)
	{
		// Name and tag are the same string, which is also the sprite's name, so Sand, Oil and
		// Block are found by tag.
		GameObject patch = Make(tag, parent, 0, 0, false);
		patch.tag = tag;
		Box(patch, width, height, true);
		patch.AddComponent<SpriteRenderer>().sprite = Art(tag);
		patch.AddComponent<DisableAtPosition>();
		return patch;
	}

	/// <summary>
	/// A tractor prefab, its front at local -y: the proximity checkers just outside its box ahead
	/// and behind, the flame and explosions hidden, a trailer behind on the long one.
	/// </summary>
	static GameObject Tractor(string name, GameObject holder, float length, bool trailer, LayerMask mask)
	{
		GameObject tractor = Make(name, holder);
		tractor.tag = "Tracktor";
		// Layer 8 is the bit that the mask built in Build selects, so myMask and the tractors
		// agree.
		tractor.layer = TractorLayer;
		tractor.AddComponent<Rigidbody2D>();
		Box(tractor, length, 0.8f, false);
		tractor.AddComponent<SpriteRenderer>().sprite = Art(name);
		tractor.AddComponent<AudioSource>();
		Vehicle_AI ai = tractor.AddComponent<Vehicle_AI>();
		ai.vehicles = new[] { Art(name + " red"), Art(name + " blue") };
		ai.horn = new[] { Sound("Horn") };
		ai.wreck = Art("Wreck");
		ai.trailorWreck = Art("Trailer wreck");
		ai.myMask = mask;
		// Both explosions are made inactive under the tractor and move with it.
		ai.explosion = new[] { Make("Explosion", tractor, 0, 0, false), Make("Explosion 2", tractor, 0, 0, false) };
		// The checkers sit 0.1 past each half-length on the y axis: for the long tractor of length
		// 4 they land at -2.1 ahead and 2.1 behind.
		Make("ProximityChecker", tractor, 0, -(length / 2 + 0.1f));
		Make("ProximityCheckerBack", tractor, 0, length / 2 + 0.1f);
		Make("Flame", tractor, 0, 0, false);
		if (trailer) {
			// Only the long tractor gets a trailer, placed length / 4 behind, which is 1 for
			// length 4.
			ai.trailor = Make("Trailer", tractor, 0, length / 4);
			ai.trailor.AddComponent<SpriteRenderer>().sprite = Art("Trailer");
		}
		return tractor;
	}
}

/*
 * Moves the chosen animal up the road and handles hits, surface effects, power-ups, boost, rockets
 * and death. Start picks the animal from "Collections_Selected", then reads the upgrade levels
 * that set starting lives, top speed and which buttons appear. FixedUpdate turns the held-button
 * flags into impulses and caps speed at maxPlayerSpeed; sand, oil and boost change that cap, and
 * OriginalPlayerSpeed restores it. A "Tracktor" hit costs a life or calls KillPlayer, which sets
 * the static GameOver flag. GameoverCheck polls that flag and then shuts this component down.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

	public GameObject scoreController;
	public GameObject boostButton;
	public GameObject FireButton;

	public GameObject rampageMode;
	public GameObject effect;

	public GameObject Lifes;
	public GameObject rocket;

	GameObject chicken, sheep, pig, rabbit, goat, cow, bear, lion, elephant, dragon, activeAnimal;

	public RoadController roadController;
	public PowerUp_Controller powerUpController;
	public CarController carController;
	ControllerOfGame mControllerOfGame;
	CollectionManager collectionManager;

	/// <summary>
	/// SelectedAnimal sets at most one of these from the saved selection, and that flag decides
	/// which child animal is shown.
	/// </summary>
	public bool isChicken, isSheep, isPig, isRabbit, isGoat, isCow, isBear, isLion, isElephant, isDragon;

	public AudioClip flameSfx;

	public Text rampageModeText;

	SpriteRenderer mSpriteRenderer;

	Rigidbody2D mRigid2D;

	Animator mAnimator;

	Text LifesValue;
	Image LifesImage;

	/// <summary>
	/// OriginalPlayerSpeed holds the upgraded top speed. Every surface or boost change is undone by
	/// copying it back into maxPlayerSpeed.
	/// </summary>
	float OriginalPlayerSpeed;
	float maxPlayerSpeed;

	float upgrade1ExtraLives;
	float upgrade4FasterAnimal;

	float upgrade3BoostDuration;


	/// <summary>
	/// The current life count, shown in LifesValue. While it is above zero, a hit costs one life
	/// instead of ending the run.
	/// </summary>
	float extraLifeUpgrade;

	/// <summary>
	/// Only userControllableActive sets this. Until then, FixedUpdate ignores the move buttons.
	/// </summary>
	bool userControllable;
	bool hasLifes;
	bool canUseAmmo;
	bool firingRocket;
	bool boostActive;
	bool beingHit;

	/// <summary>
	/// These are the held states of the on-screen buttons. MoveRight and MoveLeft set them on press
	/// and release, and FixedUpdate reads them each physics step.
	/// </summary>
	bool moveRightDown;
	bool moveLeftDown;
	bool specialDown;

	void Awake()
	{
		LifesValue = Lifes.transform.FindChild("Value").GetComponent<Text>();
		LifesImage = Lifes.transform.FindChild("Image").GetComponent<Image>();

		rampageModeText = rampageMode.GetComponent<Text>();

		mRigid2D = GetComponent<Rigidbody2D>();

		mControllerOfGame = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
		collectionManager = GameObject.FindGameObjectWithTag("CollectionManager").GetComponent<CollectionManager>();
	}

	void Start () 
	{
		SelectedAnimal ();
		// SelectedAnimal must run first, because it sets canUseAmmo, which is checked just below.
		SetUpgrades ();
		
		if (canUseAmmo)
		{
			FireButton.SetActive(true);	
		}

		StartCoroutine (GameoverCheck ());
	}

	void SetUpgrades()
	{
		///////////////////////   Upgrade 1
		
		upgrade1ExtraLives = PlayerPrefs.GetFloat ("Upgrade1Step");
		
		// A stored 0, or a missing key (which reads as 0), means no extra lives, and the counter
		// text is left unchanged.
		if (upgrade1ExtraLives != 0) 
		{
			extraLifeUpgrade = upgrade1ExtraLives;
			LifesValue.text = extraLifeUpgrade.ToString ();
			hasLifes = true;
		} 
		else 
		{
			hasLifes = false;
		}
		
		///////////////////////  Upgrade 4


		upgrade4FasterAnimal = PlayerPrefs.GetFloat ("Upgrade4Step") / 20;
		// Each upgrade step adds 0.05 to the base speed of 2. For example, step 10 gives 2 + 10 /
		// 20 = 2.5.
		maxPlayerSpeed = 2 + upgrade4FasterAnimal;
		OriginalPlayerSpeed = maxPlayerSpeed;

		/////////////////////// Upgrade 3

		upgrade3BoostDuration = PlayerPrefs.GetFloat ("Upgrade3Step");

		// The boost button appears only for a positive upgrade level. That level is also the boost
		// length in seconds that BoostPress() uses.
		if (upgrade3BoostDuration > 0) 
		{
			boostButton.SetActive (true);
		}


	}

	void SelectedAnimal()
	{
		// The saved name must be one of these ten for activeAnimal to be assigned before the
		// SetActive call at the end.
		switch (PlayerPrefs.GetString("Collections_Selected")) 
		{
			case "Chicken":
				isChicken = true;
			break;

			case "Sheep":
				isSheep = true;
			break;

			case "Pig":
				isPig = true;
			break;

			case "Rabbit":
				isRabbit = true;
			break;

			case "Goat":
				isGoat = true;
			break;

			case "Cow":
				isCow = true;
			break;

			case "Bear":
				isBear = true;
			break;

			case "Lion":
				isLion = true;
			break;

			case "Elephant":
				isElephant = true;
			break;

			case "Dragon":
				isDragon = true;
			break;

		}

		// Each branch finds the chosen child under "Animal" and takes its renderer, which BeenHit
		// blinks, and its animator, which userControllableActive enables. The animal's sprite also
		// becomes the life counter icon.
		if (isChicken) 
		{
			chicken = transform.FindChild("Animal").FindChild("Chicken").gameObject;

			mSpriteRenderer = chicken.GetComponent<SpriteRenderer>();
			mAnimator = chicken.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;

			activeAnimal = chicken;
		}
		else if (isSheep) 
		{
			sheep = transform.FindChild("Animal").FindChild("Sheep").gameObject;
			
			mSpriteRenderer = sheep.GetComponent<SpriteRenderer>();
			mAnimator = sheep.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = sheep;
		}
		else if (isPig) 
		{
			pig = transform.FindChild("Animal").FindChild("Pig").gameObject;
			
			mSpriteRenderer = pig.GetComponent<SpriteRenderer>();
			mAnimator = pig.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = pig;
		}
		else if (isRabbit) 
		{
			rabbit = transform.FindChild("Animal").FindChild("Rabbit").gameObject;
			
			mSpriteRenderer = rabbit.GetComponent<SpriteRenderer>();
			mAnimator = rabbit.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = rabbit;
		}
		else if (isGoat) 
		{
			goat = transform.FindChild("Animal").FindChild("Goat").gameObject;
			
			mSpriteRenderer = goat.GetComponent<SpriteRenderer>();
			mAnimator = goat.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = goat;
		}
		else if (isCow) 
		{
			cow = transform.FindChild("Animal").FindChild("Cow").gameObject;
			
			mSpriteRenderer = cow.GetComponent<SpriteRenderer>();
			mAnimator = cow.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = cow;
		}
		else if (isBear) 
		{
			bear = transform.FindChild("Animal").FindChild("Bear").gameObject;
			
			mSpriteRenderer = bear.GetComponent<SpriteRenderer>();
			mAnimator = bear.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = bear;
		}
		else if (isLion) 
		{
			lion = transform.FindChild("Animal").FindChild("Lion").gameObject;
			
			mSpriteRenderer = lion.GetComponent<SpriteRenderer>();
			mAnimator = lion.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = lion;
		}
		else if (isElephant) 
		{
			elephant = transform.FindChild("Animal").FindChild("Elephant").gameObject;
			
			mSpriteRenderer = elephant.GetComponent<SpriteRenderer>();
			mAnimator = elephant.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = elephant;
		}
		else if (isDragon) 
		{
			dragon = transform.FindChild("Animal").FindChild("Dragon").gameObject;
			
			mSpriteRenderer = dragon.GetComponent<SpriteRenderer>();
			mAnimator = dragon.GetComponent<Animator>();
			LifesImage.sprite = mSpriteRenderer.sprite;
			
			activeAnimal = dragon;
			// The dragon is the only animal that turns on the fire button.
			canUseAmmo = true;
		}

		activeAnimal.SetActive (true);
	}

	IEnumerator BeenHit()
	{
		beingHit = true;

		GetComponent<AudioSource> ().Play ();

		// The life is taken as blinking starts, so the counter drops at once.
		extraLifeUpgrade--;
		LifesValue.text = extraLifeUpgrade.ToString ();

		int i = 0;
		// Ten cycles of 0.1 s hidden and 0.1 s shown give about 2 seconds during which beingHit
		// blocks further hits.
		while (i<10) 
		{
			mSpriteRenderer.enabled = false;
			
			yield return new WaitForSeconds(0.1f);
			
			mSpriteRenderer.enabled = true;
			
			yield return new WaitForSeconds(0.1f);
			
			i++;
		}

		beingHit = false;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// Bumper contacts skip everything below, including the surface and block handling.
		if (other.tag == "Bumper") 
		{
			return;
		}

		if (other.tag == "Tracktor" && gameObject.activeInHierarchy) 
		{
			// With lives above zero, a hit starts BeenHit; at zero or below, it ends the run.
			// While beingHit is set, neither happens.
			if(extraLifeUpgrade > 0)
			{

				if(!beingHit)
					StartCoroutine(BeenHit());

			}
			else
			{
				if(!beingHit)
					KillPlayer();
			}
		}
		
		// Surface effects are skipped during a boost. Each entry multiplies the current cap, so
		// overlapping entries compound: from 2.5, sand gives 0.75 and a second sand gives 0.225.
		// Leaving any sand or oil restores 2.5.
		if (!boostActive) 
		{
			if (other.tag == "Sand") 
			{
				maxPlayerSpeed = maxPlayerSpeed*0.3f;
			}

			if (other.tag == "Oil") 
			{
				maxPlayerSpeed =  maxPlayerSpeed*2f;
			}
		}


		// A block pushes the player 0.2 units back from its heading: left when steering right,
		// right when steering left, and down otherwise. In that last case scoreController is also
		// hidden.
		if (other.tag == "Block") 
		{
			if(moveRightDown)
			{
				// left
				mRigid2D.position = new Vector2(transform.position.x - 0.2f,transform.position.y);
			}
			else if(moveLeftDown)
			{
				// right
				mRigid2D.position = new Vector2(transform.position.x + 0.2f,transform.position.y);
			}
			else
			{
				// up
				mRigid2D.position = new Vector2(transform.position.x,transform.position.y - 0.2f);
				scoreController.SetActive(false);
			}	
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{


		if (!boostActive) 
		{
				if(other.tag == "Sand" || other.tag == "Oil")
				{
					maxPlayerSpeed = OriginalPlayerSpeed;
				}
		}
	}

	public void RecievePowerUp(string name, float value)
	{
		// Every pick-up, of any kind, counts one step toward this achievement, but only while
		// signed in.
		GooglePlayController.IncrementAchievement ("achievement_powerful");

		// The kind is the power-up's GameObject name. For XP and Score, the value is truncated to
		// an int.
		if (name == "XP") 
		{	
			mControllerOfGame.bonusXP += (int)value;
		}

		if (name == "Score") 
		{
			mControllerOfGame.Score += (int)value;
		}

		if (name == "Lifes") {
				
			// The cap is checked before adding, so it only stops a pick-up at 9 or more. From 8, a
			// value of 2 reaches 10.
			if (extraLifeUpgrade >= 9) {
				return;
			}

			extraLifeUpgrade += value;
			LifesValue.text = extraLifeUpgrade.ToString ();

			hasLifes = true;
		}

		if (name == "Boost") {
			// A picked-up boost always lasts 2 seconds, whatever the upgrade level, and it leaves
			// the boost button as it is.
			BoostPress (2);
		}

		if (name == "Freeze") {
			StartCoroutine (carController.FreezeTraffic ());
		}

		if (name == "Dragon") 
		{
			collectionManager.unlockedAnimalFree(collectionManager.dragon);
		}
	}

	void KillPlayer()
	{
		ControllerOfGame.GameOver = true;

		effect.SetActive(true);
		activeAnimal.SetActive (false);

		roadController.enabled = false;


		// hasLifes is set if the run started with life upgrades or picked up a life. The count
		// left at death is then written back as the upgrade level, and the stored cost key is
		// deleted.
		if (hasLifes) 
		{

			PlayerPrefs.SetFloat ("Upgrade1Step", extraLifeUpgrade);
			PlayerPrefs.DeleteKey ("Upgrade1Cost");

			PlayerPrefs.Save ();
		}

	}

	void OnDisable()
	{
	}


	IEnumerator GameoverCheck()
	{
		while (!ControllerOfGame.GameOver) 
		{
			yield return new WaitForSeconds(0.5f);
		}

		// This stops every coroutine on this component, including blinking, boost and the rocket
		// cooldown, so their closing steps never run.
		StopAllCoroutines ();
		mRigid2D.Sleep ();

		// Disabling the component stops FixedUpdate, so movement, the x clamp and the speed cap
		// all end.
		this.enabled = false;
	}

	public void userControllableActive()
	{
		userControllable = true;
		mAnimator.enabled = true;
	}

	public void MoveRight(bool down)
	{
		if (down) 
		{
			moveRightDown = true;
		}
		else
		{
			moveRightDown = false;
		}
	}

	public void FireRocket()
	{
		// The firingRocket flag allows at most one rocket every 2.5 seconds, and the fire button
		// stays hidden for that time.
		if (!firingRocket) 
		{
			StartCoroutine(FiringRocket());
			GetComponent<AudioSource>().PlayOneShot(flameSfx);
		}
	}

	IEnumerator FiringRocket()
	{
		firingRocket = true;
		FireButton.SetActive(false);

		// The rocket spawns 0.5 units above the player, with the player's rotation.
		Instantiate(rocket, new Vector2(transform.position.x, transform.position.y+0.5f), transform.rotation);

		yield return new WaitForSeconds (2.5f);

		firingRocket = false;
		FireButton.SetActive(true);
	}

	public void BoostPress()
	{
		if (!boostActive) 
		{
			boostButton.SetActive(false);

			StartCoroutine(BoostActive(upgrade3BoostDuration));
		}
	}

	public void BoostPress(float overrideDuration)
	{
		if (!boostActive) 
		{
			
			StartCoroutine(BoostActive(overrideDuration));
		}
	}

	IEnumerator BoostActive(float duration)
	{
		boostActive = true;

		// This adds 1 to the current cap, so a boost started on sand begins from the reduced
		// value. At the end, the cap returns to OriginalPlayerSpeed even if the player is still on
		// a surface.
		maxPlayerSpeed += 1;

		yield return new WaitForSeconds (duration);

		maxPlayerSpeed = OriginalPlayerSpeed;

		boostActive = false;
	}

	public void MoveLeft(bool down)
	{
		if (down) 
		{
			moveLeftDown = true;
		}
		else
		{
			moveLeftDown = false;
		}
	}

	void MovingLeft()
	{
		// Vertical speed is zeroed before the sideways impulse, and the body turns to 90 degrees.
		// MovingRight mirrors this with -90.
		mRigid2D.velocity = new Vector2 (mRigid2D.velocity.x, 0);
		mRigid2D.AddForce (Vector2.right * -0.5f, ForceMode2D.Impulse);
		mRigid2D.MoveRotation (90);

		scoreController.SetActive(false);
	}

	void MovingRight()
	{
		mRigid2D.velocity = new Vector2 (mRigid2D.velocity.x, 0);
		mRigid2D.AddForce (Vector2.right * 0.5f, ForceMode2D.Impulse);
		mRigid2D.MoveRotation (-90);

		scoreController.SetActive(false);
	}

	void MovingForward()
	{
		// Forward movement zeroes sideways speed instead and shows scoreController again.
		mRigid2D.velocity = new Vector2 (0, mRigid2D.velocity.y);
		mRigid2D.AddForce (Vector2.up * 0.5f, ForceMode2D.Impulse);
		mRigid2D.MoveRotation (0);

		scoreController.SetActive(true);
	}

	void StayStill()
	{
		mRigid2D.MoveRotation (0);
		mRigid2D.velocity = Vector2.zero;
	}

	void FixedUpdate()
	{
		// The x position is clamped to ±12.5 by writing the transform directly, before the
		// velocity cap is applied.
		Vector3 pos = transform.position;
		
		// Clamp ensures that the value stays within a range
		pos.x = Mathf.Clamp(pos.x, -12.5f, 12.5f);
		
		// Assign the clamped value back to the player's position
		transform.position = pos;

		// This caps the total speed, not each axis. For example, a cap of 2.5 turns a velocity of
		// (3, 4) into (1.5, 2).
		mRigid2D.velocity = Vector2.ClampMagnitude(mRigid2D.velocity, maxPlayerSpeed);

		if (userControllable) 
		{
			// No button means forward, both buttons mean stop, and one button means that side. A
			// 0.5 impulse is added every physics step, so only the cap above bounds the speed.
			if (!moveLeftDown && !moveRightDown) 
			{
				MovingForward ();
			} 
			else if (moveLeftDown && moveRightDown) 
			{
				StayStill();
			}	
			else if (moveRightDown) 
			{
				MovingRight ();
			}
			else if (moveLeftDown ) 
			{
				MovingLeft ();
			}
		}
	}


}

/*
 * Drives a pooled traffic vehicle along x. On each enable it picks a random sprite, colour, speed
 * and horn pitch. Its direction depends on which side of x = 0 it spawned. FixedUpdate pushes it
 * with a constant force while capping its velocity. Coroutines honk, adjust speed to nearby
 * vehicles and disable it once it reaches the mirror of its spawn x. A rocket hit turns it into a
 * slow, burning wreck that disables after five seconds; OnDisable and the next OnEnable undo the
 * wreck changes for reuse.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_AI : MonoBehaviour {

	public bool dontChangeColor;
	public float Speed;
	/// <summary>
	/// When set, the proximity coroutine quits on its first pass, so speed keeps its first random
	/// value.
	/// </summary>
	public bool speedReadOnly;

	public Sprite[] vehicles;
	public AudioClip[] horn;

	public Sprite wreck;
	public GameObject[] explosion;
	
	public GameObject trailor;

	public Sprite trailorWreck;
	
	public LayerMask myMask;

	protected Rigidbody2D mRB2D;
	protected SpriteRenderer mSpriteRenderer;
	protected SpriteRenderer mSpriteRenderer_Trailer;
	
	protected Sprite defaultVeh;
	protected Sprite defaultTrailer;
	protected string defaultLayer;
	protected string defaultTrailerLayer;
	
	/// <summary>
	/// Spawned at positive x means the vehicle drives left; otherwise it drives right.
	/// </summary>
	protected bool startingPosPossitive;
	
	protected Transform proximityChecker;
	protected Transform proximityCheckerBack;

	protected AudioSource mAudio;
	
	/// <summary>
	/// The mirror of the spawn x, where the vehicle disables itself.
	/// </summary>
	private Vector2 despawnPos;
	private GameObject flames;

	private float originalMinSpeed;
	private float originalMaxSpeed;

	private string originalTag;

	private float minSpeed;
	private float maxSpeed;

	/// <summary>
	/// Scales the random base speed; for example 1.5 turns the 3 to 6 range into 4.5 to 9.
	/// </summary>
	public float speedMultiplier = 1f;

	protected virtual void Awake()
	{
		mSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		defaultVeh = mSpriteRenderer.sprite;
		// The sort layers are saved here so OnDisable can restore them after a wreck moves them to
		// Wreck.
		defaultLayer = mSpriteRenderer.sortingLayerName;

		if (trailor != null) {
			mSpriteRenderer_Trailer = trailor.transform.GetComponent<SpriteRenderer>();
			defaultTrailer = mSpriteRenderer_Trailer.sprite;
			defaultTrailerLayer = mSpriteRenderer_Trailer.sortingLayerName;
		}
		
		mRB2D = GetComponent<Rigidbody2D>();
		proximityChecker = transform.FindChild("ProximityChecker");
		proximityCheckerBack = transform.FindChild("ProximityCheckerBack");
		
		flames = transform.FindChild("Flame").gameObject;
		// The starting tag is kept because a rocket hit retags the vehicle Wreck until it is
		// disabled.
		originalTag = transform.tag;

		mAudio = GetComponent<AudioSource>();
	}
	
	protected virtual void OnEnable()
	{
		RandomizeCar();
		minSpeed = 3;
		maxSpeed = 6;
		Speed = Random.Range(minSpeed, maxSpeed) * speedMultiplier;
		mAudio.pitch = Random.Range(0.8f, 1.2f);

		// A spawn at exactly x = 0 counts as not positive, so that vehicle drives right.
		if (VehiclePosIsPossitive())
		{
			startingPosPossitive = true;
		}
		else
		{
			startingPosPossitive = false;
		}
		
		// These coroutines start again on every enable, since deactivating the object stops them.
		StartCoroutine(HornSFX());
		StartCoroutine(DisableAtPosition());
		StartCoroutine(ProximityChecker());
	}

	private IEnumerator HornSFX()
	{
		// Horns play at random intervals of 5 to 10 seconds, each picking a random clip.
		yield return new WaitForSeconds(Random.Range(5f, 10f));

		while (true) {
			GetComponent<AudioSource> ().PlayOneShot (horn [Random.Range(0, horn.Length)]);
			yield return new WaitForSeconds(Random.Range(5f, 10f));
		}

	}
	
	protected virtual void FixedUpdate()
	{
		// Velocity is capped at Speed, but never above maxSpeed: with Speed 8 the cap stays 6. The
		// constant force below keeps the vehicle pressed against that cap.
		if (Speed < maxSpeed) {
			mRB2D.velocity = Vector2.ClampMagnitude(mRB2D.velocity, Speed);
		}
		else
		{
			mRB2D.velocity = Vector2.ClampMagnitude(mRB2D.velocity, maxSpeed);
		}
		
		if(startingPosPossitive)
			MoveLeft();
		else
			MoveRight();
	}
	
	/// <summary>
	/// Disables the animator and lights the flames and explosions. It retags the vehicle Wreck,
	/// which also ends the proximity loop, swaps in the wreck sprites and leaves it crawling at
	/// 0.25 until it disables after five seconds.
	/// </summary>
	public void HitByRocket()
	{
		if (GetComponent<Animator>() != null) 
		{
			GetComponent<Animator> ().enabled = false;
		}
		flames.SetActive(true);
		for (int i=0; i<explosion.Length; i++) 
		{
			explosion[i].SetActive(true);	
		}
		transform.tag = "Wreck";
		mSpriteRenderer.sortingLayerName = "Wreck";
		mSpriteRenderer.sprite = wreck;

		if (trailor != null) 
		{
			mSpriteRenderer_Trailer.sprite = trailorWreck;
			mSpriteRenderer_Trailer.sortingLayerName = "Wreck";
		}
		Speed = 0.25f;
		StartCoroutine(DisableAtSeconds(5f));
	}
	
	protected virtual void OnDisable()
	{	
		if(flames.activeSelf)//fire check/disable sequence
			flames.SetActive(false);
		// Only the first explosion is tested, so the array needs at least one entry.
		if(explosion[0].activeSelf)
		{
			for (int i=0; i<explosion.Length; i++) 
			{
				explosion[i].SetActive(false);
			}
		}
		if(transform.tag != originalTag)//tag reset from wreck to original
		{
			transform.tag = originalTag;
			// The wreck's sorting layers and stopped animator go back too, for reuse from the pool.
			mSpriteRenderer.sortingLayerName = defaultLayer;
			if (trailor != null)
				mSpriteRenderer_Trailer.sortingLayerName = defaultTrailerLayer;
			if (GetComponent<Animator>() != null)
				GetComponent<Animator>().enabled = true;
		}
	}
	
	protected void RandomizeCar()
	{
		//randomise veh
		mSpriteRenderer.sprite = vehicles[Random.Range(0, vehicles.Length)];
		
		if (trailor != null) {
			// The trailer goes back to its default sprite because a hit may have set the wreck
			// sprite.
			mSpriteRenderer_Trailer.sprite = defaultTrailer;
		}
		//randmoise color
		if (!dontChangeColor) 
		{
			// Each colour channel stays between 0.2 and 0.8, avoiding near-black and near-white
			// tints.
			mSpriteRenderer.color = new Color(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f));
		}
			
	}
	
	private IEnumerator DisableAtSeconds(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}
	
	private bool VehiclePosIsPossitive()
	{
		bool possitive = true;
		
		if (transform.position.x > 0)
		{
			possitive = true;
		}
		else
		{
			possitive = false;
		}
		
		return possitive;
	}
	
	//Checks forward and rear of vehicle. if there is a vehicle infront of it then it slows down, if no vechicle then retain speed up to max
	private IEnumerator ProximityChecker()
	{
		while (true)
		{
			// Read-only, wrecked and Emergency vehicles leave the loop, and their speed stays
			// fixed.
			if (speedReadOnly == true || gameObject.tag == "Wreck" || gameObject.tag == "Emergency") 
			{
				break;
			}

			RaycastHit2D checkForVehicleFront;
			RaycastHit2D checkForVehicleBack;

			// Each line runs 3 units from its checker: the front one along the direction of travel
			// and the rear one against it.
			if (startingPosPossitive) {
				checkForVehicleFront = Physics2D.Linecast(proximityChecker.position, new Vector2(proximityChecker.position.x - 3, proximityChecker.position.y), myMask.value);

				checkForVehicleBack = Physics2D.Linecast(proximityCheckerBack.position, new Vector2(proximityCheckerBack.position.x + 3, proximityCheckerBack.position.y), myMask.value);
			}
			else {
				checkForVehicleFront = Physics2D.Linecast(proximityChecker.position, new Vector2(proximityChecker.position.x + 3, proximityChecker.position.y), myMask.value);

				checkForVehicleBack = Physics2D.Linecast(proximityCheckerBack.position, new Vector2(proximityCheckerBack.position.x - 3, proximityCheckerBack.position.y), myMask.value);

			}


			// A vehicle ahead lowers Speed by 0.5 each second while it is above minSpeed. One
			// behind raises it by 0.5 while it is at or below maxSpeed, so 5.8 becomes 6.3;
			// FixedUpdate still caps the velocity at 6.
			if (checkForVehicleFront.collider && Speed > minSpeed) 
			{
				Speed -= 0.5f;
			}

			if (checkForVehicleBack.collider && Speed <= maxSpeed) 
			{
				Speed += 0.5f;
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	private void MoveLeft()
	{
		// A constant force of 20 is applied each physics step, leftward here and rightward in
		// MoveRight.
		mRB2D.AddForce(Vector2.right * -20, ForceMode2D.Force);
	}
	
	private void MoveRight()
	{
		mRB2D.AddForce(Vector2.right * 20, ForceMode2D.Force);
	}
	
	private IEnumerator DisableAtPosition()//checks position of cars at set intervals to see if they have moved across origin zero in x, with check if there path has flipped to the other side then it disables.
	{
		// A spawn at x = 12 despawns once x is at or below -12. Positions are checked once a
		// second, so the vehicle may pass that point first.
		despawnPos.x = transform.position.x * -1;
		
		while (gameObject.activeInHierarchy)
		{
			// A spawn at x = 0 mirrors to 0, which is not negative, so the vehicle disables itself
			// on the first check.
			if (!Utilities.NegativeNumber(despawnPos.x))
			{
				if (transform.position.x >= despawnPos.x)
				{
					gameObject.SetActive(false);
				}
			}
			else
			{
				if (transform.position.x <= despawnPos.x)
				{
					gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
}

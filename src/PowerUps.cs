/*
 * A single pooled power-up that starts inactive. When the "Player" touches it, it passes its
 * GameObject name and value to RecievePowerUp, plays the sound on its parent's PowerUp_Controller
 * and deactivates so it can be spawned again. Leaving "Bounds" also deactivates it.
 */
using UnityEngine;

public class PowerUps : MonoBehaviour {

	public float value;

	PlayerController mPlayerController;

	PowerUp_Controller mPowerController;


	void Awake()
	{
		mPlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

		mPowerController = transform.parent.GetComponent<PowerUp_Controller> ();

		gameObject.SetActive (false);
	}
		
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player") 
		{ 
			mPlayerController.RecievePowerUp(transform.name, value);
			mPowerController.playSfx();
			gameObject.SetActive(false);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Bounds") 
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		// This rotates the power-up about its x axis by deltaTime degrees each frame, about one
		// degree per second.
		transform.Rotate (Vector2.right * Time.deltaTime);
	}

}

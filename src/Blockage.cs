using UnityEngine;

public class Blockage : MonoBehaviour {

	public GameObject scoreController;


	void OnTriggerEnter2D(Collider2D other){

		//if hit by player disable score module script
		if(other.tag == "Player"){




		 // The player's root must have a Rigidbody2D, or this line throws before scoring is
		 // disabled.
		 Vector2 other_position = other.transform.root.GetComponent<Rigidbody2D>().position;

		float rotation = other.transform.root.GetComponent<Rigidbody2D>().rotation;



			// Deactivates the whole score object, which stays off until something reactivates it.
			scoreController.SetActive(false);



		}


	}
	

}

using UnityEngine;

public class Blockage : MonoBehaviour {

	public GameObject scoreController;


	void OnTriggerEnter2D(Collider2D other){

		//if hit by player disable score module script
		if(other.tag == "Player"){




			// Deactivates the whole score object, which stays off until something reactivates it.
			scoreController.SetActive(false);



		}


	}
	

}

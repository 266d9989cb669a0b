using UnityEngine;

public class TriggerToggle : MonoBehaviour {
	public bool isTrig;
	
	//sets the player's collider to trigger or not
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			// Whatever the player's collider was before, it takes this object's isTrig value.
			other.isTrigger = isTrig;
		}
	}
}

/*
 * Deactivates tractors leaving this trigger, so CarController's pool can reuse them.
 */
using UnityEngine;

public class DestroyAtBounds : MonoBehaviour {

	void OnTriggerExit2D (Collider2D other) {
		if (other.CompareTag ("Tracktor")) {
			other.gameObject.SetActive(false);
		}
	}
}

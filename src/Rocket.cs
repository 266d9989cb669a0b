/*
 * A fired rocket pushes itself forward every physics step and unlocks "achievement_burn" when
 * enabled. It destroys itself after 0.55 seconds, or at once on hitting a "Tracktor", whose
 * Vehicle_AI is told of the hit.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour {

	Vector2 startingPos;
	Quaternion startingRotation;
	
	Rigidbody2D mRB2D;

	Transform player;

	void Awake()
	{
		mRB2D = GetComponent<Rigidbody2D>();
	}

	void OnEnable()
	{
		StartCoroutine (DestroySeconds (0.55f));
		GooglePlayController.UnlockAchievement ("achievement_burn");
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Tracktor")
		{	
			// Any collider tagged "Tracktor" is expected to carry Vehicle_AI.
			Vehicle_AI vehicle = other.GetComponent<Vehicle_AI>();
			vehicle.HitByRocket();
			DestroyNow();
		}
	}

	IEnumerator DestroySeconds(float time)
	{ 
		yield return new WaitForSeconds (time);
		
		if (gameObject.activeInHierarchy) 
		{
			Destroy(gameObject);
		}
	}

	void DestroyNow()
	{
		if (gameObject.activeInHierarchy) 
		{
			Destroy(gameObject);
		}
	}

	void FixedUpdate()
	{
		// An impulse of 1 along the rocket's own up axis each step means its speed keeps rising
		// until it is destroyed.
		mRB2D.AddRelativeForce (Vector2.up * 1, ForceMode2D.Impulse);
	}

}

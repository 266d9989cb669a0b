/*
 * Recycles road segments: each "Road" that enters this trigger jumps ahead by the length of the
 * whole set, so the segments leapfrog one another.
 */
using UnityEngine;

public class RoadController : MonoBehaviour {

	public GameObject[] roads;

	float totalCount, totalDistance;

	void Start()
	{
		// This assumes evenly spaced roads. For example, roads[0] at y 10, roads[1] at 0 and three
		// roads give (10 − 0) × 3 = 30.
		totalDistance = (roads [0].transform.position.y - roads [1].transform.position.y) * roads.Length;
		
		if (Utilities.NegativeNumber (totalDistance)) 
		{
			totalDistance = Utilities.NumberPolarityToggle(totalDistance);
		}

	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Road") 
		{
			other.transform.position = new Vector2(0, other.transform.position.y + totalDistance);
		}
		
	}
}

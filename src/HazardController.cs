/*
 * Once the main camera has reached y ≥ 0, this tries once a second to activate a random pooled
 * hazard. The hazard goes at a random spawn point's height, with a random x between -5 and 5.
 */
using UnityEngine;
using System.Collections;

public class HazardController : MonoBehaviour {

	public GameObject[] hazards;
	public Transform[] spawnPoints;

	private Transform camPosition;

	void Awake()
	{
		camPosition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().transform;
		
	}

	void Start()
	{
		StartCoroutine (spawnHazards ());
	}

	IEnumerator spawnHazards()
	{
		while (camPosition.position.y < 0 ) 
		{ 
			yield return new WaitForSeconds (1); 
		}

		while (1 == 1) 
		{
			int spawnPointId = Random.Range(0, spawnPoints.Length);
			int hazardID = Random.Range(0, hazards.Length);
			Transform localSpawnPoint = spawnPoints[spawnPointId];

			// A hazard is placed only while hazards[0] is inactive and the chosen spawn point is
			// more than 5 units above the camera. Otherwise that second passes with no spawn.
			if (!hazards[0].activeInHierarchy)
			{
				if (localSpawnPoint.position.y > camPosition.position.y+5)
				{
					hazards[hazardID].transform.position = new Vector2(Random.Range(-5f, 5f), localSpawnPoint.position.y);
					hazards[hazardID].SetActive(true);	
				}
			}

			yield return new WaitForSeconds (1);

		}
	}

}

/*
 * Spawns pooled power-ups. Once the camera reaches y ≥ 0, it rolls a kind every second and
 * activates it above the camera, but only while no power-up in the pool is active. Id 8 is never
 * spawned once "Collections_Dragon" is saved as "Unlocked". PowerUps objects call playSfx here
 * when picked up.
 */
using UnityEngine;
using System.Collections;

public class PowerUp_Controller : MonoBehaviour {

	public GameObject[] powerUps;
	public Transform[] spawnPoints;
	
	private Transform camPosition;

	bool animalUnlocked;

	void Awake()
	{
		camPosition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().transform;
		
	}
	
	void Start()
	{
		StartCoroutine (spawnPowerUps ());
	}
	
	IEnumerator spawnPowerUps()
	{
		if (PlayerPrefs.GetString ("Collections_Dragon") == "Unlocked") 
		{
			animalUnlocked = true;
		}

		while (camPosition.position.y < 0 ) 
		{ 
			yield return new WaitForSeconds (1); 
		}
		
		while (1 == 1) 
		{
			int spawnPointId = Random.Range(0, spawnPoints.Length);
			Transform localSpawnPoint = spawnPoints[spawnPointId];
			int powerUpID;
			// Each branch is a fresh roll tried in order, so a later id's real chance is lower
			// than its own 1 in N. For example, id 7 needs the 1-in-1000 roll to miss and the
			// 1-in-100 roll to hit, about 0.1%. Id 1 takes whatever is left.
			if(Random.Range(0, 1000) == 1) 
			{
				if(animalUnlocked)
				{
					// continue skips the one-second wait at the end of the loop, so the roll is
					// repeated at once in the same frame.
					continue;
				}
				powerUpID = 8;
			}
			else if (Random.Range (0, 100) == 1) 
			{
				powerUpID = 7;
			}
			else if(Random.Range(0, 50) == 1) 
			{
				powerUpID = 4;
			}
			else if (Random.Range (0, 50) == 1)
			{
				powerUpID = 2;
			}
			else if(Random.Range(0, 10) == 1) 
			{
				powerUpID = 6;
			}
			else if (Random.Range (0, 10) == 1) 
			{
				powerUpID = 5;
			}
			else if (Random.Range(0, 5) == 1) 
			{
				powerUpID = 3;
			}
			else if (Random.Range(0, 5) == 1) 
			{
				powerUpID = 0;
			}
			else 
			{
				powerUpID = 1;
			}

			if (!PowerUpActive())
			{
				
				// The spawn point only supplies the height; x is random between -12 and 12.
				if (localSpawnPoint.position.y > camPosition.position.y+5)
				{
					powerUps[powerUpID].transform.position = new Vector2(Random.Range(-12f, 12f), localSpawnPoint.position.y);
					powerUps[powerUpID].SetActive(true);	
				}
			}

			yield return new WaitForSeconds (1);
			
		}
	}

	public void playSfx()
	{
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Returns true as soon as any entry is active; an empty array gives false.
	/// </summary>
	bool PowerUpActive()
	{
		bool anyActive = false;
		
		for (int i = 0; i < powerUps.Length; i++) 
		{
			if(powerUps[i].activeInHierarchy)
			{
				anyActive = true;
				break;
			}
			else
			{
				anyActive = false;
			}
		}
		
		return anyActive;
	}
}

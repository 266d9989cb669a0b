/*
 * Spawns road blocks from a fixed set of pre-placed objects, keeping them above the camera. A
 * coroutine waits until the camera's y reaches 0. After that, once a second it picks a random
 * spawn point and a random block, and activates the block only when no block is already active.
 */
using UnityEngine;
using System.Collections;

public class BlockageControllert : MonoBehaviour {

	public Transform[] spawnPoints; 
	public GameObject[] roadBlocks;
	Transform camPosition;

	// Use this for initialization
	void Awake () {
		camPosition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().transform;
	}

	void Start () {
		StartCoroutine(spawnRoadBlocks());
	}

	IEnumerator spawnRoadBlocks () {
		while(camPosition.position.y < 0){
			yield return new WaitForSeconds(1f);
		}

		while(true){
			int spawnPointId = Random.Range(0, spawnPoints.Length);
			Transform localSpawnPoint = spawnPoints[spawnPointId];

			int roadBlockID = Random.Range(0, roadBlocks.Length);

			if( !roadBlockActive()) {
				// Only points more than 5 units above the camera are used; otherwise nothing
				// spawns this tick, and a new point is drawn next second.
				if(localSpawnPoint.position.y > camPosition.transform.position.y + 5){
					roadBlocks[roadBlockID].transform.position = new Vector2(Random.Range(-2f, 2f), localSpawnPoint.position.y);
					roadBlocks[roadBlockID].SetActive(true);
				} 
			}
			yield return new WaitForSeconds(1f);
		}
	}

	bool roadBlockActive () {
		bool active = false;
		for ( int i = 0; i < roadBlocks.Length; i ++ ) {
			if ( roadBlocks[i].activeInHierarchy ) {
				active = true;
				break;
			} else {
				active = false;
				continue;
			} 
		}
		return active;
	}

}

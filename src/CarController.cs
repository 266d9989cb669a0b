/*
 * Pools tractor objects and spawns them as traffic at shuffled spawn points. Start shuffles the
 * points, fills the pool, then starts two coroutines: the spawn loop, and a watcher that stops
 * every coroutine on this component once the static game-over flag is set. The spawn loop reuses
 * the first inactive pooled object. It places and rotates the object by side, waits, and activates
 * it only if the line check finds nothing. A separate coroutine reshuffles the pool every 7
 * seconds, so a different inactive object tends to come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarController : MonoBehaviour {

	public List<GameObject> pooledObjects;
	public int amount = 40; // 2 long, 2 medium, 2 short and rest tracktors

	public GameObject tracktor;
	public GameObject tracktorShort;
	public GameObject tracktorMed;
	public GameObject tracktorLong;

	public Transform[] spawnPoints;

	public LayerMask myMask;
	private float spawnTime;

	private GameObject player;

	void Awake () {
		pooledObjects = new List<GameObject>();
		player = GameObject.FindGameObjectWithTag("Player");
	}

	void Start () {
		Utilities.ShuffleArray(spawnPoints);
		PoolCars();
		StartCoroutine(SpawnCars());
		StartCoroutine(GameOverCheck());
	}

	void PoolCars(){
		for(int i = 0; i < amount; i ++){
			if ( i < 2) {
				GameObject obj = (GameObject)Instantiate(tracktorLong);
				obj.transform.parent = transform;
				obj.SetActive(false);
				pooledObjects.Add(obj);
			} else if ( i < 4) {
				GameObject obj = (GameObject)Instantiate(tracktorMed);
				obj.transform.parent = transform;
				obj.SetActive(false);
				pooledObjects.Add(obj);
			} else if ( i < 6) {
				GameObject obj = (GameObject)Instantiate(tracktorShort);
				obj.transform.parent = transform;
				obj.SetActive(false);
				pooledObjects.Add(obj);
			} else {
				GameObject obj = (GameObject)Instantiate(tracktor);
				obj.transform.parent = transform;
				obj.SetActive(false);
				pooledObjects.Add(obj);
			}
		}
	}

	/// <summary>
	/// Makes every pooled body kinematic for 5 seconds, then restores it; it indexes 0 to amount-1,
	/// so PoolCars must already have filled the list.
	/// </summary>
	public IEnumerator FreezeTraffic () {
		for ( int i = 0; i < amount; i ++) {
			pooledObjects[i].GetComponent<Rigidbody2D>().isKinematic = true;
		}

		yield return new WaitForSeconds(5f);

		for ( int i = 0; i < amount; i ++) {
			pooledObjects[i].GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}

	IEnumerator RandomizePoolEvery(float time){
		while(true){
			// In-place Fisher-Yates shuffle: each slot swaps with a random slot at or after it.
			for(int i = 0; i < pooledObjects.Count; i ++){
				var temp = pooledObjects[i];
				var randomIndex = Random.Range(i, pooledObjects.Count);
				pooledObjects[i] = pooledObjects[randomIndex];
				pooledObjects[randomIndex] = temp;
			}
			yield return new WaitForSeconds(time);
		}
	}

	public GameObject GetPooledObject() {
		for (int i = 0; i < pooledObjects.Count; i ++) {
			if (!pooledObjects[i].activeInHierarchy) {
				return pooledObjects[i];
			}
		}
		// Returns null when every pooled object is active; SpawnCars then skips that spawn point.
		return null;
	}

	IEnumerator GameOverCheck () {
		while(!ControllerOfGame.GameOver){
			yield return new WaitForSeconds(1f);
		}
		StopAllCoroutines();
	}

	IEnumerator SpawnCars () {
		StartCoroutine(RandomizePoolEvery(7f));
		yield return new WaitForSeconds(1f);
		while (true) {

			for (int i = 0; i < spawnPoints.Length; i++) {
		
				GameObject obj = GetPooledObject();
				if (obj != null) {
			
					//object spawned outside players screen view will not instantiate
					if (player.transform.position.y > spawnPoints[i].transform.position.y + 1){
						// Points more than 1 unit below the player are skipped.
						continue;
					}

					Vector3 randomPos = new Vector3(spawnPoints[i].position.x, spawnPoints[i].position.y + Random.Range(-0.05f, 0.05f), spawnPoints[i].position.z);
					obj.transform.position = randomPos;
					// Right-side points (x > 0) rotate the object -90 degrees about z; all others
					// rotate it +90.
					if(spawnPoints[i].position.x > 0){
						obj.transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
					} else {
						obj.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
					}
					
					
					spawnTime = Random.Range(0.05f, 0.5f);
					// If the line check below then finds a collider, the object stays inactive and
					// remains in the pool at its new position.
					yield return new WaitForSeconds(spawnTime);

					if (spawnPoints[i].position.x > 0) {
						// A collider on myMask within 2.5 units either side of the point skips it
						// for this pass.
						RaycastHit2D checkSpawn = Physics2D.Linecast(new Vector2(spawnPoints[i].position.x - 2.5f, spawnPoints[i].position.y), new Vector2(spawnPoints[i].position.x + 2.5f, spawnPoints[i].position.y), myMask.value);
						if (checkSpawn.collider) {
							continue;
						}
					} else if (spawnPoints[i].position.x < 0) {
						RaycastHit2D checkSpawn = Physics2D.Linecast(new Vector2(spawnPoints[i].position.x + 2.5f, spawnPoints[i].position.y), new Vector2(spawnPoints[i].position.x - 2.5f, spawnPoints[i].position.y), myMask.value);
						if (checkSpawn.collider) {
							continue;
						}
					}

					

					obj.SetActive(true);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}

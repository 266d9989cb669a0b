using UnityEngine;

public class AnimalSfx : MonoBehaviour
{

    /// <summary>
    /// Needs at least one clip and an AudioSource on this GameObject.
    /// </summary>
    public AudioClip[] animalSfx; 
    private AudioSource mAudio;

    void Start()
    {
        StartCoroutine(RandomSfx());
    }

    /// <summary>
    /// Runs for the object's lifetime; each cycle sets pitch between 0.8 and 1.2 and waits 6 to 12
    /// seconds. The integer Random.Range excludes its upper bound, so the index stays inside the
    /// array.
    /// </summary>
    System.Collections.IEnumerator RandomSfx()
    {
        //gets out of here if there are no sfx
        if (animalSfx.Length == 0) yield break;

        /*you can set the initial wait below, this will happen at the start. This works better than invoke as the player can stop the object too soon the sfx will start when the object spawns*/
        yield return new WaitForSeconds(Random.Range(6f, 12f));

        //this is the logic of the program when it starts playing sfx.
        while (true)
        {
            //Random pitch
            GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);

            //plays a random sound from the sfx array then waits a random time before it repeats.
            GetComponent<AudioSource>().PlayOneShot (animalSfx[Random.Range(0, animalSfx.Length)]);

            //just repeats the process of the while loop
            yield return new WaitForSeconds(Random.Range(6f, 12f));
        }
    }
}

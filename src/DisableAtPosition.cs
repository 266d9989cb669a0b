/*
 * Deactivates this object once it sits more than 10 units below the main camera, checking once per
 * second while enabled.
 */
using System.Collections;
using UnityEngine;

public class DisableAtPosition : MonoBehaviour
{
    Transform camPosition;

    void Awake()
    {
        camPosition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().transform;
    }

    void OnEnable()
    {
        // Started on each enable, because deactivating the object stops this coroutine.
        StartCoroutine(Disable());
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            if (transform.position.y < camPosition.position.y - 10)
                gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
        }
    }
}

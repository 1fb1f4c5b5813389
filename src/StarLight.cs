/*
 * Starts the object's Animation after a random delay of 0 to 1.98 seconds, so copies of it do not
 * play in step.
 */
using UnityEngine;
using System.Collections;

public class StarLight : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        float delay = Random.Range(0, 100) / 50f;
        yield return new WaitForSeconds(delay);
        GetComponent<Animation>().Play();
    }
}

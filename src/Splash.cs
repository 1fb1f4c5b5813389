/*
 * Waits half a second after the splash object wakes, then loads the scene named Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    void Awake () {
        StartCoroutine(ViewSplash());
    }

    IEnumerator ViewSplash()
    {
        yield return new WaitForSeconds (0.5f);
        SceneManager.LoadScene("Load");
    }
}

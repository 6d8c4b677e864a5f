/*
 * Modal shown when the connectivity check fails. Opening it freezes game time once the current
 * frame ends. Closing it restores time, loads the Splash scene and turns the connectivity check
 * back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetConnectionDialog : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
        StartCoroutine(StopTime());
        
    }

    IEnumerator StopTime()
    {
        yield return new WaitForEndOfFrame();
        Time.timeScale = 0;

    }
    public void Close()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        SceneManager.LoadScene("Splash");
        InternetConnectivityCheck.instance.IsActive = true;
    }
}

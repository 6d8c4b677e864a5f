/*
 * Runs the splash screen. Start disables the progress slider, destroys any NetworkManager object
 * found, sets the connectivity checker's IsActive flag and starts Loader, which keeps cycling the
 * status text with dots. OnEndSplashScene opens the tutorial or main menu scene depending on the
 * saved TutorialShown flag, but only when online while checking is on. SceneLoader shows made-up
 * progress up to 50%, starts the real load with activation held back, then activates the scene a
 * second later.
 */
using System;
using System.Collections;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SplashController : MonoBehaviour
{
    [SerializeField]
    private TMP_Text loading;
    [SerializeField]
    private TMP_Text loadingPercent;
    [SerializeField]
    private string tutorialSceneName;
    [SerializeField]
    private string mainMenu;
    [SerializeField]
    private Slider sceneBar;
    private bool isAnimationEnded = false;
    private WaitForSeconds wait;
    private string loadingTxt;
    private AsyncOperation operation;
    [SerializeField]
    private bool internetConnectivityCheck = true;

    private void Start()
    {
        sceneBar.enabled = false;
        StartCoroutine(Loader());
        var networkManager = FindObjectOfType<NetworkManager>();
        if (networkManager != null)
            Destroy(networkManager.gameObject);
        InternetConnectivityCheck.instance.IsActive = internetConnectivityCheck;
        // By now Loader has already run to its first yield, while wait was still null, so its
        // first step lasts one frame instead of 0.2 s.
        wait = new WaitForSeconds(0.2f);
    }
    private IEnumerator Loader()
    {
        // The status text depends on the slider value, e.g. 0.5 shows "loading assets". Above 0.67
        // no branch matches and the previous text is kept.
        if (sceneBar.value >= 0 && sceneBar.value < 0.20f)
            loadingTxt = "connecting to server";
        else if (sceneBar.value >= 0.20f && sceneBar.value <= 0.36f)
            loadingTxt = "checking database";
        else if (sceneBar.value >= 0.36f && sceneBar.value <= 0.67f)
            loadingTxt = "loading assets";
        loading.text = loadingTxt;
        yield return wait;
        loading.text = loadingTxt + ".";
        yield return wait;
        loading.text = loadingTxt + "..";
        yield return wait;
        loading.text = loadingTxt + "...";
        yield return wait;
        // Each cycle starts a new Loader coroutine instead of looping. The retry check below runs
        // once the new one has started.
        StartCoroutine(Loader());

        // After the splash animation ends with the connection lost, the scene choice is retried on
        // every cycle, so it goes through once the connection is back.
        if (internetConnectivityCheck && isAnimationEnded)
        {
            InternetConnectivityCheck.instance.IsActive = internetConnectivityCheck;
            OnEndSplashScene();
        }

    }
    public void OnEndSplashScene()
    {
        isAnimationEnded = true;
        if (internetConnectivityCheck && !InternetConnectivityCheck.instance.IsConneted)
        {
            Debug.Log("Internet connection lost.");
        }
        else
        {
            // The scene choice went through, so Loader retries it no more.
            isAnimationEnded = false;
            // GetInt defaults to 0, so a player with no saved flag is sent to the tutorial.
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialShown.ToString(), 0) <= 0)
                StartCoroutine(SceneLoader(tutorialSceneName));
            else
                StartCoroutine(SceneLoader(mainMenu));
        }
    }


    private IEnumerator SceneLoader(string sceneName)
    {
        var counter = 0;
        // Fifty steps of 0.02 to 0.06 s each, about 1 to 3 s in all, bring the bar to 0.5 and the
        // text to "%50".
        while (counter < 50)
        {
            counter++;
            loadingPercent.text = "%" + counter;
            sceneBar.value = counter / 100f;

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.06f));
        }
        yield return new WaitForSeconds(0.3f);
        operation = SceneManager.LoadSceneAsync(sceneName);
        // With activation held back, the new scene waits until LoadSceneTimer allows it.
        operation.allowSceneActivation = false;

        // This loop runs only while progress is above 0.76. When it is not, the code moves
        // straight on to showing 100%.
        while (!operation.isDone && operation.progress > 0.76)
        {
            loadingPercent.text = "%" + ((int)(operation.progress * 100));
            sceneBar.value = (operation.progress);
            yield return null;
        }

        sceneBar.value = 1;
        loadingPercent.text = "100%";
        loading.text = "starting game...";
        // Stops the Loader chain and this coroutine, so the dots stop and "starting game..." stays
        // on screen. The timer is started after that, so it still runs.
        StopAllCoroutines();
        StartCoroutine(LoadSceneTimer());
    }
    private IEnumerator LoadSceneTimer()
    {
        yield return new WaitForSeconds(1);
        operation.allowSceneActivation = true;
    }
}

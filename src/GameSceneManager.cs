/*
 * Loads scenes in three ways: by name, by a GameScene value mapped to scene names in a
 * GameConfiguration, or from its own SceneName field. With doWait set, Awake starts a coroutine
 * that waits loadAfter seconds and then loads SceneName asynchronously.
 */
using PiratePanic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameSceneManager : MonoBehaviour
{
    public float loadAfter;
    public bool doWait;

    public string SceneName;
    public GameConfiguration gameConfiguration;
    private void Awake()
   {
        if (doWait)
            StartCoroutine(LoadAfter(loadAfter));
    }

    public void SwitchScene(string sceneName)
    {
    }
    public void SwitchSceneAsync(string sceneName)
    {
        // The scene activates as soon as loading finishes, because the returned operation is not
        // held back.
        SceneManager.LoadSceneAsync(sceneName);
    }
    public void SwitchScene(GameScene scene)
    {
        // A GameScene value other than these four loads nothing.
        switch (scene)
        {
            case GameScene.splash:
                SceneManager.LoadScene(gameConfiguration.Splash);
                break;
            case GameScene.loading:
                SceneManager.LoadScene(gameConfiguration.Loading);
                break;
            case GameScene.mainMenu:
                SceneManager.LoadScene(gameConfiguration.MainMenu);
                break;
            case GameScene.game:
                SceneManager.LoadScene(gameConfiguration.Game);
                break;
        }


    }

    public void SwitchSceneAsync()
    {
        SceneManager.LoadSceneAsync(SceneName);
    }

    IEnumerator LoadAfter(float loadAfter)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds the load back.
        yield return new WaitForSeconds(loadAfter);
        SwitchSceneAsync();
    }
}

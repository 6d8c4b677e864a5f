/*
 * Turns off vSync so that Application.targetFrameRate of 300 can take effect, sets this on both
 * enable and Start, keeps the screen from sleeping, and listens to ScoreManager.OnEndOfTime only
 * while enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameScenePerformanceManager : MonoBehaviour
{
    private void OnEnable()
    {
        ScoreManager.OnEndOfTime.AddListener(EndGamePerformanceManager);

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 300;
    }

    private void OnDisable()
    {
        ScoreManager.OnEndOfTime.RemoveListener(EndGamePerformanceManager);
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 300;

    }

    private void EndGamePerformanceManager()
    {

    }

}

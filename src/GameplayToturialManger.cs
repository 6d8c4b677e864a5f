using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the tutorial: shows the hints one by one as the player reaches each trigger, then starts
/// the ball waves and the clocks; when the session time or the lives run out it marks the tutorial
/// as shown and loads the main menu.
/// </summary>
public class GameplayToturialManger : MonoBehaviour
{
    public static GameplayToturialManger instance;

    public ToturialInputController playerInputController;
    [HideInInspector] public bool startTimer;

    [SerializeField] private GameObject[] hints;
    [SerializeField] private TutorialBallManager ballManager;
    [SerializeField] private TutorialTimeManager timeManager;
    [SerializeField] private TutorialHealthManager healthManager;
    /// <summary>
    /// How long the first column waits at its pause position before the waves go on.
    /// </summary>
    [SerializeField] private float firstWaveWait = 3f;
    [SerializeField] private string mainMenuScene = "MainMenu";

    private int _hintIndex;
    private bool _isEnded;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < hints.Length; i++)
            hints[i].SetActive(i == 0);
    }

    /// <summary>
    /// Hides the current hint and shows the next; after the last one the session begins.
    /// </summary>
    public void Hints()
    {
        if (_hintIndex >= hints.Length) return;

        hints[_hintIndex].SetActive(false);
        _hintIndex++;

        if (_hintIndex < hints.Length)
            hints[_hintIndex].SetActive(true);
        else
            StartCoroutine(Session());
    }

    private IEnumerator Session()
    {
        startTimer = true;
        timeManager.onSessionEnd.AddListener(EndTutorial);
        healthManager.onLivesEnd.AddListener(EndTutorial);
        timeManager.StartTimer();
        ballManager.StartMove();

        // The first column stops in front of the player; the later waves chain themselves.
        yield return new WaitForSeconds(firstWaveWait);
        ballManager.isSecond = true;
        ballManager.StartMove();
    }

    private void EndTutorial()
    {
        // Both end events can be raised on many frames, so only the first one counts.
        if (_isEnded) return;
        _isEnded = true;

        startTimer = false;
        ballManager.StopMove();
        TouchBlockerToturial.instance.SetBlock(true);
        GameManager.instance.playerPrefsManager.SetRawData(PlayerPrefsKeys.TutorialShown, 1);
        SceneManager.LoadScene(mainMenuScene);
    }
}

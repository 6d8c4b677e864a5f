/*
 * Runs the match UI. It listens to ScoreManager's static events while enabled. Goals update the
 * effects and the scoreboard. The all-ready event starts WaitToZoom, which pauses, blends the
 * camera and then shows the starting UI, and StartGame unpauses and raises the start-of-time
 * event. End of time resets the pool, pauses and blends the camera, and OnEndOfZoom then shows the
 * result panel with both scores. It also drives the power-up cooldown fill and the attack button
 * sprite.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.Netcode;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [SerializeField] private Animator uiControllers;
    [SerializeField] private Animator number;

    private VFXController _vfxController;
    private ScoreBoard _scoreBoard;
    private ResultPanel resultPanel;

    [SerializeField] private Image attackBtn;
    [SerializeField] private Image powerUpBtn;
    [SerializeField] private Sprite curveSprite;
    [SerializeField] private Sprite basicSprite;

    public ScoreBoard fScorboard;
    public ScoreBoard cScoreBoard;
    public ScoreBoard sScoreBoard;
    public ScoreBoard hScoreBoard;
    public ScoreBoard stScoreBoard;


    public Image rageBar;
    [SerializeField] GameObject begining;

    /// <summary>
    /// Set once WaitToZoom finishes.
    /// </summary>
    internal bool isGameStarted;
    #region methods

    private void Start()
    {
        instance = this;
        // Only the Camp map assigns _scoreBoard, which Goal and EndGame use.
        if (GameManager.instance.currentArena.map == Maps.Camp)
        {
            _scoreBoard = cScoreBoard;
        }
    }

    private void OnEnable()
    {
        // Each enable adds 0.08 to the rage bar fill.
        rageBar.fillAmount += 0.08f;
        _vfxController = FindObjectOfType<VFXController>();
        // Passing true finds the result panel even while it is inactive; it is then hidden until
        // OnEndOfZoom.
        resultPanel = FindObjectOfType<ResultPanel>(true);
        resultPanel.gameObject.SetActive(false);
        // Listeners are added on enable and removed on disable, so re-enabling does not subscribe
        // twice.
        ScoreManager.OnBallCollision.AddListener(BallCollision);
        ScoreManager.OnGoal.AddListener(Goal);
        ScoreManager.OnEndOfTime.AddListener(OnEndOfTime);
        ScoreManager.AllPlayersAreReady.AddListener(StartGameCounter);
    }
    private void OnDisable()
    {
        ScoreManager.OnBallCollision.RemoveListener(BallCollision);
        ScoreManager.OnGoal.RemoveListener(Goal);
        ScoreManager.OnEndOfTime.RemoveListener(OnEndOfTime);
        ScoreManager.AllPlayersAreReady.RemoveListener(StartGameCounter);
    }

    public void ChangeAttackBtnAprite(int value)
    {
        // A value of 2 selects the curve sprite; any other value selects the basic sprite.
        if (value == 2)
        {
            attackBtn.sprite = curveSprite;
        }
        else
            attackBtn.sprite = basicSprite;
    }
    void StartGameCounter(float startWaitAmount)
    {
        StartCoroutine(WaitToZoom(startWaitAmount));
    }
    void BallCollision(int side)
    {
    }
    void Goal(int side)
    {
        // Goals are ignored while the game is paused.
        if (GameManager.instance.pause) return;
        if (side == 1)
        {
            // Only side 1 reports a goal quest event for the current character.
            QuestsEvent.EventData e = new QuestsEvent.EventData { EvenetName = QuestsEvenetName.Goal, EventType = GameManager.instance.currentCharacter.characterNickName, amount = 1 };
            GameManager.instance.questsEvent.CheckEvent(e);
      
        }
        _vfxController.Goal(side);
        _scoreBoard.Goal(side);
    }

    IEnumerator WaitToZoom(float startWaitAmount)
    {
        // The game stays paused through the wait and the zoom; StartGame clears the pause.
        GameManager.instance.pause = true;
        yield return new WaitForSeconds(startWaitAmount);
        CameraBlending.instance.SwitchState(0);
        yield return new WaitForSeconds(1);
        uiControllers.enabled = true;
        begining.SetActive(true);
        isGameStarted = true;
    }
    public void StartGame()
    {
        GameManager.instance.pause = false;
        ScoreManager.OnStartOfTime?.Invoke();
    }
    #endregion
    #region animationBinding

    private void OnEndOfTime()
    {
        // Pooled objects are reset and the game is paused before camera state 3 is selected.
        GameManager.instance.poolManager.Reset();
        GameManager.instance.pause = true;
        CameraBlending.instance.SwitchState(3);
    }

    public void OnEndOfZoom()
    {
        resultPanel.gameObject.SetActive(true);
        // Passes the right score first, then the left score.
        resultPanel.Init(ScoreManager.instance.rightScore,ScoreManager.instance.leftScore);
    }
    #endregion

    public void LoadScene(string name) { 
        // Pooled objects are reset before the scene is replaced.
        GameManager.instance.poolManager.Reset();

        SceneManager.LoadScene(name);
    }

    public void PlayBtnEffect(AudioClip clip)
    {
    }

    public void StartCoolDown(float time, Action act)
    {
        StartCoroutine(CoolDown(time, act));
    }

    /// <summary>
    /// Fills the power-up button from 0 to 1 over the given time, then runs the action. A time of 4
    /// adds 0.25 per second. Because it uses deltaTime, GameManager's pause does not stop it.
    /// </summary>
    public IEnumerator CoolDown(float time, Action act)
    {
        powerUpBtn.fillAmount = 0;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (powerUpBtn.fillAmount < 1)
        {
            powerUpBtn.fillAmount += (1 / time) * Time.deltaTime;
            yield return wait;
        }
        act?.Invoke();
    }

    public void EndGame()
    {
        // Shuts down networking, then zeroes the scoreboard timer.
        NetworkManager.Singleton.Shutdown();
        _scoreBoard.SetTimer(0);

        
    }
}

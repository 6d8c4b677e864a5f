/*
 * Countdown timer. Start sets an end time timer seconds ahead. While running and not paused,
 * Update reports whole seconds left through onTimerActive, fires onLastStep once at a third of the
 * time, and fires onEndTimer when zero is reached.
 */
using Events;
using UnityEngine;
using UnityEngine.Events;


public class TimerController : MonoBehaviour
{
    #region Singletone Control
    public static TimerController instance;
    private void Awake()
    {
        instance = this;
        // onLastStep is armed only here, so it fires at most once in this object's life, even if
        // StartTimer is called again.
        isOnLastStep = true;
    }

    #endregion

    #region Varibales
    [SerializeField]
    private float timer;
    /// <summary>
    /// -1 means stopped, and Update skips all work until StartTimer sets an end time.
    /// </summary>
    private float counter = -1;
    private int remainingTime;
    #endregion

    #region Events
    public UnityEvent onLastStep = new UnityEvent();
    public UnityEvent onEndTimer = new UnityEvent();
    public StringEvent onTimerActive;
    #endregion

    #region ControllerVars
    private bool isPaused;
    private bool isOnLastStep;
    #endregion

    void Start()
    {
        StartTimer();
    }

    void Update()
    {
        if (counter >= 0 && !isPaused)
        {
            remainingTime = CalculateRemainingTime();
            onTimerActive.Invoke(string.Format("Remaining Time : {0} ", remainingTime));
            ControlTimerSteps(remainingTime);
            // Truncation makes 0 appear once less than a second is left. With timer 60, 0.8 s
            // remaining already counts as 0 and ends the timer.
            if (remainingTime == 0)
            {
                counter = -1;
                onEndTimer.Invoke();
            }
        }
    }


    #region Methods
    private int CalculateRemainingTime()
    {
        return (int)(counter - Time.time);
    }
    public void StartTimer()
    {
        counter = Time.time + timer;
    }
    public void ContinueTimer()
    {
        // Has no effect unless paused. While paused the end time is not updated, so here it is
        // rebuilt from the last whole-second value and the fraction is lost.
        if (isPaused)
        {
            counter = Time.time + (remainingTime);
            isPaused = false;
        }
    }
    public void PauseTimer()
    {
        isPaused = true;
    }

    private void ControlTimerSteps(int remainingTime)
    {
        // With timer 60 the threshold is 20, so onLastStep fires once 20 or fewer whole seconds
        // remain.
        var oneThirdOfGiveTime = timer / 3;
        if (isOnLastStep && remainingTime <= (int)oneThirdOfGiveTime)
        {
            onLastStep.Invoke();
            isOnLastStep = false;
        }
    }
    #endregion
}

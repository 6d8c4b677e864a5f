/*
 * Runs the session countdown. StartTimer sets a deadline timer seconds ahead. On each frame while
 * running and not paused, Update publishes the remaining whole seconds to listeners and to the
 * match state, fires step events and ends the session at zero. Other code, such as the scoreboard,
 * can also invoke onSessionEnd. Its StopTimer listener halts the countdown and sends game end only
 * when the time had run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SessionManager : MonoBehaviour
{
    public static SessionManager Instance;

    [SerializeField]
    private float timer;
    /// <summary>
    /// The deadline in Time.time seconds; -1 means no countdown is running.
    /// </summary>
    private float counter = -1;
    public List<int> TimeSteps = new List<int>();
    private int remainingTime;
    private bool isPaused;

    private bool canInvokeStep = true;

    public UnityEvent onSessionEnd = new UnityEvent();
    public Events.StringEvent onActiveSession;
    public Events.FloatEvent onStepChange;
    public Events.BoolEvent onTimeEnd;
    public GameObject resultPanel;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        SetTimeSteps();
        StartTimer();
    }

    // Update is called once per frame
    void Update()
    {
        if (counter >= 0 && !isPaused)
        {
            remainingTime = CalculateRemainingTime();
            onActiveSession.Invoke(remainingTime + "");
            MultiplayerController.Singleton.SendMatchState(OpCodes.GameTime, MatchDataJson.GameTime(remainingTime));
            ControlTimerSteps(remainingTime);
            if (remainingTime == 0)
            {
                counter = -1;
                onSessionEnd.Invoke();
            }
        }
    }
    private int CalculateRemainingTime()
    {
        // The cast truncates, so 0.9 s left already reads 0. Pausing does not move the deadline,
        // so paused time still counts down; a deadline already passed reads 0, never less.
        return Mathf.Max(0, (int)(counter - Time.time));
    }

    public void StartTimer()
    {
        counter = Time.time + timer;
    }
    public void StopTimer()
    {
        counter = -1;
        if (remainingTime == 0)
        {
            MultiplayerController.Singleton.SendMatchState(OpCodes.GameEnd, MatchDataJson.GameEnd(true));
        }
    }
    public void PauseTimer()
    {
        isPaused = true;
    }
    public void ResumeTimer()
    {
        isPaused = false;
    }

    private void ControlTimerSteps(int remainingTime)
    {
        if (canInvokeStep && TimeSteps.Count > 0 && TimeSteps.Contains(remainingTime))
        {
            // Passes the share of the session left, e.g. 30 of 60 seconds gives 0.5.
            onStepChange.Invoke(remainingTime / timer);
            // A whole-second value lasts about a second of frames, so the one second lockout stops
            // a step from firing on each of those frames.
            canInvokeStep = false;
            StartCoroutine(StepInvoke());
        }
    }
    private IEnumerator StepInvoke()
    {
        yield return new WaitForSeconds(1f);
        canInvokeStep = true;
    }

    private void SetTimeSteps()
    {
        // Integer Range excludes its top, so there are 5 to 7 steps, added after any steps already
        // in the list.
        int stepCount = Random.Range(5, 8);
        // Truncated even split of the timer. For example, 60 seconds with 6 steps gives 50, 40,
        // 30, 20, 10 and 0, while 100 seconds with 7 steps ends at 2.
        int stepLength = (int)(timer / stepCount);
        int stepTime = (int)timer;
        for (int i = 0; i < stepCount; i++)
        {
            stepTime -= stepLength;
            TimeSteps.Add(stepTime);
        }
    }

    public void ActivateResultPanel(bool isActive)
    {
        resultPanel.SetActive(isActive);
    }


    private void OnEnable()
    {
        onSessionEnd.AddListener(StopTimer);
    }
    private void OnDisable()
    {
        // Removes every listener, not only StopTimer; enabling again adds back only StopTimer.
        onSessionEnd.RemoveAllListeners();
    }
}

/*
 * Counts down a tutorial session: StartTimer stores the end time as Time.time plus timer seconds,
 * and Update reports the whole seconds left through onActiveSession on each frame. When they reach
 * zero it sets isTimeEnd and invokes onSessionEnd once. A counter below zero means no session is
 * running.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TutorialTimeManager : MonoBehaviour
{
    public static TutorialTimeManager instance;
    [SerializeField] private int timer;
    public UnityEvent onSessionEnd = new UnityEvent();
    public Events.StringEvent onActiveSession;
    public Events.FloatEvent onStepChange;
    private float counter = -1;
    [HideInInspector] public bool isTimeEnd = false;

    int remainingTime;
    bool isPaused;

    private void Awake()
    {
        instance = this;
    }


    private void Update()
    {
        if (counter >= 0 && !isPaused)
        {
            remainingTime = CalculateRemainingTime();
            onActiveSession.Invoke(remainingTime.ToString());
            if (remainingTime == 0)
            {
                isTimeEnd = true;
                counter = -1;
                onSessionEnd.Invoke();
                Debug.Log("time invoke");
            }
        }
    }

    /// <summary>
    /// The cast truncates toward zero. With 10 seconds set, the value reads 10 only on the starting
    /// frame and reaches 0 once less than one second remains.
    /// </summary>
    int CalculateRemainingTime()
    {
        return (int)(counter - Time.time);
    }

    public void StartTimer()
    {
        counter = Time.time + timer;
    }

    public void StopTimer()
    {
        counter = -1;
    }

    private void OnEnable()
    {
        // StopTimer resets counter again after Update has already done so. OnDisable removes every
        // listener added from code, including those added by other scripts.
        onSessionEnd.AddListener(StopTimer);
    }

    private void OnDisable()
    {
        onSessionEnd.RemoveAllListeners();
    }
}

/*
 * Runs the match clock and the goal counters on the scoreboard. Update counts the timer down while
 * GameManager is not paused and raises ScoreManager.OnEndOfTime once the timer reaches zero.
 * BallCollision and Goal both add to the shared ScoreManager scores and refresh the matching
 * label.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
    [SerializeField] private TMP_Text leftGoal;
    [SerializeField] private TMP_Text rightGoal;
    [SerializeField] private TMP_Text gameTimer;
    /// <summary>
    /// Time in seconds. SetTimer can replace it before the board is enabled, and OnEnable then
    /// shows the starting value.
    /// </summary>
    [SerializeField] private float timer=120;
    [SerializeField] private ParticleSystem goalEffectOnBoardLeft;
    [SerializeField] private ParticleSystem goalEffectOnBoardRight;

    public float Timer => timer;

    public void SetTimer(int value)
    {
        timer = value;
    }

    private void OnEnable()
    {
        // The "0" format rounds to whole seconds, so 119.6 shows as 120.
        gameTimer.text = timer.ToString("0");
    }

    /// <summary>
    /// A side of -1 is a goal in the left side's net and counts for the right; any other value
    /// counts for the left.
    /// </summary>
    public void BallCollision(int side)
    {
        // left side goal
        if (side == -1)
        {
            // set as right goal
            ++ScoreManager.instance.rightScore;
            rightGoal.text = ScoreManager.instance.rightScore.ToString();
        }
        else
        {
            // set as left goal
            ++ScoreManager.instance.leftScore;
            leftGoal.text = ScoreManager.instance.leftScore.ToString();
        }
    }

    public void Goal(int side)
    {
        if (side == -1)
        {
            // set as right goal
            ++ScoreManager.instance.rightScore;
            rightGoal.text = ScoreManager.instance.rightScore.ToString();
        }
        else
        {
            // set as left goal
            ++ScoreManager.instance.leftScore;
            leftGoal.text = ScoreManager.instance.leftScore.ToString();
        }
    }
    private void Update()
    {
        if (GameManager.instance.pause)
            return;
        timer -= Time.deltaTime;
        gameTimer.text = timer.ToString("0");
        // OnEndOfTime is raised on every unpaused frame in which the timer is zero or less.
        if(timer <= 0)
        {
            ScoreManager.OnEndOfTime.Invoke();
        }
    }

    private IEnumerator CounterAnim(TMP_Text value,int score)
    {
        var wait = new WaitForEndOfFrame();
        var startScale = new Vector3(0.05f, 0.05f, 0.05f);
        var target = value.transform;
        while (target.localScale.x < 1.2f)
        {
            target.localScale = Vector3.Lerp(target.localScale, new Vector3(1.3f, 1.3f, 1.3f),
                5 * Time.deltaTime);
            yield return wait;
        }

        value.text = score.ToString();

        while (target.localScale.x > 1)
        {
            target.localScale = Vector3.Lerp(target.localScale, new Vector3(0.9f, 0.9f, 0.9f),
                 5 * Time.deltaTime);
            yield return wait;
        }
    }
}

/*
 * A tutorial scoreboard: it listens to ScoreManager.OnGoal, adds each point to the shared
 * ScoreManager totals, animates the matching label, and counts the match timer down every frame.
 * Goals and the countdown are both ignored while the game is paused or before the tutorial
 * manager's startTimer flag is set. The instance field points at the board that was enabled most
 * recently.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToturialScoreBoard : MonoBehaviour
{
    public static ToturialScoreBoard instance;
    [SerializeField] private TMP_Text leftGoal;
    [SerializeField] private TMP_Text rightGoal;
    [SerializeField] private TMP_Text gameTimer;
    [SerializeField] private ParticleSystem goalEffectOnBoardLeft, goalEffectOnBoardRight;
    [SerializeField] private float timer = 120;
    public System.Action OnGoal;


    /// <summary>
    /// Without updateUI, the label keeps its old text until Update next runs while the timer is
    /// active.
    /// </summary>
    public void SetTimer(int value, bool updateUI = false)
    {
        timer = value;
        if (updateUI)
        {
            gameTimer.text = timer.ToString("0");
        }
    }

    private void OnEnable()
    {
        instance = this;
        gameTimer.text = timer.ToString("0");
        ScoreManager.OnGoal.AddListener(Goal);
    }

    private void OnDisable()
    {
        ScoreManager.OnGoal.RemoveListener(Goal);
    }

    public void ResetScoreBoard()
    {
        ScoreManager.instance.rightScore = 0;
        ScoreManager.instance.leftScore = 0;
        leftGoal.text = 0 + "";
        rightGoal.text = 0 + "";
    }

    public void Goal(int side)
    {
        if (GameManager.instance.pause || !GameplayToturialManger.instance.startTimer)
        {
            return;
        }

        goalEffectOnBoardLeft.Play();
        goalEffectOnBoardRight.Play();

        // Side -1 credits the right score. Any other value, not only 1, credits the left.
        if (side == -1)
        {
            ScoreManager.instance.rightScore += 1;
            StartCoroutine(CounterAnim(rightGoal, ScoreManager.instance.rightScore));
        }
        else
        {
            ScoreManager.instance.leftScore += 1;
            StartCoroutine(CounterAnim(leftGoal, ScoreManager.instance.leftScore));
        }

        OnGoal?.Invoke();
    }


    private void Update()
    {
        if (GameManager.instance.pause || !GameplayToturialManger.instance.startTimer)
        {
            return;
        }

        timer -= Time.deltaTime;
        gameTimer.text = timer.ToString("0");
        // Nothing here stops the countdown, so OnEndOfTime is invoked on every frame from then on,
        // until pause or startTimer stops Update.
        if (timer <= 0)
        {
            ScoreManager.OnEndOfTime.Invoke();
        }
    }

    /// <summary>
    /// Grows the label toward 1.3 until its x scale passes 1.2, swaps in the new score, then
    /// shrinks it toward 0.9 until the scale is 1 or below. Each loop ends because the lerp target
    /// lies past its threshold, and the scale finishes just under 1 rather than exactly 1.
    /// </summary>
    private IEnumerator CounterAnim(TMP_Text label, int score)
    {
        WaitForEndOfFrame waiter = new WaitForEndOfFrame();

        var target = label.transform;

        while (target.localScale.x < 1.2f)
        {
            target.localScale = Vector3.Lerp(target.localScale, new Vector3(1.3f, 1.3f, 1.3f), 5 * Time.deltaTime);

            yield return waiter;
        }

        label.text = score.ToString();


        while (target.localScale.x > 1f)
        {
            target.localScale = Vector3.Lerp(target.localScale, new Vector3(.9f, .9f, .9f), 5 * Time.deltaTime);

            yield return waiter;
        }
    }
}

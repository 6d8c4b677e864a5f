/*
 * Trigger sensor that reports a goal when the ball enters it: the ball's side of the field goes
 * out through ScoreManager.OnBallCollision, which Ball turns into a reset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallCollideSensor : MonoBehaviour
{
    [SerializeField] private int _side;
    void Start()
    {
    }


    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Ball"))
        {
            // Mathf.Sign gives 1 for zero or positive x and -1 for negative, so x -2.3 reports -1
            // and x 0 reports 1.
            _side = (int) Mathf.Sign(collision.transform.position.x);
            
            ScoreManager.OnBallCollision.Invoke(_side);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Ball"))
        {
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Ball"))
        {
        }
    }
}

/*
 * Plays a win or defeat animation on a result-screen avatar each time it is enabled, by comparing
 * its own side's score with the other side's.
 */
using UnityEngine;

public class OnResultPanelDancing : MonoBehaviour
{
    [SerializeField] private bool isOpponent;
    private Animator avatar;

    private void OnEnable()
    {
        if (ScoreManager.instance == null)
        {
            return;
        }
        avatar = GetComponent<Animator>();
        int ownScore = 0;
        int otherScore = 0;
        // The opponent takes the right score and the player the left.
        if (isOpponent)
        {
            ownScore = ScoreManager.instance.rightScore;
            otherScore = ScoreManager.instance.leftScore;
        }
        else
        {
            ownScore = ScoreManager.instance.leftScore;
            otherScore = ScoreManager.instance.rightScore;
        }
        // A tie plays neither clip, so the Animator stays in its current state.
        if (ownScore > otherScore)
        {
            avatar.Play("Win Dance");
        }
        else if (ownScore < otherScore)
        {
            avatar.Play("Defeat  Dance");
        }
    }
}

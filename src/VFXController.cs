/*
 * Plays match effects. While enabled it listens to ScoreManager's falling-paper event and plays
 * the paper particles, and GoalWaiter hides the goal explosion objects in timed steps.
 */
using System.Collections;
using UnityEngine;

public class VFXController : MonoBehaviour
{
    [SerializeField] private GameObject goal;
    [SerializeField] private GameObject exploidRight;
    [SerializeField] private GameObject exploidLeft;

    [SerializeField] private ParticleSystem paperFalling;

    private void OnEnable()
    {
        ScoreManager.startFallingPaper.AddListener(PlayFallingPaper);
    }

    private void OnDisable()
    {
        // Removing the listener on disable keeps the static event from calling into a disabled or
        // destroyed controller.
        ScoreManager.startFallingPaper.RemoveListener(PlayFallingPaper);
    }

    private void PlayFallingPaper()
    {
        // Confetti plays only for a win.
        if (GameManager.instance.matchResultState == GameManager.MatchResultEnum.Win)
        {
            paperFalling.Play();
        }
    }

    public void Goal(int side)
    {
    }

    IEnumerator GoalWaiter()
    {
        // The side explosions hide after 0.75 s, and the goal object hides 0.55 s later, which is
        // 1.3 s in total.
        yield return new WaitForSeconds(0.75f);
        exploidRight.SetActive(false);
        exploidLeft.SetActive(false);
        yield return new WaitForSeconds(0.55f);
        goal.SetActive(false);

    }
}

/*
 * Deactivates its own GameObject when ScoreManager raises OnEndOfTime, and listens only while
 * enabled.
 */
using UnityEngine;

public class OnEndTimeDisabler : MonoBehaviour
{
    private void OnEnable()
    {
        ScoreManager.OnEndOfTime.AddListener(EndOfTime);
    }

    private void OnDisable()
    {
        ScoreManager.OnEndOfTime.RemoveListener(EndOfTime);
    }

    public void EndOfTime()
    {
        gameObject.SetActive(false);
    }
}

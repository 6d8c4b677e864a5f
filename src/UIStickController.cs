/*
 * Plays the FadeOut state on its Animator when ScoreManager signals the end of time, listening
 * only while enabled. DeactivateAnimator turns the Animator off.
 */
using PiratePanic;
using UnityEngine;


public class UIStickController : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        _animator=GetComponent<Animator>();
    }
    private void OnEnable()
    {
        ScoreManager.OnEndOfTime.AddListener(FadeOut);
    }

    private void OnDisable()
    {
        ScoreManager.OnEndOfTime.RemoveListener(FadeOut);
    }

    private void FadeOut()
    {
        _animator.Play("FadeOut");
    }

    public void DeactivateAnimator()
    {
        _animator.enabled = false;
    }
}

/*
 * Drives the match intro panel. Start caches its Animator and finds the EnemyAI. PlayIdle triggers
 * the idle animation, DisablePanel raises onGameStart and hides the parent object, and
 * EndOfBegining activates the bot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class GamePlayBeginingUI : MonoBehaviour
{
    static readonly int SetIdle = Animator.StringToHash("SetIdle");
    Animator _animator;

    [SerializeField] TMP_Text myName;
    [SerializeField] TMP_Text opponentName;

    EnemyAI _ai;
    public UnityEvent onGameStart;
    
    void Start()
    {
        _animator = GetComponent<Animator>();
        // The true argument includes inactive objects, so an AI that is not yet active is still
        // found.
        _ai = FindObjectOfType<EnemyAI>(true);
    }

    public void Shake()
    {
    }

    public void PlayIdle()
    {
        _animator.SetTrigger(SetIdle);
    }

    public void DisablePanel()
    {
        onGameStart.Invoke();
        transform.parent.gameObject.SetActive(false);
    }

    public void EndOfBegining()
    {
        // The bot starts playing as the intro ends.
        _ai.isActive = true;
    }
}

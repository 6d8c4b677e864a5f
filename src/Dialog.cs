/*
 * Base class for dialog popups. A dialog binds its canvas to the main camera and plays a sound on
 * start; on Close it plays the same sound and destroys itself, after the hiding animation when one
 * is set.
 */
using System.Collections;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    private Animator anim;
    public AnimationClip hidingAnimation; 
    [SerializeField] private AudioClip onEnableSfx;

    private delegate void taskOnEndCloseDialog();


    protected virtual void Start()
    {
        if (!anim) anim = GetComponent<Animator>();
        var canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        AudioController.instance.PlaySfx(onEnableSfx);
        
    }

    public virtual void Close()
    {
        AudioController.instance.PlaySfx(onEnableSfx);
        if (anim != null && hidingAnimation != null)
        {
            anim.SetTrigger("close");
            // Destruction waits for the clip's full length so the close animation can finish
            // first.
            StartCoroutine(CloseWaiter(hidingAnimation.length, OnEndClose));
        }
        else
            OnEndClose();
    }

    private void OnEndClose()
    {
        Destroy(gameObject);
    }

    private IEnumerator CloseWaiter(float delay, taskOnEndCloseDialog task)
    {
        yield return new WaitForSeconds(delay);

        task();
    }
}

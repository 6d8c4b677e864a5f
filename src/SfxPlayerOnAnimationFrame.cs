/*
 * Plays the given clip as a sound effect through the shared AudioController instance.
 */
using UnityEngine;
using DG.Tweening;

public class SfxPlayerOnAnimationFrame : MonoBehaviour
{
    public void PlaySfx(AudioClip sfx)
    {
        AudioController.instance.PlaySfx(sfx);
    }
}

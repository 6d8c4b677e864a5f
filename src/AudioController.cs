/*
 * Keeps one persistent set of audio sources taken from this object's children: child 0 plays music
 * and every later child is a sound-effect voice. Awake fills the array and applies the saved
 * volumes. The volume setters push slider values onto those sources and tint a given icon red at
 * zero. PlaySfx hands each clip to the first idle voice.
 */
using System.Collections;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class AudioController : NetworkBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later copy destroys its own GameObject.
    /// </summary>
    public static AudioController instance;
    private AudioSource[] _sources;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        _sources = new AudioSource[transform.childCount];
        // Index i matches child i, so music slot 0 and the effect slots from 1 onward follow the
        // child order in the hierarchy.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            _sources[i] = transform.GetChild(i).GetComponent<AudioSource>();
        }
        // The saved volumes apply from the start, with the settings dialog's defaults.
        _sources[0].volume = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.MusicVolume, 0.3f);
        for (int i = 1; i < _sources.Length; i++)
            _sources[i].volume = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.SfxVolume, 0.8f);
    }

    public void SetSfxVolume(float value, Image image)
    {
        // The icon colour ends up following the last effect source's volume. With no child beyond
        // slot 0 the loop does not run and the icon is left unchanged.
        for (int i = 1; i < _sources.Length; i++)
        {
            _sources[i].volume = value;
            if (_sources[i].volume == 0)
            {
                image.color = Color.red;
            }
            else
            {
                image.color = Color.white;
            }

        }
    }

    public void SetMusicBgVolume(float value, Image image)
    {
        _sources[0].volume = value;
        if (_sources[0].volume == 0)
        {
            image.color = Color.red;
        }
        else
        {
            image.color = Color.white;
        }
    }


    public void PlaySfx(AudioClip clip)
    {
        // A saved effect volume of 0 mutes every voice before playing. With no saved key the
        // default of 1 skips this.
        if (GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.SfxVolume,1) == 0)
        {
            for (int i = 1; i < _sources.Length; i++)
            {
                _sources[i].volume = 0;
            }
        }
        
        // The clip goes to the first voice that is not playing; when all are busy it is dropped,
        // so the child count caps how many effects overlap.
        for (int i = 1; i < _sources.Length; i++)
        {
            if (!_sources[i].isPlaying)
            {
                _sources[i].clip = clip;
                _sources[i].Play();
                break;
            }
        }
    }

    public void PlayMusicBg(AudioClip clip, bool islooping)
    {
        _sources[0].Stop();

        _sources[0].clip = clip;
        _sources[0].Play();
        StopCoroutine(LoopWaiter(_sources[0].clip.length + 5));
    }

    IEnumerator AudioFader(AudioClip clip, bool loop)
    {
        WaitForEndOfFrame waite = new WaitForEndOfFrame();
        while (_sources[0].volume > 0)
        {
            _sources[0].volume -= 1.2f * Time.deltaTime;
            yield return waite;
        }

        _sources[0].volume = 0;
        _sources[0].Stop();
        _sources[0].clip = clip;
        _sources[0].Play();
        if (loop)
            StartCoroutine(LoopWaiter(_sources[0].clip.length + 5));
        float targetVolum = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.MusicVolume,1);

        if (targetVolum > 0)
        {
            while (_sources[0].volume < targetVolum)
            {
                _sources[0].volume += 1 * Time.deltaTime;
                yield return waite;
            }
        }
        else
        {
             yield break;
        }
        _sources[0].volume = targetVolum;
    }
     IEnumerator LoopWaiter(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine(AudioFader(_sources[0].clip, true));
    }
}

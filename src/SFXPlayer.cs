/*
 * Plays its configured clip through the shared AudioController whenever the Button on the same
 * object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;


public class SFXPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioClip clip;
    void Start()
    {

        // The listener is added once in Start, as an anonymous delegate.
        GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioController.instance.PlaySfx(clip);
        });
    }

}

/*
 * A single persistent touch blocker. The first instance survives scene loads and starts inactive,
 * while later copies are destroyed. Each time it is enabled, it deactivates itself after delay
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class TouchBlocker : MonoBehaviour
{
    public static TouchBlocker instance;
    [SerializeField] private float delay;

    private void OnEnable()
    {
        StartCoroutine(Disabler());
    }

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
            gameObject.SetActive(false);

        }
    }
    private IEnumerator Disabler()
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
}

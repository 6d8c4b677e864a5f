using System.Collections;
using UnityEngine;

/// <summary>
/// Holds a panel that Deactivate shows and a coroutine hides again after time seconds; Activate
/// hides it at once.
/// </summary>
public class TouchDeactivatorPanel : MonoBehaviour
{
    [SerializeField] private float time = 0.5f;
    public static TouchDeactivatorPanel instance;
    public GameObject panel;
   
    private void Awake()
    {
        // The most recent instance to wake replaces any earlier one, and OnDestroy clears the
        // static reference.
        instance = this;
    }
    private void Start()
    {
        panel.SetActive(false);
    }

    public void Deactivate()
    {
        panel.SetActive(true);
        StartCoroutine(DeactivateTimer());
    }

    IEnumerator DeactivateTimer()
    {
        yield return new WaitForSeconds(time);
        Activate();
    }

    public void Activate()
    {
        panel.SetActive(false);
    }
    private void OnDestroy()
    {
        instance = null;
    }
}

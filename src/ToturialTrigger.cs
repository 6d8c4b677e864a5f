/*
 * A one-shot collision trigger: the first 2D collision of any kind deactivates the object and
 * fires its UnityEvent, and it asks the tutorial manager for hints only when the colliding object
 * has targetTag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ToturialTrigger : MonoBehaviour
{
    [SerializeField] private string targetTag;

    private GameplayToturialManger toturialManger;

    public UnityEvent events;

    private void OnEnable()
    {
        toturialManger = FindObjectOfType<GameplayToturialManger>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag(targetTag))
        {
            toturialManger.Hints();
        }

        gameObject.SetActive(false);
        events?.Invoke();
    }

    public void DestroyTrigger()
    {
        Destroy(gameObject);
    }
}

/*
 * Counts down tutorial lives: UpdateLives subtracts one, and Update shows the count and invokes
 * onLivesEnd on every frame while lives is zero or below.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TutorialHealthManager : MonoBehaviour
{
    public static TutorialHealthManager instance;
    [SerializeField] private TextMeshProUGUI livesText;
    public UnityEvent onLivesEnd = new UnityEvent();
    public int lives;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// There is no lower bound, so hits after zero push lives negative.
    /// </summary>
    public void UpdateLives()
    {
        lives--;
    }

    private void Update()
    {
        livesText.text = lives.ToString();

        if (lives <= 0)
        {
            onLivesEnd?.Invoke();
            Debug.Log("health invoke");
        }
    }
}

/*
 * Tints the left and right movement buttons to show which way the tutorial player is moving. Start
 * builds two colors from the left button's current color. Then, only in the scene named
 * GamePlayTutorial, it subscribes OnMovementChanged to the tutorial movement component. In other
 * scenes nothing here changes the tints.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MoveButtonEffects : MonoBehaviour
{
    [SerializeField] private Image leftButtons;
    [SerializeField] private Image rightButtons;
    [SerializeField,Range(0,1f)] private float desiredOpacity = 0.5f;
    [SerializeField,Range(0.75f,1)] private float originalOpacity = 0.75f;
    /// <summary>
    /// Both colors take the left button's RGB and differ only in alpha, so the right button is
    /// given the left button's hue as well.
    /// </summary>
    private Color originalColor;
    private Color desiredColor;
    private Movement player;
    private ToturialMovement toturialPlayer;
    bool isFirstTime = true;


    void Start()
    {
        originalColor = leftButtons.color;
        desiredColor = originalColor;
        originalColor.a = originalOpacity;
        desiredColor.a = desiredOpacity;
        if (SceneManager.GetActiveScene().name!= "GamePlayTutorial") {
            return;
        }
        toturialPlayer = GameplayToturialManger.instance.playerInputController.GetComponent<ToturialMovement>();
        toturialPlayer.OnMoveMentChanged+=OnMovementChanged;
    }
    void OnMovementChanged(float direction)
    {
        // On the first movement event in the tutorial scene, the Animators on both buttons are
        // disabled; the flag keeps later events from repeating it.
        if (isFirstTime) {
            if (SceneManager.GetActiveScene().name=="GamePlayTutorial") {
                leftButtons.GetComponent<Animator>().enabled = false;
                rightButtons.GetComponent<Animator>().enabled = false;
                isFirstTime = false;
            }
        }
        // The sign of direction picks the tint: negative gives the left button desiredOpacity,
        // positive gives it to the right button, and zero restores both.
        if (direction < 0)
        {
            Moveleft();
        }
        else if (direction > 0)
        {
            MoveRight();
        }
        else
        {
            StopMove();
        }
    }
    void Moveleft()
    {
        leftButtons.color = desiredColor;
        rightButtons.color = originalColor;
    }
    void MoveRight()
    {
        leftButtons.color = originalColor;
        rightButtons.color = desiredColor;
    }
    void StopMove()
    {
        // Both buttons are reset only when there is no UIManager or the game has started; before
        // the start, a stop leaves the last tint in place.
        if (UIManager.instance == null || UIManager.instance.isGameStarted)
        {
            leftButtons.color = originalColor;
            rightButtons.color = originalColor;
        }
    }
}

/*
 * Forwards on-screen button presses to the human player's ToturialInputController. Update looks
 * the controller up on each frame in the GamePlayTutorial scene, while the game is not paused,
 * until it is found. Until then the buttons do nothing, because every call is null-conditional.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialMyOnScreenMoveButton : MonoBehaviour
{
    private ToturialMovement tutorialMovement;
    private ToturialInputController tutorialInputController;

    private void CheckPlayer(bool isTutorial)
    {
        // Takes the first Character whose isAI is false. If none exists yet, the controller stays
        // null and the search repeats on the next frame.
        var player = GameObject.FindObjectsOfType<Character>().FirstOrDefault(c => !c.isAI);
        tutorialInputController = player?.GetComponent<ToturialInputController>();
    }


    void Update()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;
        if (currentSceneName != "Game" && currentSceneName != "GamePlayTutorial" && currentSceneName != "TestGameScene")
            return;

        if (!GameManager.instance.pause && tutorialInputController == null)
        {
            if (currentSceneName == "GamePlayTutorial")
                CheckPlayer(true);
        }
    }


    public void MoveLeft()
    {
        tutorialInputController?.Move(-1);
    }

    public void MoveRight()
    {
        tutorialInputController?.Move(1);
    }

    public void Stop()
    {
        tutorialInputController?.StopMove();
    }

    public void Jump()
    {
        tutorialInputController?.Jump();
    }
}

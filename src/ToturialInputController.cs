using UnityEngine;

/// <summary>
/// The tutorial player's input: the on-screen buttons call it and it drives ToturialMovement.
/// </summary>
public class ToturialInputController : MonoBehaviour, IInputController
{
    private Character _character;
    private ToturialMovement _movement;

    void Awake()
    {
        _character = GetComponent<Character>();
        _movement = GetComponent<ToturialMovement>();
    }

    public void Move(float direction)
    {
        // Input is ignored while the game is paused.
        if (GameManager.instance.pause) return;

        _movement.Move(direction > 0 ? 1 : -1);
    }

    public void StopMove()
    {
        _movement.StopMove();
    }

    public void Jump()
    {
        if (GameManager.instance.pause) return;

        _movement.Jump();
        _character.charAnimController.Jump();
    }
}

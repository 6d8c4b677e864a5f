using HelloWorld;
using Unity.Netcode;
using UnityEngine;


/// <summary>
/// Handles move input and turns for the player character; _character is never set in the code
/// shown here.
/// </summary>
public class InputHelper : NetworkBehaviour
{
    private Character _character;

    void Start()
    {
    }

    /// <summary>
    /// Does nothing while paused. The turn animation plays only when not powered up; otherwise
    /// power-up state 3 is set. The move itself always runs.
    /// </summary>
    public void Moveing(int inputVal)
    {
        if (GameManager.instance.pause) return;
        if (!_character.isPowerUp)
            _character.charAnimController.Turn(Turn(inputVal));
        else
            _character.charAnimController.PowerUpState(3);

        Debug.Log(inputVal.ToString() + "<<>>>>" + _character);
        _character.movement.Move(inputVal);

    }

    bool Turn(float direction)
    {
        // True when the input differs from the current horizontal scale, e.g. input -1 with scale
        // 1 gives 2 > 0.
        return (Mathf.Abs(direction - transform.localScale.x) > 0f);
    }
    public void Stop()
    {
        if (GameManager.instance.pause)
            return;
        _character.movement.StopMove();
    }
}

/*
 * Issues jumps through the InputController. A grounded AI jumps at once, and after 0.5 s of
 * accumulated airborne time a second jump is armed. _timer and _isDoubleJump persist on the
 * instance between evaluations.
 */
using UnityEngine;

public class JumpNode : Node
{
    private readonly InputController _inputController;
    private Movement _movement;
    private Transform _ai;
    private Transform _target;
    private readonly Character _aiCharacter;
    private bool _isDoubleJump;
    private float _timer;
    private bool canJump;

    public JumpNode(Movement movement, Transform target, Transform ai)
    {
        _movement = movement;
        _inputController = movement.GetComponent<InputController>();
        _ai = ai;
        _target = target;
        _aiCharacter = ai.GetComponent<Character>();
    }

    public override NodeState Evaluate(object startcourotain)
    {
        // The timer accumulates frame time only while airborne and before a double jump is armed.
        // For example, if the node is evaluated once per 1/60 s frame, about 30 airborne
        // evaluations arm it.
        if (!_aiCharacter.grounded && !_isDoubleJump)
        {
            _timer += Time.deltaTime;
            if (_timer >= 0.5f)
            {
                _timer = 0;
                _isDoubleJump = true;
            }
        }
        
       
        if (_aiCharacter.grounded)
        {
            _inputController.Jump();
            // Landing clears the armed flag. _timer is not reset here, so leftover airborne time
            // carries into the next jump.
            _isDoubleJump = false;
            return NodeState.RUNNING;
        }
        else if (_isDoubleJump)
        {


            _isDoubleJump = true;
            // While armed, Jump is sent on each airborne evaluation, because the flag stays true
            // until landing.
            _inputController.Jump();
            return NodeState.RUNNING;
        }

        // This is reached only when the AI is airborne and the double jump is not yet armed.
        return NodeState.FAILURE;
    }
}

/*
 * Moves the AI in the direction fixed at construction on every evaluation and always reports
 * RUNNING.
 */
using UnityEngine;

public class MoveNode : Node
{
    private Movement _movement;
    private readonly int _direction;

    public MoveNode(Movement movement,int direction)
    {
        _movement = movement;   
        _direction = direction;
    }
    public override NodeState Evaluate(object startcourotain)
    {
        _movement.Move(_direction);

        return NodeState.RUNNING;
    }
}

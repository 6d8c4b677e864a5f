/*
 * Halts the AI through Movement.StopMove on each evaluation and reports RUNNING.
 */
using UnityEngine;

public class StopNode : Node
{
    private Movement _movement;

    public StopNode(Movement movement)
    {
        _movement = movement;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        
        _movement.StopMove();

        return NodeState.RUNNING;
    }
}

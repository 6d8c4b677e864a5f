/*
 * Decorator node that flips its child's result: success becomes failure, failure becomes success,
 * and running passes through unchanged. The result is also stored for nodeState.
 */
using UnityEngine;

public class Inverter : Node
{
    protected Node node;
    public Inverter(Node node)
    {
        this.node = node;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        switch (node.Evaluate(startcourotain))
        {
            case NodeState.RUNNING:
                _nodeState = NodeState.RUNNING; break;
            case NodeState.SUCCESS:
                _nodeState = NodeState.FAILURE; break;
            case NodeState.FAILURE:
                _nodeState = NodeState.SUCCESS; break;
        }
        return _nodeState;
    }
}

/*
 * Behaviour-tree sequence that evaluates its children in order and fails at the first failure. A
 * running child does not stop later children from being evaluated: the sequence reports running if
 * any child did, otherwise success, including for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sequence : Node
{
    protected List<Node> nodes = new List<Node>();

    public Sequence(List<Node> nodes)
    {
        this.nodes = nodes;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        bool anyChildRunning = false;

        foreach (var item in nodes)
        {
            switch (item.Evaluate(startcourotain))
            {
                case NodeState.RUNNING:
                    // Example: children returning SUCCESS, RUNNING, SUCCESS give RUNNING, while
                    // SUCCESS, RUNNING, FAILURE give FAILURE.
                    anyChildRunning = true;
                    continue;
                case NodeState.FAILURE:
                    _nodeState = NodeState.FAILURE;
                    return _nodeState;
                case NodeState.SUCCESS:
                    continue;
            }
            
        }
        _nodeState = anyChildRunning ? NodeState.RUNNING : NodeState.SUCCESS;
        return _nodeState;
    }
}

/*
 * Behaviour-tree selector that tries its children in list order and stops at the first one that is
 * running or succeeds, returning that state. It fails only when every child fails or the list is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Selector : Node
{
    protected List<Node> nodes = new List<Node>();

    public Selector(List<Node> nodes)
    {
        this.nodes = nodes;
    }
    public override NodeState Evaluate(object startcourotain)
    {
        foreach (var item in nodes)
        {
            switch (item.Evaluate(startcourotain))
            {
                case NodeState.RUNNING:
                    _nodeState = NodeState.RUNNING;
                    return _nodeState;
                case NodeState.SUCCESS:
                    _nodeState = NodeState.SUCCESS;
                    return _nodeState;
                case NodeState.FAILURE:
                    continue;
                // Any other state value counts as failure, and the next child is tried.
                default:
                    continue;
            }
        }
        _nodeState = NodeState.FAILURE;
        return _nodeState;
    }
}

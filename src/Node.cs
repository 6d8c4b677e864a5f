/*
 * Base for behaviour-tree nodes; subclasses return a state from Evaluate and keep it in
 * _nodeState.
 */
using UnityEngine;

[System.Serializable]
public abstract class Node 
{
    protected NodeState _nodeState;

    public NodeState nodeState { get { return _nodeState; } }

    public abstract NodeState Evaluate(object startcourotain);


}

/*
 * Switches the AI to attacking by pointing its shared tree target at the ball transform, which
 * other nodes read. It always reports RUNNING.
 */
using UnityEngine;

public class StrAttackNode : Node
{
    private EnemyAI _enemyAI;

    private Transform _ballPos;

    public StrAttackNode(EnemyAI enemyAI, Transform ball)
    {
        _enemyAI = enemyAI;
        _ballPos = ball;
    }
    public override NodeState Evaluate(object startcourotain)
    {
        _enemyAI.treeTarget = _ballPos;
        
        return NodeState.RUNNING;
    }
}

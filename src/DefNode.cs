/*
 * Puts the AI into defence. It sets forceDef and makes the defence transform the shared tree
 * target on every evaluation, always returning RUNNING.
 */
using UnityEngine;

public class DefNode : Node
{
    private EnemyAI _enemyAI;
    private Transform _defPos;

    private float _distanceError;

    public DefNode(EnemyAI enemyAI, Transform defPos)
    {
        _enemyAI = enemyAI;
        _defPos = defPos;
    }


    public override NodeState Evaluate(object startcourotain)
    {
        // forceDef is set on each evaluation and is not cleared here.
        _enemyAI.forceDef = true;

        Debug.Log($"AI DEFENCE MODE : {_enemyAI.inDefenceMode}");

        Vector3 pos = _defPos.position;

        int rand = Random.Range(0, 1);

        pos.x -= _distanceError * rand;

        _enemyAI.treeTarget = _defPos;


        return NodeState.RUNNING;
    }
}

/*
 * Mirrors CheckLeft for the opposite direction. A flipped AI with the target to its right reports
 * RUNNING. An unflipped AI at or left of the target plus the avoid range on x also reports
 * RUNNING.
 */
using UnityEngine;

public class CheckRight : Node
{

    private readonly EnemyAI _ai;
    private readonly float _avoidRange;

    public CheckRight(EnemyAI ai,float avoidRange)
    {
        _avoidRange = avoidRange;
        _ai = ai;
    }


    public override NodeState Evaluate(object startcourotain)
    {
        // The side sensor is tested first, so a blocked side with the target on the left overrides
        // the later facing checks.
        if (_ai.myCharacter.sideCollideSensor.State() && _ai.transform.rotation.y == 0 && _ai.treeTarget.transform.position.x < _ai.transform.position.x)
        {
        
            return NodeState.FAILURE;
        }
        else if (Mathf.Abs(_ai.transform.rotation.y - 1) < 0.1f && _ai.treeTarget.transform.position.x > _ai.transform.position.x)
        {
            return NodeState.RUNNING;
        }

        // The comparisons use <=, so an AI exactly at target plus the avoid range still counts as
        // RUNNING.
        if (_ai.transform.rotation.y == 0 && _ai.transform.position.x <= _ai.treeTarget.transform.position.x + _avoidRange ||
              _ai.transform.rotation.y == 0 && _ai.transform.position.x <= _ai.treeTarget.transform.position.x - _avoidRange)
        {
            return NodeState.RUNNING;
        }

        return NodeState.FAILURE;
    }
}

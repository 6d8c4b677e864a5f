/*
 * Reports RUNNING when one of two cases holds: the AI is flipped and its tree target lies to its
 * left, or the AI is unflipped and its x is beyond the target offset by the avoid range. Otherwise
 * it reports FAILURE.
 */
using UnityEngine;

public class CheckLeft : Node
{

    private readonly EnemyAI _ai;
    private readonly float _avoidRange;



    public CheckLeft(EnemyAI ai, float avoidRange)
    {
        _avoidRange = avoidRange;
        _ai = ai;
    }


    public override NodeState Evaluate(object startcourotain)
    {
        // This check runs first, so a side collision while unflipped with the target on the right
        // gives FAILURE before any facing test. rotation.y == 0 is an exact float comparison.
        if (_ai.myCharacter.sideCollideSensor.State() && _ai.transform.rotation.y == 0 && _ai.treeTarget.transform.position.x > _ai.transform.position.x)
        {

            return NodeState.FAILURE;
        }

        if (Mathf.Abs(_ai.transform.rotation.y - 1) < 0.1f && _ai.treeTarget.transform.position.x < _ai.transform.position.x)
        {
            return NodeState.RUNNING;
        }

        // With an avoid range of 2 and the target at x 5, an unflipped AI at x 4 passes the second
        // clause, because 4 > 3.
        if (_ai.transform.rotation.y == 0 && _ai.transform.position.x  >  _ai.treeTarget.transform.position.x + _avoidRange ||
              _ai.transform.rotation.y == 0 && _ai.transform.position.x  >  _ai.treeTarget.transform.position.x - _avoidRange)
        {
            return NodeState.RUNNING;
        }

        return NodeState.FAILURE;


    }
}

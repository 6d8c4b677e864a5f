/*
 * Checks whether to trigger a jump. It reports FAILURE when the ball is vertically closer than the
 * avoid range, more than 5 units away on x, or a random error roll hits; otherwise it reports
 * SUCCESS. This override replaces the base RangeNode evaluation, so _range and the Target value
 * are not used here.
 */
using GeneralTools.Randomize;
using UnityEngine;

public class InJumpRangeNode : RangeNode
{
    private float _errorPercentage;
    private Transform _ball;
    public InJumpRangeNode(float range, float avoidRange,EnemyAI origin,Target target,Transform ball,float errorPercentage) : base(range, avoidRange, origin, Axies.Y,
        target,ball)
    {
         _ball = ball;
         _errorPercentage = errorPercentage;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        if (Mathf.Abs(_origin.transform.position.y - _ball.position.y) < _avoidRange || Mathf.Abs(_origin.transform.position.x - _ball.position.x) > 5)
        {
            return NodeState.FAILURE;
        }

        if (HasRandomError())
        {
            return NodeState.FAILURE;
        }

        return NodeState.SUCCESS;
    }

    /// <summary>
    /// Returns true when the weighted pick yields 0, with _errorPercentage as the weight of that
    /// pick.
    /// </summary>
    private bool HasRandomError()
    {
        return RandomPick.Pick(0, _errorPercentage, 1) == 0;
    }
}

/*
 * Base range test for AI nodes. It resolves one of the AI's transforms through the Target enum,
 * runs an axis-specific pre-check that may decide the result early, and then compares the
 * straight-line distance with _range. The resolved transform is cached in _currentTarget, and
 * subclasses such as InJumpRangeNode reuse the protected fields.
 */
using Unity.Mathematics;
using UnityEngine;

public class RangeNode : Node
{
    protected readonly float _range;
    protected readonly float _avoidRange;
    protected readonly EnemyAI _origin;
    protected readonly Axies _axies;
    protected readonly Target _target;
    protected readonly Rigidbody2D _ballRigidbody2D;

    protected Transform _currentTarget;

    public RangeNode(float range, float avoidRange, EnemyAI origin, Axies axies, Target target,Transform ball)
    {
        _axies = axies;
        _range = range;
        _avoidRange = avoidRange;
        _origin = origin;
        _target = target;
        // The ball must carry a Rigidbody2D. Its velocity is read only in the Axies.None player
        // check.
        _ballRigidbody2D = ball.GetComponent<Rigidbody2D>();
    }

    public override NodeState Evaluate(object startcourotain)
    {

        switch (_target)
        {
            case Target.TreeTarget:
                _currentTarget = _origin.treeTarget;
                break;
            
            case Target.Ball:
                _currentTarget = _origin.ballTransform;
                break;
            
            case Target.PlayerTarget:
                _currentTarget = _origin.playerTransform;
                break;
            
            default:
                break;
        }

        // If _target matches no case, _currentTarget keeps its previous value, which is null on the
        // first call and would throw here.
        float distance = Vector2.Distance(_currentTarget.position, _origin.transform.position);

        switch (_axies)
        {
            case Axies.X:
                // On X, being within the avoid range on x returns SUCCESS outright. For example,
                // with an avoid range of 2, the AI at 4 and the target at 5.5, the gap is 1.5, so
                // the result is SUCCESS regardless of _range.
                if (Mathf.Abs(_origin.transform.position.x - _currentTarget.position.x) <= _avoidRange)
                {
                    return NodeState.SUCCESS;
                }
                break;
            case Axies.Y:
                // On Y, a height gap smaller than the avoid range, or more than 5 units of x
                // separation, rules the target out before the distance test.
                if (Mathf.Abs(_origin.transform.position.y - _currentTarget.position.y) < _avoidRange || Mathf.Abs(_origin.transform.position.x - _currentTarget.position.x) > 5)
                {
                    return NodeState.FAILURE;
                }
                break;
            case Axies.None:
                if (_target == Target.PlayerTarget)
                {
                    // The player target fails when the player is left of x -12, or when the ball
                    // moves toward +x, since sign 1 minus 1 is 0.
                    if (_currentTarget.position.x < -12 || Mathf.Abs(math.sign(_ballRigidbody2D.velocity.x) - 1) < 0.1)
                    {
                        return NodeState.FAILURE;
                    }
                }
                break;
            default:
                 // Any enum value outside X, Y and None throws.
                 throw new System.ArgumentOutOfRangeException();
        }


        // The final test uses full 2D distance. For example, a target 3 units right and 4 units up
        // is 5 away, which gives SUCCESS when _range is at least 5.
        if (distance <= _range)
        {
            return NodeState.SUCCESS;
        }
        return NodeState.FAILURE;
    }

    public enum Axies
    {
        X,
        Y,
        None
    }

    public enum Target
    {
        Ball,
        TreeTarget,
        PlayerTarget
    }
}

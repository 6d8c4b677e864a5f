/*
 * Decides whether the AI should keep defending. It reports RUNNING when the ball is farther from
 * the AI vertically than the jump-avoid range, the ball moves toward +x, and the player stands
 * right of x -3; otherwise it reports FAILURE.
 */
using Unity.Mathematics;
using UnityEngine;

public class CheckDefNode : Node
{
    private readonly Transform _player;
    private readonly Transform _ball;
    private readonly Transform _ai;
    private readonly Rigidbody2D _ballRigidbody2D;
    private readonly float _jumpAvoidRange;

    private float _distance;

    private float rand;

    private float _defenceError;
    private EnemyAI _enemyAI;

    public CheckDefNode(Transform player, Transform ball, Transform enemyAi,  float jumpAvoidRange,float defenceError)
    {
        _player = player;
        _ball = ball;
        _ai = enemyAi;
        _ballRigidbody2D = _ball.GetComponent<Rigidbody2D>();
        _jumpAvoidRange = jumpAvoidRange;
        _defenceError = defenceError;
        _enemyAI = _ai.GetComponent<EnemyAI>();
    }

    public override NodeState Evaluate(object startcourotain)
    {
        _distance = Vector2.Distance(_ai.position, _ball.position);


        // math.sign gives 1 for positive x velocity, so the test |sign - 1| < 0.1 passes only when
        // the ball moves toward +x. A zero velocity gives sign 0 and fails the test.
        if (Mathf.Abs(_ai.position.y - _ball.position.y) > _jumpAvoidRange &&
            Mathf.Abs(math.sign(_ballRigidbody2D.velocity.x) - 1) < 0.1 && _player.position.x > -3f
            )
        {
            return NodeState.RUNNING;
        }

        return NodeState.FAILURE;

    }
}

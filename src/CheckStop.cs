/*
 * Decides whether the AI should stand still. A side collision always gives FAILURE, and a flipped
 * AI within the avoid range of its tree target on x stops with RUNNING. Otherwise the AI stops
 * only when none of the x-distance rules between AI, player and ball rule it out.
 */
using Unity.Mathematics;
using UnityEngine;

public class CheckStop : Node
{
    private readonly EnemyAI _ai;
    private readonly float _avoidRange;
    private readonly Rigidbody2D _ballRigidbody2D;
    private readonly Transform _defPos;

    private float _playerDistanceToBall;
    private float _enemyDistanceToBall;
    private float _enemyDistanceToPlayer;

    public CheckStop(EnemyAI ai, float avoidRange, Transform defPos)
    {
        _avoidRange = avoidRange;
        _ai = ai;
        // The Rigidbody2D is taken from the AI object itself, so the velocity test below reads the
        // AI's own velocity.
        _ballRigidbody2D = _ai.GetComponent<Rigidbody2D>();
        _defPos = defPos;
    }

    public override NodeState Evaluate(object startcourotain)
    {
        if (_ai.myCharacter.sideCollideSensor.State())
        {
            return NodeState.FAILURE;
        }

        if (Mathf.Abs(_ai.transform.rotation.y - 1) < 0.1f &&
            Mathf.Abs(_ai.transform.position.x - _ai.treeTarget.transform.position.x) <= _avoidRange)
        {
            return NodeState.RUNNING;
        }

        // Only x distances are used. For example, with the player at 2, the ball at 5 and the AI
        // at 9, the distances are 3, 4 and 7.
        _playerDistanceToBall = Mathf.Abs(_ai.playerTransform.position.x - _ai.ballTransform.position.x);
        _enemyDistanceToBall = Mathf.Abs(_ai.transform.position.x - _ai.ballTransform.position.x);
        _enemyDistanceToPlayer = Mathf.Abs(_ai.transform.position.x - _ai.playerTransform.position.x);

        // && binds tighter than ||, so the AI-left-of-ball test and the velocity test form one
        // clause. Any true clause returns FAILURE, including the case where the tree target is the
        // defence position.
        if (_ai.treeTarget == _defPos || _enemyDistanceToPlayer > _avoidRange ||
            _ai.transform.position.x < _ai.ballTransform.position.x &&
            math.sign(_ballRigidbody2D.velocity.x) - 1 < 0.1f ||
            _ai.playerTransform.position.x > _ai.ballTransform.position.x ||
            _playerDistanceToBall > _enemyDistanceToBall)
        {
            return NodeState.FAILURE;
        }

        return NodeState.RUNNING;
    }
}
